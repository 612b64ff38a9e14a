/*
 * Keeps this object's track mesh width equal to the track width of the engine the player's train
 * has selected, rebuilding the mesh only when the two differ.
 */
using UnityEngine;

public class TrackManager : MonoBehaviour {

    public TrainController Train;
    public SplinePathMeshBuilder MyTrack;
    // Use this for initialization
    void Start()
    {
        // Needs an object tagged Player with a TrainController when Start runs.
        Train = GameObject.FindGameObjectWithTag("Player").GetComponent<TrainController>();
        MyTrack = GetComponent<SplinePathMeshBuilder>();
    }
	
	// Update is called once per frame
	void Update () {
        if (MyTrack.CapWidth != Train.TrainInformation.TrainInformation[Train.SelectedEngine].TrackWidth)
        {
            MyTrack.CapWidth = Train.TrainInformation.TrainInformation[Train.SelectedEngine].TrackWidth;
            MyTrack.Refresh();
        }
	}
}
