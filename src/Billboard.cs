using UnityEngine;

/// <summary>
/// Turns this object toward the main camera every frame, using down as the up vector.
/// </summary>
public class Billboard : MonoBehaviour
{

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Using -Vector3.up flips the roll, which suits sprites authored upside down.
        transform.LookAt(Camera.main.transform.position, -Vector3.up);
	}
}
