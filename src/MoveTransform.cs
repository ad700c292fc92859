/*
 * Moves the object by _direction units per second in the chosen space; SetSpeed replaces that
 * velocity.
 */
using UnityEngine;

public class MoveTransform : MonoBehaviour
{
	[SerializeField]
	private Vector3 _direction;
	[SerializeField]
	private Space _space;

	void Start ()
	{
		
	}
	
	void Update ()
	{
		transform.Translate (_direction * Time.deltaTime, _space);
	}

	public void SetSpeed(Vector3 newDirection){
		_direction = newDirection;
	}
}
