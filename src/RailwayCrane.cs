/*
 * Drives a crane that swings between rot 0 and rotMaxCrane. In load mode it takes a crate at the
 * out position and drops it at 0, where BindCrate parents it to the container. In unload mode it
 * takes the nearest crate at 0 and drops it at the out position. CrateCount moves toward
 * CrateCountMax or zero and flips the mode on arrival, with Pause holding work until the crane
 * next swings out. RotateCrane reverses the swing and is triggered by the Horizontal3 axis, polled
 * every 0.1 seconds while the crane button is shown.
 */
using UnityEngine;
using System.Collections;

public class RailwayCrane : MonoBehaviour {
	public bool craneRotateOut;
	public bool craneAction;
	public float rot;
	public float rotMaxCrane;
	public float rotSpeedCrane;
	
	public GameObject crane;
	public GameObject cargo;
	public GameObject cargoPrefab;
	public GameObject craneHook;
	public GameObject craneContainer;
	public int CrateCountMax = 3;
	public int CrateCount;
	public bool Load = true;
	public bool Pause;
	public TrainController Engine;
	LanguageManager thisLanguageManager;
	
	public GameObject ToggleTrackButton, CraneButton;
    bool ControllerWaiting = false;
	
	// Use this for initialization
	void Start () {
	    thisLanguageManager = LanguageManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {
	   
       if(CraneButton.activeInHierarchy && !ControllerWaiting){
			StartCoroutine(SlowCaptureController());
      }	
	    
	    
	    // Reaching CrateCountMax crates switches to unloading, and reaching zero switches back to
	    // loading. Both set Pause, so no crate moves in the new mode until the crane swings out
	    // again.
	    if(Load && CrateCount >= CrateCountMax){
	       Load = false;
	       Pause = true;
	    }
	    
	    if(!Load && CrateCount <= 0){
	       Load = true;
	       Pause = true;
	    }
	
        if(rot <= 0f || rot >= rotMaxCrane){
			// Load trains
			if(Load && !Pause){
				if(!cargo && rot >= rotMaxCrane){
				    // A new crate is created only while fewer than CrateCountMax tagged crates
				    // exist; otherwise the nearest one not held or bound is reused.
				    if(GameObject.FindGameObjectsWithTag("trainCargo").Length < CrateCountMax){
					cargo = Instantiate(cargoPrefab) as GameObject;
					} else {
					 cargo = GetClosestCargo (GameObject.FindGameObjectsWithTag("trainCargo")).gameObject;
					}
					cargo.transform.position = craneHook.transform.position;
					cargo.transform.parent = craneHook.transform;
					// Kinematic and without gravity, so the crate follows the hook as its child
					// instead of falling.
					cargo.GetComponent<Rigidbody>().useGravity = false;
					cargo.GetComponent<Rigidbody>().isKinematic = true;
					craneAction = false;
				}
				else if(rot <= 0f && cargo != null && cargo.GetComponent<Rigidbody>().isKinematic == true){
					craneHook.transform.DetachChildren();
					cargo.GetComponent<Rigidbody>().useGravity = true;
					cargo.GetComponent<Rigidbody>().isKinematic = false;
					StartCoroutine(BindCrate());
					CrateCount++;
					TrainController.Score++;
				}
			}
		}
		
		// Unload trains
		if(rot <= 0f || rot >= rotMaxCrane){
		 if(!Load && !Pause){
		    if(!cargo && rot <= 0f){
		    	cargo = GetClosestCargo (GameObject.FindGameObjectsWithTag("trainCargo")).gameObject;
				cargo.transform.position = craneHook.transform.position;
				cargo.transform.parent = craneHook.transform;
				cargo.GetComponent<Rigidbody>().useGravity = false;
				cargo.GetComponent<Rigidbody>().isKinematic = true;
				craneAction = false;
			}
			else if(rot >= rotMaxCrane && cargo != null && cargo.GetComponent<Rigidbody>().isKinematic == true){
				craneHook.transform.DetachChildren();
				cargo.GetComponent<Rigidbody>().useGravity = true;
				cargo.GetComponent<Rigidbody>().isKinematic = false;
				// cargo is cleared right away here, while in load mode BindCrate clears it 0.2
				// seconds later.
				cargo = null;
				CrateCount--;
				TrainController.Score++;
			}
         }
    	}

		// Rotate the crane
		if(craneRotateOut && rot < rotMaxCrane){
			// The step scales with Time.deltaTime, so rot can pass 0 or rotMaxCrane by up to one
			// frame's step, which the <= and >= checks above accept.
			crane.transform.Rotate(Vector3.forward* rotSpeedCrane * Time.deltaTime);
			rot += rotSpeedCrane * Time.deltaTime;
			Pause = false;
		}
		else if(!craneRotateOut && rot > 0f){
			crane.transform.Rotate(-Vector3.forward* rotSpeedCrane * Time.deltaTime);
			rot -= rotSpeedCrane * Time.deltaTime;
		}
	}
 
    
    public void CaptureController()
	{
	
		if (Input.GetAxis("Horizontal3") > 0.5f)
		{
		    RotateCrane();
			
			
			}
	
	}
	
	private IEnumerator SlowCaptureController(){
		ControllerWaiting = true;
		yield return new WaitForSeconds(.1f);
		ControllerWaiting = false;
		CaptureController();
		
	}
	
	
	/// <summary>
	/// After 0.2 seconds of falling, freezes the dropped crate and parents it to craneContainer.
	/// The null check skips this if cargo was cleared meanwhile.
	/// </summary>
	IEnumerator BindCrate(){
		yield return new WaitForSeconds(0.2f);
		if(cargo != null){
			cargo.transform.parent = craneContainer.transform;
			cargo.GetComponent<Rigidbody>().useGravity = false;
			cargo.GetComponent<Rigidbody>().isKinematic = true;
			cargo = null;
		}
	}
	
	
	
	/// <summary>
	/// Returns the crate nearest the hook, skipping kinematic crates in load mode. The array must
	/// not be empty: when nothing qualifies, cargo[0] is returned.
	/// </summary>
	Transform GetClosestCargo (GameObject[] cargo){
		Transform tMin = null;
		float minDist = Mathf.Infinity;
		Vector3 currentPos = craneHook.transform.position;
		foreach (GameObject t in cargo)
		{
		    if(Load == true && t.GetComponent<Rigidbody>().isKinematic == true){
		      continue;
		    }
		    
			float dist = Vector3.Distance(t.transform.position, currentPos);
			if (dist < minDist)
			{
				tMin = t.transform;
				minDist = dist;
			}
		}
		if(tMin == null){
		   tMin = cargo[0].transform;
		}
		return tMin;
	}
	
	public void RotateCrane () {
	   craneAction = true;
	   craneRotateOut = !craneRotateOut;
	}
	
	private void OnGUI(){
	
        // The crane button shows only while the engine is stopped with CarIndex 30, and Update
        // polls the controller only then. Otherwise the track toggle is shown in the listed
        // scenes.
        if(Engine.GetSpeed() == 0 && Engine.CarIndex == 30){
    		ToggleTrackButton.SetActive(false);
    		CraneButton.SetActive(true);
    		
    	}else {
    	    CraneButton.SetActive(false);
    		 if(Application.loadedLevelName == "FarmLand"  || 
			Application.loadedLevelName == "AirportRun" || 
			Application.loadedLevelName == "Metro"  || 
			Application.loadedLevelName == "Desert"  || 
			Application.loadedLevelName == "MountainTrail" ||
			Application.loadedLevelName == "KidsScene"){
			
    		 	ToggleTrackButton.SetActive(true);
    		
    		 }
    	}	
	
	
	}
 
}
