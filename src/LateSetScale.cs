/*
 * Forces the local scale to LateScale every frame, after Update runs.
 */
using UnityEngine;

public class LateSetScale : MonoBehaviour {

	public Vector3 LateScale;
	

	void Start () 
	{
	
	}
	
		
	void LateUpdate () 
	{
		transform.localScale = LateScale;
	}
}
