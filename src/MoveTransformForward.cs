/*
 * Holds a serialized direction vector that SetSpeed replaces.
 */
using UnityEngine;

public class MoveTransformForward : MonoBehaviour {

	[SerializeField]
	private Vector3 _direction;

	void Start ()
	{
		
	}
	
	
	void Update ()
	{

	}
	

	public void SetSpeed(Vector3 newDirection){
		_direction = newDirection;
	}
}
