/*
 * Projectile that explodes when it sinks below a floor height, or when it touches anything other
 * than its owner after a 0.3-second arming delay. An explosion detaches the trailing particles,
 * spawns at most one hit effect and, when enabled, deals splash damage to the opposing side's
 * units from GameModel. A hit on an enemy or tank can instead leave the projectile stuck to the
 * target.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
	[HideInInspector]
	public GameObject arrowOwner;
	[SerializeField]
	private bool _destroyOnEnemyCollision;
	[SerializeField]
	private GameObject _hitFx;
	[SerializeField]
	private GameObject _hitFxInAir;
	private bool _createdFX;
	[SerializeField]
	private GameObject _detachableParticles;
	[SerializeField]
	private bool _splashDamage;
    [SerializeField]
    private float _splashDamageRadius = 20f;
    [SerializeField]
    private float _splashDamageAmount = 20f;
    public bool IsEnemy;
    private float _timeCreated;

    [SerializeField]
    private float _floorExplodeHeight = 2.7f;

    [SerializeField]
    private float _baseDamage = 1f;

    // Use this for initialization
    private void Start()
    {
        _timeCreated = Time.timeSinceLevelLoad;
	}

	private void Update () {
	    if (transform.position.y < _floorExplodeHeight)
	    {
	        DetachParticles();
	        CreateFX();
	        CauseSplashDamage();
	        Destroy(gameObject);
            GameSounds.Instance.PlayExplosion();
        }
	}

	void OnTriggerEnter(Collider other)
	{
        // Triggers are ignored for 0.3 s after Start, and also once a hit effect has been spawned,
        // so a projectile that stays attached does not explode again.
        if (Time.timeSinceLevelLoad > _timeCreated + 0.3f && !_createdFX)
        {
            if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "Tank")
            {
                if (other.gameObject != arrowOwner)
                {
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    GetComponent<Rigidbody>().isKinematic = true;
                    DetachParticles();
                    CauseSplashDamage();
                    CreateFX();

                    if (_destroyOnEnemyCollision)
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        // The projectile was made kinematic above, so once parented it simply
                        // follows the target.
                        transform.parent = other.gameObject.transform;
                    }
                    GameSounds.Instance.PlayExplosion();
                    return;
                }
            }
            if (other.gameObject != arrowOwner)
            {
                DetachParticles();
                CreateFX();
                CauseSplashDamage();
                Destroy(gameObject);
                GameSounds.Instance.PlayExplosion();
            }
        }
		
	}

	/// <summary>
	/// Unparents the particle child so its trail survives the projectile's destruction. It then
	/// stops new emission so existing particles fade out, and adds DestroyAfterTime to remove the
	/// child later.
	/// </summary>
	private void DetachParticles()
	{
		if (_detachableParticles != null)
		{
			_detachableParticles.transform.parent = null;
		    _detachableParticles.AddComponent<DestroyAfterTime>();
            var particleSystems = _detachableParticles.GetComponentsInChildren<ParticleSystem>();
		    
		    foreach (var particleSystem in particleSystems)
		    {
		        var emission = particleSystem.emission;
		        emission.enabled = false;
		    }
		}
	}

	private void CreateFX()
	{
	    // Above height 4.5 the in-air effect is preferred; otherwise the ground effect is used.
	    // _createdFX keeps it to one effect per projectile.
	    if (transform.position.y > 4.5f && _hitFxInAir != null && !_createdFX)
	    {
            Instantiate(_hitFxInAir, transform.position, Quaternion.identity);
	        _createdFX = true;
	    }
		else if (_hitFx != null && !_createdFX)
        {
            Instantiate(_hitFx, transform.position, Quaternion.identity);
            _createdFX = true;
        }
	}

    private void CauseSplashDamage()
	{
        if (!_splashDamage) return;
        var targets = IsEnemy ? GameModel.PlayerAllUnits : GameModel.EnemyAllUnits;

        var baseDamage = _baseDamage;
        // Both sides' multipliers use the player's troop count. Enemy projectiles are halved for
        // each threshold not met (0.25x below both), and player projectiles are multiplied by 2.5
        // for each (6.25x below both).
        if (IsEnemy)
        {
            if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountA)
            {
                baseDamage *= 0.5f;
            }

            if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountB)
            {
                baseDamage *= 0.5f;
            }
        }
        else
        {
            if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountA)
            {
                baseDamage *= 2.5f;
            }

            if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountB)
            {
                baseDamage *= 2.5f;
            }
        }
		
        foreach (var unit in targets)
        {
            if (Vector3.Distance(transform.position, unit.transform.position) < _splashDamageRadius)
            {
                var tempChar = unit.GetComponent<BaseCharacter>();
                if (!tempChar.IsTank)
                {
                    // Non-tank units ignore baseDamage and lose a random share of the splash
                    // amount: with the default 20, between 0 and 6 lives.
                    tempChar.lives -= _splashDamageAmount * Random.value * 0.3f;
                }
                else
                {
                    // Random.Range with ints excludes the upper bound, so tanks lose 1 to 4 times
                    // baseDamage; e.g. a base of 6.25 removes 6.25 to 25 lives.
                    tempChar.lives -= (Random.Range(1,5) * (baseDamage));
                }
            }
        }
	}
}
