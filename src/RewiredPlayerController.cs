/*
 * Reads controller input every frame and routes it. Plus or Minus opens the menu. X opens the back
 * log. A release of A, B or Y, or skip mode, advances a running event. The stick or direction keys
 * walk the player one tile when nothing else is busy. Update calls these four steps in a fixed
 * order each frame.
 */
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

public class RewiredPlayerController : MonoBehaviour
{
    void Update()
    {
        PushMenu();

        PushLog();

        PushSendTextButton();

        PushMove();
    }

    // ---押した方向へ1マス歩く---
    private void PushMove()
    {
        // Walking waits while an event runs, a menu, prompt or floor panel is open, or the player
        // is still on the way.
        if (SingletonMonoBehaviour<EventManager>.Instance.state == EventManager.eStatus.Event
            || SingletonMonoBehaviour<UtilManager>.Instance.UiStatus != UtilManager.eUiStatus.Close
            || SingletonMonoBehaviour<UtilManager>.Instance.CheckStatus != UtilManager.eCheckStatus.Close
            || SingletonMonoBehaviour<UtilManager>.Instance.SelectFloorPanelStatus != UtilManager.eSelectFloorPanelStatus.Close
            || SingletonMonoBehaviour<Player>.Instance.mapObject.state != MapObject.eStatus.Idle)
        {
            return;
        }

        Player player = SingletonMonoBehaviour<Player>.Instance;
        // The direction is stored even when Idle. Idle matches no case below, so the player does
        // not move.
        player.eJoyStickMoveState = CalculateMoveState();

        // The screen directions of MapManager.ClcCoordinateX/Y, one tile at a time.
        switch (player.eJoyStickMoveState)
        {
            // For example, the stick pushed up or the Up key gives UR, a step of -1 on y.
            case Player.eJoyStickMove.UR: player.PlayerMove(new Point2(0, -1)); break;
            case Player.eJoyStickMove.UL: player.PlayerMove(new Point2(-1, 0)); break;
            case Player.eJoyStickMove.BR: player.PlayerMove(new Point2(1, 0)); break;
            case Player.eJoyStickMove.BL: player.PlayerMove(new Point2(0, 1)); break;
        }
    }

    // ---押したキーから移動方向を決める---
    public Player.eJoyStickMove CalculateMoveState()
    {
        // An open back log always yields Idle, so the player cannot walk while the log is shown.
        if (SingletonMonoBehaviour<TalkManager>.Instance.BackLogStatus == TalkManager.eBackLogStatus.Open)
        {
            return Player.eJoyStickMove.Idle;
        }
        float h = ControllerManager.CM.GetAxis(B_KEY.MoveH);
        float v = ControllerManager.CM.GetAxis(B_KEY.MoveV);
        bool isPushLeft = ControllerManager.CM.GetButton(B_KEY.Left);
        bool isPushRight = ControllerManager.CM.GetButton(B_KEY.Right);
        bool isPushDown = ControllerManager.CM.GetButton(B_KEY.Down);
        bool isPushUp = ControllerManager.CM.GetButton(B_KEY.Up);

        Vector2 stick = new Vector2(h, v);
        var moveState = Player.eJoyStickMove.Idle;

        // A squared length under 0.1 is about 0.32 of full deflection. For example, h 0.2 and v
        // 0.2 give 0.08, which counts as no input when no key is held.
        if (stick.sqrMagnitude < 0.1f && !isPushLeft && !isPushRight && !isPushDown && !isPushUp)
        {
            moveState = Player.eJoyStickMove.Idle;
            return moveState;
        }

        // The first true case wins. With Up and Left held, the result is UR. A stick up-right with
        // Left held is also UR. With a centred stick and only Right held, the first test fails and
        // the result is BR.
        if ((h >= 0 && v > 0) || isPushUp)
        {
            moveState = Player.eJoyStickMove.UR;
        }
        else if ((h > 0 && v <= 0) || isPushRight)
        {
            moveState = Player.eJoyStickMove.BR;
        }
        else if ((h <= 0 && v < 0) || isPushDown)
        {
            moveState = Player.eJoyStickMove.BL;
        }
        else if ((h < 0 && v >= 0) || isPushLeft)
        {
            moveState = Player.eJoyStickMove.UL;
        }
        return moveState;
    }

    // ---UIを開く---
    private void PushMenu()
    {
        {
            // No state guard applies here, unlike movement and text sending.
            if (ControllerManager.CM.GetButtonDown(B_KEY.Plus) || ControllerManager.CM.GetButtonDown(B_KEY.Minus))
            {
                SingletonMonoBehaviour<UtilManager>.Instance.PushOpenUI();
            }
        }
    }

    // ---ログを開く---
    void PushLog()
    {
        if (ControllerManager.CM.GetButtonDown(B_KEY.X))
        {
            SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLog();
        }
    }

    // ---会話を送る---
    private void PushSendTextButton()
    {
        // Text is not advanced while a prompt or the back log is open.
        if (SingletonMonoBehaviour<UtilManager>.Instance.CheckStatus == UtilManager.eCheckStatus.Open)
        {
            return;
        }
        if (SingletonMonoBehaviour<TalkManager>.Instance.BackLogStatus == TalkManager.eBackLogStatus.Open)
        {
            return;
        }

        // Skip mode advances every frame without any button release.
        if (SingletonMonoBehaviour<NonDestoryManager>.Instance.IsSkip || (IsPushSendTextButtonUp()))
        {
            // An event waiting in the Idle touch state is moved on to its next node. touchState is
            // set to None first, so this branch runs once per Idle state. During any other event
            // state, the press shows the next line of text instead.
            if (SingletonMonoBehaviour<EventManager>.Instance.state == EventManager.eStatus.Event && SingletonMonoBehaviour<EventManager>.Instance.touchState == EventManager.eTouchStatus.Idle)
            {
                SingletonMonoBehaviour<EventManager>.Instance.touchState = EventManager.eTouchStatus.None;
                SingletonMonoBehaviour<EventManager>.Instance.AdditionalRunEventNode();
            }
            else if (SingletonMonoBehaviour<EventManager>.Instance.state == EventManager.eStatus.Event)
            {
                SingletonMonoBehaviour<TalkManager>.Instance.NextTextForTouchPanel();
            }
        }
    }

    /// <summary>
    /// A release of A, B or Y counts. IsPushSendTextButtonDown checks the same three buttons on
    /// press.
    /// </summary>
    public static bool IsPushSendTextButtonUp()
    {
        bool h1 = ControllerManager.CM.GetButtonUp(B_KEY.A);
        bool h2 = ControllerManager.CM.GetButtonUp(B_KEY.B);
        bool h4 = ControllerManager.CM.GetButtonUp(B_KEY.Y);
        return h1 || h2 || h4;
    }

    public static bool IsPushSendTextButtonDown()
    {
        bool h1 = ControllerManager.CM.GetButtonDown(B_KEY.A);
        bool h2 = ControllerManager.CM.GetButtonDown(B_KEY.B);
        bool h4 = ControllerManager.CM.GetButtonDown(B_KEY.Y);
        return h1 || h2 || h4;
    }
}
