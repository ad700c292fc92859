// Stand-in for the Prime31 Etcetera Android plugin: the native alert dialog.
// The alert is printed to the console and kept until the host answers it with AnswerAlert.
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        /// <summary>
        /// Host side: the alert on screen, or null when none is shown.
        /// </summary>
        public static Alert ShownAlert { get; private set; }

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            ShownAlert = new Alert(title, message, positiveButton, negativeButton);
            Debug.Log("[Alert] " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
        }

        /// <summary>
        /// Host side: presses one of the shown alert's buttons by its text, which closes the alert
        /// and raises EtceteraAndroidManager.alertButtonClickedEvent with that text. Returns false,
        /// raising nothing, when no alert is shown or it has no such button.
        /// </summary>
        public static bool AnswerAlert(string buttonText)
        {
            if (ShownAlert == null || (buttonText != ShownAlert.PositiveButton && buttonText != ShownAlert.NegativeButton))
            {
                return false;
            }
            ShownAlert = null;
            EtceteraAndroidManager.RaiseAlertButtonClicked(buttonText);
            return true;
        }

        public class Alert
        {
            public readonly string Title;
            public readonly string Message;
            public readonly string PositiveButton;
            public readonly string NegativeButton;

            public Alert(string title, string message, string positiveButton, string negativeButton)
            {
                Title = title;
                Message = message;
                PositiveButton = positiveButton;
                NegativeButton = negativeButton;
            }
        }
    }
}
