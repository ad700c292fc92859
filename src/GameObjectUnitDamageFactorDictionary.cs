using System;

/// <summary>
/// Damage multiplier per target unit type; types not listed take the normal damage.
/// </summary>
[Serializable]
public class GameObjectUnitDamageFactorDictionary : SerializableDictionary<UnitTypes, float>
{
}
