using UnityEngine;

/// <summary>
/// Plays an attack sound of the sound group with a random pitch,
/// at most once per latency time.
/// </summary>
public class PlayPlayAttackSoundGroup : MonoBehaviour
{
	private float lastTime;

	[SerializeField]
	int _soundsGroup;

	[SerializeField]
	private float _pitchMin = 0.8f;

	[SerializeField]
	private float _pitchAddRandomMultiplier = 0.4f;

	void OnEnable ()
	{
		// The limit is per component: re-enabling within 0.2 s of this component's last sound
		// plays nothing.
		if (Time.timeSinceLevelLoad > lastTime + 0.2f) {

			GameSounds.Instance.PlayAttackSound (_soundsGroup, _pitchMin + Random.value * _pitchAddRandomMultiplier);
			lastTime = Time.timeSinceLevelLoad;
		}
	}
}
