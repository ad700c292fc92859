/*
 * Spins every listed wheel each frame by _rotateSpeed degrees per second around its own local
 * axes.
 */
using UnityEngine;

public class TankRotatingWheels : MonoBehaviour
{
    [SerializeField]
    private Transform[] _wheels;

    [SerializeField]
    private Vector3 _rotateSpeed;

    private void Update()
    {
        for (int i = 0; i < _wheels.Length; i++)
        {
            _wheels[i].Rotate(_rotateSpeed * Time.deltaTime);
        }
    }
}
