/*
 * On start, raises the object along its local Y by a random 1 to 2 units by default.
 */
using UnityEngine;

public class RandomTranslateY : MonoBehaviour {


	[SerializeField]
	private float _min = 1;
	[SerializeField]
	private float _max = 2;
	
	void Start ()
	{
		transform.Translate(0, Random.Range(_min, _max), 0);
	}
	

	void Update ()
	{
	
	}
}
