/*
 * AddExplosiveForce pushes the assigned rigidbody with 10000 along each axis, if one is set.
 */
using UnityEngine;

public class RagdollController : MonoBehaviour 
{
	[SerializeField]
	private Rigidbody _forceAddPoint;

	private int force = 10000;

	void Start () 
	{
	}

	public void AddExplosiveForce()
	{
		if (_forceAddPoint != null) {
			_forceAddPoint.AddForce (force, force, force);
		}
	}
	
	void Update () 
	{
	
	}
}
