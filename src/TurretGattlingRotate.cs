using UnityEngine;

/// <summary>
/// Spins the gatling barrels around their own z axis while enabled.
/// </summary>
public class TurretGattlingRotate : MonoBehaviour
{
    // Degrees per second.
    [SerializeField]
    private float _speed = 720f;

    void Update()
    {
        transform.Rotate(0, 0, _speed * Time.deltaTime);
    }
}
