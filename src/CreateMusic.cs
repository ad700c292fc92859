using UnityEngine;

public class CreateMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Reuses a "Music" object that already exists, so music keeps playing across scenes
        // instead of being duplicated.
        GameObject objNew = GameObject.Find("Music");
        Debug.Log("music == null = " + (objNew == null));

        if (objNew == null)
        {
            objNew = GameFactory.CreateGameObject("Music/Music", transform.position, Quaternion.identity);
            objNew.transform.parent = this.transform;
            objNew.transform.localPosition = Vector3.zero;
            // The name must stay "Music" for the lookup above to find it later.
            objNew.name = "Music";
        }
        else
        {
            // The existing music object is re-parented under this object and centred on it.
            objNew.transform.parent = this.transform;
            objNew.transform.localPosition = Vector3.zero;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
