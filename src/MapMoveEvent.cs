/*
 * A serializable row giving a map id, grid position and rotation for an entrance id.
 */
using System;
using UnityEngine;

[Serializable]
public class MapMoveEvent
{
    public int entranceId;
    public int mapId;
    public int posX;
    public int posY;
    public int rotate;
}
