/*
 * Drives the in-game HUD by switching panel GameObjects on and off. Each Set...UI method first
 * hides the shared group through DisableUI and then shows one panel, while the sniper, rocket and
 * healing modes toggle their own panels next to the battle UI. Start fills in the level and an
 * in-game date from GameModel.Level and publishes the component as the static Instance, which
 * HealingBuffController uses to reach HealthSlider and HealthBarGlow.
 */
using UnityEngine;
using UnityEngine.UI;

//just a lot of different game UI, enable, disable etc
public class GameUI : MonoBehaviour {
    [SerializeField]
    private GameObject _gameUI;
    [SerializeField]
    private Text _goldText;
    [SerializeField]
    private GameObject _victoryUI;
    [SerializeField]
    private GameObject _youLostUI;
    [SerializeField]
    private GameObject _battleUI;
    [SerializeField]
    private GameObject _pauseUI;
    [SerializeField]
    private GameObject _blackLoadingOverlay;

    [SerializeField]
    private Text _levelText;

    [SerializeField]
    private Text _dateText;

    [SerializeField]
    private GameObject _blackLoadingTemp;

    public GameObject NewFeaturesImg;

    [SerializeField]
    private GameObject _healingTutorial;

    public Slider HealthSlider;

    [SerializeField]
    public GameObject HealthBarGlow;

    [SerializeField]
    private GameObject _canvasUI;

    [SerializeField]
    private GameObject _mainCamera;

    [SerializeField]
    private GameObject _sniperUI;

    [SerializeField]
    private GameObject _rocketUI;

    [SerializeField]
    private GameObject _joystickUI;

    [SerializeField]
    private GameObject _premiumButtons;

    /// <summary>
    /// Assigned in Start, not Awake, so it is null until this component's Start has run; scripts
    /// that read it in their own Start depend on that order.
    /// </summary>
    public static GameUI Instance;

    public void SetBlackLoadingTemp() {
        _blackLoadingTemp.SetActive(true);
    }

    void Start() {
        _blackLoadingOverlay.SetActive(true);
        _blackLoadingTemp.SetActive(false);
        _sniperUI.SetActive(false);
        _rocketUI.SetActive(false);
        _healingTutorial.SetActive(false);
        Instance = this;

        // GameModel.Level is shown plus one, so level 0 reads as Level 1.
        _levelText.text = "Level " + (GameModel.Level + 1);
        // The date advances four days per level. For Level 100, 400 days give year 2071, month 400
        // % 365 / 30 = 1, and day 400 - 13 * 30 = 10, which is even and becomes 11.
        int numOfDays = GameModel.Level * 4;
        // Integer division, so this holds whole 365-day years.
        int yearsInt = Mathf.RoundToInt(numOfDays / 365);
        string years = (2070 + yearsInt).ToString();
        // The remainder is at most 364, so the quotient stays within 0..12. The clamp only lifts 0
        // to 1, which GetMonthName needs because it rejects 0.
        int monthsInt = Mathf.Clamp(numOfDays % 365 / 30, 1, 12);
        Debug.Log("monthsInt = " + monthsInt);
        string months = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(monthsInt);
        // This equals numOfDays modulo 30, giving 0..29; the clamp turns 0 into day 1.
        int daysInt = Mathf.Clamp(numOfDays - (numOfDays / 30) * 30, 1, 30);
        // Even days become odd by adding one, and 5, 15 and 25 become 8, 18 and 28.
        if (daysInt % 2 == 0) {
            daysInt++;
        } else if (daysInt % 5 == 0) {
            daysInt += 3;
        }
        string days = (daysInt).ToString();

        _dateText.text = months + " " + days + " " + years;
    }

    void Update() {
        
    }

    /// <summary>
    /// Unlike SetBattleUI, this also re-enables the canvas and main camera and hides the premium
    /// buttons.
    /// </summary>
    public void ReturnToBattleUI() {
        _premiumButtons.SetActive(false);
        _canvasUI.SetActive(true);
        _mainCamera.SetActive(true);
        DisableUI();
        _gameUI.SetActive(false);
        _battleUI.SetActive(true);
    }

    public void SetHealingBuffMode() {
        _premiumButtons.SetActive(false);
        _healingTutorial.SetActive(true);
        HealthBarGlow.SetActive(true);
    }

    public void HideHealingBuffMode() {
        _healingTutorial.SetActive(false);
        HealthBarGlow.SetActive(false);
    }

    public void SetSniperMode() {
        _battleUI.SetActive(false);
        _premiumButtons.SetActive(false);
        _sniperUI.SetActive(true);
    }

    public void SetRocketMode() {
        _battleUI.SetActive(false);
        _premiumButtons.SetActive(false);
        _rocketUI.SetActive(true);
    }

    public void SetBlackOverlay() {
        if (_blackLoadingOverlay != null) {
            _blackLoadingOverlay.SetActive(true);
        }
    }

    /// <summary>
    /// The victory, lost, premium-button and loading-overlay objects are not touched here.
    /// </summary>
    private void DisableUI() {
        _gameUI.SetActive(false);
        _battleUI.SetActive(false);
        _sniperUI.SetActive(false);
        _rocketUI.SetActive(false);
        _healingTutorial.SetActive(false);
        _pauseUI.SetActive(false);
    }

    /// <summary>
    /// The cast drops the fraction: 150 gold at a multiplier of 1.5 shows 225, and 10 at 1.25 shows
    /// 12.
    /// </summary>
    public void UpdateGold() {
        _goldText.text = ((int)(GameModel.Gold * GameModel.GoldFakeMultiplier)).ToString();
    }

    public void SetBattleUI() {
        DisableUI();
        _gameUI.SetActive(false);
        _battleUI.SetActive(true);
    }

    public void SetVictoryUI() {
        DisableUI();
        _victoryUI.SetActive(true);
    }

    public void SetYouLostUI() {
        DisableUI();
        _youLostUI.SetActive(true);
    }

    public void SetPausedUI() {
        DisableUI();
        _pauseUI.SetActive(true);
    }

    public void ActivatePremiumButtons() {
        _premiumButtons.SetActive(true);
    }
}
