/*
 * Serializable record pairing an id and title with one integer and one string value.
 */
using System;

[Serializable]
public class GameState
{
	public int id;

	public string title;

	public int value1;

	public string value2;
}
