/*
 * Clickable formation cell that stores its grid indices and forwards clicks to the shared
 * formation visuals.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FormationButton : MonoBehaviour
{
    private int _xIndex;
    private int _yIndex;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Indices are kept in the button itself.
    /// </summary>
    public void Init(int xIndex, int yIndex)
    {
        _xIndex = xIndex;
        _yIndex = yIndex;
    }

    /// <summary>
    /// Clicks are ignored while the privacy policy UI or policy is active, the pointer is over a UI
    /// element, or the notification UI is showing; otherwise the button passes its transform to the
    /// visuals.
    /// </summary>
    void OnMouseDown()
    {
        if (PrivacyPolicy.Instance.IsUIActive())
        {
            return;
        }

        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        if (EventSystem.current.IsPointerOverGameObject()  || PrivacyPolicy.Instance.IsPolicyActive() || NotificationUI.Instance.IsUIActive)
        {
            return;
        }

        FormationButtonsVisuals.Instance.OnPressButton(this.transform);
    }

}
