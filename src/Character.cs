/*
 * Drives one battle unit as a small state machine. OnUpdate runs the _action delegate and then the
 * _animationAction delegate every frame, and afterwards kills the unit once lives drop below 1.
 * Methods named Start… switch those delegates and set up the NavMeshAgent, animations and
 * particles. The matching Action… methods run each frame and choose the next state, so chasing,
 * attacking, reloading, grenade throwing, cover camping, defending and gold gathering hand control
 * to each other only through these assignments. GameModel events for the unit's side give attack,
 * defence and idle orders. OnStart must run before OnUpdate because it gives both delegates their
 * first handlers.
 */
#region

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.UI;

#endregion

public class Character : BaseCharacter
{
    /// <summary>
    /// Damage per second while attacking. ActionAttacking and ActionCampingAttacking apply
    /// deltaTime * damage * factor each frame, so 10 damage with factor 1 removes 10 lives per
    /// second.
    /// </summary>
    public float damage;
    /// <summary>
    /// Range within which chasing turns into attacking; both attack states drop back to running
    /// once the target is farther than this.
    /// </summary>
    public float minAttackDistance;
    /// <summary>
    /// OnStart multiplies this by 3, so the inspector value is a third of the distance in use after
    /// start.
    /// </summary>
    public float castleStoppingDistance;
    public int addGold;
    public string attackTag;
    /// <summary>
    /// Tag searched by the castle finders below; SetIsEnemy overwrites it with "Player Castle".
    /// </summary>
    public string attackCastleTag;
    public ParticleSystem dieParticles;
    /// <summary>
    /// checkForClickedPosition reacts to clicks only while this is true; OnStart resets it to
    /// false.
    /// </summary>
    [HideInInspector]
    public bool selected;
    /// <summary>
    /// Filled by findClosestCastle, findClosestCastle2 and findRandomCastle with the chosen
    /// castle's position.
    /// </summary>
    [HideInInspector]
    public Vector3 castleAttackPosition;
    /// <summary>
    /// When set, OnStart starts the spawnSkeletons coroutine, which runs for the life of this
    /// component.
    /// </summary>
    [Space(10)]
    public bool wizard;
    public ParticleSystem spawnEffect;

    /// <summary>
    /// Prefab for spawned skeletons; it must carry a Character component, since spawnSkeleton calls
    /// DelayedAttackStart and SetIsEnemy on it.
    /// </summary>
    public GameObject skeleton;
    /// <summary>
    /// Skeletons per wave, spaced over about 4 seconds: 4 skeletons come 1 s apart, 8 come 0.5 s
    /// apart.
    /// </summary>
    public int skeletonAmount;
    /// <summary>
    /// Seconds spawnSkeletons waits after each check, whether a wave ran or not.
    /// </summary>
    public float newSkeletonsWaitTime;
    float defaultStoppingDistance;
    GameObject castle;
    /// <summary>
    /// True while a skeleton wave is in progress.
    /// </summary>
    bool wizardSpawns;
    /// <summary>
    /// Animator components on this object and its children. When the array is empty, animation
    /// falls back to the legacy _animation component.
    /// </summary>
    Animator[] animators;
    Vector3 targetPosition;
    /// <summary>
    /// Taken from a child named "dust" in OnStart; it stays null when no such child exists, and
    /// every use checks for that.
    /// </summary>
    ParticleSystem dustEffect;

    //AI overworking //////////
    System.Action _action;
    System.Action _attackAction;
    /// <summary>
    /// Second per-frame delegate, run by OnUpdate after _action. The Start…AnimationAction methods
    /// set it, and code compares it by identity to tell which animation state is active, so each
    /// handler must stay a distinct method even when empty.
    /// </summary>
    System.Action _animationAction;
    /// <summary>
    /// When not empty, NextAttackAnimation picks one of these names at random and stores it in
    /// ATTACKING.
    /// </summary>
    [SerializeField]
    private string[] _attackingAnimNames;

    //Defense
    Vector3 defensePos = new Vector3();

    //Ressource Gathering
    [SerializeField]
    bool _goldCollector = false;
    /// <summary>
    /// When true, enemy units get _enemyMaterial on every renderer in _renderers at start.
    /// </summary>
    [SerializeField]
    private bool _useEnemyMaterials = true;
    /// <summary>
    /// Bucket fill in the range 0 to 1. ActionCollectResource adds 0.1 per second, and a full
    /// bucket at 0.99 sends the gatherer to its gate after about 9.9 s.
    /// </summary>
    float _collectedGold = 0;
    /// <summary>
    /// Receives _collectedGold as its fill value while collecting, and 0 after delivery.
    /// </summary>
    [SerializeField]
    ResourceBucketVisuals _resourceBucket;

    [SerializeField]
    Material _enemyMaterial;
    [SerializeField]
    private Renderer[] _renderers;
    /// <summary>
    /// Played by OnGoldMinerAttack.
    /// </summary>
    [SerializeField]
    private SoundsGroup _goldMiningSounds;

    /// <summary>
    /// Position where spawnSkeleton creates each skeleton.
    /// </summary>
    [SerializeField]
    private Transform _skeletonSpawnPos;
    /// <summary>
    /// Legacy Animation component. Reload, grenade, crouch and death paths play clips on it
    /// directly, so units that use those paths need it assigned.
    /// </summary>
    [SerializeField]
    private Animation _animation;
    /// <summary>
    /// Enables the per-frame log lines in AttackAnimationAction and CrouchAttackAnimationAction.
    /// </summary>
    [SerializeField]
    private bool _debug = false;
    /// <summary>
    /// Optional shooter helper. Attack starts set its ArcherCanShoot flag, StartAttacking forces
    /// its shot particles, and OnPlayerWin stops it and removes it.
    /// </summary>
    [SerializeField]
    private archer _archer;
    /// <summary>
    /// Shot particle systems switched on and off together by SetShootParticles; null entries are
    /// skipped.
    /// </summary>
    [SerializeField]
    private ParticleSystem[] _particles;
    /// <summary>
    /// Seconds between an attack animation starting and PlayParticlesDelayed turning shot emission
    /// on.
    /// </summary>
    [SerializeField]
    private float _particlesDelay = 0.3f;
    /// <summary>
    /// Per-target damage multipliers keyed by the target's UnitType. Types missing from the table
    /// use a factor of 1.
    /// </summary>
    [SerializeField]
    GameObjectUnitDamageFactorDictionary _unitDamageFactors = SerializableDictionary<UnitTypes, float>.New<GameObjectUnitDamageFactorDictionary>();
    /// <summary>
    /// Read-only view of the table; the attack code reads _unitDamageFactors.dictionary directly.
    /// </summary>
    Dictionary<UnitTypes, float> unitDamageFactors
    {
        get
        {
            return _unitDamageFactors.dictionary;
        }
    }
    /// <summary>
    /// Ragdoll spawned by Death, only when the unit dies within 70 units of the camera center.
    /// </summary>
    [SerializeField]
    private GameObject _ragdollPrefab;
    /// <summary>
    /// Blood effect for Death; when it is null, GameFactory creates "Game/BloodRedDarker" instead.
    /// </summary>
    [SerializeField]
    private GameObject _bloodPrefab;

    [SerializeField]
    private bool _useBlood = true;

    // Game Sounds
    [SerializeField]
    private int _attackSoundsGroupA;

    /// <summary>
    /// Pitch passed with _attackSoundsGroupA to every attack sound this unit plays.
    /// </summary>
    [SerializeField]
    private float _attackSoundsPitch = 1;

    // Ragdoll Visuals
    [SerializeField]
    private RandomSprite _randomMeleeWeapon;
    /// <summary>
    /// NextAttackAnimation marks each of these bloody from the second attack on.
    /// </summary>
    [SerializeField]
    private BloodyMesh[] _bloodyMeleeMeshes;


    /// <summary>
    /// Its Index is copied to the ragdoll so the dead body shows the same skinned mesh.
    /// </summary>
    [SerializeField]
    private SetRandomSkinnedMesh _setRandomSkinnedMesh;
    /// <summary>
    /// Passed to the ragdoll's RagdollVisuals together with the three arrays below and
    /// _addRandomMeleeWeapons, so the body keeps this unit's randomized look.
    /// </summary>
    [SerializeField]
    private SetRandomMaterial[] _setRandomMaterials;
    [SerializeField]
    private LeaveOneRemaining[] _leaveOneRemainings;
    [SerializeField]
    private MeshFilter[] _randomMeshFilters;
    [SerializeField]
    private GameObject[] _possiblyDestroyed;
    [SerializeField]
    private AddRandomMeleeWeaponPrefabs[] _addRandomMeleeWeapons;


    /// <summary>
    /// Lets StartAttacking choose a crouched shot with a 50% chance. OnStart also sets CROUCH_SHOOT
    /// to loop, so that clip must exist when this is on.
    /// </summary>
    [SerializeField]
    private bool _canCrouchAttack;
    /// <summary>
    /// When set, StartActionCamping plays CROUCH_IDLE on arrival at cover.
    /// </summary>
    [SerializeField]
    private bool _canCrouch;
    /// <summary>
    /// Chooses the crouched reload and crouched attack clips. Camping, camping attacks and
    /// StartAttacking set it.
    /// </summary>
    [SerializeField]
    private bool _isCrouching;

    [SerializeField]
    private string _debugText;

    /// <summary>
    /// StartActionCamping picks the stay at cover uniformly between this and _maxCampTime, e.g. 1
    /// to 10 s.
    /// </summary>
    [SerializeField]
    private float _minCampTime = 1;
    [SerializeField]
    private float _maxCampTime = 10;
    /// <summary>
    /// Camp length chosen for the current stay; ActionCamping leaves cover once _campTimer passes
    /// it.
    /// </summary>
    [SerializeField]
    private float _maxCampTimeCurrent = 10;
    [SerializeField]
    private float _campTimer;
    /// <summary>
    /// Counts down while running to the opponent, and cover is considered only once it is below 0.
    /// OnStart sets 2 to 5 s; leaving cover sets a whole number from 7 to 11 s.
    /// </summary>
    [SerializeField]
    private float _campCooldown;
    /// <summary>
    /// Grows every frame in ActionRunningToOpponent and resets on each attack, so that state starts
    /// an attack at most once per _attackCooldownMax seconds.
    /// </summary>
    private float _attackCooldownTimer = 0;
    /// <summary>
    /// Arrival radius at a cover point. OnStart replaces it with a whole number from 3 to 5.
    /// </summary>
    private float _coverMinDist = 5;
    private float _attackCooldownMax = 1;


    // all the animation names
    [SerializeField]
    private string RUNNING = "Running";
    /// <summary>
    /// When DEATH is empty, Death and DeathQuiet destroy the whole GameObject at once. Otherwise
    /// they play this clip and leave removal to DestroyAfterTime.
    /// </summary>
    [SerializeField]
    private string DEATH = string.Empty;
    [SerializeField]
    private string CROUCH_WALK = string.Empty;
    [SerializeField]
    private string CROUCH_IDLE = string.Empty;
    [SerializeField]
    public string CROUCH_SHOOT = string.Empty;
    /// <summary>
    /// Used as a clip or state name and also as the Animator bool parameter set by SetIsAttacking
    /// and StartRunningAnimationAction. NextAttackAnimation can overwrite it.
    /// </summary>
    [SerializeField]
    public string ATTACKING = "Attacking";
    [SerializeField]
    private string IDLE = "Idle";
    [SerializeField]
    public string THROW_GRENADE = "ThrowGrenade";
    [SerializeField]
    public string RELOAD = "Reload";
    [SerializeField]
    public string CROUCH_RELOAD = "CrouchReload";
    private string ENEMY = "Enemy";

    /// <summary>
    /// Set in OnStart for about half the units (Random.value &gt; 0.5), or always when
    /// _alwaysStopsWhenShoots is on; exposed through StopsWhenShoots.
    /// </summary>
    private bool _stopsWhenShoots;
    [SerializeField]
    public int AmmoMaxCount = 1;
    /// <summary>
    /// StartAttacking takes one round per attack and both reload starts refill it. With the default
    /// 1/1, a unit reloads after every attack.
    /// </summary>
    [SerializeField]
    public int AmmoCurrent = 1;
    /// <summary>
    /// When false, the running state never reloads and AmmoCurrent keeps dropping below zero.
    /// </summary>
    [SerializeField]
    private bool _needsReload = true;
    [SerializeField]
    private bool _canThrowGrenade;
    [SerializeField]
    private Transform _raycastPoint;
    /// <summary>
    /// Death picks one of these at random for the blood effect; with none, blood appears 2 units
    /// above the unit.
    /// </summary>
    [SerializeField]
    private Transform[] _bloodPoints;
    [SerializeField]
    private bool _alwaysStopsWhenShoots;

    float defenseRange = 50.0f;
    Vector3 _startPosition;

    /// <summary>
    /// UpdateCanSeeOpponent sets this to true on each AI tick of the running state before the
    /// attack check reads it; nothing in this class sets it back to false.
    /// </summary>
    [SerializeField]
    private bool _canSeeOpponent;
    /// <summary>
    /// Shared tick timer. Each state that uses it adds deltaTime and resets it when the tick fires,
    /// so it carries over when states change.
    /// </summary>
    private float _aiTimer = 0;
    /// <summary>
    /// Target searches, cover checks and attack decisions run at most every 0.444 s, about 2.25
    /// times a second.
    /// </summary>
    private const float _aiRefresh = 0.444f;

    public bool IsAttacking = false;
    /// <summary>
    /// Counts NextAttackAnimation calls; blood on weapons starts only once this is above 0.
    /// </summary>
    int _attackCount = 0;
    public bool StopsWhenShoots
    {
        get
        {
            return _stopsWhenShoots;
        }
    }

    /// <summary>
    /// Gate a gatherer delivers gold to. When it is null, gatherers turn into soldiers instead of
    /// delivering, and OnStart applies its start-position check.
    /// </summary>
    Transform _targetResourceGatePosition;
    [SerializeField]
    GoldResource _targetGoldResource;

    public bool Crouching { get { return _isCrouching; } }
    public GameObject BloodPrefab { get { return _bloodPrefab; } }
    bool _setRunning;
    /// <summary>
    /// Chooses ActionThrowGrenade over ActionAttacking after StartAttacking; StartRunToOpponent
    /// clears it.
    /// </summary>
    bool _throwingGrenade;

    [SerializeField]
    private CrouchCover _currentCrouchCover;
    [SerializeField]
    private Vector3 _currentCrourchCoverPoint;

    /// <summary>
    /// Must be called before OnStart runs for the unit to skip the start-position check there, and
    /// before a gatherer fills its bucket.
    /// </summary>
    public void SetResourceGatePosition(Transform position)
    {
        _targetResourceGatePosition = position;
    }
    /// <summary>
    /// Play is called in both cases, so with emission off the systems keep running but spawn no new
    /// particles.
    /// </summary>
    void SetShootParticles(bool isEnabled)
    {
        for (int i = 0; i < _particles.Length; i++)
        {
            if (_particles[i] != null)
            {
                var emission = _particles[i].emission;
                emission.enabled = isEnabled;

                _particles[i].Play();
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke from the attack starts, so renaming it stops shot particles
    /// without a compile error.
    /// </summary>
    void PlayParticlesDelayed()
    {
        SetShootParticles(true);
    }

    /// <summary>
    /// IsEnemy is read here to choose which GameModel events to subscribe and whether to swap
    /// materials, so SetIsEnemy has to be called before this runs.
    /// </summary>
    public override void OnStart()
    {
        _campCooldown = 2 + Random.value * 3;

        if (_canCrouchAttack)
        {
            _animation[CROUCH_SHOOT].wrapMode = WrapMode.Loop;
        }
        _animation[ATTACKING].wrapMode = WrapMode.Loop;
        // The int overload of Random.Range excludes its upper bound, so this gives 3, 4 or 5.
        _coverMinDist = Random.Range(3, 6);

        SetShootParticles(false);
        _animationAction = ActionNoAction;

        if (Random.value > 0.5f || _alwaysStopsWhenShoots)
        {
            _stopsWhenShoots = true;
        }

        // Enemies listen to opponent events and every other unit, allies included, to player
        // events. OnDisableBaseCharacter removes the same set, so the two lists must stay in step.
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
        _action = ActionNoAction;

        if (IsEnemy() && _useEnemyMaterials)
        {
            for (int i = 0; i < _renderers.Length; i++)
            {
                _renderers[i].material = _enemyMaterial;
            }
        }
        // Running OnStart twice would multiply this again.
        castleStoppingDistance *= 3;
        selected = false;
        goingToClickedPos = false;

        if (agent == null)
        {
            agent = this.gameObject.GetComponent<NavMeshAgent>();
        }
        defaultStoppingDistance = agent.stoppingDistance;
        // The children "Health", "Health/Healthbar" with a Slider, and "selected object" must
        // exist; a missing one makes Find return null and this line throw.
        health = transform.Find("Health").gameObject;
        healthbar = health.transform.Find("Healthbar").gameObject;
        health.SetActive(false);
        selectedObject = transform.Find("selected object").gameObject;
        selectedObject.SetActive(false);
        Slider s = healthbar.GetComponent<Slider>();
        // The bar's range is set from the lives the unit starts with, so a full bar means full
        // health.
        s.maxValue = lives;
        startLives = lives;
        if (transform.Find("dust"))
        {
            dustEffect = transform.Find("dust").gameObject.GetComponent<ParticleSystem>();
        }

        animators = GetComponentsInChildren<Animator>();
        if (wizard)
        {
            StartCoroutine(spawnSkeletons());
        }
        SetIsAttacking(false);

        PlayAnimation(IDLE);

        if (dustEffect != null)
        {
            SetDust(false);
        }

        if ((IsEnemy() || IsAlly()) && _targetResourceGatePosition == null)
        {
            // These run only for battle enemies and allies, not for units a castle trains (they
            // wait at their gate). SetStartPos records the position at 0.3 s. At 1.6 s, a unit
            // that has moved less than 0.02 units in the 1.3 s between, or stands above y = 8, is
            // removed without blood or ragdoll.
            Invoke("SetStartPos", 0.3f);
            Invoke("CheckStartPos", 1.6f);
        }
        // The agent is switched off for the first 0.1 s. LateEnableAgent turns it back on and only
        // then starts gold gathering.
        Invoke("LateEnableAgent", 0.1f);

        if (agent != null)
        {
            agent.enabled = false;
        }
    }
    void LateEnableAgent()
    {
        if (agent != null)
        {
            agent.enabled = true;
        }
        if (_goldCollector)
        {
            (IsEnemy() ? GameModel.EnemyGoldCollectors : GameModel.PlayerGoldCollectors).Add(transform);
            // _goldCollector is set in the inspector; a gatherer joins its side's collector list
            // and starts its first trip to gold here.
            StartActionRunToResources();
        }
    }
    void SetStartPos()
    {
        _startPosition = transform.position;
    }
    void CheckStartPos()
    {
        if (Vector3.Distance(_startPosition, transform.position) < .02f || transform.position.y > 8)
        {
            DeathQuiet();
        }
    }
    /// <summary>
    /// Runs only for non-enemy units, since only they subscribe to OnPlayerWin. The unit stops, and
    /// this component and any archer helper are removed, leaving the GameObject standing idle.
    /// </summary>
    void OnPlayerWin()
    {
        SetShootParticles(false);
        StartIdleAnimationAction();

        SetIsAttacking(false);

        PlayAnimation(IDLE);

        if (agent.isOnNavMesh)
        {
            agent.isStopped = true;
        }
        _action = ActionNoAction;
        if (_archer != null)
        {
            _archer.ForceStopShooting();
            Destroy(_archer);
        }
        Destroy(this);
    }


    // do nothing
    void ActionAnimationReloading()
    {
    }
    // do nothing
    void ActionNoAction()
    {
    }
    /// <summary>
    /// Also points castle searches at "Player Castle".
    /// </summary>
    public void SetIsEnemy()
    {
        _isEnemy = true;
        attackCastleTag = "Player Castle";
    }
    public void SetIsAlly()
    {
        _isAlly = true;
    }
    /// <summary>
    /// Sets the flag to true unconditionally.
    /// </summary>
    void UpdateCanSeeOpponent()
    {
        _canSeeOpponent = true;
    }
    /// <summary>
    /// With Animators, every Animator restarts the state on layer 0 at normalized time 0. With an
    /// empty array, or before OnStart fills it, the legacy Animation plays the clip and it becomes
    /// the default clip.
    /// </summary>
    public void PlayAnimation(string name)
    {
        if (animators != null)
        {
            if (animators.Length > 0)
            {
                // if we have animators...
                foreach (Animator anim in animators)
                {
                    anim.Play(name, 0, 0);
                }
            }
            else if (_animation != null)
            {
                _animation.Play(name);
                _animation.clip = _animation[name].clip;
            }
        }
        else
        {
            if (_animation != null)
            {
                _animation.Play(name);
                _animation.clip = _animation[name].clip;
            }
        }
    }

    /// <summary>
    /// With the legacy Animation, RUNNING starts at a random time between 0 and 1 s so units don't
    /// run in step. Shot particles are switched off only on the path where the animators array
    /// exists.
    /// </summary>
    void StartRunningAnimationAction()
    {
        _animationAction = RunningAnimationAction;
        if (animators != null)
        {
            if (animators.Length > 0)
            {
                foreach (Animator anim in animators)
                {
                    anim.SetBool(ATTACKING, false);
                }
            }
            else if (_animation != null)
            {
                _animation.Play(RUNNING);
                _animation[RUNNING].time = Random.value;
                _animation.clip = _animation[RUNNING].clip;
            }

            SetShootParticles(false);
        }
        else if (_animation != null)
        {
            _animation.Play(RUNNING);
            _animation[RUNNING].time = Random.value;
            _animation.clip = _animation[RUNNING].clip;
        }
        IsAttacking = false;
        if (dustEffect && !dustEffect.isPlaying)
        {
            dustEffect.Play();
        }
    }
    void RunningAnimationAction()
    {
    }
    /// <summary>
    /// Stops shot particles and dust and clears IsAttacking. It does not play an idle clip; callers
    /// do that with PlayAnimation.
    /// </summary>
    public void StartIdleAnimationAction()
    {
        SetShootParticles(false);
        _animationAction = IdleAnimationAction;
        if (animators != null)
        {
            if (animators.Length > 0)
            {
                SetIsAttacking(false);
            }
        }
        if (dustEffect && dustEffect.isPlaying)
        {
            dustEffect.Stop();
        }
        IsAttacking = false;
    }
    void IdleAnimationAction()
    {
    }

    /// <summary>
    /// Plays no clip itself; the clip comes from earlier calls. Each call schedules another
    /// PlayParticlesDelayed.
    /// </summary>
    void StartAttackAnimationAction()
    {
        _animationAction = AttackAnimationAction;
        if (_archer != null)
        {
            _archer.ArcherCanShoot = true;
        }

        IsAttacking = true;
        if (dustEffect && dustEffect.isPlaying)
        {
            dustEffect.Stop();
        }

        Invoke("PlayParticlesDelayed", _particlesDelay);

    }
    /// <summary>
    /// CROUCH_SHOOT loops because OnStart set its wrap mode. ActionCampingAttacking calls this
    /// every frame.
    /// </summary>
    void StartCrouchAttackAnimationAction()
    {
        _animationAction = CrouchAttackAnimationAction;
        if (_archer != null)
        {
            _archer.ArcherCanShoot = true;
        }

        _animation.Play(CROUCH_SHOOT);
        _animation.clip = _animation[CROUCH_SHOOT].clip;

        IsAttacking = true;
        Invoke("PlayParticlesDelayed", _particlesDelay);

    }
    void StartShootAttackAnimationAction()
    {
        _animationAction = ShootAttackAnimationAction;
        if (_archer != null)
        {
            _archer.ArcherCanShoot = true;
        }
        _animation.Play(ATTACKING);
        _animation.clip = _animation[ATTACKING].clip;

        IsAttacking = true;
        Invoke("PlayParticlesDelayed", _particlesDelay);
    }

    /// <summary>
    /// Grenade release is handed to _archer through StartActionThrowGrenade; this only plays the
    /// throw clip and marks the unit as attacking.
    /// </summary>
    void StartThrowGrenadeAnimationAction()
    {
        _animationAction = ThrowGrenadeAnimationAction;
        if (_archer != null)
        {
            _archer.StartActionThrowGrenade();
        }
        _animation.Play(THROW_GRENADE);
        _animation.clip = _animation[THROW_GRENADE].clip;

        IsAttacking = true;
        Invoke("PlayParticlesDelayed", _particlesDelay);

    }
    /// <summary>
    /// Plays the attack sound and then bloodies weapons. The check runs before _attackCount grows,
    /// so the first call leaves weapons clean and later calls bloody them. It then picks the next
    /// attack name.
    /// </summary>
    void NextAttackAnimation()
    {

        GameSounds.Instance.PlayAttackSound(_attackSoundsGroupA, _attackSoundsPitch);

        if (_attackCount > 0)
        {

            if (_randomMeleeWeapon != null)
            {
                _randomMeleeWeapon.SetBloody();
            }
            if (_bloodyMeleeMeshes.Length > 0)
            {
                for (int i = 0; i < _bloodyMeleeMeshes.Length; i++)
                {
                    _bloodyMeleeMeshes[i].SetBloody();
                }
            }
        }

        //if we have attack names attached we set from those
        if (_attackingAnimNames.Length > 0)
        {
            int index = Random.Range(0, _attackingAnimNames.Length);
            ATTACKING = _attackingAnimNames[index];
        }
        _attackCount++;
    }
    /// <summary>
    /// With no archer, every frame in which the legacy clip has stopped schedules another delayed
    /// particle burst.
    /// </summary>
    void AttackAnimationAction()
    {
        if (_debug)
        {
            Debug.Log("AttackAnimationAction" + Time.timeSinceLevelLoad);
        }
        if (_animation != null)
        {
            if (_animation.isPlaying == false)
            {
                if (_archer == null)
                {
                    Invoke("PlayParticlesDelayed", _particlesDelay);
                }
            }
        }
    }
    void ReloadAnimationAction()
    {
    }
    void ShootAttackAnimationAction()
    {
    }
    void ThrowGrenadeAnimationAction()
    {
    }
    void CrouchAttackAnimationAction()
    {
        if (_debug)
        {
            Debug.Log("CrouchAttackAnimationAction" + Time.timeSinceLevelLoad);
        }
        if (_animation != null)
        {
            if (_animation.isPlaying == false)
            {
                if (_archer == null)
                {
                    Invoke("PlayParticlesDelayed", _particlesDelay);
                }
            }
        }
    }
    /// <summary>
    /// Sets the Animator bool named by ATTACKING on every Animator; without Animators it does
    /// nothing.
    /// </summary>
    public void SetIsAttacking(bool isAttacking)
    {
        if (animators != null)
        {
            foreach (Animator anim in animators)
            {
                anim.SetBool(ATTACKING, isAttacking);
            }
        }
    }
    public override void OnEnableBaseCharacter()
    {
    }

    /// <summary>
    /// Reads IsEnemy again at this moment to choose which set of handlers to remove.
    /// </summary>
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

    /// <summary>
    /// Calls OnAttackStart by name 0.1 s later; spawnSkeleton uses this on each new skeleton.
    /// </summary>
    public void DelayedAttackStart()
    {
        Invoke("OnAttackStart", 0.1f);
    }

    /// <summary>
    /// A unit whose agent is not on a NavMesh dies here through Death, with blood and ragdoll. This
    /// includes an agent still switched off by OnStart's 0.1 s delay.
    /// </summary>
    public void StartRunToOpponent()
    {
        _throwingGrenade = false;
        if (agent.isOnNavMesh == false)
        {
            Death();
        }
        else
        {
            agent.isStopped = false;
            _action = ActionRunningToOpponent;

            if (_animationAction != RunningAnimationAction)
            {
                StartRunningAnimationAction();
            }
            if (agent == null)
            {
                agent = this.gameObject.GetComponent<NavMeshAgent>();
            }
            if (dustEffect != null)
            {
                SetDust(true);
            }
            PlayAnimation(RUNNING);
            SetIsAttacking(false);
        }
    }

    /// <summary>
    /// Callers check dustEffect for null before calling.
    /// </summary>
    void SetDust(bool enabled)
    {
        dustEffect.gameObject.SetActive(enabled);
    }

    void RecieveCommandAttack()
    {
        StartRunToOpponent();
    }
    /// <summary>
    /// Stops the agent and leaves the unit with no action until the next order.
    /// </summary>
    void RecieveCommandIdle()
    {
        SetIsAttacking(false);
        PlayAnimation(IDLE);

        agent.isStopped = true;
        _action = ActionNoAction;
    }

    /// <summary>
    /// Gatherers keep their gold loop on a defence order; ResourceGathererBecomeSoldier clears
    /// _goldCollector so later defence orders reach them.
    /// </summary>
    void RecieveCommandDefense()
    {
        // if we are aiMiner - we do NOT go into defense
        if (!_goldCollector)
        {
            OnDefenseStart();
        }
    }

    void OnDefenseStart()
    {
        // Each axis gets a uniform offset in [-defenseRange/2, defenseRange/2], which is -25 to 25
        // for 50, around the defence position of the unit's own castle.
        defensePos = (IsEnemy() ? EnemyCastleVisuals.Instance.DefensePosOpponent : PlayerCastleVisuals.Instance.DefensePosPlayer).position;
        defensePos.x += (defenseRange * 0.5f) - (Random.value * defenseRange);
        defensePos.z += (defenseRange * 0.5f) - (Random.value * defenseRange);
        SetIsAttacking(false);
        if (agent != null)
        {
            agent.Resume();
        }
        // ActionRunToDefense steers to defensePos every frame from here on.
        _action = ActionRunToDefense;
    }

    // Gold Gathering

    void StartActionRunToResources()
    {
        // The state starts before a target is chosen; FindClosestGold fills _targetGoldResource at
        // the end and leaves it unchanged when no gold remains.
        _action = ActionRunToResources;

        if (agent != null)
        {
            agent.Resume();
        }
        PlayAnimation(RUNNING);
        SetIsAttacking(false);
        FindClosestGold();
    }

    /// <summary>
    /// Re-aims at the gold every frame and starts mining within 4 units. When the target is gone,
    /// it searches again if any gold remains. With no gold left, it delivers a partial load if it
    /// carries one, or otherwise turns into a soldier.
    /// </summary>
    void ActionRunToResources()
    {
        if (agent != null && _targetGoldResource != null)
        {
            agent.SetDestination(_targetGoldResource.transform.position);
            if (Vector3.Distance(transform.position, _targetGoldResource.transform.position) < 4)
            {
                StartActionCollectResource();
            }
        }
        else if (_targetGoldResource == null)
        {
            // go back into running if we still have resources to gather
            if (GameModel.GoldResources.Count > 0)
            {
                FindClosestGold();
            }
            else
            {
                if (_collectedGold > 0)
                {
                    StartActionBringResourceToCastle();
                }
                else
                {
                    ResourceGathererBecomeSoldier();
                }
            }
            // if not then go back to fight
        }
    }
    // out of gold for whatever reason - back to fight
    void ResourceGathererBecomeSoldier()
    {
        // Attack or defence is chosen from GameModel.PlayerTactic.
        _goldCollector = false;

        if (GameModel.PlayerTactic == TacticTypes.Attack)
        {
            StartRunToOpponent();
        }
        else
        {
            OnDefenseStart();
        }
    }


    /// <summary>
    /// The ATTACKING clip doubles as the mining swing while the agent stands still.
    /// </summary>
    void StartActionCollectResource()
    {
        agent.isStopped = true;
        _action = ActionCollectResource;
        PlayAnimation(ATTACKING);
        SetIsAttacking(true);
    }

    public void OnGoldMinerAttack()
    {
        _goldMiningSounds.PlayRandomSound();
    }
    public void OnSwordAttackSound()
    {
        GameSounds.Instance.PlaySwordSounds(transform.position);
    }
    /// <summary>
    /// Each frame calls CollectResource on the target and adds 0.1 per second; at 60 fps that is
    /// about 0.0017 per frame. The 0.99 check runs before the clamp, and the bucket shows the
    /// clamped value.
    /// </summary>
    void ActionCollectResource()
    {
        if (_targetGoldResource != null)
        {
            _targetGoldResource.CollectResource();
            _collectedGold += Time.deltaTime * 0.1f; //just picking the rate from experience
            if (_collectedGold >= 0.99f)
            {
                StartActionBringResourceToCastle();
            }
            _collectedGold = Mathf.Clamp(_collectedGold, 0, 1);
            _resourceBucket.SetFillPercent(_collectedGold);
        }
        else
        {
            StartActionRunToResources();
        }
    }

    /// <summary>
    /// The destination is set once here. Without a gate the unit turns into a soldier and the
    /// carried gold is never delivered.
    /// </summary>
    void StartActionBringResourceToCastle()
    {
        if (_targetResourceGatePosition != null)
        {
            _action = ActionBringResourceToCastle;
            agent.SetDestination(_targetResourceGatePosition.position);
            agent.isStopped = false;
            PlayAnimation(RUNNING);
            SetIsAttacking(false);
        }
        else
        {
            ResourceGathererBecomeSoldier();
        }
    }
    /// <summary>
    /// Within 6 units of the gate it pays a whole number from 20 to 34 gold, whatever the bucket
    /// fill. Enemies add to EnemySpawner.Gold and others go through CharacterManager. The bucket
    /// empties and the loop restarts while gold remains.
    /// </summary>
    void ActionBringResourceToCastle()
    {
        if (_targetResourceGatePosition == null)
        {
            ResourceGathererBecomeSoldier();
        }
        else
        {
            if (Vector3.Distance(transform.position, _targetResourceGatePosition.position) < 6)
            {
                if (IsEnemy())
                {
                    EnemySpawner.Gold += Random.Range(20, 35);
                }
                else
                {
                    CharacterManager.Instance.AddGold(Random.Range(20, 35), true);
                }
                _collectedGold = 0;
                _resourceBucket.SetFillPercent(0);
                if (GameModel.GoldResources.Count > 0)
                {
                    StartActionRunToResources();
                }
                else
                {
                    ResourceGathererBecomeSoldier();
                }
            }
        }
    }

    /// <summary>
    /// Linear scan for the nearest resource. Ties keep the earlier entry, and an empty list leaves
    /// the previous target.
    /// </summary>
    void FindClosestGold()
    {
        float d = Mathf.Infinity;
        foreach (GoldResource gr in GameModel.GoldResources)
        {

            float dist = Vector3.Distance(transform.position, gr.transform.position);
            if (dist < d)
            {
                d = dist;
                _targetGoldResource = gr;
            }
        }
    }
    /// <summary>
    /// transform.Find looks only at direct children for an object named "Fill"; enemies get red,
    /// every other unit cyan.
    /// </summary>
    void SetHealthBarColor()
    {
        Transform fillGO = transform.Find("Fill");
        Debug.Log("fillGO != null = " + (fillGO != null));
        if (fillGO != null)
        {
            Image fill = fillGO.GetComponent<Image>();
            if (IsEnemy())
            {
                fill.color = Color.red;
            }
            else
            {
                fill.color = Color.cyan;
            }
        }
    }
    /* // ------------- // RUNNING TO OPPONENT // ------------- */

    void StartActionRunningToCover()
    {
        // The cover point comes from the chosen cover relative to the current target. Without a
        // target or a cover, the unit just keeps chasing.
        if (currentTarget != null && _currentCrouchCover != null)
        {
            _currentCrourchCoverPoint = _currentCrouchCover.GetCoverPoint(transform, currentTarget.transform);
            agent.SetDestination(_currentCrourchCoverPoint);
            _action = ActionRunningToCover;
        }
        else
        {
            StartRunToOpponent();
        }
    }
    /// <summary>
    /// Arrival at the cover point within _coverMinDist (3 to 5 units) switches to camping; there is
    /// no timeout on this leg.
    /// </summary>
    void ActionRunningToCover()
    {
        if (Vector3.Distance(transform.position, _currentCrourchCoverPoint) < _coverMinDist)
        {
            StartActionCamping();
        }
    }

    

    /// <summary>
    /// Each check below can replace _action in the same frame and the last one to fire wins. A unit
    /// whose camp time has run out leaves even if it just started attacking, and an attack start
    /// after a reload start cancels the reload wait.
    /// </summary>
    void ActionCamping()
    {
        _campTimer += Time.deltaTime;
        _aiTimer += Time.deltaTime;
        if (_aiTimer > _aiRefresh)
        {
            findCurrentOpponent();
            _aiTimer = 0;
        }
        if (AmmoCurrent <= 0)
        {
            StartActionCampingReloading();
        }
        if (currentTarget != null && Vector3.Distance(transform.position, currentTarget.transform.position) < minAttackDistance)
        {
            // START ATTACK
            StartCampingAttacking();
        }

        if (_campTimer > _maxCampTimeCurrent)
        {
            _campCooldown = Random.Range(7, 12);
            StartRunToOpponent();
        }
    }
    /// <summary>
    /// The float overload of Random.Range is used here, so the camp time can be any value between
    /// the bounds, e.g. 4.37 s.
    /// </summary>
    void StartActionCamping()
    {
        _maxCampTimeCurrent = Random.Range(_minCampTime, _maxCampTime);
        _campTimer = 0;
        _action = ActionCamping;
        agent.isStopped = true;
        if (_canCrouch)
        {
            _isCrouching = true;
            _animation.Play(CROUCH_IDLE);
            _animation.clip = _animation[CROUCH_IDLE].clip;
        }
    }
    /// <summary>
    /// Per frame it updates timers and the health bar; the rest runs once per AI tick.
    /// </summary>
    void ActionRunningToOpponent()
    {
        _campCooldown -= Time.deltaTime;
        // Aims the health bar at pos + (pos − camera), so it faces along the camera's view
        // direction.
        health.transform.LookAt((2.0f * transform.position) - Camera.main.transform.position);

        _attackCooldownTimer += Time.deltaTime;
        _aiTimer += Time.deltaTime;
        // attack code
        if (_aiTimer > _aiRefresh)
        {
            // we should check for ammo HERE and playreloading

            if (AmmoCurrent <= 0 && _needsReload)
            {
                StartReloading();
                return;
            }
            // otherwise we are good to go
            UpdateCanSeeOpponent();

            if (agent.isOnNavMesh == false)
            {
                Death();
            }
            else
            {
                findCurrentOpponent();
                findCurrentCover();

                // Cover is taken only when the nearest cover is closer than the target, the
                // cooldown has run out, covers exist, and the target is under 55 units away.
                if (_distCover < _distOpponent && _campCooldown < 0 && GameModel.CrouchCoverList.Count > 0 && _distOpponent < 55f)
                {
                    StartActionRunningToCover();
                    return;
                }
                // Within 9 units, a non-tank target loses one frame's deltaTime once per tick,
                // about 0.017 per 0.444 s at 60 fps, before any attack starts.
                if (_distOpponent < 9)
                {
                    if (currentTarget != null)
                    {
                        BaseCharacter bc = currentTarget.GetComponent<BaseCharacter>();
                        if (bc != null && bc.IsTank == false)
                        {
                            bc.Damage(Time.deltaTime);
                        }
                    }
                }
                _aiTimer = 0;

                // An attack needs a target within minAttackDistance, more than 1 s since the last
                // attack, and _canSeeOpponent; otherwise the unit keeps chasing the target's
                // current position.
                if (currentTarget != null && Vector3.Distance(transform.position, currentTarget.transform.position) < minAttackDistance && (_attackCooldownTimer > _attackCooldownMax) && _canSeeOpponent)
                {
                    if (AmmoCurrent <= 0 && _needsReload)
                    {
                        StartReloading();
                    }
                    else
                    {

                        StartAttacking();
                    }
                    _attackCooldownTimer = 0;
                }
                else
                {

                    if (currentTarget != null)
                    {
                        if (_animationAction != RunningAnimationAction)
                        {
                            StartRunningAnimationAction();
                        }

                        agent.SetDestination(currentTarget.position);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Only marks a grenade death; OnUpdate calls Death once lives are below 1, and Death then
    /// pushes the ragdoll with explosive force.
    /// </summary>
    public void GrenadeDamage(float amount)
    {
        lives -= amount;
        if (lives < 1)
        {
            _grenadeDeath = true;
        }
    }

    void StartAttacking()
    {
        _setRunning = false;
        // The round is spent before the attack type is chosen, so a grenade throw also uses ammo.
        AmmoCurrent--;

        if (_canCrouchAttack)
        {
            if (Random.value > 0.5f)
            {
                _isCrouching = true;
                StartCrouchAttackAnimationAction();
                GameSounds.Instance.PlayAttackSound(_attackSoundsGroupA, _attackSoundsPitch);
            }
            else
            {
                _isCrouching = false;
            }
        }

        if (_isCrouching == false)
        {

            // && binds tighter than ||, so this reads (chance && canThrow) || (not enemy && target
            // not tank && canThrow). Player-side grenadiers throw at every non-tank target, and
            // enemies throw half the time.
            if ((Random.value > 0.5f && _canThrowGrenade) || (IsEnemy() == false) && ((!currentTarget.gameObject.GetComponent<BaseCharacter>().IsTank) && _canThrowGrenade))
            {
                _throwingGrenade = true;
                StartThrowGrenadeAnimationAction();
                agent.isStopped = true;
            }
            else
            {
                StartShootAttackAnimationAction();
                GameSounds.Instance.PlayAttackSound(_attackSoundsGroupA, _attackSoundsPitch);
            }
        }

        // Every attack type stops the agent; StartRunToOpponent lets it move again.
        agent.isStopped = true;
        if (_throwingGrenade)
        {
            _action = ActionThrowGrenade;
        }
        else
        {
            _action = ActionAttacking;
        }

        if (_archer != null && (_throwingGrenade == false))
        {
            _archer.ForceShootParticles();
        }
    }

    /// <summary>
    /// Ammo refills at the start of the reload, and ActionReloading refills it again when the clip
    /// ends.
    /// </summary>
    void StartReloading()
    {
        agent.isStopped = true;
        _setRunning = false;
        AmmoCurrent = AmmoMaxCount;
        _animationAction = ActionAnimationReloading;
        if (_isCrouching)
        {
            _animation.Play(CROUCH_RELOAD);
            _animation.clip = _animation[CROUCH_RELOAD].clip;
        }
        else
        {
            _animation.Play(RELOAD);
            _animation.clip = _animation[RELOAD].clip;
        }

        _action = ActionReloading;
    }

    /// <summary>
    /// Same as StartReloading, but it returns to camping rather than chasing.
    /// </summary>
    void StartActionCampingReloading()
    {
        agent.isStopped = true;
        _setRunning = false;
        AmmoCurrent = AmmoMaxCount;
        _animationAction = ActionAnimationReloading;
        if (_isCrouching)
        {
            _animation.Play(CROUCH_RELOAD);
            _animation.clip = _animation[CROUCH_RELOAD].clip;
        }
        else
        {
            _animation.Play(RELOAD);
            _animation.clip = _animation[RELOAD].clip;
        }

        _action = ActionCampingReloading;
    }
    /// <summary>
    /// Camping attacks spend no ammo and set _isCrouching even when _canCrouch is off.
    /// </summary>
    void StartCampingAttacking()
    {
        agent.isStopped = true;
        _setRunning = false;
        if (_archer != null)
        {
            _archer.ForceShootParticles();
        }
        _isCrouching = true;
        _action = ActionCampingAttacking;
    }
    #region attacks
    /// <summary>
    /// The unit leaves cover, with a new 7 to 11 s cooldown, as soon as the target is gone or out
    /// of range.
    /// </summary>
    void ActionCampingAttacking()
    {
        if (currentTarget == null)
        {
            _campCooldown = Random.Range(7, 12);
            StartRunToOpponent();
            return;
        }
        if (Vector3.Distance(currentTarget.position, transform.position) > minAttackDistance)
        {
            _campCooldown = Random.Range(7, 12);
            StartRunToOpponent();
            return;
        }
        Vector3 opponent = currentTarget.position;
        opponent.y = transform.position.y;
        transform.LookAt(opponent);
        _setRunning = false;

        // we have a target
        BaseCharacter bc = currentTarget.gameObject.GetComponent<BaseCharacter>();
        float factor = 1.0f;
        if (bc != null)
        {
            // Factor starts at the table value for the target's type, or 1 when the type is
            // missing.
            if (_unitDamageFactors.dictionary.ContainsKey(bc.UnitType))
            {
                factor = _unitDamageFactors.dictionary[bc.UnitType];
            }
        }

        // Both sides scale by the player's troop count, and the conditions stack. For an enemy,
        // fewer than both minimums gives 0.5 × 0.25 = 0.125 and more than 10 gives 2.25. For the
        // player side, the minimums give 1.5 × 2.5 = 3.75 and more than 10 gives 0.85.
        if (IsEnemy())
        {
            if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountA)
            {
                factor *= 0.5f;
            }
            if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountB)
            {
                factor *= 0.25f;
            }
            if (GameModel.PlayerTroops.Count > 10)
            {
                factor *= 2.25f;
            }
        }
        else
        {
            if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountA)
            {
                factor *= 1.5f;
            }
            if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountB)
            {
                factor *= 2.5f;
            }
            if (GameModel.PlayerTroops.Count > 10)
            {
                factor *= 0.85f;
            }
        }
        if (bc != null)
        {
            bc.Damage(Time.deltaTime * damage * factor);
        }

        // over time damage
        StartCrouchAttackAnimationAction();

    }

    /// <summary>
    /// Waits for the legacy reload clip to finish; a missing clip ends the wait on the next frame.
    /// </summary>
    void ActionReloading()
    {
        _aiTimer += Time.deltaTime;

        if (_animation.isPlaying == false)
        {
            AmmoCurrent = AmmoMaxCount;
            StartRunToOpponent();
        }
    }
    /// <summary>
    /// Re-entering camping picks a new camp length and resets the camp timer.
    /// </summary>
    void ActionCampingReloading()
    {
        if (_animation.isPlaying == false)
        {
            AmmoCurrent = AmmoMaxCount;
            StartActionCamping();
        }
    }
    /// <summary>
    /// Target and range are checked when the clip stops or a tick passes. Damage is applied every
    /// frame while a target exists.
    /// </summary>
    void ActionAttacking()
    {
        _aiTimer += Time.deltaTime;

        if (_animation.isPlaying == false || _aiTimer > _aiRefresh)
        {
            if (currentTarget == null)
            {
                StartRunToOpponent();
                return;
            }
            if (Vector3.Distance(currentTarget.position, transform.position) > minAttackDistance)
            {
                StartRunToOpponent();
                return;
            }
            _aiTimer = 0;
        }

        if (currentTarget != null)
        {
            Vector3 opponent = currentTarget.position;
            opponent.y = transform.position.y;
            transform.LookAt(opponent);
            _setRunning = false;

            // we have a target
            BaseCharacter bc = currentTarget.gameObject.GetComponent<BaseCharacter>();
            float factor = 1.0f;
            if (bc != null)
            {
                if (_unitDamageFactors.dictionary.ContainsKey(bc.UnitType))
                {
                    factor = _unitDamageFactors.dictionary[bc.UnitType];
                }

            }
            // Unlike camping attacks, this has no over-10 branch. An enemy facing a player below
            // both minimums gets 0.5 × 0.5 = 0.25, and a player unit gets 2.5 × 2.5 = 6.25.
            if (IsEnemy())
            {
                if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountA)
                {
                    factor *= 0.5f;
                }
                if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountB)
                {
                    factor *= 0.5f;
                }
            }
            else
            {
                if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountA)
                {
                    factor *= 2.5f;
                }
                if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountB)
                {
                    factor *= 2.5f;
                }
            }
            if (bc != null)
            {
                bc.Damage(Time.deltaTime * damage * factor);
            }

            // over time damage

            if (_isCrouching == false)
            {
                // Restarts the attack animation state when another state is active or the clip has
                // ended.
                if (_animationAction != AttackAnimationAction || _animation.isPlaying == false)
                {

                    StartAttackAnimationAction();
                }
            }
            else
            {
                if (_animationAction != CrouchAttackAnimationAction || _animation.isPlaying == false)
                {

                    StartCrouchAttackAnimationAction();
                }
            }
        }
        else
        {
            if (_aiTimer > _aiRefresh)
            {
                StartRunToOpponent();
                _aiTimer = 0;
            }

        }
    }

    /// <summary>
    /// Turns to face the target while the throw clip plays, then goes back to chasing.
    /// </summary>
    void ActionThrowGrenade()
    {
        _aiTimer += Time.deltaTime;
        if (currentTarget != null)
        {
            Vector3 opponent = currentTarget.position;
            opponent.y = transform.position.y;
            transform.LookAt(opponent);
            _setRunning = false;
        }

        if (_animation.isPlaying == false)
        {
            StartRunToOpponent();
            _aiTimer = 0;
        }
    }
    #endregion



    bool AnimatorIsPlaying()
    {
        // Compares the state's length in seconds with twice its normalized time. A 1 s state reads
        // as playing until halfway through, a 2 s state until its first loop ends. It needs at
        // least one Animator.
        return animators[0].GetCurrentAnimatorStateInfo(0).length > animators[0].GetCurrentAnimatorStateInfo(0).normalizedTime * 2f;
    }
    bool AnimatorIsPlaying(string stateName)
    {
        return AnimatorIsPlaying() && animators[0].GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }
    //state defense
    void ActionRunToDefense()
    {
        // The destination is re-sent every frame until arrival within stoppingDistance + 1.
        agent.SetDestination(defensePos);

        float d = Vector3.Distance(defensePos, transform.position);
        // The unit faces the other side's defence position, and the rotation is then reduced to
        // yaw only.
        if (d < agent.stoppingDistance + 1f)
        {
            if (IsEnemy())
            {
                this.transform.LookAt(PlayerCastleVisuals.Instance.DefensePosPlayer);
            }
            else
            {
                this.transform.LookAt(EnemyCastleVisuals.Instance.DefensePosOpponent);
            }
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            if (dustEffect != null)
            {
                SetDust(false);
            }
            _action = ActionDefenseIdle;
            agent.isStopped = true;
            SetIsAttacking(false);

            PlayAnimation(IDLE);
        }
    }
    // state in defense
    void ActionDefenseIdle()
    {
        // Each tick looks for targets, and findCurrentTargetDefense decides whether to charge.
        _aiTimer += Time.deltaTime;
        if (_aiTimer > _aiRefresh)
        {
            findCurrentTargetDefense();
            _aiTimer = 0;
        }
    }
    /// <summary>
    /// Death runs after both delegates. GameModel.CharactersCanDie can hold off death even at zero
    /// lives.
    /// </summary>
    public override void OnUpdate()
    {
        _action();
        _animationAction();

        if (lives < 1 && GameModel.CharactersCanDie)
        {
            Death();
        }
    }

    /// <summary>
    /// Blood, a sound and a death record for the unit's side come first, checked as ally, then
    /// enemy, then player. A ragdoll with copied visuals follows near the camera. Last, either the
    /// whole object goes or only this component, so OnUpdate stops.
    /// </summary>
    public void Death()
    {
        Vector3 bloodPos = transform.position;
        bloodPos.y += 2;
        if (_bloodPoints.Length > 0)
        {
            int bloodPointIndex = Random.Range(0, _bloodPoints.Length);

            bloodPos = _bloodPoints[bloodPointIndex].position;
        }

        if (_useBlood)
        {
            if (_bloodPrefab == null)
            {
                GameFactory.CreateGameObject("Game/BloodRedDarker", bloodPos);
            }
            else
            {
                Instantiate(_bloodPrefab, bloodPos, transform.rotation);
            }
        }
        GameSounds.Instance.PlaySplatSounds(transform.position);

        if (IsAlly())
        {
            GameModel.RegisterAllyTroopDeath(transform);
        }
        else if (IsEnemy())
        {
            Manager.enemiesKilled++;
            GameModel.EnemiesKilled++;
            GameModel.RegisterEnemyTroopDeath(transform);
        }
        else
        {
            GameModel.RegisterPlayerTroopDeath(transform);
        }

        // here we spawn the ragdolled character, if we want...
        if (_ragdollPrefab != null)
        {
            // Ragdolls spawn only within 70 units of the camera center; farther units die without
            // one.
            if (Vector3.Distance(transform.position, GameController.Instance.CameraCenter.transform.position) < 70)
            {
                GameObject ragdoll = Instantiate(_ragdollPrefab, transform.position, transform.rotation);
                if (_grenadeDeath)
                {
                    RagdollController rc = ragdoll.GetComponent<RagdollController>();
                    if (rc != null)
                    {
                        rc.AddExplosiveForce();
                    }
                }
                UnitColors ragdollColor = ragdoll.GetComponent<UnitColors>();
                if (ragdollColor != null)
                {
                    ragdollColor.IsEnemy = IsEnemy();
                }
                //check for skinned mesh visuals:
                if (_setRandomSkinnedMesh != null)
                {
                    SetRandomSkinnedMesh visuals = ragdoll.GetComponent<SetRandomSkinnedMesh>();
                    if (visuals != null)
                    {
                        visuals.SetSkinnedMesh(_setRandomSkinnedMesh.Index);
                    }

                }
                if (_setRandomMaterials != null)
                {
                    RagdollVisuals visuals = ragdoll.GetComponent<RagdollVisuals>();
                    if (visuals != null)
                    {
                        visuals.SetMaterials(_setRandomMaterials, _leaveOneRemainings, _possiblyDestroyed, _randomMeshFilters, _addRandomMeleeWeapons);
                    }
                }
            }
        }
        if (DEATH == string.Empty)
        {
            // just kill it with no animation
            Destroy(gameObject);
        }
        else
        {
            agent.Stop();
            _animation.Play(DEATH);
            gameObject.AddComponent<DestroyAfterTime>();
            Destroy(this);
        }
    }

    /// <summary>
    /// The splat sound still plays and enemies still count as kills.
    /// </summary>
    public void DeathQuiet()
    {
        GameSounds.Instance.PlaySplatSounds(transform.position);

        if (IsAlly())
        {
            GameModel.RegisterAllyTroopDeath(transform);
        }
        else if (IsEnemy())
        {
            Manager.enemiesKilled++;
            GameModel.EnemiesKilled++;
            GameModel.RegisterEnemyTroopDeath(transform);
        }
        else
        {
            GameModel.RegisterPlayerTroopDeath(transform);
        }
        if (DEATH == string.Empty)
        {
            // just kill it with no animation
            Destroy(gameObject);
        }
        else
        {
            agent.Stop();
            _animation.Play(DEATH);
            gameObject.AddComponent<DestroyAfterTime>();
            Destroy(this);
        }
    }
    /// <summary>
    /// When no object carries the tag, castle and castleAttackPosition keep their previous values.
    /// </summary>
    void findClosestCastle()
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag(attackCastleTag);
        float distance = Mathf.Infinity;
        foreach (GameObject go in gos)
        {
            if (Vector3.Distance(transform.position, go.transform.position) < distance)
            {
                if (go != null)
                {
                    distance = Vector3.Distance(transform.position, go.transform.position);
                    castle = go;
                }
            }
        }
        if (castle != null)
        {
            castleAttackPosition = castle.transform.position;
        }
    }

    /// <summary>
    /// A castle replaces the current pick only if it is more than 15 units closer, so the result
    /// depends on array order. With distances 20, 30, 10 it keeps 20; with 30, 20, 10 it ends on
    /// 10.
    /// </summary>
    void findClosestCastle2() // find 2nd closest castle
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag(attackCastleTag);
        float distance = Mathf.Infinity;
        foreach (GameObject go in gos)
        {
            if (Vector3.Distance(transform.position, go.transform.position) < distance - 15)
            {
                if (go != null)
                {
                    distance = Vector3.Distance(transform.position, go.transform.position);
                    castle = go;
                }
            }
        }

        if (castle != null)
        {
            castleAttackPosition = castle.transform.position;
        }
    }

    // find random castle
    void findRandomCastle()
    {
        // Uniform pick among tagged objects; an empty result keeps the previous castle.
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag(attackCastleTag);
        if (gos.Length > 0)
        {
            int random = Random.Range(0, gos.Length);
            castle = gos[random];
        }
        if (castle != null)
        {
            castleAttackPosition = castle.transform.position;
        }
    }

    //find closest cover to player.
    void findCurrentCover()
    {
        // The unit switches cover only when it has none or its current one is more than 2 units
        // away. _distCover changes only on a switch, so a unit within 2 units of its cover keeps
        // the old distance.
        float distance = Mathf.Infinity;

        List<CrouchCover> coverList = GameModel.CrouchCoverList;
        foreach (CrouchCover cover in coverList)
        {
            if (cover != null && Vector3.Distance(transform.position, cover.transform.position) < distance)
            {
                if (cover != null)
                {
                    distance = Vector3.Distance(transform.position, cover.transform.position);
                    if (_currentCrouchCover == null || (_currentCrouchCover != null && Vector3.Distance(transform.position, _currentCrouchCover.transform.position) > 2))
                    {
                        _currentCrouchCover = cover;
                        _distCover = distance;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Ties go to the first nearest unit found, and an existing target is kept. With the nearest
    /// foe beyond 25 units while idling in defence, the target clears; otherwise the unit charges.
    /// An empty list clears the target.
    /// </summary>
    void findCurrentTargetDefense()
    {
        if (IsEnemy())
        {
            enemies = GameModel.PlayerAllUnits;
        }
        else
        {
            enemies = GameModel.EnemyAllUnits;
        }

        float distance = Mathf.Infinity;
        foreach (GameObject go in enemies)
        {
            if (go != null && Vector3.Distance(transform.position, go.transform.position) < distance)
            {
                if (go != null)
                {
                    distance = Vector3.Distance(transform.position, go.transform.position);
                    if (currentTarget == null)
                    {
                        currentTarget = go.transform;
                    }
                }
            }
        }

        if (_action == ActionDefenseIdle && distance > 25)
        {
            currentTarget = null;
        }
        else
        {
            StartRunToOpponent();
        }
    }

    /// <summary>
    /// Desktop uses the right button when no object named "Mobile" exists. Mobile uses the left
    /// button in move mode. Only hits on objects tagged "Battle ground" move the unit and the
    /// shared marker.
    /// </summary>
    void checkForClickedPosition()
    {
        if (selected)
        {
            if ((Input.GetMouseButtonDown(1) && GameObject.Find("Mobile") == null) ||
                (Input.GetMouseButtonDown(0) && GameObject.Find("Mobile") != null && Mobile.selectionModeMove)
                )
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    if
                    (hit.collider.gameObject.CompareTag("Battle ground"))
                    {
                        agent.Resume();
                        agent.SetDestination(hit.point);
                        CharacterManager.clickedPos = hit.point;
                        targetPosition = hit.point;
                        goingToClickedPos = true;
                        // stop attack animation
                        foreach (Animator anim in animators)
                        {
                            // The literal "Attacking" is used here, not the ATTACKING field.
                            anim.SetBool("Attacking", false);
                        }
                        CharacterManager.target.transform.position = hit.point;
                        CharacterManager.target.SetActive(true);
                    }
                }
            }
        }
    }


    /// <summary>
    /// A wave starts only above 14 fps, while the first Animator is not attacking and no target is
    /// inside attack range. It stops the agent, which only a later state change restarts. Waves
    /// repeat until this component is gone.
    /// </summary>
    IEnumerator spawnSkeletons()
    {

        spawnEffect.Stop();
        while (true)
        {
            if (HUDFPS.fps > 14 && animators[0].GetBool("Attacking") == false && ((currentTarget != null && Vector3.Distance(this.transform.position, currentTarget.position) >= minAttackDistance) || currentTarget == null))
            {
                wizardSpawns = true;
                agent.Stop();
                animators[0].SetBool("Spawning", true);
                yield return new WaitForSeconds(0.5f);
                spawnEffect.Play();
                for (int i = 0; i < skeletonAmount; i++)
                {
                    spawnSkeleton();
                    // The waits split 4 s evenly: 5 skeletons arrive 0.8 s apart.
                    yield return new WaitForSeconds(4f / skeletonAmount);
                }
                spawnEffect.Stop();
                yield return new WaitForSeconds(0.5f);
                wizardSpawns = false;
                animators[0].SetBool("Spawning", false);
            }
            yield return new WaitForSeconds(newSkeletonsWaitTime);
        }
    }

    /// <summary>
    /// Each skeleton is scaled to 1.7, joins the wizard's side list and gets an attack order in 0.1
    /// s. Only an enemy wizard's skeletons are marked as enemies.
    /// </summary>
    void spawnSkeleton()
    {
        GameObject newSkeleton = Instantiate(skeleton, _skeletonSpawnPos.position, Quaternion.identity);
        float s = 1.7f;
        newSkeleton.transform.localScale = new Vector3(s, s, s);

        if (IsEnemy())
        {
            GameModel.AddEnemyTroop(newSkeleton.transform);
        }
        else
        {
            GameModel.AddPlayerTroop(newSkeleton.transform);
        }
        newSkeleton.GetComponent<Character>().DelayedAttackStart();
        if (IsEnemy())
        {
            newSkeleton.GetComponent<Character>().SetIsEnemy();
        }
    }
}
