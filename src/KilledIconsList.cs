/*
 * Shows a victory text and then one icon per enemy killed, each made a child of this object at
 * scale 0.2.
 */
using UnityEngine;

public class KilledIconsList : MonoBehaviour
{
	[SerializeField]
	private GameObject _killedIconPrefab;

	[SerializeField]
	private GameObject _textVictory;

	private void Start ()
	{
		_textVictory.SetActive (false);

		Invoke ("EnableVictoryText", 0.2f);

		for (int i = 0; i < GameModel.EnemiesKilled; i++) {
			// Icons start at 0.2 s, together with the victory text, and are spaced 0.02 s apart;
			// with 5 kills the last one appears at 0.28 s.
			Invoke ("LateAddIcon", 0.2f + i * 0.02f);
		}
	}

	private void EnableVictoryText ()
	{
		_textVictory.SetActive (true);
	}

	private void LateAddIcon ()
	{
		GameObject icon = GameObject.Instantiate (_killedIconPrefab, Vector3.zero, Quaternion.identity);
		float scale = 0.2f;
		icon.transform.parent = transform;
		icon.transform.localScale = new Vector3 (scale, scale, scale);
	}
}
