/*
 * Drives a rocket launcher UI as a small state machine: Update calls whichever action delegate is
 * current, and the Start methods switch it while toggling the shoot button, reload button and
 * slider. Each shot uses one bullet, adds recoil and spawns a rocket at the launch point. At zero
 * bullets it waits for the reload button, and reloading fills the slider over time before
 * restoring all bullets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RocketModeController : MonoBehaviour
{
	[SerializeField]
	private JoystickUI _joystickUI;

	[SerializeField]
	private GameObject[] _bulletIcons;
	private int _bulletCount;

	[SerializeField]
	private GameObject _buttonReload;

	[SerializeField]
	private Slider _reloadSlider;

	/// <summary>
	/// Set in Start through StartActionShooting before the first Update calls it.
	/// </summary>
	private Action _action;
	private float _reloadProgress;

	[SerializeField]
	private GameObject _buttonShoot;

	[SerializeField]
	private GameObject _rocketPrefab;
	[SerializeField]
	private Transform _rocketPos;
	private float _speed = 1000;

	Vector3 _translateVector = Vector3.zero;

	void Start ()
	{
		StartActionShooting ();
	}

	void Update ()
	{
		_action ();
	}

	private void StartActionShooting ()
	{
		_bulletCount = _bulletIcons.Length;
		_buttonReload.SetActive (false);
		_reloadSlider.gameObject.SetActive (false);
		_buttonShoot.SetActive (true);

		_action = ActionShooting;

		UpdateAmmoCount ();
	}

	private void ActionShooting ()
	{
	}

	private void StartActionNeedPressReload ()
	{
		_action = ActionNeedPressReload;
		_buttonReload.SetActive (true);
		_buttonShoot.SetActive (false);
	}

	private void ActionNeedPressReload ()
	{
	}

	private void StartActionReloadingProgress ()
	{
		GameSounds.Instance.PlayReload ();
		_action = ActionReloadingProgress;
		_reloadProgress = 0;
		_reloadSlider.gameObject.SetActive (true);
		_buttonReload.SetActive (false);
		_buttonShoot.SetActive (false);
	}

	private void ActionReloadingProgress ()
	{
		// At 0.1 per second, the slider passes 0.99 after about 9.9 seconds.
		_reloadProgress += Time.deltaTime * 0.1f;
		_reloadSlider.value = _reloadProgress;

		if (_reloadProgress > 0.99f) {
			StartActionShooting ();
		}
	}

	public void OnButtonShoot ()
	{
		if (_bulletCount > 0) {
			_bulletCount--;

			gameObject.AddComponent<SniperRecoil>();

			UpdateAmmoCount ();

			GameSounds.Instance.PlayRocketLaunch ();

			GameObject.Instantiate (_rocketPrefab, _rocketPos.position, _rocketPos.rotation);
		} else {
			GameSounds.Instance.PlayDryFireSound ();
		}

		// Checked after firing, so the last shot goes straight to the reload prompt; a press with
		// zero bullets plays dry fire and also ends here.
		if (_bulletCount == 0) {
			StartActionNeedPressReload ();
		}
	}

	public void OnButtonReload ()
	{
		StartActionReloadingProgress ();
	}

	private void UpdateAmmoCount ()
	{
		for (int i = 0; i < _bulletIcons.Length; i++) {
			// Icon i stays visible only while i is below the remaining count, so with 2 bullets
			// left, icons 0 and 1 show.
			_bulletIcons [i].SetActive (i < _bulletCount);
		}
	}

	public void OnButtonBack ()
	{
		GameController.Instance.OnButtonBackToSpectatorMode ();
	}
}
