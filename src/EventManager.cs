/*
 * Runs scripted event sequences. For each tile id, eventDic holds an array of EventNode slots that
 * the Add…Event methods fill with closures built from colon-separated command text. Part of that
 * text is parsed when a node is added and the rest when it runs. ExecuteNewEventNode starts a
 * sequence at slot 0, and each node then calls AdditionalRunEventNode itself (directly, after a
 * delay, from a tween or load callback, or at the end of a coroutine) or does not advance at all.
 * runTileId and runEventCount are the shared cursor; when it passes the end, DoExitEventCallback
 * restores the idle state. Map changes go through MapMove or MapMoveAndSceneEffectEvent, which
 * destroy objects tagged "destroy", rebuild the map with ResetMap and start the chain stored under
 * the negated LastMapId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Reached as SingletonMonoBehaviour&lt;EventManager&gt;.Instance. Invoke timers and iTween
/// oncomplete messages call AdditionalRunEventNode on this component by name, so that method must
/// keep its name.
/// </summary>
public class EventManager : SingletonMonoBehaviour<EventManager>
{
	/// <summary>
	/// Event while a chain or a map move is running, Idle otherwise. ExecuteNewEventNode, MapMove,
	/// MapMoveCoroutine and DoExitEventCallback switch it.
	/// </summary>
	public enum eStatus
	{
		Idle,
		Event
	}

	/// <summary>
	/// Becomes Idle only in IdleForNextTouchEvent; nothing in this class sets it back to None.
	/// </summary>
	public enum eTouchStatus
	{
		None,
		Idle
	}

	/// <summary>
	/// Chosen by SetElevatorState, which maps the integers 0 to 4 onto these members in declaration
	/// order.
	/// </summary>
	public enum eElevatorStatus
	{
		FirstToFourth,
		_1_4_5,
		_1_4_B1,
		_1_4_6_BI,
		_1_4_5_6_BI
	}

	public Animator stagingObj;

	public Animator effectObj;

	public Animator flashTextObj;

	public Animator timeleapEffectObj;

	public Image effectObjImage;

	public GameObject kyomeiEffectObj;

	/// <summary>
	/// SceneEffectEvent and MapMoveAndSceneEffectEvent reassign this and animatePanelWaitTime to
	/// 1.5 and 2.5 seconds at their start, so Inspector values are replaced on the first scene
	/// effect.
	/// </summary>
	public float animatePanelMoveTime;

	public float animatePanelWaitTime;

	public Camera subCamera;

	public Animator SolidPlayerScreen;

	public Image[] WallImage;

	public Animator titleCallAnim;

	public Text titlecallChapter;

	public Text titlecallSubTitle;

	public Text titlecallEnd;

	public Image titleCallOverlay;

	public GameObject startChapter;

	public GameObject CreditPanelPref;

	public GameObject LogoImage;

	public Animator LogoImage_mini;

	public Animator dateText;

	/// <summary>
	/// Names the chain being played. AdditionalRunEventNode reads eventDic[runTileId], so that
	/// entry has to exist until the chain ends.
	/// </summary>
	public int runTileId;

	/// <summary>
	/// Index of the next slot to run. Each node increments it once before its own advance, mostly
	/// on entry. After slot k has started the value is k+1, so the next advance runs slot k+1.
	/// </summary>
	public int runEventCount;

	private const int achieve_Interval = 5;

	/// <summary>
	/// Chains keyed by tile id; map-entry chains are looked up under the negated map id. Slots are
	/// null until an Add method fills them, and every slot must be filled before the chain reaches
	/// it.
	/// </summary>
	public Dictionary<int, EventNode[]> eventDic = new Dictionary<int, EventNode[]>();

	public eStatus state;

	public eTouchStatus touchState;

	/// <summary>
	/// True only during the 1.5 s of OnGameStartFadein. MapMoveCoroutine waits on it so its MapMove
	/// trigger does not fire during the opening fade.
	/// </summary>
	private bool LoadGameFadeTime;

	public eElevatorStatus elevatorState;

	/// <summary>
	/// One-shot. DoExitEventCallback invokes it and then clears it, and SetExitEventCallback
	/// replaces rather than adds handlers.
	/// </summary>
	public event Action exitEventCallback;

	/// <summary>
	/// Clears every chain, the cursor and the exit callback. state, touchState and elevatorState
	/// are left as they are.
	/// </summary>
	public void InitializeEventManager()
	{
		eventDic = new Dictionary<int, EventNode[]>();
		runTileId = 0;
		runEventCount = 0;
		exitEventCallback = null;
	}

	/// <summary>
	/// Must run before any Add method for this tile, because they index eventDic[tileId] directly
	/// and eventOrder must be below eventCount. Calling it again for the same tile discards the
	/// earlier array and all its nodes.
	/// </summary>
	public void CreateEventNodeClass(int tileId, int eventCount)
	{
		DeleteEventNodeClass(tileId);
		eventDic.Add(tileId, new EventNode[eventCount]);
	}

	public void DeleteEventNodeClass(int tileId)
	{
		if (eventDic.ContainsKey(tileId))
		{
			eventDic.Remove(tileId);
		}
	}

	/// <summary>
	/// Builds a dialogue node. mainText is split on "//" into the pieces handed to TalkManager, and
	/// command is split on ":" and needs at least six fields. Fields 1 and 5 are parsed now, so bad
	/// data throws while the chain is built; fields 2, 3 and 4 are parsed only when the node runs.
	/// The node never calls AdditionalRunEventNode itself.
	/// </summary>
	public void AddTalkEvent(int tileId, int eventOrder, string command, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { "//" }, StringSplitOptions.None);
		string[] commandBox = command.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		string[] brackets = new string[2];
		int bracketMode = int.Parse(commandBox[1]);
		// Field 1 selects the quotes. 0 wraps the text in an opening and a closing quote, 1 and 2
		// use none, and any other value adds only an opening quote. Corner brackets are used for
		// JP, CH and RU, and straight double quotes for every other language.
		if (bracketMode == 0)
		{
			brackets[0] = "「";
			brackets[1] = "」";
			if (DataManager.sv.readDataOnDLC.language != Language.JP && DataManager.sv.readDataOnDLC.language != Language.CH && DataManager.sv.readDataOnDLC.language != Language.RU)
			{
				brackets[0] = "\"";
				brackets[1] = "\"";
			}
		}
		else if (bracketMode == 1)
		{
			brackets[0] = string.Empty;
			brackets[1] = string.Empty;
		}
		else if (bracketMode == 2)
		{
			brackets[0] = string.Empty;
			brackets[1] = string.Empty;
		}
		else
		{
			brackets[0] = "「";
			if (DataManager.sv.readDataOnDLC.language != Language.JP && DataManager.sv.readDataOnDLC.language != Language.CH && DataManager.sv.readDataOnDLC.language != Language.RU)
			{
				brackets[0] = "\"";
			}
			brackets[1] = string.Empty;
		}
		// Any non-zero field 5 sets notRemove. callSEonNextTocuh is true only when the command has
		// six fields; a seventh field of any value turns it off. For "a:0:1:2:0.5:0" the bracket
		// mode is 0, notRemove is false and callSEonNextTocuh is true.
		bool notRemove = int.Parse(commandBox[5]) != 0;
		bool callSEonNextTocuh = commandBox.Length < 7;
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			SingletonMonoBehaviour<TalkManager>.Instance.StartTalk(valBox, commandBox[0], brackets[0], brackets[1], int.Parse(commandBox[2]), int.Parse(commandBox[3]), float.Parse(commandBox[4], CultureInfo.InvariantCulture), notRemove, callSEonNextTocuh);
		});
	}

	/// <summary>
	/// Saves mainText as the new game section, switches the DB tables and ends the chain through
	/// DoExitEventCallback without calling AdditionalRunEventNode, so later slots of this tile
	/// never run. With SPmode true it then starts the chain for the negated LastMapId, which resets
	/// the cursor.
	/// </summary>
	public void AddProceedEvent(int tileId, int eventOrder, int mainText, bool SPmode)
	{
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			ProceedSection(mainText, tileId);
			SingletonMonoBehaviour<DBManager>.Instance.UpdateDBEvent();
			DoExitEventCallback();
			if (SPmode)
			{
				ExecuteNewEventNode(-DataManager.sv.readData.LastMapId);
			}
		});
	}

	/// <summary>
	/// Moves the player (object id 1000) or a map object to a grid cell. Field 0 is the object id,
	/// 1 and 2 the target x and y, and 3 the move speed; a fifth field of any value sets the rivers
	/// flag passed to MoveOnEvent. With relative true, x and y are offsets resolved through
	/// RelativePoint when the node runs, from the object's position at that moment.
	/// </summary>
	public void AddMoveEvent(int tileId, int eventOrder, string mainText, int SPmode, bool relative = false)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		bool rivers = false;
		if (valBox.Length > 4)
		{
			rivers = true;
		}
		// x and y are parsed when the node is added. The id, the speed and the relative anchor are
		// read only when it runs, and a relative move of a map object missing from objDic throws
		// KeyNotFoundException.
		int x = int.Parse(valBox[1]);
		int y = int.Parse(valBox[2]);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			Point2 coordinate;
			if (!relative)
			{
				coordinate = new Point2(x, y);
			}
			else if (int.Parse(valBox[0]) == 1000)
			{
				coordinate = SingletonMonoBehaviour<Player>.Instance.mapObject.RelativePoint(x, y);
			}
			else
			{
				coordinate = SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].RelativePoint(x, y);
			}
			runEventCount++;
			// Default completion for SPmode 0 and 2, called by MoveOnEvent when the walk ends. It
			// clears the stored callback and re-enables rotation for mode 2. It then advances at
			// once if canMove is true, or after 1.5 s if the move was blocked.
			Action<bool> action = delegate (bool canMove)
			{
				if (int.Parse(valBox[0]) == 1000)
				{
					if (SPmode == 2)
					{
						SingletonMonoBehaviour<Player>.Instance.mapObject.denyRotate = false;
					}
					SingletonMonoBehaviour<Player>.Instance.mapObject.InsertmoveCallBackToNull();
				}
				else
				{
					if (SPmode == 2)
					{
						SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].denyRotate = false;
					}
					SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].InsertmoveCallBackToNull();
				}
				if (canMove)
				{
					AdditionalRunEventNode();
				}
				else
				{
					// Invoke looks the method up by its name string, so renaming
					// AdditionalRunEventNode breaks this without a compile error.
					Invoke("AdditionalRunEventNode", 1.5f);
				}
			};
			// SPmode 1 and 3 do not wait for the move. The chain advances here and runs the
			// following nodes synchronously before this object's move is issued below. The
			// callback then only cleans up; in mode 1 it exists only for the player, so a map
			// object gets a null callback.
			if (SPmode == 1 || SPmode == 3)
			{
				action = null;
				if (SPmode == 1 && int.Parse(valBox[0]) == 1000)
				{
					action = delegate
					{
						SingletonMonoBehaviour<Player>.Instance.mapObject.InsertmoveCallBackToNull();
					};
				}
				else if (SPmode == 3)
				{
					action = delegate
					{
						if (int.Parse(valBox[0]) == 1000)
						{
							SingletonMonoBehaviour<Player>.Instance.mapObject.denyRotate = false;
							SingletonMonoBehaviour<Player>.Instance.mapObject.InsertmoveCallBackToNull();
						}
						else
						{
							SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].denyRotate = false;
							SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].InsertmoveCallBackToNull();
						}
					};
				}
				AdditionalRunEventNode();
			}
			// Modes 2 and 3 lock rotation during the move, and the completion callbacks release
			// it. If the id is neither 1000 nor in objDic, no move is issued, so in modes 0 and 2
			// nothing advances the chain from this node.
			if (int.Parse(valBox[0]) == 1000)
			{
				SingletonMonoBehaviour<Player>.Instance.mapObject.moveSpeed = float.Parse(valBox[3], CultureInfo.InvariantCulture);
				SingletonMonoBehaviour<Player>.Instance.mapObject.canMove = MapObject.eMove.allowMove;
				if (SPmode == 2 || SPmode == 3)
				{
					SingletonMonoBehaviour<Player>.Instance.mapObject.denyRotate = true;
				}
				SingletonMonoBehaviour<Player>.Instance.mapObject.MoveOnEvent(coordinate, action, rivers);
			}
			else if (SingletonMonoBehaviour<MapManager>.Instance.objDic.ContainsKey(int.Parse(valBox[0])))
			{
				SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].moveSpeed = float.Parse(valBox[3], CultureInfo.InvariantCulture);
				SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].canMove = MapObject.eMove.allowMove;
				if (SPmode == 2 || SPmode == 3)
				{
					SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].denyRotate = true;
				}
				SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].MoveOnEvent(coordinate, action, rivers);
			}
		});
	}

	/// <summary>
	/// With one field, SceneEffectEvent runs with SPmode 0 and advances after the effect. A second
	/// field is passed as SPmode, where 1 advances before the effect starts.
	/// </summary>
	public void AddSceneEffectEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			if (valBox.Length == 1)
			{
				StartCoroutine(SceneEffectEvent(int.Parse(valBox[0])));
			}
			else
			{
				StartCoroutine(SceneEffectEvent(int.Parse(valBox[0]), int.Parse(valBox[1])));
			}
		});
	}

	/// <summary>
	/// Needs six fields: effect case, map id, x, y, rotation and section, all parsed when the node
	/// runs. The coroutine ends the current chain and starts the new map's chain, so no later slot
	/// of this tile runs.
	/// </summary>
	public void AddMapMoveAndSceneEffectEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			StartCoroutine(MapMoveAndSceneEffectEvent(tileId, int.Parse(valBox[0]), int.Parse(valBox[1]), int.Parse(valBox[2]), int.Parse(valBox[3]), int.Parse(valBox[4]), int.Parse(valBox[5])));
		});
	}

	/// <summary>
	/// mainText is the image number. The node advances immediately after the swap.
	/// </summary>
	public void AddChangePlayerImageEvent(int tileId, int eventOrder, string mainText)
	{
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			SingletonMonoBehaviour<Player>.Instance.ChangeImage(int.Parse(mainText));
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// Fields 0 and 1 are a grid x and y, and field 2 is the tween time in seconds; a fourth field
	/// of any value also snaps the sub camera to the target at once. The grid cell is converted to
	/// world units when the node is added, not when it runs.
	/// </summary>
	public void AddMoveCameraEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		float convX = SingletonMonoBehaviour<MapManager>.Instance.ClcCoordinateX(int.Parse(valBox[0]), int.Parse(valBox[1]));
		float convY = SingletonMonoBehaviour<MapManager>.Instance.ClcCoordinateY(int.Parse(valBox[0]), int.Parse(valBox[1]));
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			// When the tween completes, iTween calls AdditionalRunEventNode by name on this
			// GameObject, and that call advances the chain.
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", new Vector3(convX, convY, -50f), "time", float.Parse(valBox[2], CultureInfo.InvariantCulture), "easeType", "linear", "oncomplete", "AdditionalRunEventNode", "oncompletetarget", base.gameObject));
			if (valBox.Length >= 4)
			{
				subCamera.transform.position = new Vector3(convX, convY, -50f);
			}
		});
	}

	/// <summary>
	/// Parents the main camera to the player before the tween, because the target (0, -1.4, -50) is
	/// tweened in local space and so is measured from the player only once the parent is set. Field
	/// 0 is the tween time; a second field also snaps the sub camera's local position.
	/// </summary>
	public void AddReturnCameraEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			Camera.main.transform.parent = SingletonMonoBehaviour<Player>.Instance.transform;
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", new Vector3(0f, -1.4f, -50f), "time", float.Parse(valBox[0], CultureInfo.InvariantCulture), "easeType", "linear", "isLocal", true, "oncomplete", "AdditionalRunEventNode", "oncompletetarget", base.gameObject));
			if (valBox.Length >= 2)
			{
				subCamera.transform.localPosition = new Vector3(0f, -1.4f, -50f);
			}
		});
	}

	/// <summary>
	/// Detaches the main camera from the player so it stops following the player's movement.
	/// AddMoveCameraEvent and AddReturnCameraEvent place it again.
	/// </summary>
	public void AddLeaveCameraEvent(int tileId, int eventOrder)
	{
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			Camera.main.transform.parent = null;
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// Turns the player (id 1000) or a map object to field 1, absolutely through RotationObj2 or,
	/// with relative true, through RelatedRotationObj. A map object id missing from objDic returns
	/// before the advance, so the chain stops at this node.
	/// </summary>
	public void AddRotateEvent(int tileId, int eventOrder, string mainText, bool relative = false)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			if (int.Parse(valBox[0]) == 1000)
			{
				if (!relative)
				{
					SingletonMonoBehaviour<Player>.Instance.mapObject.RotationObj2(int.Parse(valBox[1]));
				}
				else
				{
					SingletonMonoBehaviour<Player>.Instance.mapObject.RelatedRotationObj(int.Parse(valBox[1]));
				}
			}
			else
			{
				if (!SingletonMonoBehaviour<MapManager>.Instance.objDic.ContainsKey(int.Parse(valBox[0])))
				{
					return;
				}
				if (!relative)
				{
					SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].RotationObj2(int.Parse(valBox[1]));
				}
				else
				{
					SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].RelatedRotationObj(int.Parse(valBox[1]));
				}
			}
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// Starts the balloon coroutine on this manager and advances immediately, so the balloon plays
	/// while the following nodes run. Fields 1 and 2 are passed to BalloonAnimation as an int and a
	/// float, and a missing map object returns before the advance.
	/// </summary>
	public void AddBalloonAnimEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			if (int.Parse(valBox[0]) == 1000)
			{
				StartCoroutine(SingletonMonoBehaviour<Player>.Instance.mapObject.BalloonAnimation(int.Parse(valBox[1]), float.Parse(valBox[2], CultureInfo.InvariantCulture)));
			}
			else
			{
				if (!SingletonMonoBehaviour<MapManager>.Instance.objDic.ContainsKey(int.Parse(valBox[0])))
				{
					return;
				}
				StartCoroutine(SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].BalloonAnimation(int.Parse(valBox[1]), float.Parse(valBox[2], CultureInfo.InvariantCulture)));
			}
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// mainText is the object id. The layer cell under the object is cleared to 0 first, while its
	/// currentGridPosition can still be read; then the GameObject is destroyed and its entry
	/// removed. An id missing from objDic throws KeyNotFoundException.
	/// </summary>
	public void AddDeleteChrEvent(int tileId, int eventOrder, string mainText)
	{
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			SingletonMonoBehaviour<MapManager>.Instance.LayerSetOnMapManager(SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(mainText)].currentGridPosition, 0);
			UnityEngine.Object.Destroy(SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(mainText)].gameObject);
			SingletonMonoBehaviour<MapManager>.Instance.objDic.Remove(int.Parse(mainText));
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// mainText is the delay in seconds, parsed with the invariant culture so "1.5" reads the same
	/// in every locale. During an interlude the wait is skipped and the chain advances at once.
	/// </summary>
	public void AddWaitTimeEvent(int tileId, int eventOrder, string mainText)
	{
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			if (DataManager.sv.readData.IsInterlude)
			{
				AdditionalRunEventNode();
			}
			else
			{
				Invoke("AdditionalRunEventNode", float.Parse(mainText, CultureInfo.InvariantCulture));
			}
		});
	}

	/// <summary>
	/// Spawns an Addressables prefab as a map object. Field 0 is the tile id used as the objDic key
	/// and layer value, 1 and 2 the grid x and y, and 3 the Addressables key; 4 to 9 are passed to
	/// InitializeObj. runEventCount rises only in the load callback, so the chain waits until the
	/// asset has loaded and the object is registered.
	/// </summary>
	public void AddCreateNewChrEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			int originTileId = int.Parse(valBox[0]);
			int posX = int.Parse(valBox[1]);
			int posY = int.Parse(valBox[2]);
			string fileName = valBox[3];
			int fileNameId = int.Parse(valBox[4]);
			string chrName = valBox[5];
			int rotate = int.Parse(valBox[6]);
			int aiType = int.Parse(valBox[7]);
			int moveX = int.Parse(valBox[8]);
			int moveY = int.Parse(valBox[9]);
			// The layer cell is marked with the tile id at once, before the asynchronous load has
			// finished.
			SingletonMonoBehaviour<MapManager>.Instance.layer.Set(posX, posY, originTileId);
			float x = SingletonMonoBehaviour<MapManager>.Instance.ClcCoordinateX(posX, posY);
			// The object sits 1.3 world units above the tile's computed position, the same lift
			// AddExtraMoveEvent adds; Point2.CalcZ supplies the depth.
			float y = SingletonMonoBehaviour<MapManager>.Instance.ClcCoordinateY(posX, posY) + 1.3f;
			Vector3 position = new Vector3(x, y, Point2.CalcZ(posX, posY));
			int objType = 1;
			Addressables.LoadAssetAsync<GameObject>(fileName).Completed += delegate (AsyncOperationHandle<GameObject> handle)
			{
				GameObject prefab = handle.Result;
				GameObject newObj;
				// An eleventh field switches to object type 3, spawns at the world origin instead
				// of on the tile, and initialises the object as a non-character, like the "nonChr"
				// key. Otherwise "nonChr" keeps type 1 and characters get type 0.
				if (valBox.Length >= 11)
				{
					objType = 3;
					newObj = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
				}
				else
				{
					newObj = UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
				}
				if (fileName == "nonChr" || valBox.Length >= 11)
				{
					newObj.GetComponent<MapObject>().InitializeObj(originTileId, new Point2(posX, posY), originIsCharacter: false, chrName, objType, fileNameId, 0, rotate, aiType, moveX, moveY);
				}
				else
				{
					newObj.GetComponent<MapObject>().InitializeObj(originTileId, new Point2(posX, posY), originIsCharacter: true, chrName, 0, fileNameId, 0, rotate, aiType, moveX, moveY);
				}
				// Any earlier entry under the same tile id is removed first, so Add does not throw
				// on a duplicate key.
				if (SingletonMonoBehaviour<MapManager>.Instance.objDic.ContainsKey(originTileId))
				{
					SingletonMonoBehaviour<MapManager>.Instance.objDic.Remove(originTileId);
				}
				SingletonMonoBehaviour<MapManager>.Instance.objDic.Add(originTileId, newObj.GetComponent<MapObject>());
				runEventCount++;
				AdditionalRunEventNode();
			};
		});
	}

	/// <summary>
	/// Field 0 picks the action. 0 starts BGM field 1, 1 stops BGM, and 2 stops it with field 2 as
	/// the float. 3 plays sound effect field 1, or with a third field runs SoundeffectCoroutine
	/// with that float. 4 starts BGM with a float. 5 sets the volume to field 1, or fades it with
	/// three or four fields, passing -1 when the last argument is absent. Other values play
	/// nothing. Every case advances at once, so fades overlap the following nodes.
	/// </summary>
	public void AddSoundClipEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		int cmd1 = int.Parse(valBox[0]);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			if (cmd1 == 0)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.StartBGM(int.Parse(valBox[1]));
			}
			else if (cmd1 == 1)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
			}
			else if (cmd1 == 2)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(float.Parse(valBox[2], CultureInfo.InvariantCulture));
			}
			else if (cmd1 == 3)
			{
				if (valBox.Length == 2)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.Soundeffect(int.Parse(valBox[1]));
				}
				else if (valBox.Length == 3)
				{
					StartCoroutine(SingletonMonoBehaviour<SoundManager>.Instance.SoundeffectCoroutine(int.Parse(valBox[1]), float.Parse(valBox[2], CultureInfo.InvariantCulture)));
				}
			}
			else if (cmd1 == 4)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.StartBGM(int.Parse(valBox[1]), float.Parse(valBox[2], CultureInfo.InvariantCulture));
			}
			else if (cmd1 == 5)
			{
				if (valBox.Length == 2)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.SetVolume(float.Parse(valBox[1], CultureInfo.InvariantCulture));
				}
				else if (valBox.Length == 3)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.FadeVolume(float.Parse(valBox[1], CultureInfo.InvariantCulture), float.Parse(valBox[2], CultureInfo.InvariantCulture), -1f);
				}
				else if (valBox.Length == 4)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.FadeVolume(float.Parse(valBox[1], CultureInfo.InvariantCulture), float.Parse(valBox[2], CultureInfo.InvariantCulture), float.Parse(valBox[3], CultureInfo.InvariantCulture));
				}
			}
			runEventCount++;
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// With one field, TitleCallEvent gets the text "0"; a second field becomes the text. Because
	/// the command was split on ":", anything after a further colon is dropped.
	/// </summary>
	public void AddTitleCallEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			if (valBox.Length == 1)
			{
				StartCoroutine(TitleCallEvent(int.Parse(valBox[0])));
			}
			else
			{
				StartCoroutine(TitleCallEvent(int.Parse(valBox[0]), valBox[1]));
			}
		});
	}

	/// <summary>
	/// Two fields place the player at x, y, and three fields place map object field 0. Any other
	/// count moves nothing but still advances.
	/// </summary>
	public void AddImmediatelyMove(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			if (valBox.Length == 2)
			{
				SingletonMonoBehaviour<Player>.Instance.mapObject.PositionReset(int.Parse(valBox[0]), int.Parse(valBox[1]));
			}
			else if (valBox.Length == 3)
			{
				SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].PositionReset(int.Parse(valBox[1]), int.Parse(valBox[2]));
			}
			runEventCount++;
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// mainText is the case number for SceneEffect2Event, which does its own advancing.
	/// </summary>
	public void AddSceneEffect2Event(int tileId, int eventOrder, int mainText)
	{
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			StartCoroutine(SceneEffect2Event(mainText));
		});
	}

	/// <summary>
	/// mainText is the delay in seconds before touchState turns Idle. Outside an interlude the node
	/// does not advance the chain; during an interlude it advances at once.
	/// </summary>
	public void AddIdleForNextTouchEvent(int tileId, int eventOrder, string mainText)
	{
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			if (DataManager.sv.readData.IsInterlude)
			{
				AdditionalRunEventNode();
			}
			else
			{
				StartCoroutine(IdleForNextTouchEvent(float.Parse(mainText, CultureInfo.InvariantCulture)));
			}
		});
	}

	/// <summary>
	/// mainText is split on "/": the first segment is the object id and each later segment is one
	/// step for MoveOnEvent2, so "1000/a/b" gives the player the steps a and b. The chain advances
	/// before the walk starts, so the steps run alongside the following nodes. A map object missing
	/// from objDic is skipped after that advance.
	/// </summary>
	public void AddSeriesMoveEvent(int tileId, int eventOrder, string mainText)
	{
		List<string> listCommand = new List<string>();
		string[] valBox = mainText.Trim().Split(new string[] { "/" }, StringSplitOptions.None);
		bool isFirst = true;
		foreach (string command in valBox)
		{
			if (isFirst)
			{
				isFirst = false;
			}
			else
			{
				listCommand.Add(command);
			}
		}
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			AdditionalRunEventNode();
			if (int.Parse(valBox[0]) == 1000)
			{
				StartCoroutine(SingletonMonoBehaviour<Player>.Instance.mapObject.MoveOnEvent2(listCommand));
			}
			else
			{
				if (!SingletonMonoBehaviour<MapManager>.Instance.objDic.ContainsKey(int.Parse(valBox[0])))
				{
					return;
				}
				StartCoroutine(SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].MoveOnEvent2(listCommand));
			}
		});
	}

	/// <summary>
	/// Plays motion field 1 on the player (id 1000) or a map object. As in AddRotateEvent, a
	/// missing map object returns before the advance.
	/// </summary>
	public void AddMotionAnimEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			if (int.Parse(valBox[0]) == 1000)
			{
				SingletonMonoBehaviour<Player>.Instance.mapObject.motionAnimation(int.Parse(valBox[1]));
			}
			else
			{
				if (!SingletonMonoBehaviour<MapManager>.Instance.objDic.ContainsKey(int.Parse(valBox[0])))
				{
					return;
				}
				SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].motionAnimation(int.Parse(valBox[1]));
			}
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// Tweens an object to an offset from its own tile in world units. Field 0 is the object id, 1
	/// and 2 the x and y offsets, and 3 the seconds. The y target includes the same 1.3 lift used
	/// at spawn, so offsets 0 and 0 give the x and y AddCreateNewChrEvent spawns at. A missing map
	/// object returns before the advance.
	/// </summary>
	public void AddExtraMoveEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			float x;
			float y;
			float z;
			float moveTime = float.Parse(valBox[3], CultureInfo.InvariantCulture);
			GameObject objm;
			if (int.Parse(valBox[0]) == 1000)
			{
				objm = SingletonMonoBehaviour<Player>.Instance.gameObject;
				x = SingletonMonoBehaviour<MapManager>.Instance.ClcCoordinateX(SingletonMonoBehaviour<Player>.Instance.mapObject.currentGridPosition.x, SingletonMonoBehaviour<Player>.Instance.mapObject.currentGridPosition.y) + float.Parse(valBox[1], CultureInfo.InvariantCulture);
				y = SingletonMonoBehaviour<MapManager>.Instance.ClcCoordinateY(SingletonMonoBehaviour<Player>.Instance.mapObject.currentGridPosition.x, SingletonMonoBehaviour<Player>.Instance.mapObject.currentGridPosition.y) + 1.3f + float.Parse(valBox[2], CultureInfo.InvariantCulture);
				z = SingletonMonoBehaviour<Player>.Instance.mapObject.currentGridPosition.GetZ();
			}
			else
			{
				if (!SingletonMonoBehaviour<MapManager>.Instance.objDic.ContainsKey(int.Parse(valBox[0])))
				{
					return;
				}
				objm = SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].gameObject;
				x = SingletonMonoBehaviour<MapManager>.Instance.ClcCoordinateX(SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].currentGridPosition.x, SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].currentGridPosition.y) + float.Parse(valBox[1], CultureInfo.InvariantCulture);
				y = SingletonMonoBehaviour<MapManager>.Instance.ClcCoordinateY(SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].currentGridPosition.x, SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].currentGridPosition.y) + 1.3f + float.Parse(valBox[2], CultureInfo.InvariantCulture);
				z = SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].currentGridPosition.GetZ();
			}
			// Advances first. The tween and the walk animation then run in parallel with the
			// following nodes for moveTime seconds.
			AdditionalRunEventNode();
			if (int.Parse(valBox[0]) == 1000)
			{
				StartCoroutine(MoveMotionForExMoveEvent(SingletonMonoBehaviour<Player>.Instance.mapObject.PlayerAnim, moveTime));
			}
			else
			{
				StartCoroutine(MoveMotionForExMoveEvent(SingletonMonoBehaviour<MapManager>.Instance.objDic[int.Parse(valBox[0])].PlayerAnim, moveTime));
			}
			iTween.MoveTo(objm, iTween.Hash("position", new Vector3(x, y, z), "time", moveTime, "easeType", "linear"));
		});
	}

	/// <summary>
	/// Fields 0 and 1 are the grid x and y, and field 2 is the value written into the layer; a
	/// fourth field of any value also creates an entrance tile there. That tile is tagged
	/// "destroy", so DestroyMapObj removes it at the next map change.
	/// </summary>
	public void AddLayerSetEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		int posX = int.Parse(valBox[0]);
		int posY = int.Parse(valBox[1]);
		int setId = int.Parse(valBox[2]);
		bool createEntranceTile = valBox.Length >= 4;
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			SingletonMonoBehaviour<MapManager>.Instance.layer.Set(posX, posY, setId);
			if (createEntranceTile)
			{
				SingletonMonoBehaviour<MapManager>.Instance.CreateEntranceTile(posX, posY).tag = "destroy";
			}
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// 0 spawns mapImagePrefab[36]. 1 to 9 spawn mapPartsImagePrefab[mainText - 1], so 1 maps to
	/// index 0 and 9 to index 8. 10 destroys every object tagged "mapParts", and other values only
	/// advance. Spawned images are tagged "destroy" and go at the next map change.
	/// </summary>
	public void AddChangeMapImageSetEvent(int tileId, int eventOrder, int mainText)
	{
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			if (mainText == 0)
			{
				UnityEngine.Object.Instantiate(SingletonMonoBehaviour<MapBox>.Instance.mapImagePrefab[36], Vector3.zero, Quaternion.identity).tag = "destroy";
			}
			else if (mainText >= 1 && mainText <= 9)
			{
				UnityEngine.Object.Instantiate(SingletonMonoBehaviour<MapBox>.Instance.mapPartsImagePrefab[mainText - 1], Vector3.zero, Quaternion.identity).tag = "destroy";
			}
			else if (mainText == 10)
			{
				foreach (GameObject obj in GameObject.FindGameObjectsWithTag("mapParts"))
				{
					UnityEngine.Object.Destroy(obj);
				}
			}
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// Stores the elevator state and advances at once.
	/// </summary>
	public void AddControlElevatorEvent(int tileId, int eventOrder, int mainText)
	{
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			SetElevatorState(mainText);
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// Field 0 is 0 to show the date text with field 1 as its content, or 1 to hide it; other
	/// values only advance.
	/// </summary>
	public void AddViewDateTextEvent(int tileId, int eventOrder, string mainText)
	{
		string[] valBox = mainText.Trim().Split(new string[] { ":" }, StringSplitOptions.None);
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			if (int.Parse(valBox[0]) == 0)
			{
				dateText.SetBool("DateText", true);
				dateText.GetComponent<Text>().text = valBox[1];
			}
			else if (int.Parse(valBox[0]) == 1)
			{
				dateText.SetBool("DateText", false);
			}
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// mainText becomes the map title exactly as given; unlike in most Add methods it is not
	/// trimmed.
	/// </summary>
	public void AddChangeMapTitleTextEvent(int tileId, int eventOrder, string mainText)
	{
		eventDic[tileId][eventOrder] = new EventNode(delegate
		{
			runEventCount++;
			SingletonMonoBehaviour<MapManager>.Instance.CurrentMapText.text = mainText;
			AdditionalRunEventNode();
		});
	}

	/// <summary>
	/// Records the section in the save data and mirrors it into the debug field in debug mode. It
	/// then switches DBManager's current event table for tileId and its map object table.
	/// </summary>
	private void ProceedSection(int section, int tileId)
	{
		DataManager.sv.readData.LastGameSection = section;
		if (SingletonMonoBehaviour<UtilManager>.Instance.debug_mode)
		{
			SingletonMonoBehaviour<UtilManager>.Instance.debug_game_section = section;
		}
		SingletonMonoBehaviour<DBManager>.Instance.ChangeCurrentEventTable(tileId);
		SingletonMonoBehaviour<DBManager>.Instance.ChangeCurrentMapObjTable();
	}

	/// <summary>
	/// i picks an Animator trigger on stagingObj and waits for it. SPmode 1 advances before the
	/// effect so it overlaps the following nodes, SPmode 0 advances after the wait, and any other
	/// SPmode never advances. An unknown i goes straight to the advance check.
	/// </summary>
	private IEnumerator SceneEffectEvent(int i, int SPmode = 0)
	{
		animatePanelMoveTime = 1.5f;
		animatePanelWaitTime = 2.5f;
		if (SPmode == 1)
		{
			AdditionalRunEventNode();
		}
		switch (i)
		{
		case 0:
			stagingObj.SetTrigger("FadeOut_Black");
			yield return new WaitForSeconds(animatePanelWaitTime);
			break;
		case 1:
			stagingObj.SetTrigger("FadeOut_Black2");
			yield return new WaitForSeconds(animatePanelWaitTime);
			break;
		case 2:
			stagingObj.SetTrigger("SlideOut_Black");
			yield return new WaitForSeconds(animatePanelWaitTime);
			break;
		case 3:
			stagingObj.SetTrigger("SlideOut_Black2");
			yield return new WaitForSeconds(animatePanelWaitTime);
			break;
		case 4:
			stagingObj.SetTrigger("FadeOut_White");
			yield return new WaitForSeconds(animatePanelWaitTime);
			break;
		case 5:
			stagingObj.SetTrigger("FadeOut_White2");
			yield return new WaitForSeconds(animatePanelWaitTime);
			break;
		case 6:
			stagingObj.SetTrigger("SlideOut_White");
			yield return new WaitForSeconds(animatePanelWaitTime);
			break;
		case 7:
			stagingObj.SetTrigger("SlideOut_White2");
			yield return new WaitForSeconds(animatePanelWaitTime);
			break;
		// Cases 8 to 10 step the FadeOut_Black_Tick integer through 1, 2 and 3 with short waits;
		// case 12 sets it back to 0.
		case 8:
			stagingObj.SetInteger("FadeOut_Black_Tick", 1);
			yield return new WaitForSeconds(0.5f);
			break;
		case 9:
			stagingObj.SetInteger("FadeOut_Black_Tick", 2);
			yield return new WaitForSeconds(0.5f);
			break;
		case 10:
			stagingObj.SetInteger("FadeOut_Black_Tick", 3);
			yield return new WaitForSeconds(1f);
			break;
		// Fades out and back in within one node, 2.5 s plus 1.5 s, for 4 s in total.
		case 11:
			stagingObj.SetTrigger("FadeOut_Black");
			yield return new WaitForSeconds(animatePanelWaitTime);
			stagingObj.SetTrigger("FadeOut_Black2");
			yield return new WaitForSeconds(animatePanelMoveTime);
			break;
		// There is no wait, so the black screen appears at once, and with SPmode 0 the advance
		// follows in the same frame. Case 20 behaves the same way.
		case 12:
			stagingObj.SetTrigger("Moment_Black");
			stagingObj.SetInteger("FadeOut_Black_Tick", 0);
			break;
		case 13:
			stagingObj.SetTrigger("SlideOut_Black");
			yield return new WaitForSeconds(animatePanelWaitTime);
			stagingObj.SetTrigger("SlideOut_Black2");
			yield return new WaitForSeconds(animatePanelMoveTime);
			break;
		case 14:
			stagingObj.SetTrigger("FadeOut_Half");
			yield return new WaitForSeconds(1f);
			break;
		case 15:
			stagingObj.SetTrigger("FadeOut_Half2");
			yield return new WaitForSeconds(1f);
			break;
		case 16:
			stagingObj.SetTrigger("MapMove");
			yield return new WaitForSeconds(1f);
			break;
		case 17:
			stagingObj.SetTrigger("MapMove2");
			yield return new WaitForSeconds(1f);
			break;
		case 18:
			stagingObj.SetTrigger("FadeOut_Black2_Tick1");
			yield return new WaitForSeconds(1.5f);
			break;
		case 19:
			stagingObj.SetTrigger("FadeOut_Black2_Tick2");
			yield return new WaitForSeconds(1.5f);
			break;
		case 20:
			stagingObj.SetTrigger("FadeOut_Black_mHalf");
			break;
		case 21:
			stagingObj.SetTrigger("FadeOut_Black_mHalf2");
			yield return new WaitForSeconds(animatePanelWaitTime);
			break;
		}
		if (SPmode == 0)
		{
			AdditionalRunEventNode();
		}
	}

	/// <summary>
	/// Each case sets up a screen effect and then advances, except case 20, which advances before
	/// its fade. An i outside 0 to 35 matches no case, so the chain is not advanced. Cases come in
	/// pairs that switch the same objects on and back off: 0 and 1, 3 and 4, 5 and 6, 11 and 12, 13
	/// and 14, 15 and 16, 17 and 18, 32 and 33, 34 and 35.
	/// </summary>
	private IEnumerator SceneEffect2Event(int i)
	{
		float waitTime = 1f;
		switch (i)
		{
		case 0:
			effectObj.transform.Find("fragranceImage").gameObject.SetActive(true);
			effectObj.SetBool("fragrance", true);
			yield return new WaitForSeconds(waitTime);
			AdditionalRunEventNode();
			break;
		case 1:
			effectObj.SetBool("fragrance", false);
			effectObj.transform.Find("fragranceImage").gameObject.SetActive(false);
			AdditionalRunEventNode();
			break;
		// Sets the trigger again one frame later, and both calls happen before the advance.
		case 2:
			stagingObj.SetTrigger("Moment_White");
			yield return null;
			stagingObj.SetTrigger("Moment_White");
			AdditionalRunEventNode();
			break;
		case 3:
			subCamera.gameObject.SetActive(true);
			SolidPlayerScreen.gameObject.SetActive(true);
			SolidPlayerScreen.SetBool("Black", true);
			yield return new WaitForSeconds(1.5f);
			AdditionalRunEventNode();
			break;
		case 4:
			SolidPlayerScreen.SetBool("Black", false);
			yield return new WaitForSeconds(1.5f);
			subCamera.gameObject.SetActive(false);
			SolidPlayerScreen.gameObject.SetActive(false);
			AdditionalRunEventNode();
			break;
		case 5:
			subCamera.gameObject.SetActive(true);
			SolidPlayerScreen.gameObject.SetActive(true);
			SolidPlayerScreen.SetBool("White", true);
			yield return new WaitForSeconds(1.5f);
			AdditionalRunEventNode();
			break;
		case 6:
			SolidPlayerScreen.SetBool("White", false);
			yield return new WaitForSeconds(1.5f);
			subCamera.gameObject.SetActive(false);
			SolidPlayerScreen.gameObject.SetActive(false);
			AdditionalRunEventNode();
			break;
		case 7:
			effectObj.transform.Find("fragranceImage").gameObject.SetActive(true);
			effectObj.SetTrigger("half_black_and_return");
			yield return new WaitForSeconds(4f);
			effectObj.transform.Find("fragranceImage").gameObject.SetActive(false);
			AdditionalRunEventNode();
			break;
		case 8:
			effectObj.transform.Find("fragranceImage").gameObject.SetActive(true);
			effectObj.SetBool("half_black", true);
			AdditionalRunEventNode();
			break;
		// Waits 0.5 s plus 15 s before advancing, so the flash text stays up for the whole node.
		case 9:
			effectObj.SetTrigger("half_black_add");
			yield return new WaitForSeconds(0.5f);
			flashTextObj.SetTrigger("FlashText");
			yield return new WaitForSeconds(15f);
			AdditionalRunEventNode();
			break;
		case 10:
			flashTextObj.SetTrigger("Return");
			effectObj.SetBool("half_black", false);
			yield return new WaitForSeconds(4f);
			effectObj.transform.Find("fragranceImage").gameObject.SetActive(false);
			AdditionalRunEventNode();
			break;
		case 11:
			Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled = true;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = 0.7f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blur = 0.8f;
			effectObjImage.gameObject.SetActive(true);
			effectObjImage.color = new Color(0f, 0f, 0f, 100f / 255f);
			AdditionalRunEventNode();
			break;
		case 12:
			Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled = false;
			effectObjImage.gameObject.SetActive(false);
			AdditionalRunEventNode();
			break;
		case 13:
			effectObj.transform.Find("fragranceImage").gameObject.SetActive(true);
			effectObj.SetBool("burning", true);
			AdditionalRunEventNode();
			break;
		case 14:
			effectObj.SetBool("burning", false);
			effectObj.transform.Find("fragranceImage").gameObject.SetActive(false);
			AdditionalRunEventNode();
			break;
		// Cases 15 and 17 disable the Animator and then write an opaque black or white colour
		// straight to the SpriteRenderer. Cases 16 and 18 set the alpha to 0, re-enable the
		// Animator and hide both objects.
		case 15:
			subCamera.gameObject.SetActive(true);
			SolidPlayerScreen.gameObject.SetActive(true);
			SolidPlayerScreen.enabled = false;
			SolidPlayerScreen.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 1f);
			AdditionalRunEventNode();
			break;
		case 16:
			SolidPlayerScreen.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
			SolidPlayerScreen.enabled = true;
			subCamera.gameObject.SetActive(false);
			SolidPlayerScreen.gameObject.SetActive(false);
			AdditionalRunEventNode();
			break;
		case 17:
			subCamera.gameObject.SetActive(true);
			SolidPlayerScreen.gameObject.SetActive(true);
			SolidPlayerScreen.enabled = false;
			SolidPlayerScreen.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
			AdditionalRunEventNode();
			break;
		case 18:
			SolidPlayerScreen.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
			SolidPlayerScreen.enabled = true;
			subCamera.gameObject.SetActive(false);
			SolidPlayerScreen.gameObject.SetActive(false);
			AdditionalRunEventNode();
			break;
		case 19:
			stagingObj.SetTrigger("FadeOut_White");
			yield return new WaitForSeconds(1.5f);
			UnityEngine.Object.Instantiate(WallImage[0], Vector3.zero, Quaternion.identity).transform.SetParent(effectObj.transform, worldPositionStays: false);
			stagingObj.SetTrigger("FadeOut_White2");
			yield return new WaitForSeconds(1.5f);
			AdditionalRunEventNode();
			break;
		case 20:
			AdditionalRunEventNode();
			SolidPlayerScreen.SetBool("Black", false);
			yield return new WaitForSeconds(1.5f);
			subCamera.gameObject.SetActive(false);
			SolidPlayerScreen.gameObject.SetActive(false);
			break;
		case 21:
			// Moves the parent of objDic entry 1005 to the "Player" layer; an absent entry throws
			// KeyNotFoundException.
			SingletonMonoBehaviour<MapManager>.Instance.objDic[1005].transform.parent.gameObject.layer = LayerMask.NameToLayer("Player");
			AdditionalRunEventNode();
			break;
		case 22:
			effectObj.transform.Find("fragranceImage").gameObject.SetActive(true);
			effectObj.SetBool("fragrance", true);
			AdditionalRunEventNode();
			break;
		case 23:
			yield return new WaitForSeconds(1f);
			LogoImage.SetActive(true);
			yield return new WaitForSeconds(4f);
			AdditionalRunEventNode();
			break;
		case 24:
			LogoImage.GetComponent<Animator>().SetTrigger("rivers");
			yield return new WaitForSeconds(2f);
			LogoImage.SetActive(false);
			AdditionalRunEventNode();
			break;
		case 25:
			timeleapEffectObj.SetTrigger("time_leap");
			yield return new WaitForSeconds(7f);
			AdditionalRunEventNode();
			break;
		case 26:
			AdditionalRunEventNode();
			break;
		case 27:
			Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled = true;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = 0.42f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blur = 0.48f;
			effectObjImage.gameObject.SetActive(true);
			effectObjImage.color = new Color(0f, 0f, 0f, 100f / 255f);
			AdditionalRunEventNode();
			break;
		case 28:
			stagingObj.SetTrigger("FadeOut_White");
			yield return new WaitForSeconds(1.5f);
			SingletonMonoBehaviour<SoundManager>.Instance.Soundeffect(31);
			yield return new WaitForSeconds(1f);
			UnityEngine.Object.Instantiate(WallImage[1], Vector3.zero, Quaternion.identity).transform.SetParent(effectObj.transform, worldPositionStays: false);
			stagingObj.SetTrigger("FadeOut_White2");
			yield return new WaitForSeconds(1.5f);
			AdditionalRunEventNode();
			break;
		// The copy is tagged "WallImage" so cases 31 and 35 can find it. It is moved to the first
		// sibling under effectObj, so UI draws it behind effectObj's other children.
		case 29:
		{
			Image obj = UnityEngine.Object.Instantiate(WallImage[2], Vector3.zero, Quaternion.identity);
			obj.tag = "WallImage";
			obj.transform.SetParent(effectObj.transform, worldPositionStays: false);
			obj.transform.SetAsFirstSibling();
			AdditionalRunEventNode();
			break;
		}
		case 30:
			UnityEngine.Object.Instantiate(WallImage[3], Vector3.zero, Quaternion.identity).transform.SetParent(effectObj.transform, worldPositionStays: false);
			AdditionalRunEventNode();
			break;
		case 31:
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("WallImage"))
			{
				UnityEngine.Object.Destroy(obj);
			}
			AdditionalRunEventNode();
			break;
		case 32:
			effectObj.transform.Find("fragranceImage").gameObject.SetActive(true);
			effectObj.SetBool("flashing", true);
			AdditionalRunEventNode();
			break;
		case 33:
			effectObj.SetBool("flashing", false);
			effectObj.transform.Find("fragranceImage").gameObject.SetActive(false);
			AdditionalRunEventNode();
			break;
		// Takes 5.25 + 0.5 + 1 + 1.5 = 8.25 s before advancing. It disables the main camera after
		// instantiating kyomeiEffectObj, and only case 35 enables it again in this class.
		case 34:
			timeleapEffectObj.SetBool("time_leap2", true);
			yield return new WaitForSeconds(5.25f);
			stagingObj.SetTrigger("FadeOut_Black2");
			yield return new WaitForSeconds(0.5f);
			UnityEngine.Object.Instantiate(kyomeiEffectObj, Vector3.zero, Quaternion.identity);
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().enabled = false;
			yield return new WaitForSeconds(1f);
			timeleapEffectObj.SetBool("time_leap2", false);
			yield return new WaitForSeconds(1.5f);
			AdditionalRunEventNode();
			break;
		// Waits 5.5 s, removes the wall images, re-enables the main camera turned off by case 34,
		// cuts to black, and advances 1.5 s later.
		case 35:
			timeleapEffectObj.SetBool("time_leap2", true);
			yield return new WaitForSeconds(5.5f);
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("WallImage"))
			{
				UnityEngine.Object.Destroy(obj);
			}
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().enabled = true;
			stagingObj.SetTrigger("Moment_Black");
			timeleapEffectObj.SetBool("time_leap2", false);
			yield return new WaitForSeconds(1.5f);
			AdditionalRunEventNode();
			break;
		}
	}

	/// <summary>
	/// Cases 0 to 3 play an out-transition and wait 2.5 s while the screen is covered. They then
	/// advance the section unless section is -1, destroy objects tagged "destroy", rebuild through
	/// ResetMap, and play the matching in-transition for 1.5 s. Case 4 does the same without a
	/// transition. Every i, even an unknown one, ends with the exit callback and the chain for the
	/// negated LastMapId.
	/// </summary>
	private IEnumerator MapMoveAndSceneEffectEvent(int tileId, int i, int mapId, int x, int y, int r = -1, int section = -1)
	{
		animatePanelMoveTime = 1.5f;
		animatePanelWaitTime = 2.5f;
		switch (i)
		{
		case 0:
			stagingObj.SetTrigger("FadeOut_Black");
			yield return new WaitForSeconds(animatePanelWaitTime);
			if (section != -1)
			{
				ProceedSection(section, tileId);
			}
			DestroyMapObj();
			yield return ResetMap(mapId, x, y, r);
			stagingObj.SetTrigger("FadeOut_Black2");
			yield return new WaitForSeconds(animatePanelMoveTime);
			break;
		case 1:
			stagingObj.SetTrigger("SlideOut_Black");
			yield return new WaitForSeconds(animatePanelWaitTime);
			if (section != -1)
			{
				ProceedSection(section, tileId);
			}
			DestroyMapObj();
			yield return ResetMap(mapId, x, y, r);
			stagingObj.SetTrigger("SlideOut_Black2");
			yield return new WaitForSeconds(animatePanelMoveTime);
			break;
		case 2:
			stagingObj.SetTrigger("FadeOut_White");
			yield return new WaitForSeconds(animatePanelWaitTime);
			if (section != -1)
			{
				ProceedSection(section, tileId);
			}
			DestroyMapObj();
			yield return ResetMap(mapId, x, y, r);
			stagingObj.SetTrigger("FadeOut_White2");
			yield return new WaitForSeconds(animatePanelMoveTime);
			break;
		case 3:
			stagingObj.SetTrigger("SlideOut_White");
			yield return new WaitForSeconds(animatePanelWaitTime);
			if (section != -1)
			{
				ProceedSection(section, tileId);
			}
			DestroyMapObj();
			yield return ResetMap(mapId, x, y, r);
			stagingObj.SetTrigger("SlideOut_White2");
			yield return new WaitForSeconds(animatePanelMoveTime);
			break;
		case 4:
			if (section != -1)
			{
				ProceedSection(section, tileId);
			}
			DestroyMapObj();
			yield return ResetMap(mapId, x, y, r);
			break;
		}
		DoExitEventCallback();
		ExecuteNewEventNode(-DataManager.sv.readData.LastMapId);
	}

	/// <summary>
	/// i selects a title or chapter action, and text is the second command field ("0" when absent).
	/// Most branches fall through to the advance at the end. 0 outside an interlude, 6, 7 and 11
	/// return without advancing, and 4 and 5 outside an interlude advance early and return.
	/// </summary>
	private IEnumerator TitleCallEvent(int i, string text = "0")
	{
		if (i == 0 && !DataManager.sv.readData.IsInterlude)
		{
			// Lowers the mini logo's top anchor to 0.2 of its parent before showing it, then
			// starts the title-call save; the chain is not advanced here.
			RectTransform logoRect = LogoImage_mini.GetComponent<RectTransform>();
			logoRect.anchorMax = new Vector2(logoRect.anchorMax.x, 0.2f);
			LogoImage_mini.SetBool("view", true);
			SingletonMonoBehaviour<UtilManager>.Instance.StartTitleCallSaveMethod();
			yield break;
		}
		// Shows the three texts without any animation, and the chain advances right after.
		if (i == 1)
		{
			titlecallChapter.gameObject.SetActive(true);
			titlecallSubTitle.gameObject.SetActive(true);
			titlecallEnd.gameObject.SetActive(true);
			if (DataManager.sv.readDataOnDLC.language == Language.CH)
			{
				titlecallChapter.text = "第" + DataManager.sv.readData.LastGameChapter + "章";
			}
			else
			{
				titlecallChapter.text = "Chapter " + DataManager.sv.readData.LastGameChapter;
			}
			// Rewrites only the first run of digits with its integer value, e.g. "Part 007"
			// becomes "Part 7".
			Match match = new Regex("[0-9]+").Match(text);
			if (match.Success)
			{
				int number = int.Parse(match.Value);
				text = new Regex("[0-9]+").Replace(text, number.ToString(), 1);
			}
			titlecallSubTitle.text = text;
		}
		else if (i == 2)
		{
			// Logs the chapter to Unity Analytics, shows the heading and subtitle, fades the
			// letter in, and reveals the end text after 3 s before advancing.
			Analytics.CustomEvent("TitleCall", new Dictionary<string, object> { { "Chapter", DataManager.sv.readData.LastGameChapter } });
			titlecallChapter.gameObject.SetActive(true);
			titlecallSubTitle.gameObject.SetActive(true);
			if (DataManager.sv.readDataOnDLC.language == Language.CH)
			{
				titlecallChapter.text = "第" + DataManager.sv.readData.LastGameChapter + "章";
			}
			else
			{
				titlecallChapter.text = "Chapter " + DataManager.sv.readData.LastGameChapter;
			}
			Match match = new Regex("size=[0-9]+").Match(text);
			if (match.Success)
			{
				// Substring(5) skips "size=". For example, "size=060" is normalised to "size=60";
				// only the first tag is rewritten.
				int size = int.Parse(match.Value.Substring(5));
				text = new Regex("size=[0-9]+").Replace(text, "size=" + size, 1);
			}
			titlecallSubTitle.text = text;
			titleCallOverlay.gameObject.SetActive(true);
			titleCallAnim.SetTrigger("FadeinLetter");
			yield return new WaitForSeconds(3f);
			titlecallEnd.gameObject.SetActive(true);
		}
		else if (i == 3 && !DataManager.sv.readData.IsInterlude)
		{
			// Outside an interlude, fades the letter back out and hides every title-call element 2
			// s later, then advances.
			yield return new WaitForSeconds(1f);
			titleCallAnim.SetTrigger("FadeinLetter2");
			yield return new WaitForSeconds(1f);
			titlecallChapter.gameObject.SetActive(false);
			titlecallSubTitle.gameObject.SetActive(false);
			titlecallEnd.gameObject.SetActive(false);
			titleCallOverlay.gameObject.SetActive(false);
		}
		else if (i == 3 && DataManager.sv.readData.IsInterlude)
		{
			// During an interlude, case 3 only clears the interlude flag before the advance.
			DataManager.sv.readData.IsInterlude = false;
		}
		else
		{
			// Shows the chapter banner, advances, and hides the banner 6 s later, so the following
			// nodes run while it is visible.
			if (i == 4)
			{
				Text chapterText = startChapter.GetComponentInChildren<Text>();
				startChapter.gameObject.SetActive(true);
				if (DataManager.sv.readDataOnDLC.language == Language.CH)
				{
					chapterText.text = "第" + DataManager.sv.readData.LastGameChapter + "章";
				}
				else
				{
					chapterText.text = "Chapter " + DataManager.sv.readData.LastGameChapter;
				}
				// Sizes the underline to the chapter text: the preferred width in pixels divided
				// by the screen width gives an anchor fraction, plus 0.07. A 540-pixel title on a
				// 1920-pixel screen gives 0.28125 + 0.07 = 0.35125 for anchorMax.x.
				TextGenerationSettings generationSettings = chapterText.GetGenerationSettings(chapterText.rectTransform.rect.size);
				TextGenerator textGenerator = new TextGenerator();
				if (chapterText.fontSize == 80)
				{
					generationSettings.fontSize = chapterText.fontSize;
				}
				float x = textGenerator.GetPreferredWidth(chapterText.text, generationSettings) / Screen.width + 0.07f;
				RectTransform lineRect = startChapter.transform.Find("LineImage").GetComponent<RectTransform>();
				lineRect.anchorMax = new Vector2(x, lineRect.anchorMax.y);
				titleCallAnim.SetTrigger("ViewChapter");
				AdditionalRunEventNode();
				yield return new WaitForSeconds(6f);
				startChapter.gameObject.SetActive(false);
				yield break;
			}
			if (i == 5 && !DataManager.sv.readData.IsInterlude)
			{
				// Any exception from the nodes started by this advance is caught and logged as a
				// warning, and the advance is called once more.
				try
				{
					AdditionalRunEventNode();
				}
				catch
				{
					Debug.LogWarning("catch NullReferenceException");
					AdditionalRunEventNode();
				}
				yield break;
			}
			if (i == 6)
			{
				// Writes the game state and reports the main-scenario achievement before creating
				// the credits. When the credit scroll finishes, touchState becomes Idle and the
				// panel stops blocking raycasts; the chain is not advanced here.
				SingletonMonoBehaviour<DBManager>.Instance.WriteGameState(0, 1);
				SteamAchieveUtils.OnCompleteMainScenario();
				yield return new WaitForSeconds(0.5f);
				GameObject CreditPanelIns = UnityEngine.Object.Instantiate(CreditPanelPref, stagingObj.transform.parent.transform, worldPositionStays: false);
				StartCoroutine(CreditPanelIns.GetComponent<CreditPanel>().FlowCreditPanelCroutine(delegate
				{
					StartCoroutine(IdleForNextTouchEvent(0f));
					CreditPanelIns.GetComponent<Image>().raycastTarget = false;
				}));
				// After the fade, the panel takes stagingObj's sibling index, which moves
				// stagingObj one place later, so the staging overlay draws above the credits.
				stagingObj.SetTrigger("FadeOut_Black2");
				yield return new WaitForSeconds(3f);
				int siblingIndex = stagingObj.transform.GetSiblingIndex();
				CreditPanelIns.transform.SetSiblingIndex(siblingIndex);
				yield break;
			}
			if (i == 7)
			{
				// Returns to the "Start" scene with ContinueMusic false; case 11 does the same
				// with it true, and neither advances.
				Analytics.CustomEvent("ReturnTitle", new Dictionary<string, object> { { "EPNo", CurrentState.SSChapter } });
				CurrentState.ContinueMusic = false;
				StartCoroutine(SingletonMonoBehaviour<UtilManager>.Instance.MoveSceneCoroutine("Start"));
				yield break;
			}
			if (i == 8 && !DataManager.sv.readData.IsInterlude)
			{
				// Reports the current chapter as complete, stores text as the new chapter number
				// and calls SaveMethod with the interlude flag. A non-numeric text throws
				// FormatException here; during an interlude case 8 only advances.
				SteamAchieveUtils.OnCompleteChapter(DataManager.sv.readData.LastGameChapter);
				DataManager.sv.readData.LastGameChapter = int.Parse(text);
				SingletonMonoBehaviour<UtilManager>.Instance.SaveMethod(7, autoSaveIsInterlude: true);
			}
			else if (i == 9)
			{
				titlecallChapter.gameObject.SetActive(true);
				titlecallSubTitle.gameObject.SetActive(true);
				if (DataManager.sv.readDataOnDLC.language == Language.CH)
				{
					titlecallChapter.text = "结语";
				}
				else
				{
					titlecallChapter.text = "Epilogue";
				}
				// The static Regex.Replace rewrites every size tag using the value of the first
				// one, so "size=40 … size=60" becomes "size=40 … size=40". Cases 10, 12, 13 and 14
				// behave the same way.
				Match match = new Regex("size=[0-9]+").Match(text);
				if (match.Success)
				{
					int size = int.Parse(match.Value.Substring(5));
					text = Regex.Replace(text, "size=[0-9]+", "size=" + size);
				}
				titlecallSubTitle.fontSize = titlecallSubTitle.fontSize;
				titlecallSubTitle.text = text;
				titleCallOverlay.gameObject.SetActive(true);
				titleCallAnim.SetTrigger("FadeinLetter");
				yield return new WaitForSeconds(3f);
				titlecallEnd.gameObject.SetActive(true);
			}
			else if (i == 10)
			{
				titlecallChapter.gameObject.SetActive(false);
				titlecallSubTitle.gameObject.SetActive(true);
				Match match = new Regex("size=[0-9]+").Match(text);
				if (match.Success)
				{
					// Tags and the component font size shrink to 85 % and are truncated: size=60
					// becomes size=51, and a font size of 40 becomes 34. The font size is read
					// back from the component, so running case 10 again shrinks it further.
					int size = (int)(int.Parse(match.Value.Substring(5)) * 0.85f);
					text = Regex.Replace(text, "size=[0-9]+", "size=" + size);
				}
				titlecallSubTitle.fontSize = (int)(titlecallSubTitle.fontSize * 0.85f);
				titlecallSubTitle.text = text;
				titleCallOverlay.gameObject.SetActive(true);
				titleCallAnim.SetTrigger("FadeinLetter");
				yield return new WaitForSeconds(3f);
			}
			else
			{
				if (i == 11)
				{
					CurrentState.ContinueMusic = true;
					StartCoroutine(SingletonMonoBehaviour<UtilManager>.Instance.MoveSceneCoroutine("Start"));
					yield break;
				}
				if (i == 12)
				{
					titlecallChapter.gameObject.SetActive(false);
					titlecallSubTitle.gameObject.SetActive(true);
					Match match = new Regex("size=[0-9]+").Match(text);
					if (match.Success)
					{
						// Scales by 1.1 with truncation, so size=50 becomes size=55, and centres
						// the subtitle.
						int size = (int)(int.Parse(match.Value.Substring(5)) * 1.1f);
						text = Regex.Replace(text, "size=[0-9]+", "size=" + size);
					}
					titlecallSubTitle.fontSize = (int)(titlecallSubTitle.fontSize * 1.1f);
					titlecallSubTitle.alignment = TextAnchor.MiddleCenter;
					titlecallSubTitle.text = text;
					titleCallOverlay.gameObject.SetActive(true);
					titleCallAnim.SetTrigger("FadeinLetter");
					yield return new WaitForSeconds(3f);
				}
				else if (i == 13)
				{
					Analytics.CustomEvent("TitleCall", new Dictionary<string, object> { { "Chapter ", DataManager.sv.readData.LastGameChapter } });
					titlecallChapter.gameObject.SetActive(true);
					titlecallSubTitle.gameObject.SetActive(true);
					if (DataManager.sv.readDataOnDLC.language == Language.CH)
					{
						titlecallChapter.text = "第" + DataManager.sv.readData.LastGameChapter + "章";
					}
					else
					{
						titlecallChapter.text = "Chapter " + DataManager.sv.readData.LastGameChapter;
					}
					// Moves the chapter text to the band from 0.67 to 0.89 of its parent's height,
					// and the subtitle to 0.3 to 0.7, both between 0.15 and 0.85 horizontally.
					// Nothing in this class restores these anchors for later title calls.
					titlecallChapter.GetComponent<RectTransform>().anchorMax = new Vector2(0.85f, 0.89f);
					titlecallChapter.GetComponent<RectTransform>().anchorMin = new Vector2(0.15f, 0.67f);
					Match match = new Regex("size=[0-9]+").Match(text);
					if (match.Success)
					{
						int size = (int)(int.Parse(match.Value.Substring(5)) * 1f);
						text = Regex.Replace(text, "size=[0-9]+", "size=" + size);
					}
					titlecallSubTitle.lineSpacing = 0.7f;
					titlecallSubTitle.GetComponent<RectTransform>().anchorMax = new Vector2(0.85f, 0.7f);
					titlecallSubTitle.GetComponent<RectTransform>().anchorMin = new Vector2(0.15f, 0.3f);
					titlecallSubTitle.fontSize = (int)(titlecallSubTitle.fontSize * 1f);
					titlecallSubTitle.text = text;
					titleCallOverlay.gameObject.SetActive(true);
					titleCallAnim.SetTrigger("FadeinLetter");
					yield return new WaitForSeconds(3f);
					titlecallEnd.gameObject.SetActive(true);
				}
				else if (i == 14)
				{
					titlecallChapter.gameObject.SetActive(true);
					titlecallSubTitle.gameObject.SetActive(true);
					if (DataManager.sv.readDataOnDLC.language == Language.CH)
					{
						titlecallChapter.text = "结语";
					}
					else
					{
						titlecallChapter.text = "Epilogue";
					}
					titlecallChapter.GetComponent<RectTransform>().anchorMax = new Vector2(0.85f, 0.89f);
					titlecallChapter.GetComponent<RectTransform>().anchorMin = new Vector2(0.15f, 0.67f);
					Match match = new Regex("size=[0-9]+").Match(text);
					if (match.Success)
					{
						int size = int.Parse(match.Value.Substring(5));
						text = Regex.Replace(text, "size=[0-9]+", "size=" + size);
					}
					titlecallSubTitle.lineSpacing = 0.7f;
					titlecallSubTitle.GetComponent<RectTransform>().anchorMax = new Vector2(0.85f, 0.7f);
					titlecallSubTitle.GetComponent<RectTransform>().anchorMin = new Vector2(0.15f, 0.3f);
					titlecallSubTitle.fontSize = titlecallSubTitle.fontSize;
					titlecallSubTitle.text = text;
					titleCallOverlay.gameObject.SetActive(true);
					titleCallAnim.SetTrigger("FadeinLetter");
					yield return new WaitForSeconds(3f);
					titlecallEnd.gameObject.SetActive(true);
				}
			}
		}
		// The shared advance for every branch that did not return early.
		AdditionalRunEventNode();
	}

	/// <summary>
	/// Does not advance the chain; it only sets touchState to Idle after the delay.
	/// </summary>
	private IEnumerator IdleForNextTouchEvent(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		touchState = eTouchStatus.Idle;
	}

	/// <summary>
	/// Keeps the walk animation on for the same time as the AddExtraMoveEvent tween.
	/// </summary>
	private IEnumerator MoveMotionForExMoveEvent(Animator animCom, float waitTime)
	{
		animCom.SetBool("beMove", true);
		yield return new WaitForSeconds(waitTime);
		animCom.SetBool("beMove", false);
	}

	/// <summary>
	/// The raw value is saved even when it is outside 0 to 4; such a value leaves elevatorState
	/// unchanged.
	/// </summary>
	public void SetElevatorState(int i)
	{
		DataManager.sv.readData.LastElevatorState = i;
		switch (i)
		{
		case 0:
			elevatorState = eElevatorStatus.FirstToFourth;
			break;
		case 1:
			elevatorState = eElevatorStatus._1_4_5;
			break;
		case 2:
			elevatorState = eElevatorStatus._1_4_B1;
			break;
		case 3:
			elevatorState = eElevatorStatus._1_4_6_BI;
			break;
		case 4:
			elevatorState = eElevatorStatus._1_4_5_6_BI;
			break;
		}
	}

	/// <summary>
	/// Updates the player position, calls SaveMethod without the interlude flag, and sets state to
	/// Event before the transition coroutine starts.
	/// </summary>
	public void MapMove(int tileId)
	{
		SingletonMonoBehaviour<Player>.Instance.UpdatePlayerPosition();
		SingletonMonoBehaviour<UtilManager>.Instance.SaveMethod(7, autoSaveIsInterlude: false);
		state = eStatus.Event;
		StartCoroutine(MapMoveCoroutine(tileId));
	}

	public IEnumerator MapMoveCoroutine(int tileId)
	{
		// Waits out OnGameStartFadein. While the screen is covered, the UI selection is cleared
		// and tagged objects are destroyed. SelectMapMoveEvent supplies the map id, x, y and
		// rotation in that order.
		while (LoadGameFadeTime)
		{
			yield return null;
		}
		stagingObj.SetTrigger("MapMove");
		yield return new WaitForSeconds(0.5f);
		EventSystem.current.SetSelectedGameObject(null);
		DestroyMapObj();
		int[] mapBox = SingletonMonoBehaviour<DBManager>.Instance.SelectMapMoveEvent(tileId);
		yield return ResetMap(mapBox[0], mapBox[1], mapBox[2], mapBox[3]);
		if (SingletonMonoBehaviour<UtilManager>.Instance.debug_mode)
		{
			SingletonMonoBehaviour<UtilManager>.Instance.debug_map_id = mapBox[0];
		}
		stagingObj.SetTrigger("MapMove2");
		yield return new WaitForSeconds(0.75f);
		// state becomes Idle before the entry chain is tried; ExecuteNewEventNode sets it back to
		// Event only if the new map has a chain.
		state = eStatus.Idle;
		ExecuteNewEventNode(-DataManager.sv.readData.LastMapId);
	}

	/// <summary>
	/// Removes every object tagged "destroy", including map images and entrance tiles created by
	/// events.
	/// </summary>
	private void DestroyMapObj()
	{
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("destroy"))
		{
			UnityEngine.Object.Destroy(obj);
		}
	}

	/// <summary>
	/// Stops the player's tweens, clears iTween's global tweens list and stops the walk animation,
	/// then places the player before the map restarts. A rotate of -1 keeps the current facing. The
	/// player's cell is written as 1000 in the layer only after RestartMap has finished.
	/// </summary>
	private IEnumerator ResetMap(int mapId, int x, int y, int rotate = -1)
	{
		iTween.Stop(SingletonMonoBehaviour<Player>.Instance.mapObject.gameObject);
		iTween.tweens.Clear();
		SingletonMonoBehaviour<Player>.Instance.mapObject.PlayerAnim.SetBool("beMove", false);
		SingletonMonoBehaviour<Player>.Instance.mapObject.PositionReset(x, y);
		if (rotate >= 0)
		{
			SingletonMonoBehaviour<Player>.Instance.mapObject.RotationObj2(rotate);
		}
		yield return SingletonMonoBehaviour<MapManager>.Instance.RestartMap(mapId);
		SingletonMonoBehaviour<MapManager>.Instance.LayerSetOnMapManager(new Point2(x, y), 1000);
	}

	/// <summary>
	/// Tile 900 opens the floor panel with 0; every other tile opens it with 1.
	/// </summary>
	public void MapMoveSpecial(int tileId)
	{
		if (tileId == 900)
		{
			SingletonMonoBehaviour<UtilManager>.Instance.OpenSelectFloorPanel(0);
		}
		else
		{
			SingletonMonoBehaviour<UtilManager>.Instance.OpenSelectFloorPanel(1);
		}
	}

	/// <summary>
	/// Plays the opening fade and holds LoadGameFadeTime for its 1.5 s.
	/// </summary>
	public IEnumerator OnGameStartFadein()
	{
		LoadGameFadeTime = true;
		SingletonMonoBehaviour<EventManager>.Instance.stagingObj.SetTrigger("FadeOut_Black2");
		yield return new WaitForSeconds(1.5f);
		LoadGameFadeTime = false;
	}

	/// <summary>
	/// Starts a chain from slot 0. An unknown tileId does nothing and leaves state and the cursor
	/// untouched. Entrance hex animators are set idle for the length of the chain, and
	/// DoExitEventCallback releases them.
	/// </summary>
	public void ExecuteNewEventNode(int tileId)
	{
		if (eventDic.ContainsKey(tileId))
		{
			state = eStatus.Event;
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("entrance_hex"))
			{
				obj.GetComponent<Animator>().SetBool("idle", true);
			}
			runEventCount = 0;
			runTileId = tileId;
			eventDic[tileId][0].ExecuteEvent();
		}
	}

	/// <summary>
	/// runEventCount already holds the next index, because each node raises it before advancing. In
	/// a three-slot chain, slot 2 raises it to 3, so the next call sees 3 &lt;= 3 and ends the
	/// chain instead of running a slot.
	/// </summary>
	public void AdditionalRunEventNode()
	{
		if (eventDic[runTileId].Length <= runEventCount)
		{
			DoExitEventCallback();
		}
		else
		{
			eventDic[runTileId][runEventCount].ExecuteEvent();
		}
	}

	/// <summary>
	/// The callback fires only once and is then cleared, while the other resets run on every call.
	/// Player speed returns to the saved walk speed, which undoes speeds set by move events.
	/// </summary>
	public void DoExitEventCallback()
	{
		if (exitEventCallback != null)
		{
			exitEventCallback();
			exitEventCallback = null;
		}
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("entrance_hex"))
		{
			obj.GetComponent<Animator>().SetBool("idle", false);
		}
		state = eStatus.Idle;
		SingletonMonoBehaviour<Player>.Instance.mapObject.moveSpeed = DataManager.sv.readData.PlayerWalkSpeed;
		SingletonMonoBehaviour<Player>.Instance.UpdatePlayerPosition();
	}

	/// <summary>
	/// Replaces any pending callback; the new one runs at the next DoExitEventCallback.
	/// </summary>
	public void SetExitEventCallback(Action callback)
	{
		exitEventCallback = callback;
	}

	/// <summary>
	/// Turns every map object in objDic to direction i; the player is not included.
	/// </summary>
	public void DebugRotateButton(int i)
	{
		foreach (KeyValuePair<int, MapObject> item in SingletonMonoBehaviour<MapManager>.Instance.objDic)
		{
			item.Value.RotationObj2(i);
		}
	}

	/// <summary>
	/// Runs action after waitTime seconds as a coroutine on this manager.
	/// </summary>
	private IEnumerator DelayMethod(float waitTime, Action action)
	{
		yield return new WaitForSeconds(waitTime);
		action();
	}
}
