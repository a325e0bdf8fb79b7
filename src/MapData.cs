using System;

/// <summary>
/// One map's title (a localize id), shown on screen and in save slot titles.
/// </summary>
[Serializable]
public class MapData
{
    public int mapId;
    public double localizeId;
}
