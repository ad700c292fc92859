/*
 * On start, tilts the object by a random whole number from -10 to 9 degrees on each axis.
 */
using UnityEngine;

public class RotateHat : MonoBehaviour {

	void Start ()
	{
		transform.Rotate(Random.Range(-10, 10), Random.Range(-10, 10), Random.Range(-10, 10));
	}
	

	void Update ()
	{
	
	}
}
