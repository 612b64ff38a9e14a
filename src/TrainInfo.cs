using UnityEngine;

/// <summary>
/// The engines' details, one entry per engine index.
/// </summary>
public class TrainInfo : MonoBehaviour
{
	public TrainDetails[] TrainInformation;

	public string TrainDescription (int Index) {
		return TrainInformation[Index].Description;
	}
}

[System.Serializable]
public class TrainDetails
{
	public float TrackWidth;
	public string Description;
}
