// Stand-in for the Smart Localization plug-in (not available here): reads the game's texts from
// Resources/Languages/<code>.txt beside the program, one Key=Value a line, and serves them in the
// chosen language. Only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public class LanguageManager
{
	static LanguageManager instance;
	readonly SortedDictionary<string, Dictionary<string, string>> texts = new SortedDictionary<string, Dictionary<string, string>>();

	public static LanguageManager Instance => instance ?? (instance = new LanguageManager());

	public string language { get; private set; } = "en";
	public List<string> AvailableLanguages => texts.Keys.ToList();
	public List<CultureInfo> AvailableLanguagesCultureInfo => texts.Keys.Select(code => new CultureInfo(code)).ToList();

	LanguageManager()
	{
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Languages"), "*.txt"))
		{
			texts[Path.GetFileNameWithoutExtension(file)] = File.ReadAllLines(file).Where(line => line.Contains('='))
				.Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
		}
	}

	// An unsupported code changes nothing.
	public void ChangeLanguage(string languageCode)
	{
		if (IsLanguageSupported(languageCode)) language = languageCode;
	}

	public void SetDefaultLanguage(string languageCode) => ChangeLanguage(languageCode);
	public bool IsLanguageSupported(string languageCode) => texts.ContainsKey(languageCode);
	public string GetSystemLanguage() => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
	public string GetTextValue(string key) => texts[language].TryGetValue(key, out string value) ? value : null;
}
