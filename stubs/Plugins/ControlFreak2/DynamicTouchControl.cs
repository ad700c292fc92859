// Stand-in for the ControlFreak2 touch input package: a touch control that appears where the
// finger lands. JoystickUI casts its TouchJoystick to this type, so it is a kind of TouchJoystick here.
namespace ControlFreak2
{
    public class DynamicTouchControl : TouchJoystick
    {
        /// <summary>
        /// True while a finger is down on the control.
        /// </summary>
        public bool Pressed()
        {
            return IsPressed;
        }
    }
}
