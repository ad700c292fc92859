/*
 * Tank unit driven by a small state machine. _action holds the per-frame behaviour (idle, moving
 * toward the opponent, or shooting), and OnUpdate runs it, then checks for death and pins the
 * tank's height. OnStart subscribes to its side's command events in GameModel, and
 * OnDisableBaseCharacter removes the same handlers; an attack command switches from idle to
 * moving. While moving, a periodic AI pass picks a target and either fires a grenade at it or
 * re-plans. Shooting returns to moving after a random 5 to 6 second pause.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurretCharacter : BaseCharacter
{
	
    public float AttackRadius = 30f;
    private System.Action _action;
    private Vector3 _startPosition;
    /// <summary>
    /// Seconds between AI passes while moving. A pass that re-plans sets it to a random value
    /// between AIRefreshMin and AIRefreshMax.
    /// </summary>
    private float _aiRefresh = 0.444f;
    private float _aiTimer;

    [SerializeField]
    public int AmmoMaxCount = 1;
    [SerializeField]
    public int AmmoCurrent = 1;

    public Transform _raycastPoint;

    private float _attackCooldownTimer;
    /// <summary>
    /// Minimum seconds of moving between shots; its timer only advances in ActionMovingToOpponent.
    /// </summary>
    private float _attackCooldownMax = 1f;

    public bool stopsWhenShoots;

    public Transform FiringPos;
    public ParticleSystem FiringParticles;

    public float minAttackDistance;

    public Rigidbody rigidbody;
    private float _startSpeed = 1f;

    public Transform FrontPoint;
    public Transform Turret;
    public GameObject DestoyedPrefab;

    /// <summary>
    /// Height captured in OnStart; OnUpdate and the AI pass force the tank back to it.
    /// </summary>
    private float _startY;

    public float HealthForDamageParticles = 40f;
    public float AIRefreshMin = 0.5f;
    public float AIRefreshMax = 3f;
    public ParticleSystem DamageParticles;

    private ParticleSystem.EmissionModule _damageParticlesEmission;

    public AISmoothLookAT TurretAI;

    [SerializeField]
    private scrollinguvs.ScrollingUVs _scrollingUVs;
    [SerializeField]
    private TankRotatingWheels _tankRotatingWheels;
    [SerializeField]
    private TurretGattlingRotate _rotateTransformLocal;
    
    public override void OnEnableBaseCharacter()
    {
    }

    public override void OnDisableBaseCharacter()
    {
        if (IsEnemy())
        {
            GameModel.OnOpponentAttackStart -= RecieveCommandAttack;
            GameModel.OnOpponentDefenseStart -= RecieveCommandDefense;
            GameModel.OnOpponentIdleStart -= RecieveCommandIdle;
        }
        else
        {
            GameModel.OnPlayerAttackStart -= RecieveCommandAttack;
            GameModel.OnPlayerDefenseStart -= RecieveCommandDefense;
            GameModel.OnPlayerIdleStart -= RecieveCommandIdle;
            GameModel.OnPlayerWin -= OnPlayerWin;
        }
    }

    public override void OnUpdate ()
    {
        // OnStart sets _action to ActionIdle, and only the StartAction methods replace it. Death
        // fires only when lives drops below zero, not at exactly zero.
        _action();

        if (lives < 0f)
        {
            Death();
        }
        transform.position = new Vector3(transform.position.x, _startY, transform.position.z);
    }

    public override void OnStart()
    {
        IsTank = true;
        SetTreadTrails(false);
        
        if(_rotateTransformLocal != null)
            _rotateTransformLocal.enabled = false;
        
        gameObject.AddComponent<RemoveNearbyFormationButtons>();
        
        Debug.Log(" TANK ONSTART ");
        
        if (_scrollingUVs != null) _scrollingUVs.enabled = false;
        if (_tankRotatingWheels != null) _tankRotatingWheels.enabled = false;
        
        _startY = transform.position.y;
        DamageParticles.gameObject.SetActive(false);

        if (IsEnemy())
        {
            GameModel.OnOpponentAttackStart += RecieveCommandAttack;
            GameModel.OnOpponentDefenseStart += RecieveCommandDefense;
            GameModel.OnOpponentIdleStart += RecieveCommandIdle;
        }
        else
        {
            GameModel.OnPlayerAttackStart += RecieveCommandAttack;
            GameModel.OnPlayerDefenseStart += RecieveCommandDefense;
            GameModel.OnPlayerIdleStart += RecieveCommandIdle;
            GameModel.OnPlayerWin += OnPlayerWin;
        }
        // Enemy and ally tanks are scheduled for LateRemoveTank after up to one second; only tanks
        // of neither side skip it.
        if (IsEnemy() || IsAlly())
        {
            Invoke("LateRemoveTank", Random.value);
        }
        StartActionIdle();
    }

    /// <summary>
    /// Turns the tank to yaw -90. Unless it sits at x -400 or further left, it then decrements
    /// GameModel.EnemyTanks, for ally tanks too, and removes the tank quietly.
    /// </summary>
    void LateRemoveTank()
    {
        transform.eulerAngles = new Vector3(0f, -90f, 0f);
        if (transform.position.x > -400f)
        {
            GameModel.EnemyTanks--;
            DeathQuiet();
        }
    }

    private void RecieveCommandAttack()
    {
        StartActionMovingToOpponent();
        SetTreadTrails(true);
    }

    private void SetTreadTrails(bool isActive)
    {
    }

    private void RecieveCommandDefense()
    {
    }

    private void RecieveCommandIdle()
    {
    }

    private void OnPlayerWin()
    {
    }

    private void SetStartPos()
    {
        _startPosition = transform.position;
    }

    /// <summary>
    /// Kills the tank if it has not moved since SetStartPos. Unity's Vector3 equality allows only a
    /// tiny tolerance, so any real movement spares it.
    /// </summary>
    private void CheckStartPos()
    {
        if (_startPosition == transform.position)
        {
            Death();
        }
    }
    
    /// <summary>
    /// Same bookkeeping as Death, including the enemy kill count, but without sound, wreck or
    /// explosion.
    /// </summary>
    public void DeathQuiet()
    {
        if (IsAlly())
        {
            GameModel.RegisterAllyTroopDeath(this.transform);
        }else if(IsEnemy())
        {
            Manager.enemiesKilled++;
            GameModel.RegisterEnemyTroopDeath(this.transform);
        }
        else
        {
            GameModel.RegisterPlayerTroopDeath(this.transform);
        }
        Destroy(gameObject);
    }
    
    public void Death()
    {
        GameSounds.Instance.PlaySplatSounds(transform.position);
        
        if (IsAlly())
        {
            GameModel.RegisterAllyTroopDeath(this.transform);
        }else if(IsEnemy())
        {
            Manager.enemiesKilled++;
            GameModel.RegisterEnemyTroopDeath(this.transform);
        }
        else
        {
            GameModel.RegisterPlayerTroopDeath(this.transform);
        }
        Instantiate(DestoyedPrefab, transform.position, transform.rotation);
        GameFactory.CreateGameObject("Game/Explosion4", transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    public void StartActionMovingToOpponent()
    {
        _action = ActionMovingToOpponent;
    }

    public void ActionMovingToOpponent()
    {
        // Both timers advance only in this state, so time spent shooting does not count toward the
        // next shot's cooldown.
        _aiTimer += Time.deltaTime;
        _attackCooldownTimer += Time.deltaTime;
        if (_aiTimer > _aiRefresh)
        {
            UpdateCanSeeOpponent();

            findCurrentOpponent();

            var isAlliesInFront = AreAlliesInFront();

            _aiTimer = 0f;
            // With no target the distance becomes 150, beyond the default 30 attack radius, so no
            // shot is attempted.
            if (currentTarget != null)
                distance = Vector3.Distance(transform.position, currentTarget.transform.position);
            else distance = 150f;
            // A shot needs the target between 15 and AttackRadius units away, more than one second
            // of cooldown and a clear line of sight. For example, at distance 10 the close-range
            // branch runs instead.
            if (currentTarget != null && distance < AttackRadius && distance > 15f
                && _attackCooldownTimer > _attackCooldownMax && _canSeeOpponent)
            {
                StartActionShooting();
                _attackCooldownTimer = 0f;
            }
            else if (currentTarget != null)
            {
                var targetPos = currentTarget.position;
                if (isAlliesInFront)
                {
                    targetPos = transform.position;
                    if (Random.value > 0.5f)
                        targetPos.z += 10f;
                    else targetPos.z -= 10f;
                    _aiRefresh = Random.Range(AIRefreshMin, AIRefreshMax);
                }
                else if(distance < 16f)
                {
                    targetPos = currentTarget.position - transform.position;
                    _aiRefresh = Random.Range(AIRefreshMin, AIRefreshMax);
                }
                else if (EnemiesInFront())
                {
                    targetPos = transform.position;
                    targetPos.x += 10f;
                    targetPos.z = 40f;
                    _aiRefresh = Random.Range(AIRefreshMin, AIRefreshMax);
                }
                else
                {
                    // With the default refresh of 0.444, this makes the next frame run another
                    // pass. After a longer random refresh, e.g. 2 s, the wait shrinks to about
                    // 1.56 s.
                    _aiTimer = 0.444f;
                }
                
                transform.position = new Vector3(transform.position.x, _startY, transform.position.z);
            }
        }
    }

    public void StartActionIdle()
    {
        _action = ActionIdle;
    }

    public void ActionIdle()
    {
        
    }

    public void StartActionShooting()
    {
        _action = ActionShooting;
        FiringParticles.gameObject.SetActive(true);
        FiringParticles.Play();
        AmmoCurrent -= 1;
        _attackCooldownTimer = 0f;
        // Shooting lasts 5 to 6 seconds. The AI pass zeroed _aiTimer just before calling this, so
        // ActionShooting times from zero.
        _shootCooldownTimerMax = 1f + Random.value + 4f; 

        // The grenade is created at the target's position and exploded at once, so the shot lands
        // without any flight. The AI pass calls this only after checking that currentTarget is
        // set.
        var grenade = GameFactory.CreateGameObject("Game/GrenadeExplosive2", currentTarget.position, Quaternion.identity);
        grenade.GetComponent<Grenade>().IsEnemy = this.IsEnemy();
        grenade.GetComponent<Grenade>().ExplodeL();
        if(_rotateTransformLocal != null)
            _rotateTransformLocal.enabled = true;
    }
    
        

    private float _shootCooldownTimerMax = 2f;
    public void ActionShooting()
    {
        _aiTimer += Time.deltaTime;
        if (_aiTimer > _shootCooldownTimerMax)
        {
            if(_rotateTransformLocal != null)
                _rotateTransformLocal.enabled = false;
            FiringParticles.gameObject.SetActive(false);
            // Back in the moving state, _aiTimer already exceeds any refresh of up to 5 seconds,
            // so an AI pass runs on the next frame.
            StartActionMovingToOpponent();
        }
    }
    
    private void UpdateCanSeeOpponent()
    {
        if (currentTarget == null)
        {
            _canSeeOpponent = false;
            return;
        }
        
        
        Vector3 target = currentTarget.position;
        // Targets within 7 units count as visible without a raycast. Otherwise, any collider on
        // the line from _raycastPoint to a point 5 units above the target blocks sight.
        if (Vector3.Distance(transform.position, currentTarget.position) < 7f)
        {
            _canSeeOpponent = true;
            return;
        }
        target.y += 5f;
        if (Physics.Linecast(_raycastPoint.position, target))
        {
            _canSeeOpponent = false;
        }
        else
        {
            _canSeeOpponent = true;
        }
    }

    private bool _canSeeOpponent;


    public bool AreAlliesInFront()
    {
        var allies = new List<GameObject>();
        // Non-enemy tanks check GameModel.AllyAllUnits, and enemy tanks check EnemyAllUnits.
        // Destroyed entries and this tank itself are skipped, and any other unit within 11 units
        // of FrontPoint counts.
        if (!IsEnemy())
            allies = GameModel.AllyAllUnits;
        else allies = GameModel.EnemyAllUnits;
        
        foreach (var unit in allies)
        {
            if (unit == null) continue;
            if (unit != this.gameObject)
            {
                if (Vector3.Distance(FrontPoint.position, unit.transform.position) < 11f)
                {
                    if (unit != null)
                        return true;
                }
            }
        }
        return false;
    }
    
    public bool EnemiesInFront()
    {
        var opponents = new List<GameObject>();
        // Uses the opposite side's list, with a wider 25-unit radius around FrontPoint.
        if (IsEnemy())
            opponents = GameModel.AllyAllUnits;
        else opponents = GameModel.EnemyAllUnits;
        
        foreach (var unit in opponents)
        {
            if (unit == null) continue;
           
                if (Vector3.Distance(FrontPoint.position, unit.transform.position) < 25f)
                {
                    if (unit != null)
                        return true;
                }
        }
        return false;
    }
    
    private float distance;


    private void OnTriggerEnter(Collider other)
    {
        var character = other.GetComponent<BaseCharacter>();
        if(character != null)
        {
            // Only non-enemy tanks deal this contact damage: 100 lives per enemy character
            // entering the trigger. Enemy tanks ignore contacts.
            if(character.IsEnemy() && !this.IsEnemy())
            {
                character.lives -= 100f;
            }
        }
    }

    public override void OnRecieveDamage()
    {
        var needsDamageParticles = lives < HealthForDamageParticles;
        // SetActive is called only when the state changes. With the default threshold of 40,
        // dropping to 39 lives turns the particles on, and they turn off again only if lives
        // climbs back to 40 or more.
        if (needsDamageParticles != DamageParticles.gameObject.activeSelf)
        {
            DamageParticles.gameObject.SetActive(needsDamageParticles);
        }
    }

    public override void SetNewOpponent(Transform opponentTransform)
    {
        // Only the turret aiming component receives the new opponent; the currentTarget used by
        // the movement AI is not changed here.
        TurretAI.target = opponentTransform;
    }
}
