/*
 * Serializable containers for a list of levels, each with a favorite flag and its tiles.
 */
using System.Collections.Generic;

[System.Serializable]
public class LevelData
{
    public List<Level> Levels;
}

[System.Serializable]
public class Level
{
    public bool isFavorite;
    public List<TileAttr> leveldata;
}
