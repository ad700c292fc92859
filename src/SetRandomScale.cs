/*
 * On start, scales the object uniformly by a random factor between _minScale and _maxScale.
 */
using UnityEngine;

public class SetRandomScale : MonoBehaviour {

	[SerializeField]
	private float _minScale = 1;
	[SerializeField]
	private float _maxScale = 1;

	void Start ()
	{
		var scale = Random.Range (_minScale, _maxScale);
		transform.localScale = new Vector3 (scale, scale, scale);
	}

	void Update ()
	{
	
	}
}
