/*
 * Moves and animates one object on an isometric tile grid, keeping MapManager's layer grid in step
 * with the tiles it holds. MoveUsingAStar asks MapManager.ObjMove for a tile path and hands it to
 * the nested MoveClass, which claims one tile at a time and tweens there with iTween. Each tween's
 * oncomplete comes back through the private MoveClassItweenCallback, which either runs a queued
 * insertEvent or waits moveInterval and takes the next step. moveCallBack reports the end of a
 * move, and MoveOnEvent2 uses it to chain scripted commands. PreEvent freezes a character through
 * canMove until CallbackEvent releases it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MapObject : MonoBehaviour
{
    public string objName;
    /// <summary>
    /// Value written into MapManager's layer grid for the tiles this object holds; a walker stops
    /// when it meets a non-zero value that is not its own id.
    /// </summary>
    public int objId;
    /// <summary>
    /// Updated when a step starts rather than when the tween arrives, so during a step it already
    /// names the destination tile.
    /// </summary>
    public Point2 currentGridPosition;
    /// <summary>
    /// Facing 0 to 3: by RotationObj, 0 is toward lower y, 1 lower x, 2 higher x and 3 higher y;
    /// RotationObj2 maps 0, 2 and 3 to the RU, RB and LB sprites and any other value to LU.
    /// </summary>
    public int rotate;
    public int objType;
    public int objNameId;
    public int delSection;
    
    public bool hasEvent;
    public Animator BalloonAnim;
    public Animator PlayerAnim;
    public SpriteRenderer PlayerSprite;
    public Sprite LBSprite;
    public Sprite LUSprite;
    public Sprite RBSprite;
    public Sprite RUSprite;
    public Transform shadowObj;


    /// <summary>
    /// Walker for the current path; every successful MoveUsingAStar replaces it, so a move started
    /// from insertEvent abandons the remaining tiles of the old path.
    /// </summary>
    private MoveClass moveClass;
    /// <summary>
    /// Seconds waited between the end of one tile's tween and the start of the next step.
    /// </summary>
    public float moveInterval = 0;

    public eStatus state = eStatus.Idle;
    /// <summary>
    /// denyMove keeps MoveUsingAStar from starting a walk and makes MoveClass end a running walk at
    /// its next step.
    /// </summary>
    public eMove canMove = eMove.allowMove;
    public enum eMove
    {
        allowMove = 0,
        denyMove
    }
    public enum eSize
    {
        sSize,mSize,LSize,LLSize
    }

    /// <summary>
    /// When true, each step keeps the current facing instead of turning toward the new tile.
    /// </summary>
    public bool denyRotate = false;
    public eSize objSize = eSize.mSize;
    public bool isCharacter = true;
    /// <summary>
    /// iTween time for one tile, in seconds; a type-0 command with six or more fields overwrites
    /// it, and the new value stays for later moves.
    /// </summary>
    public float moveSpeed = 0.15f;

    /// <summary>
    /// Pending cleanup for the current balloon or event marker; each caller runs it at most once
    /// and then sets it to null.
    /// </summary>
    public event Action balloonAnimCallBack;
    /// <summary>
    /// Generation number of the latest BalloonAnimation, so an older balloon's timer does not clear
    /// a newer one.
    /// </summary>
    private int CurrentBalloonCount = 0;
    /// <summary>
    /// Called with false when a move cannot start, and with true when a walk ends or a scripted
    /// command finishes.
    /// </summary>
    public event Action<bool> moveCallBack;
    public void InitializeObj(int originObjId, Point2 originPosition, bool originIsCharacter, string chrName, int _objType, int _objNameId, int _delSection, int _rotate = 3, int aiType = -1, int moveX = -1, int moveY = -1)
    {
        objId = originObjId;
        objName = chrName;
        objType = _objType;
        objNameId = _objNameId;
        delSection = _delSection;
        currentGridPosition = originPosition;
        isCharacter = originIsCharacter;

        // A _rotate above 3 carries an event flag on top of the facing: for example 6 colors the
        // start tile, shows the haveEvent balloon and then faces 2 after subtracting 4.
        if (_rotate > 3)
        {
            SingletonMonoBehaviour<MapManager>.Instance.SetColorTile(originPosition.x, originPosition.y);
            hasEvent = true;
            BalloonAnim.SetBool("haveEvent", true);
            // Runs on PreEvent or on the next BalloonAnimation, removing the colored tiles and the
            // marker together.
            balloonAnimCallBack = () =>
            {
                SingletonMonoBehaviour<MapManager>.Instance.DestroyColorTiles();
                BalloonAnim.SetBool("haveEvent", false);
                hasEvent = false;
            };
            _rotate -= 4;
        }

        if (isCharacter)
        {
            // A character needs ImageWrap with Player and shadow children; these lookups fill the
            // animator, sprite and shadow used by rotation and movement.
            PlayerAnim = transform.Find("ImageWrap").GetComponent<Animator>();
            PlayerSprite = PlayerAnim.transform.Find("Player").GetComponent<SpriteRenderer>();
            shadowObj = PlayerAnim.transform.Find("shadow").transform;

            // Needs PlayerSprite and shadowObj, so it has to come after the lookups above.
            RotationObj2(_rotate);

            // Only a positive aiType hands the movement settings on to the Character component.
            if(aiType > 0)
            {
                gameObject.GetComponent<Character>().InitializeObj(aiType, moveX, moveY);
            }
            
            PlayerAnim.SetTrigger("mSize");
        }
    }

    //移動できなくするメソッド
    public void PreEvent()
    {
        // A pending balloon or event marker is cleared first, so the event starts without it.
        if (balloonAnimCallBack != null)
        {
            balloonAnimCallBack();
            balloonAnimCallBack = null;
        }

        if (isCharacter)
        {
            // Turns toward the player's tile and blocks further steps until CallbackEvent restores
            // allowMove.
            RotationObj(SingletonMonoBehaviour<Player>.Instance.mapObject.currentGridPosition);
            canMove = eMove.denyMove;
        }
        
    }

    public void CallbackEvent()
    {
        if (isCharacter)
        {
            canMove = eMove.allowMove;
        }
    }

    //MoveOnEvent(オブジェクトに当たったら移動する。)
    public void MoveOnEvent(Point2 GoalPoint, Action<bool> originMoveCallBack, bool rivers)
    {
        // Goal id 0 means arriving fires no layer event; the given callback receives the move
        // result.
        moveCallBack = originMoveCallBack;
        MoveUsingAStar(GoalPoint,0,rivers);
    }

    public void InsertmoveCallBackToNull()
    {
        moveCallBack = null;
    }
    /// <summary>
    /// Move queued by PreMoveUsingAStar during a walk; the next step boundary runs it instead of
    /// continuing the current path.
    /// </summary>
    public event Action insertEvent;

    /// <summary>
    /// Runs the first of a queue of colon-separated commands and removes it from the shared list;
    /// field 0 picks the action and field 1 is a delay in seconds, parsed with the invariant
    /// culture so a decimal point reads the same in every locale.
    /// </summary>
    public IEnumerator MoveOnEvent2(List<string> listCommand)
    {
        var command = listCommand[0];
        listCommand.RemoveAt(0);

        string changedCommand = command.Trim();
        string[] valBox = changedCommand.Split(new string[] { ":" }, System.StringSplitOptions.None);

        // moveCallBack is set before the action runs, so the finished action starts the next
        // command; after the last command the callback only releases denyRotate.
        if (listCommand.Count > 0)
        {
            moveCallBack = (bool canMove) => {
                StartCoroutine(MoveOnEvent2(listCommand));
            };
        }
        else
        {
            moveCallBack = null;

            if(objId == 1000)
            {
                moveCallBack = (bool canMove) =>
                {
                    denyRotate = false;
                };
            }
            else
            {
                moveCallBack = (bool canMove) =>
                {
                    denyRotate = false;
                };
            }
            
        }
        
        // Type 0 moves to (field 2, field 3). Example "0:0.5:3:4": waits 0.5 s, rivers stays false
        // and the object paths to (3,4).
        if (int.Parse(valBox[0]) == 0)
        {
            canMove = eMove.allowMove;

            yield return new WaitForSeconds(float.Parse(valBox[1], CultureInfo.InvariantCulture));

            bool rivers = false;
            denyRotate = false;

            // A fifth field turns river pathing on; with six or more fields, field 4 equal to "1"
            // turns it off again and field 5 sets moveSpeed. Example "0:0:3:4:1:0.3" moves to
            // (3,4) with rivers off at 0.3 s per tile.
            if(valBox.Length > 4)
            {
                rivers = true;
            }
            
            //2020　川、スピード(1で川の判定除外。
            if (valBox.Length > 5)
            {
                if (valBox[4] == "1")
                {
                    rivers = false;
                }
                moveSpeed = float.Parse(valBox[5], CultureInfo.InvariantCulture);
            }

            // A seventh field keeps the current facing during the walk; the callback set for the
            // last command clears it again.
            if(valBox.Length > 6)
            {
                denyRotate = true;
            }

            MoveUsingAStar(new Point2(int.Parse(valBox[2]), int.Parse(valBox[3])), 0, rivers);
        }
        else if (int.Parse(valBox[0]) == 1 && objId != 1000)
        {
            yield return new WaitForSeconds(float.Parse(valBox[1], CultureInfo.InvariantCulture));
            // Type 1 removes the object: frees its tile, drops it from objDic and destroys it;
            // Destroy takes effect after this frame, so the callback below still runs.
            SingletonMonoBehaviour<MapManager>.Instance.LayerSetOnMapManager(currentGridPosition, 0);
            SingletonMonoBehaviour<MapManager>.Instance.objDic.Remove(objId);
            Destroy(gameObject);

            if (moveCallBack != null)
            {
                moveCallBack(true);
            }
        }
        else if (int.Parse(valBox[0]) == 2)
        {
            // Type 2 waits, then turns to the facing in field 2.
            yield return new WaitForSeconds(float.Parse(valBox[1], CultureInfo.InvariantCulture));
            RotationObj2(int.Parse(valBox[2]));

            if (moveCallBack != null)
            {
                moveCallBack(true);
            }
        }
        else if (int.Parse(valBox[0]) == 3)
        {
            // Type 3 starts balloon emote field 2 for field 3 seconds; the queue moves on right
            // away, without waiting for the balloon to end.
            yield return new WaitForSeconds(float.Parse(valBox[1], CultureInfo.InvariantCulture));
            StartCoroutine(BalloonAnimation(int.Parse(valBox[2]), float.Parse(valBox[3], CultureInfo.InvariantCulture)));

            if (moveCallBack != null)
            {
                moveCallBack(true);
            }
        }
    }

    /// <summary>
    /// Teleports without a tween: the old tile is cleared, objId is written to the new one, and the
    /// position uses MapManager's coordinates plus the same 1.3 height offset MoveObj adds.
    /// </summary>
    public void PositionReset(int posX , int posY)
    {
        SingletonMonoBehaviour<MapManager>.Instance.LayerSetOnMapManager(new Point2(currentGridPosition.x, currentGridPosition.y), 0);
        SingletonMonoBehaviour<MapManager>.Instance.LayerSetOnMapManager(new Point2(posX, posY), objId);

        float targetXPos = SingletonMonoBehaviour<MapManager>.Instance.ClcCoordinateX(posX, posY);
        float targetYPos = SingletonMonoBehaviour<MapManager>.Instance.ClcCoordinateY(posX, posY) + 1.3f;

        Vector3 targetPos = new Vector3(targetXPos, targetYPos,Point2.CalcZ(posX,posY));
        transform.localPosition = targetPos;
        currentGridPosition = new Point2(posX,posY);
    }

    /// <summary>
    /// While walking with nothing queued, the new goal waits in insertEvent until the current step
    /// finishes; otherwise any queued move is dropped and pathing starts at once.
    /// </summary>
    public void PreMoveUsingAStar(Point2 gPoint, int originGoalObjId = 0)
    {
        if(state == eStatus.Walk && insertEvent == null)
        {
            insertEvent = () =>
            {
                insertEvent = null;
                MoveUsingAStar(gPoint, originGoalObjId);
            };
        }
        else
        {
            insertEvent = null;
            MoveUsingAStar(gPoint, originGoalObjId);
        }
    }

    public void MoveUsingAStar(Point2 gPoint,int originGoalObjId = 0 ,bool rivers = false)
    {
        // MoveClass treats path[0] as the tile already held and steps from index 1 onward.
        var path = SingletonMonoBehaviour<MapManager>.Instance.ObjMove(currentGridPosition, gPoint, objId,originGoalObjId , rivers);

        //動かない場合の処置
        if(path.Count > 0 && canMove == eMove.allowMove)
        {
            // A non-empty path with movement allowed starts a walk; otherwise the object goes idle
            // and moveCallBack receives false.
            PlayerAnim.SetBool("beMove", true);
            state = eStatus.Walk;
            moveClass = new MoveClass(path, this);

            if (originGoalObjId != 0)
            {
                // With a non-zero goal id, stopping in front of a tile that holds this id fires
                // its layer event in ExitMove.
                moveClass.SetGoalTileId(originGoalObjId);
            }

            moveClass.MoveClassItweenCallback();
        }
        else
        {
            state = eStatus.Idle;
            PlayerAnim.SetBool("beMove", false);
            if(moveCallBack != null)
            {
                moveCallBack(false);
            }
        }   
    }

    public enum eStatus
    {
        Idle,
        Walk,
        Event,
    }

    /// <summary>
    /// Walks one path: each call claims the next tile and starts a tween whose completion calls
    /// back in, until the path ends, movement is denied or another object blocks the way.
    /// </summary>
    private class MoveClass
    {
        private MapObject _parent;
        private List<Point2> _movePointList;
        private int _goalObjId ;
        /// <summary>
        /// Index of the next tile to enter; index 0 is the start tile.
        /// </summary>
        private int _moveCount = 1;
        public MoveClass(List<Point2> movePointList , MapObject parent)
        {
            _movePointList = movePointList;
            _parent = parent;
        }

        public void SetGoalTileId(int goalObjId)
        {
            _goalObjId = goalObjId;
        }

        public void MoveClassItweenCallback()
        {
            // Ends the walk once every tile is used or canMove has turned to denyMove, for example
            // through PreEvent in mid-walk.
            if(_moveCount >= _movePointList.Count || _parent.canMove == eMove.denyMove)
            {
                ExitMove(0);
            }
            else
            {
                var nextTileId = SingletonMonoBehaviour<MapManager>.Instance.LayerGetOnMapManager(_movePointList[_moveCount]);

                // A tile held by a different id stops the walk in front of it, facing it, and that
                // id goes to ExitMove to be checked against the goal.
                if(nextTileId != 0 && nextTileId != _parent.objId)
                {
                    _parent.RotationObj(_movePointList[_moveCount]);

                    ExitMove(nextTileId);
                }
                else
                {
                    // The old tile is written 1 and then 0 through the overload taking 0.1f, while
                    // the new tile gets objId before the tween starts, so other walkers see it
                    // taken during the step.
                    SingletonMonoBehaviour<MapManager>.Instance.LayerSetOnMapManager(_movePointList[_moveCount - 1], 1);
                    SingletonMonoBehaviour<MapManager>.Instance.LayerSetOnMapManager(_movePointList[_moveCount], _parent.objId);

                    SingletonMonoBehaviour<MapManager>.Instance.LayerSetOnMapManager(_movePointList[_moveCount - 1], 0, 0.1f);

                    if(!_parent.denyRotate)
                    {
                        _parent.RotationObj(_movePointList[_moveCount]);
                    }
                    MoveObj(_movePointList[_moveCount]);
                    _moveCount++;
                }
            }
        }

        /// <summary>
        /// moveCallBack runs before the layer event. The event fires only when the blocking id is
        /// non-zero and equals the goal id; a goal of 1050 fires when the walk stops next to a tile
        /// holding 1050.
        /// </summary>
        private void ExitMove(int nextTileId = 0)
        {
            _parent.state = eStatus.Idle;
            _parent.PlayerAnim.SetBool("beMove", false);

            if (_parent.moveCallBack != null)
            {
                _parent.moveCallBack(true);
            }

            if ((nextTileId == _goalObjId) && nextTileId != 0)
            {
                SingletonMonoBehaviour<MapManager>.Instance.ExecuteLayerEvent(_goalObjId);
            }
        }

        private void MoveObj(Point2 targetPoint)
        {
            // Grid to isometric: x = (x - y) * 1.72 and y = -(x + y) + 1.3, so tile (2,1) lands at
            // (1.72, -1.7), with z from GetZ.
            float targetXPos = -targetPoint.y * 1.72f + targetPoint.x * 1.72f;
            float targetYPos = -targetPoint.y * 1f - targetPoint.x * 1f + 1.3f;


            _parent.currentGridPosition = new Point2(targetPoint.x, targetPoint.y);

            // iTween calls MoveClassItweenCallback by name on the parent's GameObject, which
            // reaches the outer MapObject's method of that name, not this class's.
            iTween.MoveTo(_parent.gameObject, iTween.Hash(
                    "position", new Vector3(targetXPos, targetYPos,targetPoint.GetZ()),
                    "time", _parent.moveSpeed,
                    "easeType", "linear",
                    "oncomplete", "MoveClassItweenCallback",
                    "oncompletetarget", _parent.gameObject));
        }
    }

    /// <summary>
    /// x is compared first, so a diagonal target gives an x-based facing; the same tile leaves
    /// rotate unchanged.
    /// </summary>
    private void RotationObj(Point2 targetPoint)
    {
        if (targetPoint.x > this.currentGridPosition.x)
        {
            RotationObj2(2);
        }
        else if (targetPoint.x < this.currentGridPosition.x)
        {
            RotationObj2(1);
        }
        else if (targetPoint.y > this.currentGridPosition.y)
        {
            RotationObj2(3);
        }
        else if (targetPoint.y < this.currentGridPosition.y)
        {
            RotationObj2(0);
        }
    }

    /// <summary>
    /// Stores the facing, picks the matching sprite and moves the shadow by an offset tuned for
    /// that sprite and objSize.
    /// </summary>
    public void RotationObj2(int i)
    {
        rotate = i;

        if(rotate == 0)
        {
            PlayerSprite.sprite = RUSprite;
            if (objSize == eSize.LLSize)
            {
                shadowObj.localPosition = new Vector3(-0.19f, -1.81f, 1f);
            }
            else if (objSize == eSize.LSize)
            {
                shadowObj.localPosition = new Vector3(-0.05f, -1.92f, 1f);
            }
            else if (objSize == eSize.mSize)
            {
                shadowObj.localPosition = new Vector3(-0.07f, -2f, 1f);
            }
            else if (objSize == eSize.sSize)
            {
                shadowObj.localPosition = new Vector3(-0.03f, -2.03f, 1f);
            }
        }
        else if (rotate == 2)
        {
            PlayerSprite.sprite = RBSprite;
            if (objSize == eSize.LLSize)
            {
                shadowObj.localPosition = new Vector3(-0.18f, -1.81f, 1f);
            }
            else if (objSize == eSize.LSize)
            {
                shadowObj.localPosition = new Vector3(-0.10f, -1.9f, 1f);
            }
            else if (objSize == eSize.mSize)
            {
                shadowObj.localPosition = new Vector3(-0.08f, -2f, 1f);
            }
            else if (objSize == eSize.sSize)
            {
                shadowObj.localPosition = new Vector3(-0.05f, -1.97f, 1f);
            }
        }
        else if (rotate == 3)
        {
            PlayerSprite.sprite = LBSprite;
            if (objSize == eSize.LLSize)
            {
                shadowObj.localPosition = new Vector3(0.07f, -1.82f, 1f);
            }
            else if (objSize == eSize.LSize)
            {
                shadowObj.localPosition = new Vector3(-0.03f, -1.91f, 1f);
            }
            else if (objSize == eSize.mSize)
            {
                shadowObj.localPosition = new Vector3(-0.05f, -2.05f, 1f);
            }
            else if (objSize == eSize.sSize)
            {
                shadowObj.localPosition = new Vector3(-0.05f, -1.99f, 1f);
            }
        }
        else
        {
            PlayerSprite.sprite = LUSprite;
            if (objSize == eSize.LLSize)
            {
                shadowObj.localPosition = new Vector3(0.05f, -1.8f, 1f);
            }
            else if (objSize == eSize.LSize)
            {
                shadowObj.localPosition = new Vector3(-0.08f, -1.93f, 1f);
            }
            else if (objSize == eSize.mSize)
            {
                shadowObj.localPosition = new Vector3(-0.08f, -1.98f, 1f);
            }
            else if (objSize == eSize.sSize)
            {
                shadowObj.localPosition = new Vector3(-0.03f, -1.96f, 1f);
            }
        }
    }

    /// <summary>
    /// Turns relative to the current facing: i 1 and 2 are the two side turns and any other value
    /// turns around. Example: facing 0 with i 1 gives 2.
    /// </summary>
    public void RelatedRotationObj(int i)
    {
        if (rotate == 0)
        {
            if (i == 1)
            {
                RotationObj2(2);
            }
            else if (i == 2)
            {
                RotationObj2(1);
            }
            else
            {
                RotationObj2(3);
            }
        }
        else if (rotate == 1)
        {
            if (i == 1)
            {
                RotationObj2(0);
            }
            else if (i == 2)
            {
                RotationObj2(3);
            }
            else
            {
                RotationObj2(2);
            }
        }
        else if (rotate == 2)
        {
            if (i == 1)
            {
                RotationObj2(3);
            }
            else if (i == 2)
            {
                RotationObj2(0);
            }
            else
            {
                RotationObj2(1);
            }
        }
        else
        {
            if (i == 1)
            {
                RotationObj2(1);
            }
            else if (i == 2)
            {
                RotationObj2(2);
            }
            else
            {
                RotationObj2(0);
            }
        }
    }

    /// <summary>
    /// Tile i steps from the current one in a direction relative to the facing: r 0 is ahead, 3
    /// behind, and 1 and 2 are the sides that RelatedRotationObj turns to with the same number.
    /// Example: at (5,5) facing 0, RelativePoint(1, 2) is (7,5).
    /// </summary>
    public Point2 RelativePoint(int r , int i)
    {
        if(rotate == 0)
        {
            if (r == 0)
            {
                return new Point2(currentGridPosition.x, currentGridPosition.y - i);
            }
            else if (r == 1)
            {
                return new Point2(currentGridPosition.x + i, currentGridPosition.y);
            }
            else if (r == 2)
            {
                return new Point2(currentGridPosition.x - i, currentGridPosition.y);
            }
            else
            {
                return new Point2(currentGridPosition.x, currentGridPosition.y + i);
            }
        }
        else if(rotate == 1)
        {
            if (r == 0)
            {
                return new Point2(currentGridPosition.x - i, currentGridPosition.y);
            }
            else if (r == 1)
            {
                return new Point2(currentGridPosition.x, currentGridPosition.y - i);
            }
            else if (r == 2)
            {
                return new Point2(currentGridPosition.x, currentGridPosition.y + i);
            }
            else
            {
                return new Point2(currentGridPosition.x + i, currentGridPosition.y);
            }
        }
        else if (rotate == 2)
        {
            if (r == 0)
            {
                return new Point2(currentGridPosition.x + i, currentGridPosition.y);
            }
            else if (r == 1)
            {
                return new Point2(currentGridPosition.x, currentGridPosition.y + i);
            }
            else if (r == 2)
            {
                return new Point2(currentGridPosition.x, currentGridPosition.y - i);
            }
            else
            {
                return new Point2(currentGridPosition.x - i, currentGridPosition.y);
            }
        }
        else
        {
            if (r == 0)
            {
                return new Point2(currentGridPosition.x, currentGridPosition.y + i);
            }
            else if (r == 1)
            {
                return new Point2(currentGridPosition.x - i, currentGridPosition.y);
            }
            else if (r == 2)
            {
                return new Point2(currentGridPosition.x + i, currentGridPosition.y);
            }
            else
            {
                return new Point2(currentGridPosition.x, currentGridPosition.y - i);
            }
        }
    }


    public IEnumerator BalloonAnimation(int i = 0,float waitTime = 2f)
    { 
        // Starting a balloon runs the previous cleanup first, including an event marker set in
        // InitializeObj.
        var _CurrentBalloonCount = ++CurrentBalloonCount;

        if (balloonAnimCallBack != null)
        {
            balloonAnimCallBack();
            balloonAnimCallBack = null;
        }
        
        string animVal;

        // Values 0 to 7 name their emotes; 8 and above, or a negative value, give "conceive".
        if (i == 0) { animVal = "surprised";  }
        else if(i == 1) { animVal = "bigSurprised"; }
        else if(i == 2) { animVal = "silence"; }
        else if(i == 3) { animVal = "sleep"; }
        else if(i == 4) { animVal = "talk"; }
        else if(i == 5) { animVal = "sweat"; }
        else if(i == 6) { animVal = "confusion"; }
        else if(i == 7) { animVal = "question"; } 
        else { animVal = "conceive"; }

        // Emotes 0 and 1 set only their own bool, without "balloon".
        if(i != 0 && i != 1)
        {
            BalloonAnim.SetBool("balloon",true);
        }

        BalloonAnim.SetBool(animVal, true);
        balloonAnimCallBack = () =>
        {
            // Does nothing if the animator was destroyed during the wait.
            if (!BalloonAnim) return;
            BalloonAnim.SetBool("balloon", false);
            BalloonAnim.SetBool(animVal, false);
        };
        yield return new WaitForSeconds(waitTime);


        // Only the latest balloon clears itself; a newer call has already run this one's cleanup.
        // Example: A starts at 0 s for 2 s and B at 1 s, so B clears A and A's timer leaves B
        // alone.
        if (balloonAnimCallBack != null && _CurrentBalloonCount == CurrentBalloonCount)
        {
            balloonAnimCallBack();
            balloonAnimCallBack = null;
        }
        
    }

    /// <summary>
    /// 0, 1 and 2 fire jump triggers; other values do nothing.
    /// </summary>
    public void motionAnimation(int i)
    {
        if (i == 0)
        {
            PlayerAnim.SetTrigger("jump");
        }
        else if(i == 1)
        {
            PlayerAnim.SetTrigger("jump_c2");
        }
        else if(i == 2)
        {
            PlayerAnim.SetTrigger("jump_s");
        }

    }

    /// <summary>
    /// Step boundary after each tween: a queued insertEvent clears itself and starts a new path in
    /// place of the current one; otherwise it waits moveInterval and takes the next step.
    /// </summary>
    private IEnumerator MoveClassItweenCallback()
    {
        if(insertEvent != null)
        {
            insertEvent();
        }
        else
        {
            yield return new WaitForSeconds(moveInterval);
            moveClass.MoveClassItweenCallback();
        }
    }
}
