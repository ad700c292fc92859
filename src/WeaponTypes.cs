/// <summary>
/// Named weapon kinds a unit can carry, from pistols to taser.
/// </summary>
public enum WeaponTypes
{
    AK47,
    PistolA,
    PistolB,
    ASKU,
    M249,
    MAC10,
    MP5K,
    ShotgunA,
    ShotgunB,
    SVD,
    M4,
    Taser
}
