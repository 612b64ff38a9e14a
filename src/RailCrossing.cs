/*
 * Lowers the crossing arm and starts its sound when the Player-tagged object comes within
 * Distance, and raises it and stops the sound once that object is beyond it. State keeps each
 * animation from restarting every frame.
 */
using UnityEngine;

public class RailCrossing : MonoBehaviour {

public Transform Player;
public bool State;
public GameObject Arm;

public double Distance = 50;


	// Use this for initialization
	void Start () {
		Player = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {

		var DistanceFromPlayer = Vector3.Distance(Player.position, transform.position);
		if(DistanceFromPlayer <= Distance && !State){
			State = true;
			Arm.GetComponent<Animation>().Play("RailCrossingDown");
			if(GetComponent<AudioSource>() != null){
			     GetComponent<AudioSource>().Play();
			}
		}
		
		if(DistanceFromPlayer > Distance && State){
			State = false;
			Arm.GetComponent<Animation>().Play("RailCrossingUp");
			if(GetComponent<AudioSource>() != null){
			     GetComponent<AudioSource>().Stop();
			}
		}
	
	}
}
