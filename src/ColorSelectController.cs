using System;

public static class ColorSelectController
{
    /// <summary>
    /// Raised after the player picks a unit colour; listeners re-read GameModel's colours.
    /// </summary>
    public static event Action OnColorSelected;
}
