/*
 * Each frame after GameController reports Game1SecPassed, flips the sprite on x when the nav
 * agent's destination is not left of this object.
 */
using UnityEngine;
using UnityEngine.AI;

public class HeadLook : MonoBehaviour {

    [SerializeField]
    private NavMeshAgent _agent;

    [SerializeField]
    private SpriteRenderer _spriteRenderer;

    private void Start() {

    }

    private void Update() {

        if (GameController.Instance.Game1SecPassed) {
            _spriteRenderer.flipX = !(_agent.destination.x < transform.position.x);
        }
    }
}
