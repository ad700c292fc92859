public static class NotificationIntegration
{
    /// <summary>
    /// Shows the text in the in-game popup, which pauses time until its OK is pressed. The popup
    /// has its own title and button, so title and button are not shown.
    /// </summary>
    public static void ShowNotification(string title, string text, string button)
    {
        NotificationUI.Instance.ShowNotification(text);
    }
}
