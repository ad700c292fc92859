/*
 * Spawn point for allied troops. Start replaces GameModel's enemy gold-collector and enemy troop
 * lists with new empty lists, raises the opponent defense event, then schedules one or more
 * SpawnUnit calls after short random delays. Each call instantiates one unit prefab as an ally and
 * registers it with GameModel. Extra spawns depend on GameModel.AddedFeatures and the current
 * level.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllySpawnPoint : MonoBehaviour
{
	public static float Gold = 0;
	
	[SerializeField]
	private UnitTypes _unitType;
	private float _lastAttackTime;
    
    private UnitInfo _currentUnitInfo;

    private int _unitsSpawnedCount;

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
        if (GameModel.AddedFeatures)
        {
            if (GameModel.Level > 40)
            {
                // Above level 40 the extra unit appears with probability 1 - Level * 0.003, e.g.
                // 0.85 at level 50.
                if (Random.value > GameModel.Level * 0.003f)
                {
                    Invoke("SpawnUnit", Random.value * 0.1f);
                    Debug.Log("SpawnAdditionalUnit");
                }
            }
            // Each of these level-60 rolls succeeds with probability 1 - Level * 0.001, e.g. 0.9
            // at level 100.
            if (GameModel.Level > 60)
            {
                if (Random.value > GameModel.Level * 0.001f)
                {
                    Invoke("SpawnUnit", Random.value * 0.1f);
                    Debug.Log("SpawnAdditionalUnit");
                }
            }
            if (GameModel.Level > 60)
            {
                if (Random.value > GameModel.Level * 0.001f)
                {
                    Invoke("SpawnUnit", Random.value * 0.1f);
                    Debug.Log("SpawnAdditionalUnit");
                }
            }
        }
    }

    public void SpawnUnit()
    {
        // A spawn point left as Random is removed 30% of the time. The roll happens only while the
        // type is still Random, because the next step replaces it.
        if (_unitType == UnitTypes.Random && Random.value > 0.7f)
        {
            Destroy(gameObject);
            return;
        }

        if (_unitType == UnitTypes.Random)
        {
            _unitType = UnitsRegistry.GetAllyUnit();
        }
        
        if (GameModel.AllyAllUnits.Count > 90)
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
        // Successive units from one point step 3 units along x (0, 3, 6...) so they do not
        // overlap.
        tempPos.x += _unitsSpawnedCount * 3;
        
        var inst = Instantiate(template, tempPos , this.transform.rotation);
        inst.GetComponent<Character>().SetIsAlly();
        inst.name = "Ally" + _unitType.ToString() + GameModel.AllyAllUnits.Count;
        inst.tag = "Ally";
        
        GameModel.AddAllyTroop(inst.transform);
        _unitsSpawnedCount += 1;
    }
}
