// Stand-in for the SerializableDictionary package: a dictionary held in a component's field.
// A concrete subclass per key/value pair (e.g. GameObjectUnitDamageFactorDictionary) is created
// with New<T>() and read through .dictionary.
using System;
using System.Collections.Generic;

[Serializable]
public class SerializableDictionary<TKey, TValue>
{
    private Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();

    public Dictionary<TKey, TValue> dictionary
    {
        get { return _dictionary; }
    }

    public static T New<T>() where T : SerializableDictionary<TKey, TValue>, new()
    {
        return new T();
    }
}
