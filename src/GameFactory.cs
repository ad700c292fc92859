using UnityEngine;

public static class GameFactory
{
    /// <summary>
    /// Instantiates the Resources prefab at path, unrotated.
    /// </summary>
    public static GameObject CreateGameObject(string path, Vector3 pos)
    {
        return CreateGameObject(path, pos, Quaternion.identity);
    }

    public static GameObject CreateGameObject(string path, Vector3 pos, Quaternion rot)
    {
        return Object.Instantiate((GameObject)Resources.Load(path), pos, rot);
    }
}
