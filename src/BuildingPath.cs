/*
 * Shows a random-length prefix of the path pieces on start and hides the rest.
 */
using UnityEngine;

public class BuildingPath : MonoBehaviour {

    [SerializeField]
    private GameObject[] _pathParts;
    
	// Use this for initialization
	void Start () {
        int randInd = Random.Range(0, _pathParts.Length);


        for (int i = 0; i < _pathParts.Length; ++i)
        {
            // With four parts and randInd 2, parts 0 to 2 stay active and part 3 is hidden, so a
            // non-empty array always keeps part 0.
            _pathParts[i].SetActive(i <= randInd);
        }
	}
}
