/*
 * Runs one battle scene as a small state machine in which Update calls whatever method _action
 * points to. The states are formation setup (refreshing gold), the live game entered by
 * OnBattlePlay, and win or game-over states that do nothing while Invoke-scheduled calls show the
 * result UI and reload the scene. Start resets the shared GameModel state and fixes easy mode on
 * every scene load. Premium modes are accepted only while the live game state is active.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class GameController : MonoBehaviour
{
    public static GameController Instance = null;

    public GameObject CameraCenter;

    Action _action;

    HealingBuffController _healingBuffController;

    [SerializeField]
    Inertia _inertia;

    [SerializeField]
    MoveCamera _moveCamera;

    public bool Game1SecPassed
    {
        get { return _game1secPassed; }
    }

    float _gameTime;
    bool _game1secPassed;

    /// <summary>
    /// Static, so it outlives scene reloads and the app-start event is logged once per process even
    /// though Start runs on every level.
    /// </summary>
    static bool _loggedAppStart;

    [SerializeField]
    GameObject _sniperMode, _rocketMode;

    // Use this for initialization
    void Start()
    {
        UnitsRegistry.Reinit();

        // Easy mode is chosen by a coin flip only until EasyModeSet is stored, so a player keeps
        // the same mode across sessions.
        if (!GameModel.EasyModeSet)
        {


            if (UnityEngine.Random.value > 0.5f)
            {
                GameModel.EasyModePrefs = true;

            }
            else
            {
                GameModel.EasyModePrefs = false;
            }

            GameModel.EasyModeSet = true;
        }

        GameModel.EasyMode = GameModel.EasyModePrefs;


        GameModel.AddedFeatures = false;

        if (!_loggedAppStart)
        {
            AnalyticsIntegration.LogEvent("Start App EASYMODE:" + GameModel.EasyMode);
            _loggedAppStart = true;
        }



        AnalyticsIntegration.LogEvent("Start Level EASYMODE:" + GameModel.EasyMode);

        Instance = this;
        // Time.timeScale persists across scene loads, so a reload from the pause screen would
        // otherwise start frozen.
        Time.timeScale = 1;

        GameModel.InitGame();

        AnalyticsIntegration.Init();
        UnitsRegistry.Init();



        // Unity runs Start before this component's first Update, so Update never sees a null
        // _action.
        StartActionSetupFormation();

        GameModel.OnStartInvoke();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;


        // AddedFeatures is cleared just above, so unless it is set again before this delayed call
        // the new-features image is hidden.
        Invoke("SetNewFeaturesImg", 0.01f);


    }

    void SetNewFeaturesImg()
    {
        GameUI.Instance.NewFeaturesImg.SetActive(GameModel.AddedFeatures);
    }

    /// <summary>
    /// Wraps the level into the materials array and steps past the player's colour; e.g. with 8
    /// materials, level 10 gives 2, or 3 if the player uses 2, while level 15 gives 7 and a player
    /// colour of 7 pushes it to 8, which wraps to 0. Above level 21 the index is random with the
    /// same skip.
    /// </summary>
    void SetEnemyColors()
    {

        int colorIndex = GameModel.Level;

        while (colorIndex >= MaterialsSettings.Instance.Materials.Length)
        {
            colorIndex -= MaterialsSettings.Instance.Materials.Length;
        }

        if (colorIndex < 0)
        {
            colorIndex = 0;
        }

        if (colorIndex == GameModel.PlayerColor)
        {
            colorIndex++;
        }

        if (colorIndex > MaterialsSettings.Instance.Materials.Length - 1)
        {
            colorIndex = 0;
        }

        if (GameModel.Level > 21)
        {
            colorIndex = UnityEngine.Random.Range(0, MaterialsSettings.Instance.Materials.Length);
            if (colorIndex == GameModel.PlayerColor)
            {
                colorIndex++;
            }

            if (colorIndex > MaterialsSettings.Instance.Materials.Length - 1)
            {
                colorIndex = 0;
            }
        }


        GameModel.EnemyUnitColor = colorIndex;
    }

    void Update()
    {
        _action();
    }

    void StartActionSetupFormation()
    {
        _action = ActionSetupFormation;
    }

    void ActionSetupFormation()
    {
        GameUI.Instance.UpdateGold();
    }

    void ActionGame()
    {
        _gameTime += Time.deltaTime;
        // Win and loss are only checked after more than one second of battle; Game1SecPassed
        // exposes the same moment to other scripts.
        if (_gameTime > 1)
        {
            _game1secPassed = true;

            // && binds tighter than ||, so the editor-only V key forces a win on its own; win is
            // tested before loss, so both sides empty at once counts as a win.
            if (GameModel.EnemyTroops.Count == 0 || Application.isEditor && Input.GetKeyDown(KeyCode.V))
            {
                GameModel.OnPlayerWinInvoke();

                Invoke("SetVictoryUI",
               2);

                GameModel.OnPlayerSelectIdleInvoke();

                Invoke("ReloadLevel", 5);

                InterstitialIntegration.AllowShowInterstitial = true;


                GameModel.Level++;


                // Uses the already incremented level: reaching level 37 gives category 3 and logs
                // the bucket as 30.
                int category = (int)(GameModel.Level * 0.1f);

                string features = "OLD";

                if (GameModel.AddedFeatures)
                {
                    features = "NEW";
                }

                AnalyticsIntegration.LogEvent("Level_By10 " + features + " " + category + "0");

                _action = ActionGameWin;
            }
            else if (GameModel.PlayerTroops.Count == 0)
            {
                SetYouLost();
            }
        }
    }

    /// <summary>
    /// Setting ActionGameOver ends the per-frame checks, so the sequence runs once: loss UI after 2
    /// s, interstitial hook after 2.3 s, scene reload after 2.5 s.
    /// </summary>
    public void SetYouLost()
    {

        Time.timeScale = 1;

        InterstitialIntegration.AllowShowInterstitial = true;

        Invoke("SetYouLostUI",
            2);

        Invoke("ShowInterstitial",
            2.3f);

        Invoke("ReloadLevel", 2.5f);


        GameModel.OnOpponentSelectIdleInvoke();

        _action = ActionGameOver;
    }



    public void OnRestart()
    {

        GameUI.Instance.SetBlackOverlay();
        ReloadLevel();
    }

    void ShowInterstitial()
    {
    }

    void SetVictoryUI()
    {
        GameSounds.Instance.PlayVictorySound();
        GameUI.Instance.SetVictoryUI();


    }

    void SetYouLostUI()
    {
        GameUI.Instance.SetYouLostUI();


    }

    void ActionGameWin()
    {
    }

    void ActionGameOver()
    {

    }

    public void ClearPlayerCharacters()
    {
        // Walks backwards because RegisterPlayerTroopDeath removes each troop from PlayerTroops,
        // which would shift later indices in a forward loop.
        for (int i = GameModel.PlayerTroops.Count - 1; i >= 0; i--)
        {
            GameObject troop = GameModel.PlayerTroops[i].gameObject;
            GameModel.RegisterPlayerTroopDeath(troop.transform);
            Destroy(troop);
        }

        FormationButtonsVisuals.Instance.RestartButtons();
        GameModel.ResetGold();

        Debug.Log(" GameModel.PlayerTroops = " + GameModel.PlayerTroops.Count);
    }

    public void OnBattlePlay()
    {
        // The overlay and pinch zoom are switched on before the troop check, so they also apply
        // when the battle refuses to start.
        GameUI.Instance.SetBlackLoadingTemp();
        PinchZoom.Instance.enabled = true;

        if (GameModel.PlayerTroops.Count == 0)
        {
            NotificationIntegration.ShowNotification("Stickmen ww2", "Please add more soldiers first! :)", "Okey!");
        }
        else
        {
            int levelIndex = GameModel.Level;

            // Each else-if draws a fresh random value, giving army 23 half the time, 24 a quarter,
            // 25 an eighth and 22 the remaining eighth.
            if (levelIndex >= GameModel.MaxLevel)
            {
                levelIndex = 22;

                if (UnityEngine.Random.value > 0.5f)
                {
                    levelIndex = 23;
                }
                else if (UnityEngine.Random.value > 0.5f)
                {
                    levelIndex = 24;
                }
                else if (UnityEngine.Random.value > 0.5f)
                {
                    levelIndex = 25;
                }
            }

            // Runs before the enemy army is created, so EnemyUnitColor already holds this battle's
            // value when it spawns.
            SetEnemyColors();

            GameFactory.CreateGameObject("EnemyArmies/EnemyArmyLevel" + levelIndex,
            Vector3.zero);

            int allyArmyIndex = 0;
            // Each stronger ally army needs a higher level and another coin flip; e.g. at level 12
            // army 2 has a one-in-four chance and army 3 is impossible.
            if (GameModel.Level > 6 && UnityEngine.Random.value > 0.5f)
            {
                allyArmyIndex = 1;

                if (GameModel.Level > 10 && UnityEngine.Random.value > 0.5f)
                {
                    allyArmyIndex = 2;

                    if (GameModel.Level > 15 && UnityEngine.Random.value > 0.5f)
                    {
                        allyArmyIndex = 3;
                    }

                }
            }

            GameFactory.CreateGameObject("AllyArmies/AllyArmy" + allyArmyIndex,
                         Vector3.zero);


            GameUI.Instance.SetBattleUI();



            FormationButtonsVisuals.Instance.HideButtons();

            Invoke("SetFightOrder", 0.22f);

            _inertia.enabled = true;
            _moveCamera.enabled = true;

            _action = ActionGame;
        }
    }

    public void ReloadLevel()
    {
        // DontDestroyOnLoad only applies to root objects, so the music is detached first to keep
        // it playing through the reload.
        GameObject music = GameObject.Find("Music");
        if (music != null)
        {
            music.transform.parent = null;
            DontDestroyOnLoad(music);
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }

    void SetFightOrder()
    {
        GameModel.OnPlayerSelectAttackInvoke();
        GameModel.OnOpponentSelectAttackInvoke();
    }

    public void OnButtonPause()
    {
        // A time scale of 0 freezes everything driven by deltaTime, and the camera controllers are
        // disabled so input does not move the view.
        Time.timeScale = 0;

        _inertia.enabled = false;
        _moveCamera.enabled = false;
        GameUI.Instance.SetPausedUI();

        PinchZoom.Instance.enabled = false;
    }

    public void OnButtonResume()
    {
        Time.timeScale = 1;

        _inertia.enabled = true;
        _moveCamera.enabled = true;
        GameUI.Instance.SetBattleUI();
        PinchZoom.Instance.enabled = true;
    }

    void SetCameraNormalPos()
    {
        Camera.main.transform.localEulerAngles = new Vector3(36.139f, 0, 0);

        Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x, CameraAspect.CameraStartPos.y, CameraAspect.CameraStartPos.z);
    }



    public void OnButtonPremiumMode(PremiumModes mode)
    {
        // Delegate equality compares target and method, so this passes only in the battle state,
        // not during setup, win or game over.
        if (_action != ActionGame)
        {
            return;
        }


        Debug.Log("OnButtonPremiumMode " + mode);

        // Saved so OnButtonBackToSpectatorMode can restore the camera's height and depth
        // afterwards.
        CameraAspect.CameraStartPos = Camera.main.transform.localPosition;

        if (GameModel.GtPremiumModePurchased(mode) || Application.isEditor)
        {
            if (mode == PremiumModes.SniperMode)
            {
                GameUI.Instance.SetSniperMode();

                _sniperMode.SetActive(true);
                GameModel.FPSMode = true;
                GameModel.FPSModeStartTime = Time.timeSinceLevelLoad;
            }
            else if (mode == PremiumModes.RPGMode)
            {
                GameUI.Instance.SetRocketMode();

                _rocketMode.SetActive(true);
                GameModel.FPSMode = true;
                GameModel.FPSModeStartTime = Time.timeSinceLevelLoad;
            }
            else if (mode == PremiumModes.HealingMode)
            {
                GameUI.Instance.SetHealingBuffMode();

                // Kept in a field so returning to spectator mode can destroy this component.
                _healingBuffController = gameObject.AddComponent<HealingBuffController>();
            }
        }
        else
        {
            if (mode == PremiumModes.SniperMode)
            {
                IAPIntegration.Instance.BuySniper();
            }
            else if (mode == PremiumModes.HealingMode)
            {
                IAPIntegration.Instance.BuyHealing();
            }
            else if (mode == PremiumModes.RPGMode)
            {
                IAPIntegration.Instance.BuyRockets();
            }
            else if (mode == PremiumModes.GrenadeMode)
            {
                IAPIntegration.Instance.BuyGrenades();
            }
        }
    }

    public void OnButtonBackToSpectatorMode()
    {
        GameModel.FPSMode = false;
        GameUI.Instance.SetBattleUI();
        _sniperMode.SetActive(false);
        _rocketMode.SetActive(false);
        GameUI.Instance.HideHealingBuffMode();

        GameUI.Instance.ActivatePremiumButtons();


        Camera.main.transform.localEulerAngles = new Vector3(36.139f, 0, 0);

        Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x, CameraAspect.CameraStartPos.y, CameraAspect.CameraStartPos.z);


        Camera.main.fieldOfView = 60;
        if (_healingBuffController != null)
        {
            Destroy(_healingBuffController);
        }
    }
}
