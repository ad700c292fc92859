/// <summary>
/// Two tactic choices a unit can follow: attack or defend.
/// </summary>
public enum TacticTypes
{
    Attack,
    Defend
}
