using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    // Seconds from Start; callers add this component and keep the default.
    [SerializeField]
    private float _delay = 5f;

    void Start()
    {
        Destroy(gameObject, _delay);
    }
}
