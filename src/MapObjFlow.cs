/*
 * A serializable map object row. MapObjFlowTable looks rows up by id or collects them by
 * gameSection.
 */
using System;
using UnityEngine;

[Serializable]
public class MapObjFlow
{
    public int id;
    public int objId;
    public int gameSection;
    public int mapId;
    public int posX;
    public int posY;
    public int objType;
    public int objNameId;
    public int rotate;
    public int aiType;
    public int moveX;
    public int moveY;
    public int delPoint;
}
