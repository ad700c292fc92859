using UnityEngine;

public class GameObjectLookLR : MonoBehaviour
{
	[SerializeField]
	UnityEngine.AI.NavMeshAgent _agent;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		if (GameController.Instance.Game1SecPassed)
		{
			// Faces the destination by mirroring x scale: 1 when it lies to the left, else -1. The
			// whole scale is overwritten.
			bool destinationIsLeft = _agent.destination.x < transform.position.x;

			Vector3 s = Vector3.one;
			if (destinationIsLeft)
			{
				s.x = 1;
			}
			else
			{
				s.x = -1;
			}

			transform.localScale = s;
		}
    }
}
