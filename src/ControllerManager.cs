using UnityEngine;
using Rewired;

/// <summary>
/// The scene's input: B_KEY buttons and axes read from Rewired player 0, whose action names are the
/// B_KEY names.
/// </summary>
public class ControllerManager : MonoBehaviour
{
	public static ControllerManager CM;

	public CustomInput customInput;

	public bool notOpen;

	public string lastObjName;

	// One sprite per B_KEY, indexed by its value.
	public Sprite[] buttonSprites;

	// The stick counts as pressed from this magnitude on.
	private const float stickThreshold = 0.5f;

	void Awake()
	{
		CM = this;
	}

	private Rewired.Player RewiredPlayer
	{
		get { return ReInput.players.GetPlayer(0); }
	}

	public bool GetButton(B_KEY key)
	{
		return RewiredPlayer.GetButton(key.ToString());
	}

	public bool GetButtonDown(B_KEY key)
	{
		return RewiredPlayer.GetButtonDown(key.ToString());
	}

	public bool GetButtonUp(B_KEY key)
	{
		return RewiredPlayer.GetButtonUp(key.ToString());
	}

	public float GetAxis(B_KEY key)
	{
		return RewiredPlayer.GetAxis(key.ToString());
	}

	// The d-pad pressed this frame, or the stick pushed past the threshold this frame.
	public bool GetButtonOrJoystickUp()
	{
		return GetButtonDown(B_KEY.Up) || StickCrossed(B_KEY.MoveV, 1f);
	}

	public bool GetButtonOrJoystickDown()
	{
		return GetButtonDown(B_KEY.Down) || StickCrossed(B_KEY.MoveV, -1f);
	}

	public bool GetButtonOrJoystickLeft()
	{
		return GetButtonDown(B_KEY.Left) || StickCrossed(B_KEY.MoveH, -1f);
	}

	public bool GetButtonOrJoystickRight()
	{
		return GetButtonDown(B_KEY.Right) || StickCrossed(B_KEY.MoveH, 1f);
	}

	public Sprite GetButtonSprite(B_KEY key)
	{
		return buttonSprites[(int)key];
	}

	/// <summary>
	/// True in the frame the axis, taken in the given direction (+1 or -1), goes from below the
	/// threshold to at or beyond it.
	/// </summary>
	private bool StickCrossed(B_KEY axis, float direction)
	{
		string name = axis.ToString();
		float previous = RewiredPlayer.GetAxisPrev(name) * direction;
		float current = RewiredPlayer.GetAxis(name) * direction;
		return previous < stickThreshold && current >= stickThreshold;
	}
}
