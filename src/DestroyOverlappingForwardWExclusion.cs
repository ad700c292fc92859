/*
 * Trigger volume that destroys tagged objects ahead of it along z within one unit, except objects
 * listed as exclusions.
 */
using UnityEngine;

public class DestroyOverlappingForwardWExclusion : MonoBehaviour {

    [SerializeField]
    private GameObject[] _exclusions;

    [SerializeField]
    private string _tagName = "RoadItem";

    private void OnTriggerEnter(Collider other)
    {
        Process(other);
    }

    private void OnTriggerStay(Collider other)
    {
        Process(other);
    }


    private void Process(Collider other)
    {
        // Exclusions are checked before the tag, so a listed object is kept whatever its tag or
        // distance.
        if (IsObjectInExclusionList(other.gameObject)) 
        {
            return;
        }

        if (other.gameObject.tag == _tagName)
        {
            if (other.transform.position.z > transform.position.z)
            {
                
                float dist = Vector3.Distance(transform.position, other.transform.position);
                // The threshold is fixed at one unit: an item 0.8 away is destroyed, one 1.2 away
                // is kept.
                if (dist < 1.0f)
                {
                    Destroy(other.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Compares by object reference in a linear scan over the list, returning true on the first
    /// match; an empty list excludes nothing.
    /// </summary>
    private bool IsObjectInExclusionList(GameObject gameObjectToTest)
    {
        for (int i = 0; i < _exclusions.Length; ++i)
        {
            if (_exclusions[i] == gameObjectToTest) 
            {
                return true;
            }
        }

        return false;
    }
}
