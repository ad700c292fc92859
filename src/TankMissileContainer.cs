/*
 * Holds one reloadable missile in two states. Ready shows a stationary model, and Empty counts up
 * to _timerMax seconds (80 by default) before showing it again. LaunchMissileCommand fires only
 * from Ready, spawning and launching a physics missile.
 */
using UnityEngine;
using System;

public class TankMissileContainer : MonoBehaviour {
    [SerializeField]
    private Renderer _stationaryMissileRenderer = null;

    [SerializeField]
    private Transform _launchPoint = null;

    [SerializeField]
    private GameObject _missilePrefab = null;

    [SerializeField]
    private Action _action;
    private float _timer = 0;
    [SerializeField]
    private float _timerMax = 80;

    [SerializeField]
    private GameObject _firingParticles = null;

	// Use this for initialization
	void Start () {
        _firingParticles.SetActive(false);
        StartActionMissileReady();
    }

    private void StartActionMissileReady() {
        _action = ActionMissileReady;
        _stationaryMissileRenderer.enabled = true;
    }

    // Update is called once per frame
    void Update () {
        _action();
	}

    private void ActionMissileReady() {

    }

    private void ActionMissileEmpty() {
        _timer += Time.deltaTime;
        if (_timer > _timerMax) {
            StartActionMissileReady();
        }
    }

    public void LaunchMissileCommand(GameObject sender, Transform targetTransform) {
        // Delegate equality matches both method and target, so this tests the current state; calls
        // made while empty do nothing.
        if (_action == ActionMissileReady) {
            _stationaryMissileRenderer.enabled = false;
            _timer = 0;
            _action = ActionMissileEmpty;

            _firingParticles.SetActive(true);

            // Spawned as a child so that zeroing the local angles lines it up with this container,
            // then detached so it flies freely in world space.
            GameObject missile = Instantiate(_missilePrefab, transform);
            missile.transform.parent = transform;
            missile.transform.position = _launchPoint.position;
            missile.transform.localEulerAngles = Vector3.zero;
            missile.GetComponent<Arrow>().arrowOwner = sender;
            missile.transform.parent = null;

            var forceMagnitude = 1700;
            // The force is in the launch point's local axes, 1700 forward and 200 down, applied in
            // a single call.
            missile.GetComponent<Rigidbody>().AddForce(_launchPoint.TransformDirection(new Vector3(0, -200, forceMagnitude)));
        }
    }
}
