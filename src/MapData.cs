using System;

/// <summary>
/// One map's title, shown on screen and in save slot titles.
/// </summary>
[Serializable]
public class MapData
{
    public int mapId;
    public string mapTitle;
}
