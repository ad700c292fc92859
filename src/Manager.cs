/// <summary>
/// Counters from the older castle mode; static, so they outlive scene reloads.
/// </summary>
public static class Manager
{
    public static int enemiesKilled;
    public static bool victory;
}
