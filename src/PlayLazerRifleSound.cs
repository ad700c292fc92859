/*
 * Plays the rifle sound on enable, at most once every 0.3 seconds.
 */
using UnityEngine;

public class PlayLazerRifleSound : MonoBehaviour {

	private float lastTime;

	void OnEnable ()
	{
		if (Time.timeSinceLevelLoad > lastTime + 0.3f) 
		{
			GameSounds.Instance.PlayLazerRifleSound(); 
			lastTime = Time.timeSinceLevelLoad;
		}
	}
}
