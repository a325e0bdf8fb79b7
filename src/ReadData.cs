/*
 * Serializable save record whose field initializers give a fresh instance its starting values,
 * such as map 109 at grid position 5,5, chapter 1 and walk speed 0.1.
 */
using System;

[Serializable]
public class ReadData
{
	public const int SaveDataSize = 51200;

	public int SaveDataVersion = 11;

	public int LastGameSection = 0;

	public int LastGameChapter = 1;

	public string LastMapTitle = "";

	public int LastMapId = 109;

	public int LastGridPositionX = 5;

	public int LastGridPositionY = 5;

	public int LastRotate = 0;

	public int LastMusic = -1;

	public float PlayerWalkSpeed = 0.1f;

	public int LastShape;

	public bool IsInterlude;

	public int LastElevatorState;
}
