/*
 * Wraps a ControlFreak2 touch joystick. It shows or hides the joystick's visual object and reports
 * whether the stick is pressed and what its current vector is.
 */
using UnityEngine;
using ControlFreak2;

public class JoystickUI : MonoBehaviour {

    public TouchJoystick Joystick;

    [SerializeField]
    private GameObject _joystickFull;

    private void Start() {

    }

    private void Update() {

    }

    public void SetJoystickActive(bool isActive) {
        _joystickFull.SetActive(isActive);
    }

    public bool IsPlayerMovingJoystick {
        get {
            // Casts to DynamicTouchControl to call Pressed(), so Joystick must be assigned.
            return ((DynamicTouchControl)Joystick).Pressed();
        }
    }

    public Vector2 GetVector2() {
        return Joystick.GetVector();
    }
}
