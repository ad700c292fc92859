/*
 * Trigger volume that destroys tagged objects ahead of it along z, optionally only those closer
 * than a set distance.
 */
using UnityEngine;

public class DestroyOverlappingForward : MonoBehaviour
{

    [SerializeField]
    private string _tagName = "RoadItem";
    [SerializeField]
    private float _minDistToDestroy = 1.0f;
    [SerializeField]
    private bool _useMinDist = true;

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
        if (other.gameObject.tag == _tagName)
        {
            // Objects level with or behind this one in z are never destroyed.
            if (other.transform.position.z > transform.position.z) 
            {
                float dist = Vector3.Distance(transform.position, other.transform.position);
                // With the default limit of 1, an item 0.6 away is destroyed and one 1.5 away is
                // kept, unless _useMinDist is false, which makes any item ahead go.
                if (dist < _minDistToDestroy || !_useMinDist)
                {
                    Destroy(other.gameObject);
                }
            }
        }
    }
}
