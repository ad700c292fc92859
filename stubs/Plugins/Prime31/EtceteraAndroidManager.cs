// Stand-in for the Prime31 Etcetera Android plugin: the manager that reports the native alert's
// button presses.
using System;

namespace Prime31
{
    public static class EtceteraAndroidManager
    {
        /// <summary>
        /// Raised with the pressed button's text.
        /// </summary>
        public static event Action<string> alertButtonClickedEvent;

        internal static void RaiseAlertButtonClicked(string buttonText)
        {
            if (alertButtonClickedEvent != null)
            {
                alertButtonClickedEvent(buttonText);
            }
        }
    }
}
