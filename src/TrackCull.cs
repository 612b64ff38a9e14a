/*
 * Shows only the track meshes that belong to a walker's current stretch of a spline. Each frame
 * the walker's travelled distance is turned into a spline position (TF). Four bands of that value
 * each enable two of four track renderers and disable the other two.
 */
using UnityEngine;

public class TrackCull : MonoBehaviour {

    public SplineWalkerDistance SplineCurvy;
    /// <summary>
    /// Needs at least four entries, each with a Renderer, since indices 0 to 3 are set directly
    /// every frame.
    /// </summary>
    public Transform[] Tracks;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // At a distance of zero or below nothing is changed, so the renderers keep the state they
        // last had.
        if (SplineCurvy.Distance > 0)
        {
            // Example: a value of 0.5 is past 0.45 but under 0.7, so tracks 1 and 2 show.
            float CurrentPosition = SplineCurvy.Spline.DistanceToTF(SplineCurvy.Distance);
            // Show Track 0 and 3
            if (CurrentPosition < 0.2f)
            {
                Tracks[0].GetComponent<Renderer>().enabled = true;
                Tracks[1].GetComponent<Renderer>().enabled = false;
                Tracks[2].GetComponent<Renderer>().enabled = false;
                Tracks[3].GetComponent<Renderer>().enabled = true;
            }
            // Show Track 0 and 1
            else if (CurrentPosition < 0.45f)
            {
                Tracks[0].GetComponent<Renderer>().enabled = true;
                Tracks[1].GetComponent<Renderer>().enabled = true;
                Tracks[2].GetComponent<Renderer>().enabled = false;
                Tracks[3].GetComponent<Renderer>().enabled = false;
            }
            // Show Track 1 and 2
            else if (CurrentPosition < 0.7f)
            {
                Tracks[0].GetComponent<Renderer>().enabled = false;
                Tracks[1].GetComponent<Renderer>().enabled = true;
                Tracks[2].GetComponent<Renderer>().enabled = true;
                Tracks[3].GetComponent<Renderer>().enabled = false;
            }
            // Show Track 0 and 3
            else
            {
                // The last band, from 0.7 up, repeats the first band's pair, so the start and end
                // of the route show the same tracks.
                Tracks[0].GetComponent<Renderer>().enabled = true;
                Tracks[1].GetComponent<Renderer>().enabled = false;
                Tracks[2].GetComponent<Renderer>().enabled = false;
                Tracks[3].GetComponent<Renderer>().enabled = true;
            }
        }
	}
}
