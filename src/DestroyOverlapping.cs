/*
 * Trigger volume that destroys overlapping objects carrying the configured tag, and walls lying
 * ahead along x when both flags allow it.
 */
using UnityEngine;

public class DestroyOverlapping : MonoBehaviour
{
    [SerializeField]
    private string _tagName = "RoadItem";
    [SerializeField]
    private bool _destroyForwardRoadItems = true;
    [SerializeField]
    private bool _destroysWalls = true;
      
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
            Destroy(other.gameObject);
        }
        else if (other.gameObject.tag == "Wall") 
        {
            // Walls are removed only if ahead of this object in x and both flags are true; walls
            // behind or level always survive.
            if (other.transform.position.x > transform.position.x && _destroyForwardRoadItems  &&  _destroysWalls)
            {
                Destroy(other.gameObject);
            }
        }
    }
}
