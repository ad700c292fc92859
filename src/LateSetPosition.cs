/*
 * Copies the target's world position and rotation onto this object every LateUpdate.
 */
using UnityEngine;

public class LateSetPosition : MonoBehaviour {

	[SerializeField]
	private Transform _target;

	void LateUpdate () 
	{
		transform.position = _target.position;
		transform.rotation = _target.rotation;
	}
}
