using UnityEngine;

/// <summary>
/// Holds no data or behaviour; Start and Update are empty.
/// </summary>
public class ButtonCharacterColors : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
