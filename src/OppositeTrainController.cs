/*
 * Stops the TrainController on this object when it reports a passenger stop while moving, then
 * sets its speed to 10 after sixty seconds and re-arms five seconds later.
 */
using UnityEngine;
using System.Collections;

public class OppositeTrainController : MonoBehaviour
{
	public TrainController OppositeTrain;
	public bool Stopped;
	
	// Use this for initialization
	void Start () {
	  OppositeTrain = gameObject.GetComponent<TrainController>();
	  Stopped = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(OppositeTrain.SpawnPassenger() && !Stopped && !OppositeTrain.BreakesAdjusted && OppositeTrain.SplineCurvy.Speed > 0){
			Debug.Log("Break!");
			OppositeTrain.PlayEngineSound();
			OppositeTrain.StopTrain();
			// Stopped blocks a repeat stop on every frame until StartAgain clears it, 65 seconds
			// after the stop.
			Stopped = true;
			StartCoroutine(StartAgain());
		}
	}
	
	
	
	public IEnumerator StartAgain(){
	    Debug.Log("Start!");
		yield return new WaitForSeconds(60);
		OppositeTrain.SplineCurvy.Speed = 10;
		yield return new WaitForSeconds(5);
		Stopped = false;
		Debug.Log("End!");
	}
}
