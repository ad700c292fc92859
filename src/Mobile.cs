/// <summary>
/// Touch control settings. Character takes move orders from a left click only while a "Mobile"
/// object is in the scene and selectionModeMove is on.
/// </summary>
public static class Mobile
{
    public static bool selectionModeMove;
}
