/*
 * Rotates this object by a fixed Euler step every frame, after all Update calls.
 */
using UnityEngine;

public class LateRotate : MonoBehaviour {

	[SerializeField]
	private Vector3 _rotation;
	
	private void Start ()
	{
		
	}
	
	private void LateUpdate ()
	{
		transform.Rotate (_rotation);
	}
}
