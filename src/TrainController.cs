using UnityEngine;

/// <summary>
/// Drives a train along its spline walker and tells the other scripts its speed, its engine and
/// whether it stands at a station.
/// </summary>
public class TrainController : MonoBehaviour
{
	public static int Score;
	public static bool GotPassengerScore;

	public SplineWalkerDistance SplineCurvy;
	public TrainInfo TrainInformation;
	public int SelectedEngine;
	public bool Subway;
	public bool BreakesAdjusted;
	public int CarIndex;
	public float StationDistance = 20;

	// Use this for initialization
	void Awake () {
		SplineCurvy = GetComponent<SplineWalkerDistance>();
		// Written by TrainChooser when the engine is chosen.
		if (PlayerPrefs.HasKey("SelectedEngine")) {
			SelectedEngine = PlayerPrefs.GetInt("SelectedEngine");
		}
	}

	public float GetSpeed () {
		return SplineCurvy.Speed;
	}

	public void StopTrain () {
		SplineCurvy.Speed = 0;
	}

	public void PlayEngineSound () {
		GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// True while the train is within StationDistance of an active station.
	/// </summary>
	public bool SpawnPassenger () {
		foreach (GameObject Station in GameObject.FindGameObjectsWithTag("Station")) {
			if (Vector3.Distance(transform.position, Station.transform.position) <= StationDistance) {
				return true;
			}
		}
		return false;
	}
}
