using UnityEngine;

/// <summary>
/// Turns this transform around Y toward the target a little every frame.
/// </summary>
public class AISmoothLookAT : MonoBehaviour
{
    public Transform target;

    [SerializeField]
    private float _speed = 3f;

    void Update()
    {
        if (target == null)
        {
            return;
        }

        Vector3 direction = target.position - transform.position;
        direction.y = 0;
        if (direction.sqrMagnitude < 0.0001f)
        {
            return;
        }

        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), _speed * Time.deltaTime);
    }
}
