/*
 * Runs the opponent's production loop. A countdown builds one chosen unit at a time, spawning it
 * at the spawn point while static Gold stays positive. Start resets Gold and the shared enemy
 * lists in GameModel before the first unit is chosen. StartBuildNextUnit prefers gold miners, then
 * draws from the configured types. Attacks are signalled through GameModel once there are enough
 * troops and the interval has passed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
	[SerializeField]
	private UnitTypes[] _unitTypes;
	private GameObject enemyParent;
	public static float Gold = 0;
	private int _enemyIndex;
	private int currentSpawnPosition;
	private float _timerToSpawn;
	private float _lastAttackTime;
	[SerializeField]
	private UnityEngine.GameObject _spawnPos;
    
	public static EnemySpawner Instance;
	private UnitInfo _currentUnitInfo;

	[SerializeField]
	private float _timerBuildAddMin = 7f;
	[SerializeField]
	private float _timerBuildAddMax = 14f;

	[SerializeField]
	private int _minGoldMiners = 4;
	[SerializeField]
	private float _additionalGoldMinerChance;
	[SerializeField]
	private int _attackInterval = 25;

	private int _neededTroopsToAttack = 3;

	void Awake()
	{

		enemyParent = new GameObject("Enemies");

		if (_spawnPos == null)
		{
			_spawnPos = GameObject.FindGameObjectWithTag("Enemy spawn position");
		}

	}

	// Use this for initialization
	void Start () {
		currentSpawnPosition = 0;
		Gold = 100;

		// These lists must exist before StartBuildNextUnit reads EnemyGoldCollectors.Count.
		GameModel.EnemyGoldCollectors = new List<Transform>();

		GameModel.EnemyTroops = new List<Transform>();

		StartBuildNextUnit();
		Instance = this;
		GameModel.OnOpponentSelectDefenseInvoke();

		// An unset serialized chance of zero falls back to 0.8.
		if (_additionalGoldMinerChance == 0)
		{
			_additionalGoldMinerChance = 0.8f;
		}
	}
	
	// Update is called once per frame
	void Update () {

       _timerToSpawn -= Time.deltaTime;
       if (_timerToSpawn < 0)
       {
           
           // With no gold, the pending unit is skipped but the next one is still chosen, which
           // restarts the timer.
           if (Gold > 0)
           {
               SpawnUnit();
           }
           StartBuildNextUnit();

           // The comparison is strict, so the default of 3 needs at least four troops.
           if (GameModel.EnemyTroops.Count > _neededTroopsToAttack && Time.timeSinceLevelLoad > _lastAttackTime + _attackInterval)
           {
               Debug.Log("A.I. Attack~!!");

               GameModel.OnOpponentSelectAttackInvoke();
               _lastAttackTime = Time.timeSinceLevelLoad;
           }
       }
    }

	private void StartBuildNextUnit()
	{
		// Miners are forced below _minGoldMiners. Beyond that, one is picked with probability 1
		// minus the chance, for example 0.2 at 0.8.
		if (GameModel.EnemyGoldCollectors.Count < _minGoldMiners ||
		    Random.value > _additionalGoldMinerChance)
		{
			// alien level 2
			if (GameModel.Level == 2)
			{
				_currentUnitInfo = UnitsRegistry.UnitsInfo[UnitTypes.GoldMinerAlien];
			}
			else
			{
				_currentUnitInfo = UnitsRegistry.UnitsInfo[UnitTypes.GoldMiner];
			}
		}
		else
		{
			var index = Random.Range(0, _unitTypes.Length);
			var unitType = _unitTypes[index];
			_currentUnitInfo = UnitsRegistry.UnitsInfo[unitType];
		}
		// For example, a build time of 5 with the default extras waits between 12 and 19 seconds.
		_timerToSpawn = _currentUnitInfo.BuildTime + Random.Range(_timerBuildAddMin, _timerBuildAddMax);
		
		if (GameModel.CurrentLocationIndex == 0 && GameModel.Level == 0 && GameModel.EnemyGoldCollectors.Count >= GameModel.EnemyGoldCollectors.Count)
		{
			_timerToSpawn *= 2;
		}

	}
	

	public void SpawnUnit()
	{
		// The cost is deducted without a check, so Gold can drop below zero, which pauses spawning
		// in Update.
		Gold -= _currentUnitInfo.TroopCosts;

        var prefab = Resources.Load(_currentUnitInfo.PrefabPath) as GameObject;

		var spawned = Instantiate(prefab, _spawnPos.transform.position, _spawnPos.transform.rotation);

		var unit = spawned.GetComponent<Character>();
		unit.SetIsEnemy();
		unit.SetResourceGatePosition(_spawnPos.transform);
		

		var scale = 2f;
		// Doubles the prefab's existing scale on every axis.
		spawned.transform.localScale = 
			new Vector3(spawned.transform.localScale.x*scale, spawned.transform.localScale.y*scale, spawned.transform.localScale.z*scale);

		spawned.transform.parent = enemyParent.transform;

		GameModel.AddEnemyTroop(spawned.transform);

	}

	
}
