/*
 * Spawns one randomly chosen cliff prefab at this object's position as its child, with its
 * rotation and scale reset.
 */
using UnityEngine;

public class CreateCliffsPrefab : MonoBehaviour
{

    [SerializeField]
    private GameObject[] _prefabs;

    // Use this for initialization
    void Start()
    {
        int randInd = Random.Range(0, _prefabs.Length);

        GameObject go = Instantiate(_prefabs[randInd], this.transform.position, Quaternion.identity);
        go.transform.parent = this.transform;

        // Setting parent keeps world values, so local rotation and scale are zeroed and reset here
        // to take on the parent's orientation and size.
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }
}
