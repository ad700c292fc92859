/*
 * Animates one shot's recoil as a short rise and a slower fall, written into the static
 * AddedHeight that all instances share. Update calls whichever phase delegate is current, and each
 * phase starter resets AddedHeight and the timer.
 */
using UnityEngine;
using System;

public class SniperRecoil : MonoBehaviour {
    public static float AddedHeight = 0;
    private System.Action _action;
    private float _timer = 0;

    private float _maxTimerUp = 0.1f;
    private float _maxTimerDown = 0.6f;

    private float _speedMultiplier = 1f;

    void Start () {
        GameModel.LastFPSRecoilTime = Time.timeSinceLevelLoad;
        StartActionGoUp();
    }
	
    void Update () {
        _action();
    }

    private void StartActionGoUp() {
        _action = ActionGoUp;
        AddedHeight = 0;
        _timer = 0;
        _speedMultiplier = 2.0f;
    }

    private void StartActionGoDown() {
        _action = ActionGoDown;

        AddedHeight = 0;
        _timer = 0;
        _speedMultiplier = 1.5f;
    }

    /// <summary>
    /// Lasts about 0.1 s; at 60 fps the multiplier drops from 2 to about 1.9, so AddedHeight climbs
    /// to near 0.59.
    /// </summary>
    private void ActionGoUp() {
        _timer += Time.deltaTime;
        AddedHeight += Time.deltaTime * 3.0f * _speedMultiplier;
        _speedMultiplier -= Time.deltaTime;
        if (_timer > this._maxTimerUp) {
            StartActionGoDown();
        }
    }

    /// <summary>
    /// After 0.6 s the value is zeroed and the component removes itself, so each shot's recoil ends
    /// on its own.
    /// </summary>
    private void ActionGoDown() {
        _timer += Time.deltaTime;
        AddedHeight -= Time.deltaTime * 0.05f * _speedMultiplier;
        _speedMultiplier -= Time.deltaTime;
        if (_timer > this._maxTimerDown) {
            StartActionNoAction();
            Destroy(this);
        }
    }

    private void StartActionNoAction() {
        _action = ActionNoAction;

        _timer = 0;
        AddedHeight = 0;
        _speedMultiplier = 1f;
    }

    private void ActionNoAction() {

    }
}
