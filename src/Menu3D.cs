/*
 * Drives the main menu. On start it applies the saved or system language, writes first-run
 * preferences, picks a quality level from device memory and restores the last selected level.
 * NextLevel and PrevLevel step a wrapping level index, and DisplayCurrentLevel stores it and its
 * LevelRequested number in PlayerPrefs and shows the level's name and background.
 * StartSelectedLevel and the per-scene loaders show the loading overlay, which stops OnGUI from
 * drawing, then load a scene by build index. Update quits on Escape, keeps this object facing
 * CameraTarget and polls the controller every 0.1 seconds to move a focus index that OnGUI
 * applies.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;


public class Menu3D : MonoBehaviour {

	public GUISkin CustomSkin;

	public Texture Logo;

	public AudioClip Whislte;
	public Texture TwitterButton;
	public Texture MoreGamesButton;

	private LanguageManager thisLanguageManager;

	/// <summary>
	/// Focus index moved by CaptureController, kept within 0 to 10 and turned into a control name
	/// in OnGUI.
	/// </summary>
	private int controlIndex;
	/// <summary>
	/// True while a SlowCaptureController coroutine is waiting, so Update runs at most one at a
	/// time.
	/// </summary>
	private bool ControllerWaiting = false;

	public GameObject LoadingBackground;
	public Sprite[] LevelBackgrounds;
	public Image CurrentBackground;

	public int CurrentLevel = 0;

	public Text SceneName;
	public Text OptionName;
	public Text StartName;

	public GameObject CameraTarget;

	void Start () {
		
		thisLanguageManager = LanguageManager.Instance;


		// Needs an AudioSource on this object.
		GetComponent<AudioSource>().PlayOneShot( Whislte , 1f);  
		Resources.UnloadUnusedAssets();


		// Hiding the overlay lets OnGUI draw; SetLoading turns it back on before a scene load.
		LoadingBackground.SetActive (false);

		// A stored language is applied only when it is one of the six listed codes; any other
		// stored value leaves the current language unchanged. With no stored key, the system
		// language becomes the default if the manager supports it.
		if (PlayerPrefs.HasKey("Lang")) {
			if (PlayerPrefs.GetString("Lang") == "pl") {
				thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
			} else if (PlayerPrefs.GetString("Lang") == "de") {
				thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
			} else if (PlayerPrefs.GetString("Lang") == "en") {
				thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
			} else if (PlayerPrefs.GetString("Lang") == "it") {
				thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
			} else if (PlayerPrefs.GetString("Lang") == "pt") {
				thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
			} else if (PlayerPrefs.GetString("Lang") == "ru") {
				thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
			}
		} else {
			if (thisLanguageManager.IsLanguageSupported(thisLanguageManager.GetSystemLanguage())) {
				thisLanguageManager.SetDefaultLanguage(thisLanguageManager.GetSystemLanguage());
			}
		}


		// First-run defaults. Keys the player has already set are left alone, and quality is left
		// to the memory tiers below.
		if (!PlayerPrefs.HasKey("Slider")) {
			PlayerPrefs.SetString("Slider", "True");
		}

		if (!PlayerPrefs.HasKey("OppositeTrain")) {
			PlayerPrefs.SetString("OppositeTrain", "True");
		}
			

		// These tiers, in MB, apply only when no PerformanceLevel is stored: under 513 gets
		// quality 0 and over 1024 gets quality 3. A device with 768 MB matches neither and gets
		// the default below.
		if (SystemInfo.systemMemorySize < 513) {
			if (!PlayerPrefs.HasKey("PerformanceLevel")) {
				QualitySettings.SetQualityLevel(0, false);
				PlayerPrefs.SetString("PerformanceLevel", "Very Low");
			}
		} else if (SystemInfo.systemMemorySize > 1024) {
			if (!PlayerPrefs.HasKey("PerformanceLevel")) {
				QualitySettings.SetQualityLevel(3, false);
				PlayerPrefs.SetString("PerformanceLevel", "High");
			}
		} else if (SystemInfo.systemMemorySize > 1536) {
			QualitySettings.SetQualityLevel(3, false);
			PlayerPrefs.SetString("PerformanceLevel", "High");
		}

		// Default for devices from 513 to 1024 MB: quality 1, stored as Low.
		if (!PlayerPrefs.HasKey("PerformanceLevel")) {
			QualitySettings.SetQualityLevel(1, false);
			PlayerPrefs.SetString("PerformanceLevel", "Low");
		}

		// Night and Rain are reset to off every time the menu starts.
		PlayerPrefs.SetString ("Night", "False");
		PlayerPrefs.SetString ("Rain", "False");

		// DisplayCurrentLevel stores the restored index again, together with its LevelRequested
		// value.
		if (PlayerPrefs.HasKey ("CurrentLevel")) {
			CurrentLevel = PlayerPrefs.GetInt ("CurrentLevel");
		}
				
		DisplayCurrentLevel ();


		OptionName.text = thisLanguageManager.GetTextValue("Menu.Options");
		StartName.text = thisLanguageManager.GetTextValue("Menu.Start");
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}  

		// Polling every 0.1 seconds instead of every frame means a held stick moves the focus
		// about ten steps a second.
		if (!ControllerWaiting) {
			StartCoroutine (SlowCaptureController ());
		}
			
		transform.LookAt (CameraTarget.transform);
	}

	/// <summary>
	/// The flag is set before the wait, so Update does not start a second coroutine during those
	/// 0.1 seconds.
	/// </summary>
	private IEnumerator SlowCaptureController()
	{
		ControllerWaiting = true;
		yield return new WaitForSeconds(0.1f);
		ControllerWaiting = false;

		CaptureController ();
	}

	/// <summary>
	/// The threshold of 0.5 ignores small stick movements. Positive Vertical3 raises the index,
	/// while positive Vertical lowers it.
	/// </summary>
	public void CaptureController()
	{		
		if (Input.GetAxis ("Vertical3") > 0.5f) {
			controlIndex++;
		} 


		if (Input.GetAxis ("Vertical3") < -0.5f) {
			controlIndex--;
		} 




		if (Input.GetAxis ("Vertical") > 0.5f) {
			controlIndex--;
		} 


		if (Input.GetAxis ("Vertical") < -0.5f) {
			controlIndex++;
		} 



		// Stepping up from 10 gives 11, which becomes 0; stepping down from 0 becomes 10.
		if (controlIndex > 10) {
			controlIndex = 0;
		}

		if (controlIndex < 0) {
			controlIndex = 10;
		}
	}

	public void TwitterFollow()
	{
		Application.OpenURL("https://twitter.com/example_studio");
	}

	/// <summary>
	/// OnGUI stops drawing while this overlay is active, so its buttons disappear during a load.
	/// </summary>
	public void SetLoading()
	{
		LoadingBackground.SetActive (true);
	}


	public void MoreGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	/// <summary>
	/// With 10 backgrounds, index 9 steps to 10 and wraps to 0.
	/// </summary>
	public void NextLevel()
	{
		CurrentLevel += 1;

		if (CurrentLevel > LevelBackgrounds.Length - 1) {
			CurrentLevel = 0;
		} 

		DisplayCurrentLevel ();
	}

	/// <summary>
	/// Below 0 the index wraps to the last background.
	/// </summary>
	public void PrevLevel()
	{
		CurrentLevel -= 1;

		if (CurrentLevel < 0) {		
			CurrentLevel = LevelBackgrounds.Length - 1;
		} 
			
		DisplayCurrentLevel ();
	}

	/// <summary>
	/// Menu order differs from the requested number, so index 2 stores LevelRequested 4. Indices
	/// above 9 set neither value, and the background lookup requires the index to be within
	/// LevelBackgrounds.
	/// </summary>
	public void DisplayCurrentLevel()
	{	
		PlayerPrefs.SetInt ("CurrentLevel", CurrentLevel);

		if (CurrentLevel == 0) {
			PlayerPrefs.SetInt ("LevelRequested", 10);
			SceneName.text = thisLanguageManager.GetTextValue("Menu.SouthernEngland");
		} else 		if (CurrentLevel == 1) {
			PlayerPrefs.SetInt ("LevelRequested", 2);
			SceneName.text = thisLanguageManager.GetTextValue("Menu.MountainPass");
		} else 	if (CurrentLevel == 2) {
			PlayerPrefs.SetInt ("LevelRequested", 4);
			SceneName.text = thisLanguageManager.GetTextValue("Menu.CountryLoop");
		} else 	if (CurrentLevel == 3) {
			PlayerPrefs.SetInt ("LevelRequested", 12);
			SceneName.text = thisLanguageManager.GetTextValue("Menu.India");
		} else 	if (CurrentLevel == 4) {
			PlayerPrefs.SetInt ("LevelRequested", 6);
			SceneName.text = thisLanguageManager.GetTextValue("Menu.Subway");
		} else 	if (CurrentLevel == 5) {
			PlayerPrefs.SetInt ("LevelRequested", 3);
			SceneName.text = thisLanguageManager.GetTextValue("Menu.PortOfCall");
		} else 	if (CurrentLevel == 6) {
			PlayerPrefs.SetInt ("LevelRequested", 5);
			SceneName.text = thisLanguageManager.GetTextValue("Menu.Metropolis");
		} else 	if (CurrentLevel == 7) {
			PlayerPrefs.SetInt ("LevelRequested", 7);
			SceneName.text = thisLanguageManager.GetTextValue("Menu.Airport");
		} else 	if (CurrentLevel == 8) {
			PlayerPrefs.SetInt ("LevelRequested", 1);
			SceneName.text = thisLanguageManager.GetTextValue("Menu.Desert");
		} else 	if (CurrentLevel == 9) {
			PlayerPrefs.SetInt ("LevelRequested", 8);
			SceneName.text = thisLanguageManager.GetTextValue("Menu.KidsScene");
		}
		
		CurrentBackground.sprite = LevelBackgrounds [CurrentLevel];
	}


	/// <summary>
	/// The analytics event carries the menu index. Index 9 loads build scene 8 and every other
	/// index loads scene 11; LevelRequested was already stored by DisplayCurrentLevel.
	/// </summary>
	public void StartSelectedLevel()
	{
		SetLoading ();

		string eventName = "StartLevel";
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("Level", CurrentLevel);

		// Send event Analytic
		Analytics.CustomEvent(eventName, parameters);

		if (CurrentLevel == 9) {
			Application.LoadLevel (8);
		} else {
			Application.LoadLevel (11);
		}
	}
				

	/// <summary>
	/// Each loader below stores a LevelRequested number, shows the overlay and loads scene 13.
	/// Together they use the same ten numbers that DisplayCurrentLevel stores.
	/// </summary>
	public void LoadMountainPass()
	{
		PlayerPrefs.SetInt("LevelRequested", 2);
		SetLoading ();
		Application.LoadLevel (13);
	}

	public void CountryLoop()
	{
		PlayerPrefs.SetInt("LevelRequested", 4);
		SetLoading ();
		Application.LoadLevel (13);
	}


	public void LoadPortsOfCall()
	{
		PlayerPrefs.SetInt("LevelRequested", 3);
		SetLoading ();
		Application.LoadLevel (13);
	}


	public void LoadSubwayScene()
	{
		PlayerPrefs.SetInt("LevelRequested", 6);
		SetLoading ();
		Application.LoadLevel (13);
	}




	public void LoadCityScene()
	{
		PlayerPrefs.SetInt("LevelRequested", 5);
		SetLoading ();
		Application.LoadLevel (13);
	}



	public void LoadKidsScene()
	{
		PlayerPrefs.SetInt("LevelRequested", 8);
		SetLoading ();
		Application.LoadLevel (13);
	}


	/// <summary>
	/// Unlike the level loaders, this stores 9 and loads build scene 9.
	/// </summary>
	public void LoadOptionsScene()
	{
		PlayerPrefs.SetInt("LevelRequested", 9);
		SetLoading ();
		Application.LoadLevel (9);
	}


	public void LoadEngladScene()
	{
		PlayerPrefs.SetInt("LevelRequested", 10);
		SetLoading ();
		Application.LoadLevel (13);
	}



	public void LoadAirportScene()
	{
		PlayerPrefs.SetInt("LevelRequested", 7);
		SetLoading ();
		Application.LoadLevel (13);
	}


	public void LoadDesertScene()
	{
		PlayerPrefs.SetInt("LevelRequested", 1);
		SetLoading ();
		Application.LoadLevel (13);
	}

	public void LoadIndianScene()
	{
		PlayerPrefs.SetInt("LevelRequested", 12);
		SetLoading ();
		Application.LoadLevel (13);
	}



	/// <summary>
	/// Draws the two link buttons and applies keyboard or controller focus.
	/// </summary>
	public void OnGUI()
	{
		if (LoadingBackground.activeInHierarchy) {
			return;
		}

		GUI.skin = CustomSkin;

		// Sizes are written into the shared skin each frame; a width of 1000 gives 21 for buttons
		// and 25 for boxes.
		if (Screen.width >= 1200) {
			CustomSkin.button.fontSize = 35;
			CustomSkin.box.fontSize = 35;
		} else if (Screen.width > 900) {
			CustomSkin.button.fontSize = 21;
			CustomSkin.box.fontSize = 25;
		} else if (Screen.width > 600) {
			CustomSkin.button.fontSize = 19;
			CustomSkin.box.fontSize = 19;
		} else {
			CustomSkin.button.fontSize = 14;
			CustomSkin.box.fontSize = 14;
		}

		int Height = (Screen.height - 150) / 5;
		int Width = (Screen.width - ((Screen.width / 4))) / 2;

		Rect rrTitleLogo = GUIHelper.screenRect (0.55f, 0.01f, 0.4f, 0.08f);		
		Rect rrStartButton = GUIHelper.screenRect (0.55f, 0.1f, 0.4f, 0.08f);
		Rect rrSelectButton = GUIHelper.screenRect (0.55f, 0.19f, 0.4f, 0.08f);
		Rect rrSelectButton2 = GUIHelper.screenRect (0.55f, 0.28f, 0.4f, 0.08f);
		Rect rrSelectButton3 = GUIHelper.screenRect (0.55f, 0.37f, 0.4f, 0.08f);
		Rect rrSelectButton4 = GUIHelper.screenRect(0.55f, 0.46f, 0.4f, 0.08f);
		Rect rrSelectButton5 = GUIHelper.screenRect (0.55f, 0.55f, 0.4f, 0.08f);
		Rect rrSelectButton6 = GUIHelper.screenRect(0.55f, 0.64f, 0.4f, 0.08f);
		Rect rrSelectButton7 = GUIHelper.screenRect(0.55f, 0.73f, 0.4f, 0.08f);
		Rect rrSelectButton8 = GUIHelper.screenRect(0.55f, 0.82f, 0.4f, 0.08f);
		Rect rrSelectButton9 = GUIHelper.screenRect(0.55f, 0.91f, 0.4f, 0.08f);

		Rect TwitterRect = GUIHelper.screenRect (0.06f, 0.865f, 0.13f, 0.15f);
		Rect MoreGamesRect = GUIHelper.screenRect (0.21f, 0.865f, 0.25f, 0.15f);

		// A default GUIStyle has no background, so these buttons show only their centred textures.
		GUIStyle buttonStyle = new GUIStyle();
		buttonStyle.alignment = TextAnchor.MiddleCenter;

		if (GUI.Button (TwitterRect, TwitterButton, buttonStyle)) {
			TwitterFollow ();
		}
			
		if (GUI.Button (MoreGamesRect, MoreGamesButton, buttonStyle)) {
			MoreGames ();
		}

		// Focuses the control whose name is controlIndex as text, such as "3".
		GUI.FocusControl (controlIndex + string.Empty);

	}
}
