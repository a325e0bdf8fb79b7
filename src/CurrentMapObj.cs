/*
 * Holds one map object's placement and behaviour values as a serializable record: ids, map, grid
 * position, type, name, rotation, AI type, movement and a deletion section. Each initialize
 * overload overwrites all twelve fields, from a MapObjFlow, from explicit arguments or from a
 * SlotMapObj, and none of them checks its input.
 */
using System;

[Serializable]
public class CurrentMapObj
{
	public int id;

	public int objId;

	public int mapId;

	public int posX;

	public int posY;

	public int objType;

	public int objNameId;

	public int rotate;

	public int aiType;

	public int moveX;

	public int moveY;

	public int delSection;

	public void initialize(MapObjFlow mapObjFlow)
	{
		id = mapObjFlow.id;
		objId = mapObjFlow.objId;
		mapId = mapObjFlow.mapId;
		posX = mapObjFlow.posX;
		posY = mapObjFlow.posY;
		objType = mapObjFlow.objType;
		objNameId = mapObjFlow.objNameId;
		rotate = mapObjFlow.rotate;
		aiType = mapObjFlow.aiType;
		moveX = mapObjFlow.moveX;
		moveY = mapObjFlow.moveY;
		// delSection takes the flow's delPoint value, the only field whose source name differs
		// from its own.
		delSection = mapObjFlow.delPoint;
	}

	public void initialize(int id, int objId, int mapId, int posX, int posY, int objType, int objNameId, int rotate, int aiType, int moveX, int moveY, int delSection)
	{
		this.id = id;
		this.objId = objId;
		this.mapId = mapId;
		this.posX = posX;
		this.posY = posY;
		this.objType = objType;
		this.objNameId = objNameId;
		this.rotate = rotate;
		this.aiType = aiType;
		this.moveX = moveX;
		this.moveY = moveY;
		this.delSection = delSection;
	}

	/// <summary>
	/// Copies the same twelve fields as the MapObjFlow overload, except that delSection here comes
	/// from a field of the same name.
	/// </summary>
	public void initialize(SlotMapObj slotMapObj)
	{
		id = slotMapObj.id;
		objId = slotMapObj.objId;
		mapId = slotMapObj.mapId;
		posX = slotMapObj.posX;
		posY = slotMapObj.posY;
		objType = slotMapObj.objType;
		objNameId = slotMapObj.objNameId;
		rotate = slotMapObj.rotate;
		aiType = slotMapObj.aiType;
		moveX = slotMapObj.moveX;
		moveY = slotMapObj.moveY;
		delSection = slotMapObj.delSection;
	}
}
