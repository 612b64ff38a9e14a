/*
 * Runs an engine selection screen: one engine model from an array is shown with its name and
 * description, and a confirm loads the requested level. Start reads the requested level from
 * player preferences, picks that level's default engine, and shows it. Next, Prev and their subway
 * variants move EngineIndex, and DisplayCurrentTrain shows whatever it points at. LoadNextLevel
 * saves a derived index under SelectedEngine, sends an analytics event with the shown engine's
 * name, and loads the scene. Keys, buttons and a stick all feed these same methods from Update.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class TrainChooser : MonoBehaviour 
{
	public GameObject[] Engines;
	public Text TrainNameText;
	public Text TrainDescriptionText;
    public GameObject LoadingObjects;

	public TrainInfo TrainInformation;

    /// <summary>
    /// Index into Engines; it stays 9 only when the requested level has no default below.
    /// </summary>
    private int EngineIndex = 9;
    /// <summary>
    /// Also the scene index that LoadNextLevel loads; it stays 1 when no preference is stored.
    /// </summary>
    private int LevelRequested = 1;
    /// <summary>
    /// Holds whether the stick was past half travel on the previous frame.
    /// </summary>
    private bool StickPushed = false;
	
	void Start()
	{
        LoadingObjects.SetActive(false);

        if (PlayerPrefs.HasKey("LevelRequested"))
        {
            LevelRequested = PlayerPrefs.GetInt("LevelRequested");
        }

        // DEFAULT
        if (LevelRequested == 6)
        {
            EngineIndex = 48;
        }
        else if (LevelRequested == 10)
        {
            EngineIndex = 12;
        }
        else if (LevelRequested == 2)
        {
            EngineIndex = 45;
        }
        else if (LevelRequested == 1)
        {
            EngineIndex = 42;
        }
        else if (LevelRequested == 7)
        {
            EngineIndex = 43;
        }
        else if (LevelRequested == 5)
        {
            EngineIndex = 50;
        }
        else if (LevelRequested == 3)
        {
            EngineIndex = 17;
        }
        else if (LevelRequested == 12)
        {
            EngineIndex = 11;
        }

		DisplayCurrentTrain();
	}
	
	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            LoadMainMenu();
        }

        CaptureController();

		transform.LookAt(TrainInformation.transform);
	}

    public void LoadMainMenu()
    {
        LoadingObjects.SetActive(true);
        Application.LoadLevel(0);
    }

    public void LoadNextLevel()
    {
        // The saved value is one less than the shown index, with gaps remapped. Shown index 35
        // gives 34, which lies in 32 to 37 and becomes 31. Shown index 0 gives -1 and wraps to the
        // last array index. Shown index 40 is saved as 40.
        int CacheEngineIndex = EngineIndex - 1;

        if (CacheEngineIndex < 0)
        {
            CacheEngineIndex = Engines.Length - 1;
        }
        else if (CacheEngineIndex > 31 && CacheEngineIndex < 38)
        {
            CacheEngineIndex = 31;
        }
        else if (EngineIndex == 40)
        {
            CacheEngineIndex = 40;
        }

        PlayerPrefs.SetInt("SelectedEngine", CacheEngineIndex);

        // Analytics
        {
            Analytics.CustomEvent("SelectedEngine", new Dictionary<string, object>
            {   { "SelectedEngine", Engines[EngineIndex].name },
            });

            // Debug to What Engine was just selected
            Debug.Log(Engines[EngineIndex].name);
        }

        LoadingObjects.SetActive(true);
        Application.LoadLevel(LevelRequested);
    }

	void DisplayCurrentTrain()
	{
		// All engines are hidden first, so only the current one stays visible.
		foreach (GameObject EachEngine in Engines)
		{
			EachEngine.SetActive(false);
		}
		Engines[EngineIndex].SetActive(true);
		TrainNameText.text = Engines[EngineIndex].GetComponent<EngineInfo>().EngineName;
		TrainDescriptionText.text = TrainInformation.TrainDescription(EngineIndex);
	}
	
	public void Next()
	{
        // On level 6, stepping moves only through a fixed cycle of five engines.
        if (LevelRequested == 6)
        {
            NextSubway();
        }
        else
        {
            EngineIndex++;
            // Forward stepping skips indices 32 to 37 and 40: from 31 the next shown is 38, from
            // 39 it is 41, and past the end it wraps to 0.
            if (EngineIndex > Engines.Length - 1)
            {
                EngineIndex = 0;
            }
            else if (EngineIndex > 31 && EngineIndex < 39)
            {
                EngineIndex = 38;
            }
            else if (EngineIndex == 40)
            {
                EngineIndex = 41;
            }
        }
		DisplayCurrentTrain();
	}

    /// <summary>
    /// Control Capture
    /// </summary>
    private void CaptureController()
    {
        // GetButtonDown is true in the first held frame only, so each press steps or loads once.
        if (Input.GetButtonDown("Fire1"))
        {
            LoadNextLevel();
        }

        if (Input.GetButtonDown("Fire5"))
        {
            Prev();
        }

        if (Input.GetButtonDown("Fire6"))
        {
            Next();
        }

        if (Input.GetButtonDown("Fire7"))
        {
            LoadMainMenu();
        }

        // Stick push past half travel steps once, until the stick comes back.
        if (Input.GetAxis("Vertical3") > 0.5f && !StickPushed)
        {
            Next();
        }
        if (Input.GetAxis("Vertical3") < -0.5f && !StickPushed)
        {
            Prev();
        }
        // Set after both checks, so a push acts on the frame it first crosses half travel.
        StickPushed = Input.GetAxis("Vertical3") > 0.5f || Input.GetAxis("Vertical3") < -0.5f;
    }
	
	public void Prev()
	{
        if (LevelRequested == 6)
        {
            PrevSubway();
        }
        else
        {
            EngineIndex--;
            // Mirrors Next: from 38 it drops to 31 through the 32 to 37 rule, from 41 it goes to
            // 39, and below 0 it wraps to the last index.
            if (EngineIndex < 0)
            {
                EngineIndex = Engines.Length - 1;
            }
            else if (EngineIndex == 40)
            {
                EngineIndex = 39;
            }
            else if (EngineIndex > 31 && EngineIndex < 38)
            {
                EngineIndex = 31;
            }
        }
		DisplayCurrentTrain();
	}

	// SUBWAYS

	public void NextSubway()
	{
		// Cycle is 13, 19, 20, 47, 48 and back to 13; any other index is left unchanged, so the
		// shown engine does not move.
		if (EngineIndex == 13)
		{
			EngineIndex = 19;
		}
		else if (EngineIndex == 19)
		{
			EngineIndex = 20;
		}
		else if (EngineIndex == 20)
		{
			EngineIndex = 47;
		}
		else if (EngineIndex == 47)
		{
			EngineIndex = 48;
		}
		else if (EngineIndex == 48)
		{
			EngineIndex = 13;
		}
	}
	public void PrevSubway()
	{
		// Walks the same cycle in reverse, with 13 wrapping to 48.
		if (EngineIndex == 19)
		{
			EngineIndex = 13;
		}
		else if (EngineIndex == 20)
		{
			EngineIndex = 19;
		}
		else if (EngineIndex == 47)
		{
			EngineIndex = 20;
		}
		else if (EngineIndex == 48)
		{
			EngineIndex = 47;
		}
		else if (EngineIndex == 13)
		{
			EngineIndex = 48;
		}
	}
}
