/*
 * Trigger volume that destroys any overlapping object tagged "Fence", on entry and on every stay
 * callback.
 */
using UnityEngine;

public class DestroyOverlappingFence : MonoBehaviour
{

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
        if (other.gameObject.tag == "Fence")
        {
            Destroy(other.gameObject);
        }
    }
}
