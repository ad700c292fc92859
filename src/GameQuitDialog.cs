/*
 * Handles the Android back key with a confirm step: the first Escape shows a native alert and
 * marks it active, and a second Escape while it is active quits. Cancel clears the flag, and any
 * other alert button quits.
 */
using UnityEngine;
using Prime31;

public class GameQuitDialog : MonoBehaviour
{
    private const string OK = "Ok";
    private const string CANCEL = "Cancel";

    private bool _quitDialogActive;

    void OnEnable()
    {
        // Subscribed only while enabled, so the static event does not call into a disabled or
        // destroyed dialog.
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
    }

    void OnDisable()
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown((KeyCode.Escape)))
        {
            if (_quitDialogActive)
            {
                Application.Quit();
            }
            else
            {
                EtceteraAndroid.showAlert ("Battle Simulator", "Are you sure you want to quit?", OK, CANCEL);
                _quitDialogActive = true;
            }
        }
    }

    private void alertButtonClickedEvent(string clickedButton)
    {
        if (clickedButton == CANCEL)
        {
            _quitDialogActive = false;
        }
        else
        {
            Application.Quit();
        }
    }

    private void alertCancelledEvent()
    {
        _quitDialogActive = false;
    }
}
