/*
 * Destroys its own GameObject when it touches a trigger tagged with _tagName. It also does so on
 * one tagged "Wall" at greater x, but only when both wall flags are set. Handling both enter and
 * stay events means an overlap that already exists or lasts still removes it.
 */
using UnityEngine;

public class DestroyOnCollision : MonoBehaviour
{
    [SerializeField] private string _tagName = "RoadItem";
    [SerializeField] private bool _destroyForwardRoadItems = true;
    [SerializeField] private bool _destroysWalls = true;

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
            Destroy(gameObject);
        }
        else if (other.gameObject.tag == "Wall")
        {
            // Walls level with or behind this object in x are ignored.
            if (other.transform.position.x > transform.position.x && _destroyForwardRoadItems && _destroysWalls)
            {
                Destroy(gameObject);
            }
        }
    }
}
