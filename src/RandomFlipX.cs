/*
 * On start, mirrors the object along local X with even odds.
 */
using UnityEngine;

public class RandomFlipX : MonoBehaviour {

	
	void Start ()
	{
		if (Random.value > 0.5f)
		{
			transform.localScale = new Vector3(
				-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}
	}
	

	void Update ()
	{
	
	}
}
