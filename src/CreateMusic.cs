/*
 * Keeps a single music object under this object: an existing one named "Music" is moved here,
 * otherwise a new one is created from the factory.
 */
using UnityEngine;

public class CreateMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject music = GameObject.Find("Music");
        Debug.Log("music == null = " + (music == null));

        if (music == null)
        {
            // Renaming the clone to "Music" lets the Find above match it when another scene's
            // instance of this script runs.
            music = GameFactory.CreateGameObject("Music/Music", transform.position, Quaternion.identity);
            music.transform.parent = this.transform;
            music.transform.localPosition = Vector3.zero;
            music.name = "Music";
        }
        else
        {
            // The existing object is reparented and centred on this object, so no duplicate is
            // created.
            music.transform.parent = this.transform;
            music.transform.localPosition = Vector3.zero;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
