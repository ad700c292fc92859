using UnityEngine;

/// <summary>
/// Holds the unit type of each unit button, the selected one, and places troops on formation
/// cells for gold.
/// </summary>
public class CharacterManager : MonoBehaviour
{
    public static CharacterManager Instance;

    public static Vector3 clickedPos;
    public static GameObject target;

    public event System.Action UnitSelectAction;

    [SerializeField]
    private UnitTypes[] _units;

    private int _selectedUnit;
    private float _lastSpawnTime;

    public int SelectedUnit
    {
        get { return _selectedUnit; }
    }

    /// <summary>
    /// Share of the selected type's build time passed since the last placement, from 0 to 1.
    /// </summary>
    public float CurrentBuildProgress
    {
        get
        {
            UnitInfo info = UnitsRegistry.UnitsInfo[_units[_selectedUnit]];
            return Mathf.Clamp01((Time.timeSinceLevelLoad - _lastSpawnTime) / info.BuildTime);
        }
    }

    void Awake()
    {
        Instance = this;
    }

    public void OnSelectUnit(int index)
    {
        _selectedUnit = index;
        if (UnitSelectAction != null)
        {
            UnitSelectAction();
        }
    }

    public int GetUnitPrice(int index)
    {
        return UnitsRegistry.UnitsInfo[_units[index]].TroopCosts;
    }

    /// <summary>
    /// Places the selected unit on the cell and hides the cell. Without enough gold nothing is
    /// placed.
    /// </summary>
    public void SpawnCharacter(Transform cell)
    {
        UnitTypes unitType = _units[_selectedUnit];
        UnitInfo info = UnitsRegistry.UnitsInfo[unitType];
        if (GameModel.Gold < info.TroopCosts)
        {
            return;
        }

        GameModel.Gold -= info.TroopCosts;
        _lastSpawnTime = Time.timeSinceLevelLoad;

        GameObject unit = GameFactory.CreateGameObject(info.PrefabPath, cell.position, cell.rotation);
        GameModel.AddPlayerTroop(unit.transform);
        cell.gameObject.SetActive(false);

        if (unitType == UnitTypes.GoldMiner || unitType == UnitTypes.GoldMinerAlien)
        {
            TutorialController.TrainedGoldMiners++;
            unit.GetComponent<Character>().SetResourceGatePosition(PlayerCastleVisuals.Instance.GatePosPlayer);
        }
        else
        {
            TutorialController.TrainedSoldiers++;
        }

        if (unitType == UnitTypes.Bot || unitType == UnitTypes.BotAlien)
        {
            GameSounds.Instance.PlayRobotReadySound();
        }
        else if (unitType == UnitTypes.Goblin || unitType == UnitTypes.GoblinAlien || unitType == UnitTypes.GoblinCavalry)
        {
            GameSounds.Instance.PlayGoblinReadySound();
        }
        else if (unitType == UnitTypes.Wizard)
        {
            GameSounds.Instance.PlayWizardReadySound();
        }
        else
        {
            GameSounds.Instance.PlaySoldierReadySound(1);
        }
    }

    public void AddGold(int amount, bool showEffect)
    {
        GameModel.Gold += amount;
    }
}
