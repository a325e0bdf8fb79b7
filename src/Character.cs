/*
 * Makes a map object walk back and forth between the grid cell it stands on at setup and a target
 * cell. InitializeObj records both ends when aiType is positive. moveAiSetting then sets the move
 * timing and hooks MapObject's move callback. Each AutoMove run heads for whichever end the object
 * is not on.
 */
using System.Collections;
using UnityEngine;

public class Character : MonoBehaviour
{
    public MapObject mapObject;
    public Point2 originalPosition;
    public Point2 gPoint;

    // ====== AI移動 ======-
    public void InitializeObj(int aiType, int moceX, int moveY)
    {
        mapObject = GetComponent<MapObject>();
        // With aiType zero or less, only mapObject is set and the object never starts moving.
        if (aiType > 0)
        {
            originalPosition = mapObject.currentGridPosition;
            gPoint = new Point2(moceX, moveY);
            moveAiSetting();
        }
    }

    // -------------------------------
    public void moveAiSetting()
    {
        mapObject.moveSpeed = 0.4f;
        mapObject.moveInterval = 0.5f;


        // Each call adds one more handler. A denyMove state stops the chain: no further AutoMove
        // is started.
        mapObject.moveCallBack += (canMove) =>
        {
            if (mapObject.canMove == MapObject.eMove.denyMove)
            {
                return;
            }

            if (canMove)
            {
                StartCoroutine(AutoMove(0.0f));
            }
            else
            {
                // When the callback reports canMove false, the next attempt waits three seconds
                // instead of starting at once.
                StartCoroutine(AutoMove(3.0f));
            }
        };

        StartCoroutine(AutoMove(0.0f));
    }

    public IEnumerator AutoMove(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (mapObject.currentGridPosition.x == gPoint.x && mapObject.currentGridPosition.y == gPoint.y)
        {
            mapObject.MoveUsingAStar(originalPosition, 0, false);
        }
        else
        {
            mapObject.MoveUsingAStar(gPoint, 0, false);
        }
    }
}
