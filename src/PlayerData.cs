/*
 * Two serializable field-only classes: one holds level, volume, graphics, tutorial and tile-type
 * values; the other holds six tile attributes, each as a string.
 */
using System.Collections.Generic;
using System;

[Serializable]
class PlayerData
{
    public int LastLevelDone;
    public float MusicVolume;
    public float EfxVolume;
    public bool BetterGraphics;
    public List<string> tiletypes;
    public bool ShowTutorial;

}

[Serializable]
public class TileAttr
{
    public string _pos;
    public string _name;
    public string _direction;
    public string _color;
    public string _target;
    public string _item;
}
