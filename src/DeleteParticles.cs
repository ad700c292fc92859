/*
 * Destroys its GameObject lifetime seconds after Start, one second by default.
 */
using UnityEngine;

public class DeleteParticles : MonoBehaviour {

    public float lifetime = 1f;

	void Start () {
        Destroy(this.gameObject, lifetime);
	}
}
