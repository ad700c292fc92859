/*
 * On start, offsets the object in local space by a random vector between _min and _max.
 */
using UnityEngine;

public class RandomTranslate : MonoBehaviour {

	
	[SerializeField]
	private Vector3 _min;
	[SerializeField]
	private Vector3 _max;

	void Start ()
	{
		transform.Translate(Random.Range(_min.x, _max.x), Random.Range(_min.y, _max.y), Random.Range(_min.z, _max.z) );
	}
}
