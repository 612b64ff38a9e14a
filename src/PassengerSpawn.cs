/*
 * Spawns passengers while Engine reports a stop. Each Update, if the Spawn flag is set and
 * Engine.SpawnPassenger() is true, it shows the door blockers, hides the doors and spawns one
 * passenger. That spawn clears Spawn and starts a coroutine that sets it again after a random
 * wait. Away from a stop, the blockers are hidden and the doors shown again. The scene name
 * checked in Start decides how far below this object passengers appear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PassengerSpawn : MonoBehaviour
{ 
	public GameObject PassengerPrefab, Passenger2Prefab, Passenger3Prefab;
	public int PassengerSpawned;
	public bool Spawn;
	public int minWait;
	public int maxWait;
	public int waitTime;
	public TrainController Engine;
	public bool Subway;
	public bool MountainPass;
	public bool RollingHills;
	public bool City;
	public bool Airport;
	public bool Desert;
	public bool Port;
	public GameObject[] DoorBlockers;
	public Transform[] Doors;
	public DoubleEngineController doubleEngineController;
	
	// Use this for initialization
	public void Start () {
		DoorBlockers = GameObject.FindGameObjectsWithTag("DoorBlocker");
	
		Subway = false;
		if(Application.loadedLevelName == "Subway"){
			Subway = true;
		}else if(Application.loadedLevelName == "MountainTrail"){
			MountainPass = true;
		}else if(Application.loadedLevelName == "Metro"){
			Port = true;
		}else if(Application.loadedLevelName == "RollingHills"){
			RollingHills = true;
		}else if(Application.loadedLevelName == "FarmLand"){
			RollingHills = true;
		}else if(Application.loadedLevelName == "EnglishCountry"){
			RollingHills = true;
		}else if(Application.loadedLevelName == "City"){
			City = true;
		}else if(Application.loadedLevelName == "AirportRun"){
			Airport = true;
		}else if(Application.loadedLevelName == "Desert"){
			Desert = true;
		}
		
		PassengerSpawned = 0;
		NewWaitTime();
		// The first waitTime is drawn before these assignments, so it uses the inspector values;
		// later draws use 1 and 5.
		minWait = 1;
		maxWait = 5;
		SetSpawn();
	}
	
	// Update is called once per frame
	public void Update () {
		if(Spawn){
			if(Engine.SpawnPassenger()){
				ShowDoorBlockers();
				SpawnPassenger();
			}else{
				HideDoorBlockers();
			}
		}
		
		if(!Engine.SpawnPassenger()){
				HideDoorBlockers();
		}
	}
	
	public void HideDoorBlockers(){
		// Blockers are looked up by tag on every call, so later-tagged objects are included; each
		// one needs a Renderer.
		DoorBlockers = GameObject.FindGameObjectsWithTag("DoorBlocker");
		foreach (GameObject GameObj in DoorBlockers) {
			GameObj.GetComponent<Renderer>().enabled = false;
		}
		
		foreach (Transform child in Doors) {
				child.gameObject.SetActive(true);
		}
		
	}
	
	public void ShowDoorBlockers(){
		DoorBlockers = GameObject.FindGameObjectsWithTag("DoorBlocker");
		foreach (GameObject GameObj in DoorBlockers) {
			GameObj.GetComponent<Renderer>().enabled = true;
		}
		
		foreach (Transform child in Doors) {
				child.gameObject.SetActive(false);
		}
	}
	
	public void SpawnPassenger(){
	
		Vector3 Pos = transform.position;

	    // The Subway scene lowers the spawn point by 0.69 in total. Otherwise an engine flagged
	    // Subway gives 0.54, and the scene flags below set the rest. With no flag set, passengers
	    // appear at this object's height.
	    if(Subway){
			Pos.y -= 0.54f;
			Pos.y -= 0.15f;
		} else if(Engine.Subway){
			Pos.y -= 0.54f;
		} else if(MountainPass){
			Pos.y -= 1;
		} else if(City){
			Pos.y -= 1.3f;
		} else if(Airport){
			Pos.y -= 1;
		} else if(RollingHills){
			Pos.y -= 0.9f;
		} else if(Desert){
			Pos.y -= 1.3f;
		} else if(Port){
			Pos.y -= 1.3f;
		}
	
		GameObject Clone;
		// Integer Random.Range excludes the maximum, so v is 1, 2 or 3 and each prefab is picked
		// about a third of the time.
		int v = Random.Range(1,4);
		if(v == 1){
			Clone = (GameObject)Instantiate(Passenger2Prefab, Pos, transform.rotation);
		} else if(v == 2){
			Clone = (GameObject)Instantiate(PassengerPrefab, Pos, transform.rotation);
		} else {
			Clone = (GameObject)Instantiate(Passenger3Prefab, Pos, transform.rotation);
		}
		if(Engine.SelectedEngine == 47){
		    Clone.transform.localScale = new Vector3(0.66f,0.66f,0.66f);
		}
		
		
		// The spawned prefab must have a Rigidbody. It is pushed along this object's forward
		// direction at 0.8.
		Clone.GetComponent<Rigidbody>().velocity = transform.TransformDirection(Vector3.forward * 0.8f);
		PassengerSpawned++;
		// The passenger score point is given once: on the eleventh spawn, and only while the
		// static GotPassengerScore is still false.
		if(PassengerSpawned > 10 && !TrainController.GotPassengerScore){
			 TrainController.Score++;
			 TrainController.GotPassengerScore = true;
		}
		NewWaitTime();
		Spawn = false;
		SetSpawn();
	}
	
	
	public IEnumerator WaitMethod(){
		yield return new WaitForSeconds(waitTime);
		Spawn = true;
	}
	
	public void SetSpawn(){
		StartCoroutine(WaitMethod());
	}
	
	public void NewWaitTime(){
		// With the integer overload the maximum is excluded, so with 1 and 5 the wait is 1 to 4
		// whole seconds.
		waitTime = Random.Range(minWait, maxWait);
	}
}
