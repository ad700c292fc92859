using UnityEngine;

public class AddRandomMeleeWeaponPrefabs : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _weapons;
    public int Index;
    [SerializeField]
    private bool _setRandomOnStart = true;

    void Start()
    {
        // When false, the weapon comes from SetItem, as RagdollVisuals calls it.
        if (_setRandomOnStart)
        {
            SetItem(Random.Range(0, _weapons.Length));
        }
    }

    /// <summary>
    /// Shows the weapon at index and hides the others.
    /// </summary>
    public void SetItem(int index)
    {
        Index = index;
        for (int i = 0; i < _weapons.Length; i++)
        {
            if (_weapons[i] != null)
            {
                _weapons[i].SetActive(i == Index);
            }
        }
    }
}
