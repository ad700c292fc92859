/*
 * Same check as HeadLook with the opposite result: the sprite is flipped on x only when the
 * agent's destination lies left of this object.
 */
using UnityEngine;
using UnityEngine.AI;

public class HeadLookA : MonoBehaviour {

    [SerializeField]
    private NavMeshAgent _agent;

    [SerializeField]
    private SpriteRenderer _spriteRenderer;

    private void Start() {

    }

    private void Update() {

        if (GameController.Instance.Game1SecPassed) {
            _spriteRenderer.flipX = _agent.destination.x < transform.position.x;
        }
    }
}
