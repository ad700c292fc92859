/*
 * Plays the rifle sound for the set weapon type on enable, at most once per 0.3 seconds.
 */
using UnityEngine;

public class PlayRifleSound : MonoBehaviour
{
	private float lastTime;

	[SerializeField]
	WeaponTypes _weaponType;

	void OnEnable ()
	{
		if (Time.timeSinceLevelLoad > lastTime + 0.3f) {
			GameSounds.Instance.PlayRifleSound (_weaponType);
			lastTime = Time.timeSinceLevelLoad;
		}
	}
}
