/*
 * Destroys its game object LifeTime seconds after Awake; LifeTime defaults to one.
 */
using UnityEngine;

[System.Serializable]
public class PassengerDeSpawn : MonoBehaviour
{
	public int LifeTime;
	
	public PassengerDeSpawn () {
		LifeTime = 1;
	}
	
	public void Awake () {
	   
		Destroy(gameObject,LifeTime);
	}
	
}
