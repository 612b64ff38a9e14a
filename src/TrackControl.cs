/*
 * Keeps a set of spline walkers matched to their splines and to a track choice made on screen.
 * Each frame Update makes a walker loop on a closed spline and clamp at the ends of an open one.
 * OnGUI draws a three-button toolbar, and its index picks the tag string written to every assigned
 * walker.
 */
using UnityEngine;

public class TrackControl : MonoBehaviour {

    public SplineWalkerCon[] Walkers;

    private int mDirection;
    /// <summary>
    /// Toolbar index from 0 to 2, starting at 0, so walkers get the main track tag before any
    /// click.
    /// </summary>
    private int mPreferredTrack;
	
	// Update is called once per frame
	void Update () {
        foreach (SplineWalkerCon EachWalker in Walkers)
        {
            // Walkers or splines left unassigned are skipped here, as walkers are in OnGUI.
            if (EachWalker && EachWalker.Spline)
            {
                if (EachWalker.Spline.Closed)
                {
                    EachWalker.Clamping = CurvyClamping.Loop;
                }
                else
                {
                    EachWalker.Clamping = CurvyClamping.Clamp;
                }
            }
        }
	}

    void OnGUI()
    {
        GUILayout.BeginHorizontal();
        GUILayout.EndHorizontal();

        // TRACK MENU
        GUILayout.BeginHorizontal();
            GUILayout.Label("                                    Follow Track: ");
            mPreferredTrack = GUILayout.Toolbar(mPreferredTrack, new string[3] { "Main", "Upper", "Lower" });
        GUILayout.EndHorizontal();

        foreach (SplineWalkerCon EachWalker in Walkers)
        {
            if (!EachWalker)
            {
                continue;
            }
            // OnGUI can run more than once a frame, so the tag is rewritten on each call; with
            // index 1, every walker gets the upper track tag.
            switch (mPreferredTrack)
            {
                case (0) :
                    EachWalker.AdditionalTags = "MainTrack";
                    break;
                case (1):
                    EachWalker.AdditionalTags = "UpperTrack";
                    break;
                case (2):
                    EachWalker.AdditionalTags = "LowerTrack";
                    break;
            }
        }
    }
}
