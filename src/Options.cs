/*
 * Runs the options screen. Start loads saved choices from PlayerPrefs. OnGUI draws one button per
 * setting, and FocusControl highlights the one picked by controlIndex. CaptureController moves
 * that index with controller axes and applies Fire1 to it, polled every 0.1 seconds through a
 * coroutine gate instead of every frame. Every change, by mouse or controller, goes through
 * ChangeSettings, which writes all settings back to PlayerPrefs and applies the quality level;
 * Escape, Fire7 and the back item all load scene 0.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Xml.Serialization;


[Serializable]
public class Options : MonoBehaviour
{
	LanguageManager thisLanguageManager;
	/// <summary>
	/// Index into the language manager's culture list of the language applied on the next language
	/// press. It advances after each change and wraps to 0 at the end of the list.
	/// </summary>
	int LanguageIndex = 2;
	public string PerformanceLevel = "Low";
	public bool OppositeTrain;
	public bool CrashesEnabled = true;
	public bool Metric = true;
	public bool Leaderboards;
	public bool RealSpeed; // Example for real speed 1 second = 1 second
	public bool LeaderboardButton = true;
	public bool MoreGamesButton;
	public bool SliderSpeed = true;
	public bool SliderEnabled = true;
	public GameObject CameraTarget;
	public GUISkin CustomSkin;
	/// <summary>
	/// Option selected by the controller, kept in 0 to 9. It matches the control names set in
	/// OnGUI, so FocusControl can highlight that button.
	/// </summary>
	int controlIndex = 0;
    /// <summary>
    /// True while a SlowCaptureController wait is running, so Update starts at most one at a time.
    /// </summary>
    bool ControllerWaiting = false;
    /// <summary>
    /// Fire1 state seen at the previous poll, compared with the current state in CaptureController.
    /// </summary>
    bool Fire1Held = false;
	
	/// <summary>
	/// Leaderboards and RealSpeed default to true and turn off only when their saved string is
	/// exactly "False". Metric and SliderEnabled keep their inspector values unless their key
	/// exists.
	/// </summary>
	public void Start(){
	    thisLanguageManager = LanguageManager.Instance;
	
		Leaderboards = true;
		if(PlayerPrefs.HasKey("Leaderboards"))
		{
			string StringLeaderboards = PlayerPrefs.GetString("Leaderboards");
			if(StringLeaderboards == "False"){
				Leaderboards = false;
			}
		}
		
		RealSpeed = true;
		if(PlayerPrefs.HasKey("RealSpeed"))
		{
			string StringRealSpeed = PlayerPrefs.GetString("RealSpeed");
			if(StringRealSpeed == "False"){
				RealSpeed = false;
			}
		}
		
		// The saved level is only stored here; QualitySettings changes only when ChangeSettings
		// runs.
		if(PlayerPrefs.HasKey("PerformanceLevel"))
		{
			PerformanceLevel = PlayerPrefs.GetString("PerformanceLevel");
		}else{
			PerformanceLevel = "Low";
		}
		
		if(PlayerPrefs.GetString("CrashesEnabled") != null && PlayerPrefs.GetString("CrashesEnabled") == "False")
		{
			CrashesEnabled = false;
		}
		
		if(PlayerPrefs.GetString("OppositeTrain") != null){
			if(PlayerPrefs.GetString("OppositeTrain") == "True"){
				OppositeTrain = true;
			} else {
				OppositeTrain = false;
			}
		}
		
		if(PlayerPrefs.HasKey("Metric")){
			if(PlayerPrefs.GetString("Metric") == "True"){
				Metric = true;
			} else {
				Metric = false;
			}
		}
		
		if(PlayerPrefs.HasKey("Slider")){
			if(PlayerPrefs.GetString("Slider") == "True"){
				SliderEnabled = true;
			} else {
				SliderEnabled = false;
			}
		}
	}


  /// <summary>
  /// Also turns this object to face CameraTarget every frame, so CameraTarget must be assigned.
  /// </summary>
  public void Update(){
     if (Input.GetKeyDown(KeyCode.Escape)) {
    		Application.LoadLevel(0);
    }
    
    if(!ControllerWaiting){
			StartCoroutine(SlowCaptureController());
	}
    
    transform.LookAt(CameraTarget.transform);
  }
  


  /// <summary>
  /// The 0.1 second wait comes before each poll, so a held stick moves controlIndex about ten times
  /// a second.
  /// </summary>
  private IEnumerator SlowCaptureController(){
		ControllerWaiting = true;
		yield return new WaitForSeconds(.1f);
		ControllerWaiting = false;
		CaptureController();
	}
  
  /// <summary>
  /// Applies the culture at the current index first and advances afterwards, then saves. Example
  /// with three languages and index 2: culture 2 is applied, the index becomes 3 and wraps to 0.
  /// </summary>
  void ChangeSelectedLanguage(){
     thisLanguageManager.ChangeLanguage (thisLanguageManager.AvailableLanguagesCultureInfo[LanguageIndex].Name);

     LanguageIndex++;
     if(LanguageIndex >= thisLanguageManager.AvailableLanguages.Count){
	  LanguageIndex = 0;
      }
     ChangeSettings();
  }
  
  
 


	/// <summary>
	/// Fire1 acts on the item under controlIndex, in the same numbering as the OnGUI control names:
	/// 1 quality, 2 derailment, 3 units, 4 language, 5 leaderboards, 6 opposite train, 7 slider, 8
	/// real speed, 9 back. Index 0 does nothing.
	/// </summary>
	public void CaptureController()
	{
	    // A press acts once, when it is first seen held.
	    if (Input.GetButton("Fire1") && !Fire1Held)
		{
		    if(controlIndex == 1){
		        // Cycles Low, Medium, High, Very Low, then back to Low, the same order as the
		        // OnGUI button. Any unrecognized value also resets to Low.
		        if(PerformanceLevel == "Low"){
					PerformanceLevel = "Medium";
					ChangeSettings();
				}else if(PerformanceLevel == "Medium"){
					PerformanceLevel = "High";
					ChangeSettings();
				}else if(PerformanceLevel == "High"){
					PerformanceLevel = "Very Low";
					ChangeSettings();
				}else{
					PerformanceLevel = "Low";
					ChangeSettings();
				}
			}
			
			else if(controlIndex == 2){
		            CrashesEnabled = !CrashesEnabled;
					ChangeSettings();
			}
			
			else if(controlIndex == 3){
		            
					Metric = !Metric;
					ChangeSettings();
					
			}
			
			else if(controlIndex == 4){
	                
					ChangeSelectedLanguage();
					ChangeSettings();
			}
			
			else if(controlIndex == 5){
		            Leaderboards = !Leaderboards;
					ChangeSettings();
			}
			
			else if(controlIndex == 6){
		            OppositeTrain = !OppositeTrain;
					ChangeSettings();
			}
			
			else if(controlIndex == 7){
		            SliderEnabled = !SliderEnabled;
					ChangeSettings();
			}
			
			else if(controlIndex == 8){
		            RealSpeed = !RealSpeed;
					ChangeSettings();
			}
			
			else if(controlIndex == 9){
		      Application.LoadLevel(0);
			}
		}
		Fire1Held = Input.GetButton("Fire1");
		
	    if (Input.GetButton("Fire7"))
		{
		    Application.LoadLevel(0);
		}
		
		// Vertical3 up or Vertical down moves to the next item, and the reverse moves back. If
		// both are pushed in one poll, their steps add up or cancel.
		if (Input.GetAxis("Vertical3") > 0.5f)
		{
		   controlIndex++;
		}
		
		if (Input.GetAxis("Vertical3") < -0.5f)
		{
		   controlIndex--;
		}
		
		if (Input.GetAxis("Vertical") > 0.5f)
		{
		   controlIndex--;
		}
		
		if (Input.GetAxis("Vertical") < -0.5f)
		{
		   controlIndex++;
		}
		
		// Wraps both ways: stepping past 9 lands on 0, and stepping below 0 lands on 9.
		if (controlIndex > 9)
		{
		   controlIndex = 0;
		}
		
		if (controlIndex < 0)
		{
		   controlIndex = 9;
		}
	}

	
	

    
	/// <summary>
	/// Assigns CustomSkin and overwrites its button and box font sizes by screen width. For
	/// example, a 1000-pixel-wide screen gets 21 for buttons and 25 for boxes.
	/// </summary>
	public void OnGUI(){
		
        GUI.skin = CustomSkin;
        if(Screen.width > 1200){
		     GUI.skin.button.fontSize = 30;
		     GUI.skin.box.fontSize = 30;
	    } else if(Screen.width > 900){
		     GUI.skin.button.fontSize = 21;
		     GUI.skin.box.fontSize = 25;
	    } else if(Screen.width > 600){
		     GUI.skin.button.fontSize = 19;
		     GUI.skin.box.fontSize = 19;
	    } else {
	         GUI.skin.button.fontSize = 14;
		     GUI.skin.box.fontSize = 14;
	    }
	    Rect f1Rect = GUIHelper.screenRect(0.05f, 0.2f, 0.4f, 0.09f);
		Rect f2Rect = GUIHelper.screenRect(0.55f, 0.2f, 0.4f, 0.09f);
		
		Rect f3Rect = GUIHelper.screenRect(0.05f, 0.35f, 0.4f, 0.09f);
		Rect f4Rect = GUIHelper.screenRect(0.55f, 0.35f, 0.4f, 0.09f);
		
		Rect f5Rect = GUIHelper.screenRect(0.05f, 0.5f, 0.4f, 0.09f);
		Rect f6Rect = GUIHelper.screenRect(0.55f, 0.5f, 0.4f, 0.09f);
		
		
		
		Rect f7Rect = GUIHelper.screenRect(0.05f, 0.65f, 0.4f, 0.09f);
		Rect f8Rect = GUIHelper.screenRect(0.55f, 0.65f, 0.4f, 0.09f);
		
		Rect f9Rect = GUIHelper.screenRect(0.55f, 0.8f, 0.4f, 0.09f);
		
		Rect BackRect = GUIHelper.screenRect(0.125f, 0.8f, 0.25f, 0.15f);
		
        int buttonH = (Screen.height-150) / 5;
      	int buttonX = (Screen.width - Screen.width/4) / 2;
		if(Screen.width < 500){
	     buttonX = buttonX + 30;
	    }
	    float ySpacing = 5;
      	
      	// Each setting is one button whose label shows its current state. Clicking it switches to
      	// the next state and saves, and the label follows on the next draw. The name set just
      	// before each button ties it to controlIndex.
      	if(PerformanceLevel == "Low"){
      	    GUI.SetNextControlName ("1");
			if(GUI.Button(f1Rect,thisLanguageManager.GetTextValue("Options.QualityLow"))){
				PerformanceLevel = "Medium";
				ChangeSettings();
			}
		} 
		else if (PerformanceLevel == "Medium"){
		    GUI.SetNextControlName ("1");
			if(GUI.Button(f1Rect,thisLanguageManager.GetTextValue("Options.QualityMedium"))){
				PerformanceLevel = "High";
				ChangeSettings();
			}
		}else if (PerformanceLevel == "High"){
		    GUI.SetNextControlName ("1");
			if(GUI.Button(f1Rect,thisLanguageManager.GetTextValue("Options.QualityHigh"))){
				PerformanceLevel = "Very Low";
				ChangeSettings();
			}
		}else{
		    GUI.SetNextControlName ("1");
			if(GUI.Button(f1Rect,thisLanguageManager.GetTextValue("Options.QualityVeryLow"))){
				PerformanceLevel = "Low";
				ChangeSettings();
			}
		}
		
		if(CrashesEnabled){
		  GUI.SetNextControlName ("2");
			if(GUI.Button(f2Rect,thisLanguageManager.GetTextValue("Options.DerailmentOn"))){
				CrashesEnabled = false;
				ChangeSettings();
			}
		  
		}else{
		    GUI.SetNextControlName ("2");
			if(GUI.Button(f2Rect,thisLanguageManager.GetTextValue("Options.DerailmentOff"))){
				CrashesEnabled = true;
				ChangeSettings();
			}
		}
		
		if(Metric){
		  GUI.SetNextControlName ("3");
			if(GUI.Button(f3Rect,thisLanguageManager.GetTextValue("Options.UnitsMetric"))){
				Metric = false;
				ChangeSettings();
			}
		  
		}else{
		    GUI.SetNextControlName ("3");
			if(GUI.Button(f3Rect,thisLanguageManager.GetTextValue("Options.UnitsImperial"))){
				Metric = true;
				ChangeSettings();
			}
		}
		
		// The label comes from GetLanguage, which names the language currently active, not the one
		// the next press selects.
		GUI.SetNextControlName ("4");
	    if(GUI.Button(f4Rect, GetLanguage())){
	      ChangeSelectedLanguage();
		}
		
		
		
		if(!SliderEnabled){
		GUI.SetNextControlName ("7");
				if(GUI.Button(f7Rect,thisLanguageManager.GetTextValue("Options.ButtonSpeed"))){
					SliderEnabled = true;
					ChangeSettings();
				}
		}else{
		        GUI.SetNextControlName ("7");
				if(GUI.Button(f7Rect,thisLanguageManager.GetTextValue("Options.SliderSpeed"))){
					SliderEnabled = false;
					ChangeSettings();
				}
		}
		
        GUIStyle controlsText = new GUIStyle();
			controlsText.alignment = TextAnchor.MiddleCenter;
			controlsText.stretchWidth = true;
		
		if(!OppositeTrain){
		  GUI.SetNextControlName ("6");
			if(GUI.Button(f6Rect,thisLanguageManager.GetTextValue("Options.OppositeNotEnabled"))){
				OppositeTrain = true;
				ChangeSettings();
			}
		  
		}else{
		    GUI.SetNextControlName ("6");
			if(GUI.Button(f6Rect,thisLanguageManager.GetTextValue("Options.OppositeEnabled"))){
				OppositeTrain = false;
				ChangeSettings();
			}
		}
		
		
		GUI.SetNextControlName ("9");
		if(GUI.Button(f9Rect,thisLanguageManager.GetTextValue("Options.Back"))){
			Application.LoadLevel(0);
		}
		
		
		if(RealSpeed){
		  GUI.SetNextControlName ("8");
			if(GUI.Button(f8Rect,thisLanguageManager.GetTextValue("Options.RealSpeed"))){
				RealSpeed = false;
				ChangeSettings();
			}
		  
		}else{
		    GUI.SetNextControlName ("8");
			if(GUI.Button(f8Rect,thisLanguageManager.GetTextValue("Options.FixedSpeed"))){
				RealSpeed = true;
				ChangeSettings();
			}
		}
		
		// The leaderboard button is drawn only when LeaderboardButton is on. Controller index 5
		// toggles Leaderboards whether or not it is drawn.
		if(LeaderboardButton){
		  if(Leaderboards){
		  GUI.SetNextControlName ("5");
			if(GUI.Button(f5Rect,thisLanguageManager.GetTextValue("Options.LeaderboardsEnabled"))){
				Leaderboards = false;
				ChangeSettings();
			}
		  
		  }else{
		    GUI.SetNextControlName ("5");
			if(GUI.Button(f5Rect,thisLanguageManager.GetTextValue("Options.LeaderboardsDisabled"))){
				Leaderboards = true;
				ChangeSettings();
			}
		  }
		}
		
		// Focuses the control named by the index as a string; index 0 matches no control name.
		GUI.FocusControl(controlIndex+String.Empty);
		
	}
	
	
	/// <summary>
	/// Writes every flag as a "True" or "False" string and the level by name, the format Start
	/// reads back, then flushes with PlayerPrefs.Save.
	/// </summary>
	public void ChangeSettings(){
			
	   		if(CrashesEnabled){
				PlayerPrefs.SetString("CrashesEnabled", "True");
			}else{
				PlayerPrefs.SetString("CrashesEnabled", "False");
			}
			
			if(Leaderboards){
				PlayerPrefs.SetString("Leaderboards", "True");
			}else{
				PlayerPrefs.SetString("Leaderboards", "False");
			}
			
			PlayerPrefs.SetString("PerformanceLevel", PerformanceLevel);
			
			// Maps levels to quality indices: Very Low 0, Low 1, Medium 2, High 3. Any other value
			// leaves the quality level unchanged.
			if(PerformanceLevel == "Low"){
				QualitySettings.SetQualityLevel(1);
			}
			else if(PerformanceLevel == "Medium"){
				QualitySettings.SetQualityLevel(2);
			}
			else if(PerformanceLevel == "High"){
				QualitySettings.SetQualityLevel(3);
			}
			else if(PerformanceLevel == "Very Low"){
				QualitySettings.SetQualityLevel(0);
			}
			
			if(RealSpeed){
				PlayerPrefs.SetString("RealSpeed", "True");
			}else{
				PlayerPrefs.SetString("RealSpeed", "False");
			}
			
			
				if(OppositeTrain){
				PlayerPrefs.SetString("OppositeTrain", "True");
			}else{
				PlayerPrefs.SetString("OppositeTrain", "False");
			}
			
			if(Metric){
				PlayerPrefs.SetString("Metric", "True");
			} else {
				PlayerPrefs.SetString("Metric", "False");
			}
			
			if(SliderEnabled){
				PlayerPrefs.SetString("Slider", "True");
			} else {
				PlayerPrefs.SetString("Slider", "False");
			}
			
			// Stores the active language code under Lang; Start here does not read this key back.
			PlayerPrefs.SetString("Lang", thisLanguageManager.language);
			PlayerPrefs.Save();
			
			
	}
	
	static void  MoreGames ()
{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
} 
	
	
/// <summary>
/// Turns a language code into a display name for the language button. Codes not listed are shown as
/// the raw code.
/// </summary>
public string GetLanguage(){
	
   if(thisLanguageManager.language == "en"){
         return "English";
   }else if(thisLanguageManager.language == "de"){
         return "Deutsch";
   }else if(thisLanguageManager.language == "pl"){
         return "Polski";
   }else if(thisLanguageManager.language == "fr"){
         return "Français";
   }else if(thisLanguageManager.language == "es"){
         return "Espagnol";
   }else if(thisLanguageManager.language == "it"){
         return "Italiano";
   }else if(thisLanguageManager.language == "pt"){
         return "Português";
   }else if(thisLanguageManager.language == "ru"){
         return "Pусский";
   }
   
        return thisLanguageManager.language;
		
}	
	

	
}
