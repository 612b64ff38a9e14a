/*
 * Turns this object to face target every frame.
 */
using UnityEngine;

public class GroundCamera : MonoBehaviour
{
	public Transform target;

	void Start ()
	{		
	}
	
	void Update ()
	{
		transform.LookAt(target);
	}
}
