/*
 * Enables the unit buttons whose unlock level the current GameModel level has reached and turns
 * the rest into faded, unclickable locked icons. It also exposes itself through a static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitsSelectUI : MonoBehaviour
{
    [SerializeField] GameObject[] _unitsSelect;
    [SerializeField] GameObject[] _unitsButtons;
    public static UnitsSelectUI Instance;
    [SerializeField] Sprite _lockedSprite;
    /// <summary>
    /// Matched to _unitsButtons by index, so it needs at least as many entries; a shorter array
    /// throws in Start.
    /// </summary>
    [SerializeField] int[] _unitUnlockLevel;

    void Start ()
    {
        Instance = this;


        for (int i = 0; i < _unitsButtons.Length; i++)
        {
            if (GameModel.Level >= _unitUnlockLevel[i])
            {
                _unitsButtons[i].SetActive(true);
            } else
            {
                Destroy(_unitsButtons[i].GetComponent<Button>());
                _unitsButtons[i].GetComponent<Image>().sprite = _lockedSprite;
                _unitsButtons[i].GetComponent<Image>().color = new Color(1,1,1, 0.5F);
                _unitsButtons[i].GetComponent<ButtonSelectCharacter>().DisablePrice();
            }
        }

        // Below level 10, buttons 8 and 9 are hidden even if they passed the unlock check, so
        // _unitsButtons needs at least ten entries.
        if (GameModel.Level < 10)
        {
            _unitsButtons[8].SetActive(false);
            _unitsButtons[9].SetActive(false);
        }
    }
	
    public void DisableAllSelectUI()
    {
        for (int i =0; i < _unitsSelect.Length; i++)
        {
            _unitsSelect[i].SetActive(false);
        }
    }
}
