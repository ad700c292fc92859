using UnityEngine;

/// <summary>
/// Turns this object toward the main camera every frame, keeping world up.
/// </summary>
public class BillboardA : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        transform.LookAt(Camera.main.transform.position, Vector3.up);
	}
}
