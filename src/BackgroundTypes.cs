// Names are part of prefab paths: TerrainVisuals loads "Game/ObstaclesGenerator" + the name.
public enum BackgroundTypes
{
    Desert,
    Forest,
    Ice,
    IceSpikes,
    Grass,
    Alien,
    Rocky
}
