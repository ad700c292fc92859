/*
 * Spawns projectiles from a Character toward its current target. ShootVisualArrow and
 * StartActionThrowGrenade both go through Launch, which places the prefab and gives it a ballistic
 * velocity. Each then tags the shot with the shooter's side.
 */
using UnityEngine;

/// <summary>
/// Ranged part of a Character: launches its arrow or grenade prefab at the character's target.
/// </summary>
public class archer : MonoBehaviour
{
    [HideInInspector]
    public bool ArcherCanShoot;

    [SerializeField]
    private GameObject _arrowPrefab;
    [SerializeField]
    private GameObject _grenadePrefab;
    [SerializeField]
    private Transform _shootPoint;
    [SerializeField]
    private ParticleSystem[] _shootParticles;
    [SerializeField]
    private float _flightTime = 1f;

    private Character _character;

    void Start()
    {
        _character = GetComponent<Character>();
    }

    public void ForceShootParticles()
    {
        SetParticles(true);
        ShootVisualArrow();
    }

    public void ForceStopShooting()
    {
        // Emission is turned off and the flag cleared, but the systems are still played, so
        // particles already alive finish.
        ArcherCanShoot = false;
        SetParticles(false);
    }

    public void ShootVisualArrow()
    {
        Rigidbody body = Launch(_arrowPrefab);
        if (body != null)
        {
            Arrow arrow = body.GetComponent<Arrow>();
            arrow.arrowOwner = gameObject;
            arrow.IsEnemy = _character.IsEnemy();
        }
    }

    public void StartActionThrowGrenade()
    {
        Rigidbody body = Launch(_grenadePrefab);
        if (body != null)
        {
            body.GetComponent<Grenade>().IsEnemy = _character.IsEnemy();
        }
    }

    /// <summary>
    /// The velocity makes the shot land on the target after _flightTime under gravity.
    /// </summary>
    Rigidbody Launch(GameObject prefab)
    {
        // Nothing is launched before Start has found the Character, or while there is no prefab or
        // target. Callers check for null.
        if (prefab == null || _character == null || _character.currentTarget == null)
        {
            return null;
        }
        // Without a shoot point, the shot starts 3 units above the character.
        Vector3 start = _shootPoint != null ? _shootPoint.position : transform.position + Vector3.up * 3;
        GameObject shot = Instantiate(prefab, start, Quaternion.identity);
        Rigidbody body = shot.GetComponent<Rigidbody>();
        // v = d/T − g·T/2, so start + v·T + g·T²/2 lands exactly on the target. With T = 1, d =
        // (10, 0, 0) and g = (0, −9.81, 0), v is (10, 4.905, 0). This holds for a body falling
        // under Physics.gravity with no drag.
        body.velocity = (_character.currentTarget.position - start) / _flightTime - Physics.gravity * (0.5f * _flightTime);
        return body;
    }

    void SetParticles(bool isEnabled)
    {
        for (int i = 0; i < _shootParticles.Length; i++)
        {
            if (_shootParticles[i] != null)
            {
                var emission = _shootParticles[i].emission;
                emission.enabled = isEnabled;
                // Play runs for both enabling and disabling. When disabled, the system plays but
                // emits nothing new.
                _shootParticles[i].Play();
            }
        }
    }
}
