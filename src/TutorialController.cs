/*
 * Runs the first-level tutorial as a chain of steps. Update invokes whichever step delegate is
 * current, each Start method shows its arrows and text and swaps the delegate, and delayed Invoke
 * calls bridge the pauses between steps. The static counters and the camera checks on Inertia
 * decide when a step ends. The chain starts, and the attack event is subscribed, only when both
 * location and level are 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first Level of the game consists of special tutorial steps, and this class controls these steps. At first we show to the player "swipe left and right to switch between sides". 
/// Then we give some time to soldier and gold miners production. And then we show-prepare the player how to attack.
/// </summary>
public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// Reset in Start because static values outlive the component; the miner step ends once this
    /// passes 1 and the soldier step once its counter passes 2.
    /// </summary>
    public static int TrainedGoldMiners = 0;
    public static int TrainedSoldiers;

    [SerializeField]
    private Text _tutorialText;
    [SerializeField]
    private GameObject _castleIcons;
    [SerializeField]
    private GameObject _tutorialTextPanel;
    [SerializeField]
    private GameObject _arrowGoldMiner;
    [SerializeField]
    private GameObject _arrowSoldier;

    /// <summary>
    /// Holds the current step; StartNoAction in Start assigns it before the first Update.
    /// </summary>
    [SerializeField]
    private Action _tutorialAction;
    [SerializeField]
    private GameObject _gameUI;

    //When player swiped to left for the first time - wait for player to swipe back
    private bool _needToSwipeBack;

    //Visual help
    [SerializeField]
    private GameObject _arrowSwipeR;
    [SerializeField]
    private GameObject _arrowSwipeL;

    //In this moment player can't attack any castle, only camera-rotation
    [SerializeField]
    private GameObject _unitActions;

    //Visual help - after player train gold miners and soldiers - we show arrow to «attack» button
    [SerializeField]
    private GameObject _arrowAttack;

    private void OnEnable()
    {
        if ((GameModel.CurrentLocationIndex == 0) && (GameModel.Level == 0))
        {
            GameModel.OnPlayerAttackStart += RecieveCommandAttack;
        }
    }

    private void OnDisable()
    {
        if ((GameModel.CurrentLocationIndex == 0) && (GameModel.Level == 0))
        {
            GameModel.OnPlayerAttackStart -= RecieveCommandAttack;
        }
    }

    private void Start()
    {
        TrainedGoldMiners = 0;
        TrainedSoldiers = 0;
        StartNoAction();

        if ((GameModel.CurrentLocationIndex == 0) && (GameModel.Level == 0))
        {
            // Timeline: the UI is hidden at 0.1s, the swipe step begins at 1.5s, and the UI is
            // hidden again at 1.6s.
            Invoke("TurnOffGameUI", 0.1f);
            Invoke("TurnOffGameUI", 1.6f);
            Invoke("StartActionTutorialSwipeLR", 1.5f);
            // The attack and defense buttons stay hidden until EnableUnitActions.
            _unitActions.SetActive(false);
        }
    }

    private void Update()
    {
        _tutorialAction.Invoke();
    }

    private void DisableAllTutorials()
    {
        HideTutorialText();
        _castleIcons.SetActive(false);
        _arrowSoldier.SetActive(false);
        _arrowGoldMiner.SetActive(false);
        _arrowSwipeR.SetActive(false);
        _arrowSwipeL.SetActive(false);
        _arrowAttack.SetActive(false);
    }

    private void SetTutorialText(string text)
    {
        _tutorialText.text = text;
        _tutorialTextPanel.SetActive(true);
    }

    private void HideTutorialText()
    {
        _tutorialTextPanel.SetActive(false);
    }

    private void StartNoAction()
    {
        _tutorialAction = NoAction;
        DisableAllTutorials();
    }

    private void NoAction()
    {
        ;
    }

    private void StartActionTutorialSwipeLR()
    {
        _arrowSwipeR.SetActive(true);
        _arrowSwipeL.SetActive(false);
        _tutorialAction = ActionTutorialSwipeLR;
        SetTutorialText("Swipe!");
        _castleIcons.SetActive(true);
    }

    private void TurnOffGameUI()
    {
        _gameUI.SetActive(false);
    }

    /// <summary>
    /// Two phases: reaching the enemy castle sets _needToSwipeBack and flips the arrow to point
    /// left, then returning near the player castle ends the step and starts the miner step one
    /// second later.
    /// </summary>
    private void ActionTutorialSwipeLR()
    {
        if (!_needToSwipeBack)
        {
            if (Inertia.Instance.CameraNearEnemyCastle())
            {
                _needToSwipeBack = true;
                // Guard so the arrow swap and text run once, not every frame.
                if (!_arrowSwipeL.activeSelf)
                {
                    _arrowSwipeR.SetActive(false);
                    _arrowSwipeL.SetActive(true);
                    SetTutorialText("Swipe!");
                }
            }
        }
        else
        {
            if (Inertia.Instance.CameraNearPlayerCastle())
            {
                // Clears the helpers and idles Update during the one-second gap.
                StartNoAction();
                Invoke("StartActionBuildGoldMiner", 1f);
            }
        }
    }

    private void StartActionBuildGoldMiner()
    {
        _arrowGoldMiner.SetActive(true);
        // Brings back the game UI that TurnOffGameUI hid.
        _gameUI.SetActive(true);
        _tutorialAction = ActionBuildGoldMiner;
        SetTutorialText("Train 2 Gold Miners");
    }

    private void ActionBuildGoldMiner()
    {
        // Greater than 1, so two trained miners end the step.
        if (TrainedGoldMiners > 1)
        {
            StartNoAction();
            Invoke("StartActionBuildSoldiers", 1f);
        }
    }

    private void StartActionBuildSoldiers()
    {
        _arrowSoldier.SetActive(true);
        _gameUI.SetActive(true);
        _tutorialAction = ActionBuildSoldiers;
        SetTutorialText("Train 3 Soldiers");
    }

    private void ActionBuildSoldiers()
    {
        if (TrainedSoldiers > 2)
        {
            StartNoAction();
            // Unit actions appear after 26 seconds and the attack arrow one second later.
            Invoke("EnableUnitActions", 26f);
            Invoke("StartActionAttack", 27f);
        }
    }

    private void EnableUnitActions()
    {
        _unitActions.SetActive(true);
    }

    private void StartActionAttack()
    {
        // This step does nothing per frame and ends only through RecieveCommandAttack.
        _tutorialAction = ActionAttack;
        _arrowAttack.SetActive(true);
    }

    private void ActionAttack()
    {
        ;
    }

    private void RecieveCommandAttack()
    {
        // Delegate equality compares target and method, so this is true only while the attack step
        // is current, and an attack before that point is ignored.
        if (_tutorialAction == ActionAttack)
        {
            StartNoAction();
        }
    }

}
