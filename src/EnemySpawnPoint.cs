/*
 * Spawn point for enemy troops. Start resets the enemy gold-collector and troop lists, raises the
 * opponent defense event and schedules SpawnUnit at least once with short random delays. Half of
 * the time, extra spawns are added depending on the level. Each SpawnUnit picks a random unit
 * type, instantiates its prefab as an enemy, marks its colors as enemy and registers it with
 * GameModel.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnPoint : MonoBehaviour
{
	public static float Gold = 0;
	
	[SerializeField]
	private UnitTypes _unitType;
	private float _lastAttackTime;
    
    private UnitInfo _currentUnitInfo;

    private int _unitsSpawnedCount;

    private bool _second;
    
    private int _neededTroopsToAttack = 3;
    private void Awake ()
	{
	}
    
    // Use this for initialization
    private void Start ()
    {
        GameModel.EnemyGoldCollectors = new List<Transform>();
        GameModel.EnemyTroops = new List<Transform>();
        GameModel.OnOpponentSelectDefenseInvoke();

        Invoke("SpawnUnit", Random.value * 0.1f);
        if (Random.value > 0.5f)
        {
            if (GameModel.Level > 6)
            {
                _second = true;
                // The chance here is 1 - Level * 0.077: 0.23 at level 10, and zero from level 13,
                // where Level * 0.077 exceeds 1.
                if (Random.value > GameModel.Level * 0.077f  )
                {
                    Invoke("SpawnUnit", Random.value * 0.1f);
                }
            }
            if (GameModel.Level > 10)
            {
                if (Random.value > GameModel.Level * 0.007f )
                {
                    Invoke("SpawnUnit", Random.value * 0.1f);
                    Debug.Log("SpawnAdditionalUnit");
                }

                // Past level 10, and again past level 35, one unit is always added on top of the
                // roll above. That roll's chance, 1 - Level * 0.007, is 0.86 at level 20.
                Invoke("SpawnUnit", Random.value * 0.1f);
            }
            if (GameModel.Level > 35)
            {
                if (Random.value > GameModel.Level * 0.007f)
                {
                    Invoke("SpawnUnit", Random.value * 0.1f);
                    Debug.Log("SpawnAdditionalUnit");
                }

                Invoke("SpawnUnit", Random.value * 0.1f);
            }
            if (GameModel.Level > 60)
            {
                if (Random.value > GameModel.Level * 0.007f )
                {
                    Invoke("SpawnUnit", Random.value * 0.1f);
                }
            }
        }
    }

    public void SpawnUnit()
    {
        // This 30% removal roll applies whenever the stored type is Random, either as serialized
        // or as left by an earlier call's pick below.
        if (_unitType == UnitTypes.Random && Random.value > 0.7f)
        {
            Destroy(gameObject);
            return;
        }
        _unitType = UnitsRegistry.GetRandomUnit();
        if (GameModel.EnemyTroops.Count > GameModel.MaxEnemyUnits)
        {
            Destroy(gameObject);
            return;
        }

        if (_unitType == UnitTypes.Random || _unitType == UnitTypes.Builder || _unitType == UnitTypes.GoldMinerAlien)
        {
            _unitType = UnitTypes.Goblin;
        }

        _currentUnitInfo = UnitsRegistry.UnitsInfo[_unitType];
        var template = Resources.Load(_currentUnitInfo.PrefabPath) as GameObject;
        var tempPos = this.transform.position;
        tempPos.x += _unitsSpawnedCount * 3;

        // A missing prefab returns here without advancing the x offset, so the next unit reuses
        // this position.
        if (template == null) return;
        var inst = Instantiate(template, tempPos , this.transform.rotation);
        inst.GetComponent<BaseCharacter>().SetIsEnemy();
        
        inst.name = "Enemy" + _unitType.ToString() + GameModel.EnemyTroops.Count;
        var colorProps = inst.GetComponent<UnitColors>();
        if (colorProps != null)
        {
            colorProps.IsEnemy = true;   
        }
        
        GameModel.AddEnemyTroop(inst.transform);
        _unitsSpawnedCount += 1;
    }
}
