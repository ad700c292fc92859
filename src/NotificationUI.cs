/*
 * Shows a modal text window that pauses the game by setting the time scale to zero until the OK
 * button restores it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationUI : MonoBehaviour {

	public static NotificationUI Instance;

	[SerializeField]
	private GameObject _window;
	[SerializeField]
	private Text _text;

	public static float LastNotificationTime;

	public bool IsUIActive {
		get{ return _window.activeSelf; }
	}

	void Start () 
	{
		Instance = this;
		_window.SetActive (false);
	}


	void Update () {
	
	}

	public void ShowNotification(string text)
	{
		_text.text = text;
		Time.timeScale = 0;
		_window.SetActive (true);

	}

	public void OnButtonOk()
	{
		Time.timeScale = 1;
		_window.SetActive (false);
		// Records when the last notification was dismissed, in seconds since the level loaded.
		LastNotificationTime = Time.timeSinceLevelLoad;
	}
}
