/// <summary>
/// Controller keys. Each name is also the Rewired action name; the value indexes
/// ControllerManager.buttonSprites.
/// </summary>
public enum B_KEY
{
    A,
    B,
    X,
    Y,
    L,
    R,
    ZL,
    ZR,
    Plus,
    Minus,
    Up,
    Down,
    Left,
    Right,
    MoveH,
    MoveV
}
