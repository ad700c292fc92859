/*
 * Switches the unit selection panel between five tabs by hiding every tab and new-tab marker, then
 * showing one tab. On start it opens the melee tab. At levels 3, 5 and 10 it also shows the
 * matching new-tab marker once and records that in GameModel, so the marker does not return for
 * that level.
 */
using UnityEngine;

public class UnitsSelectTabs : MonoBehaviour
{
    [SerializeField] GameObject _unitsMelee;
    [SerializeField] GameObject _unitsPistol;
    [SerializeField] GameObject _unitsProjectile;
    [SerializeField] GameObject _unitsRifle;
    [SerializeField] GameObject _unitsMisc;

    [SerializeField] GameObject _squareNewTabProjectile;
    [SerializeField] GameObject _squareNewTabRifle;
    [SerializeField] GameObject _squareNewTabPistol;

    void DisableUI()
    {
        _squareNewTabProjectile.SetActive(false);
        _squareNewTabRifle.SetActive(false);
        _squareNewTabPistol.SetActive(false);

        _unitsMelee.SetActive(false);
        _unitsProjectile.SetActive(false);
        _unitsRifle.SetActive(false);
        _unitsPistol.SetActive(false);
        _unitsMisc.SetActive(false);
    }

    void Start()
    {
        // This must come before the marker checks, because it calls DisableUI, which would hide
        // any marker shown earlier.
        SetTabMelee();

        if (!GameModel.IsTabSquareShown(GameModel.Level))
        {
            if (GameModel.Level == 3) // pistol
           {
                _squareNewTabPistol.SetActive(true);
                GameModel.SetTabSquareShown(GameModel.Level);
           }
            if (GameModel.Level == 5) //projectile
            {
                _squareNewTabProjectile.SetActive(true);
                GameModel.SetTabSquareShown(GameModel.Level);
            }
            if (GameModel.Level == 10) // rifle
            {
                _squareNewTabRifle.SetActive(true);
                GameModel.SetTabSquareShown(GameModel.Level);
            }
        }
    }

    public void SetTabMelee()
    {
        // Every tab switch also hides the new-tab markers, so a marker stays only until the first
        // switch.
        DisableUI();

        _unitsMelee.SetActive(true);
    }
    public void SetTabPistol()
    {
        DisableUI();

        _unitsPistol.SetActive(true);
    }
    public void SetTabProjectile()
    {
        DisableUI();

        _unitsProjectile.SetActive(true);
    }
    public void SetTabRifle()
    {
        DisableUI();

        _unitsRifle.SetActive(true);
    }
    public void SetTabMisc()
    {
        DisableUI();

        _unitsMisc.SetActive(true);
    }
}
