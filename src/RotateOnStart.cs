/*
 * On start, turns the object to a random whole-degree yaw from 0 to 359.
 */
using UnityEngine;

public class RotateOnStart : MonoBehaviour {

	void Start ()
	{
		transform.Rotate(0, Random.Range(0, 360), 0);
	}
	

	void Update ()
	{
	
	}
}
