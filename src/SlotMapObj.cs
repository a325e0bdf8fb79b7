/*
 * Holds one CurrentMapObj row copied for a save slot: initialize stamps the slot id, then copies
 * the object's ids, map, position, type, rotation, aiType, move values and delSection field by
 * field.
 */
using System;

/// <summary>
/// A CurrentMapObj row stored with a save slot.
/// </summary>
[Serializable]
public class SlotMapObj
{
	public int slotId;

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

	/// <summary>
	/// currentMapObj is read directly, so it must not be null.
	/// </summary>
	public void initialize(int slotId, CurrentMapObj currentMapObj)
	{
		this.slotId = slotId;
		id = currentMapObj.id;
		objId = currentMapObj.objId;
		mapId = currentMapObj.mapId;
		posX = currentMapObj.posX;
		posY = currentMapObj.posY;
		objType = currentMapObj.objType;
		objNameId = currentMapObj.objNameId;
		rotate = currentMapObj.rotate;
		aiType = currentMapObj.aiType;
		moveX = currentMapObj.moveX;
		moveY = currentMapObj.moveY;
		delSection = currentMapObj.delSection;
	}
}
