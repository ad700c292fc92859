using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles between attack and defend. Only the button matching GameModel.PlayerTactic is shown as
/// selected.
/// </summary>
public class UnitActionsButtons : MonoBehaviour
{
    //Colors of the unit action buttons - selected color (maybe there is no need to make another non-selectable color: button in this case just changes it's color) 
    [SerializeField]
    private Color _colorSelected;
    [SerializeField]
    private Color _colorSelectable;

    [SerializeField]
    private Image _imageAttack;
    [SerializeField]
    private Image _imageDefense;
    [SerializeField]
    private Button _buttonAttack;
    [SerializeField]
    private Button _buttonDefnse;
	
	//Visual effect on buttons to clarify one of them is currently selected
    [SerializeField]
    private GameObject _circleAttack;
    [SerializeField]
    private GameObject _circleDefense;

    [SerializeField]
    private GameObject _showUnitActionsBackground;


    private void Start()
    {
		//on some locations buttons need to have the background, because the icons are not very obvious or attention-attracting 
        _showUnitActionsBackground.SetActive(GameModel.LocationInfo.ShowUnitActionsDarkBackground);
        // Syncs the buttons with the tactic already stored in GameModel when the scene starts.
        UpdateButtons();
    }

    /// <summary>
    /// Button uses this method to set player's action to "Attack"
    /// </summary>
    public void OnSelectAttack()
    {
        GameSounds.Instance.PlayButtonSound();
        // UpdateButtons reads GameModel.PlayerTactic, so it must run after the invoke to show any
        // change the handlers make.
        GameModel.OnPlayerSelectAttackInvoke();
        UpdateButtons();
    }

    /// <summary>
    /// Button uses this method to set player's action to "Defend"
    /// </summary>	
    public void OnSelectDefense()
    {
        GameSounds.Instance.PlayButtonSound();
        GameModel.OnPlayerSelectDefenseInvoke();
        UpdateButtons();
    }

    /// <summary>
    /// Updates colors of both unit action buttons
    /// </summary>	
    public void UpdateButtons()
    {
        // If the tactic is neither Attack nor Defend, both buttons show as selectable.
        SetButton(GameModel.PlayerTactic == TacticTypes.Attack, _imageAttack, _buttonAttack, _circleAttack);
        SetButton(GameModel.PlayerTactic == TacticTypes.Defend, _imageDefense, _buttonDefnse, _circleDefense);
    }

    /// <summary>
    /// Updates colors of the selected unit action button
    /// </summary>	
    public void SetButton(bool isSelected, Image buttonImage, Button buttonButton, GameObject circleGO)
    {
        //showing the white circle to signalize which button is selected now
        circleGO.SetActive(isSelected);

        if (isSelected)
        {
            buttonImage.color = _colorSelected;
            // Disabling the Button component stops clicks on the tactic that is already active.
            // The colour is set by hand instead.
            buttonButton.enabled = false;
        }
        else
        {
            buttonImage.color = _colorSelectable;
            buttonButton.enabled = true;
        }
    }
}
