/*
 * Builds the current map from the saved map id: loads its tile layer, spawns that map's saved
 * objects as Addressables whose ids go into layer cells and objDic, then overlays hex marker
 * tiles. RestartMap stores the id and runs InitializeMapManager, which releases the previous
 * handles before loading. ExecuteLayerEvent later turns an id into an object event or a map move,
 * ObjMove pathfinds over the same layer, and ClcCoordinateX/Y project each cell to a world
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;


public struct Point2
{
	public int x;
	public int y;

	public Point2(int x = 0, int y = 0)
	{
		this.x = x;
		this.y = y;
	}

	public void Set (int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// Depth grows more negative as x + y grows; cell (3, 4) gives -0.07.
	/// </summary>
	public float GetZ()
	{
		return -(x + y) / 100f;
	}

	public static float CalcZ(int originX, int originY)
	{
		return -(originX + originY) / 100f;
	}
}

public class MapManager : SingletonMonoBehaviour<MapManager>
{
	public Text CurrentMapText;
	public Canvas canvas;

	public GameObject blackHex;
	public GameObject whiteHex;
	public GameObject blueHex;
	public GameObject yellowHex;
	public GameObject entranceHex;
	public GameObject selectHex;
	public GameObject selectHex2;
	public GameObject selectHex3;

	public Layer2D layer;
	[SerializeField]
	private bool IsColorTile = true;

	[SerializeField]
	private int colorGameSectionFrom = 420;

	[SerializeField]
	private int colorGameSectionTo = 450;

	/// <summary>
	/// Holder for the SetColorTile hexes; once DestroyColorTiles has destroyed it, Unity's null
	/// comparison makes the next call create a new holder.
	/// </summary>
	private GameObject colorTiles;

	public Dictionary<int, MapObject> objDic = new Dictionary<int, MapObject>();
	/// <summary>
	/// One Addressables handle per object id, kept so each loaded asset can be released when the
	/// map is rebuilt or this manager is destroyed.
	/// </summary>
	private Dictionary<int, AsyncOperationHandle<GameObject>> handleDic = new Dictionary<int, AsyncOperationHandle<GameObject>>();

	void OnDestroy()
	{
		AddressablesRelease();
	}
	void AddressablesRelease()
	{
		if (handleDic == null) return;
		if (0 < handleDic.Count)
		{
			var keys = new List<int>(handleDic.Keys);
			foreach (var key in keys)
			{
				Addressables.Release(handleDic[key]);

			}
			handleDic = new Dictionary<int, AsyncOperationHandle<GameObject>>();
		}

	}

	
	public IEnumerator RestartMap(int mapId = 101)
	{
		// Set first because InitializeMapManager reads LastMapId to choose which map and which
		// saved objects to load.
		DataManager.sv.readData.LastMapId = mapId;
		SingletonMonoBehaviour<EventManager>.Instance.InitializeEventManager();
		yield return InitializeMapManager();
		SingletonMonoBehaviour<MapBox>.Instance.LoadMapImage(mapId);
	}
	
	public IEnumerator InitializeMapManager()
	{
		AddressablesRelease();
		objDic = new Dictionary<int, MapObject>();
		TMXLoader tmx = new TMXLoader();
		// The map id is passed both as text and as a number, e.g. "101" and 101.
		yield return tmx.Load(DataManager.sv.readData.LastMapId.ToString(), DataManager.sv.readData.LastMapId);
		layer = tmx.GetLayer(0);
		CurrentMapText.text = layer.MapTitle;
		DataManager.sv.readData.LastMapTitle = layer.MapTitle;
		// Runs after layer is assigned, since LoadMapData writes object ids into its cells.
		yield return LoadMapData();
		SingletonMonoBehaviour<DBManager>.Instance.UpdateDBEvent();
		if (SingletonMonoBehaviour<UtilManager>.Instance.show_grid)
		{
			SetDebugTile();
		}
		else
		{
			SetEntranceTile();
		}
	}

	public void SetColorTile(int ix, int iy)
	{
		// Tiles are drawn only while IsColorTile is set and the saved game section lies within the
		// inclusive range, 420 to 450 by default; otherwise nothing happens.
		if (IsColorTile && colorGameSectionFrom <= DataManager.sv.readData.LastGameSection && DataManager.sv.readData.LastGameSection <= colorGameSectionTo)
		{
			// Every call adds to one holder, so DestroyColorTiles removes all the color tiles.
			if (colorTiles == null) colorTiles = new GameObject();
			colorTiles.name = "ColorTiles";
			colorTiles.tag = "destroy";
			layer.Get(ix, iy);

			float x = ClcCoordinateX(ix, iy);
			float y = ClcCoordinateY(ix, iy);

			Vector3 position = new Vector3(x, y, 1f);
			GameObject tile = Object.Instantiate(blackHex, position, Quaternion.identity, colorTiles.transform);
		}


	}

	public void DestroyColorTiles()
	{
		if (colorTiles != null)
		{
			Destroy(colorTiles);
		}
	}



	private void SetDebugTile()
	{
		GameObject debugTilesObj = new GameObject();
		debugTilesObj.tag = "destroy";

		for (int y = 0; y < layer.Height; y++)
		{
			for (int x = 0; x < layer.Width; x++)
			{
				GameObject tile;
				int tileValue = layer.Get(x, y);


				float setX = ClcCoordinateX(x, y);
				float setY = ClcCoordinateY(x, y);

				float setZ = 1f;

				Vector3 position = new Vector3(setX, setY, setZ);

				// 1 is drawn black, 101 to 999 white, and 0 in a two-color checkerboard; any other
				// value gets an empty placeholder.
				if (tileValue == 1)
				{
					tile = Object.Instantiate(blackHex, position, Quaternion.identity);
				}

				else if (tileValue > 100 && tileValue <= 999)
				{
					tile = Object.Instantiate(whiteHex, position, Quaternion.identity);
				}

				else if (tileValue == 0)
				{

					// Cells where x + y is odd get blue and the rest yellow: (1, 0) is blue and
					// (1, 1) yellow.
					if (((x % 2 == 0) && y % 2 == 1) || ((x % 2 == 1) && y % 2 == 0))
					{
						tile = Object.Instantiate(blueHex, position, Quaternion.identity);
					}
					else
					{
						tile = Object.Instantiate(yellowHex, position, Quaternion.identity);
					}
				}
				else
				{
					tile = new GameObject();
				}

				tile.transform.SetParent(debugTilesObj.transform);


			}
		}
	}

	/// <summary>
	/// Marks only cells valued 101 to 999, the same range ExecuteLayerEvent sends to MapMove and
	/// MapMoveSpecial when no object owns the id.
	/// </summary>
	private void SetEntranceTile()
	{
		GameObject EntranceTilesObj = new GameObject();
		EntranceTilesObj.tag = "destroy";

		for (int y = 0; y < layer.Height; y++)
		{
			for (int x = 0; x < layer.Width; x++)
			{
				int tileValue = layer.Get(x, y);

				if (tileValue > 100 && tileValue <= 999)
				{
					GameObject tile = CreateEntranceTile(x, y);
					tile.transform.SetParent(EntranceTilesObj.transform);
				}
			}
		}
	}



	public GameObject CreateEntranceTile(int ix, int iy)
	{

		float x = ClcCoordinateX(ix, iy);
		float y = ClcCoordinateY(ix, iy);

		Vector3 position = new Vector3(x, y, 1f);
		GameObject tile = Object.Instantiate(entranceHex, position, Quaternion.identity);

		return tile;
	}

	public int LayerGetOnMapManager(Point2 kPoint)
	{
		return layer.Get(kPoint.x, kPoint.y);
	}

	//ポイント座標を指定してレイヤーの値を指定した値にセット
	public void LayerSetOnMapManager(Point2 kPoint, int tileId, float waitTime = 0)
	{
		if (waitTime == 0)
		{
			layer.Set(kPoint.x, kPoint.y, tileId);
		}
		else
		{
			StartCoroutine(LayerSetOnMapManagerCoroutine(kPoint, tileId, waitTime));
		}
	}
	private IEnumerator LayerSetOnMapManagerCoroutine(Point2 kPoint, int tileId, float waitTime = 0f)
	{
		// WaitForSeconds follows Time.timeScale, so the debug speed-up in GameSpeedManager also
		// shortens this delay.
		yield return new WaitForSeconds(waitTime);
		layer.Set(kPoint.x, kPoint.y, tileId);
	}

	//オブジェクトのディクショナリを参照し、なければmapMoveOrEventを起動してその時点でのvalueをtileIdとして実施する。
	public void ExecuteLayerEvent(int tileId)
	{
		// Registered objects take priority over map moves: an id found in objDic runs its object
		// event even if it lies in 101 to 999.
		if (objDic.ContainsKey(tileId))
		{
			// Values over 10000 are divided by ten before the lookup when that id is registered too,
			// so 12345 looks up 1234; otherwise the object's own id is used.
			if (tileId > 10000 && objDic.ContainsKey(tileId / 10))
			{
				tileId = tileId / 10;
			}
			objDic[tileId].PreEvent();
			SingletonMonoBehaviour<EventManager>.Instance.ExecuteNewEventNode(tileId);
			SingletonMonoBehaviour<EventManager>.Instance.SetExitEventCallback(() =>
			{
				// The callback reads objDic when the event exits, so it checks again in case the
				// dictionary was replaced or the entry removed meanwhile.
				if (objDic.ContainsKey(tileId))
				{
					objDic[tileId].CallbackEvent();
				}
			});
		}
		else if ((tileId > 100 && tileId < 900)) 
		{
			// Unregistered ids 101 to 899 move maps, 900 to 999 take the special move, and any
			// other unregistered id, such as 0 or 1, does nothing.
			SingletonMonoBehaviour<EventManager>.Instance.MapMove(tileId);
		}
		else if (tileId >= 900 && tileId < 1000)
		{
			SingletonMonoBehaviour<EventManager>.Instance.MapMoveSpecial(tileId);
		}
	}

	//指定IDのオブジェクトを指定地点まで動かす処理
	public List<Point2> ObjMove(Point2 sPoint,Point2 gPoint, int selfId, int goalObjId,bool rivers)
	{
		AStar aStar = new AStar();
		return aStar.StartAStar(layer, sPoint, gPoint, selfId, goalObjId,rivers);
	}


	//BDから取得した現在オブジェクトをcurrentに配置
	public IEnumerator LoadMapData()
	{
		List<CurrentMapObj> spawnObjList = new List<CurrentMapObj>();

		foreach (CurrentMapObj obj in DataManager.sv.currentMapObjs.ToArray())
		{
			if (obj.mapId == DataManager.sv.readData.LastMapId)
			{
				spawnObjList.Add(obj);
			}
		}
		
		foreach (CurrentMapObj mapObj in spawnObjList)
		{
			// The asset key is the file name from the name table; loads run one at a time because
			// each handle is awaited before the next object starts.
			string fileNm = Res.Master.objNameTable.Find(mapObj.objNameId).fileName;
			// The object id serves as both the layer cell value and the objDic key, so
			// LayerGetOnMapManager on that cell returns a key ExecuteLayerEvent can use.
			int tileId = mapObj.objId;
			int posX = mapObj.posX;
			int posY = mapObj.posY;
			//レイヤーをセットする
			if (mapObj.objType == 0)
			{
				//枠付き
				layer.Set(posX, posY, tileId);
				float cameraX = ClcCoordinateX(posX, posY);
				// Objects sit 1.3 units above the tile centre; cell (2, 1) gives x 1.72, y -3 +
				// 1.3 = -1.7 and z -0.03.
				float cameraY = ClcCoordinateY(posX, posY) + 1.3f;
				Vector3 position = new Vector3(cameraX, cameraY, Point2.CalcZ(posX, posY));

				AsyncOperationHandle<GameObject> handle = Addressables.LoadAssetAsync<GameObject>(fileNm);

				yield return handle;
				GameObject mapObject = Instantiate(handle.Result, position, Quaternion.identity);
				mapObject.GetComponent<MapObject>().InitializeObj(tileId, new Point2(posX, posY), true, fileNm, mapObj.objType, mapObj.objNameId, mapObj.delSection, mapObj.rotate, mapObj.aiType, mapObj.moveX, mapObj.moveY);
				// Dictionary.Add throws on a repeated key, so object ids on one map must be
				// unique.
				objDic.Add(tileId, mapObject.GetComponent<MapObject>());
				handleDic.Add(tileId, handle);
			}
			else if (mapObj.objType == 1)
			{
				//枠なし
				layer.Set(posX, posY, tileId);
				float cameraX = ClcCoordinateX(posX, posY);
				float cameraY = ClcCoordinateY(posX, posY) + 1.3f;
				Vector3 position = new Vector3(cameraX, cameraY, Point2.CalcZ(posX, posY));
				AsyncOperationHandle<GameObject> handle = Addressables.LoadAssetAsync<GameObject>(fileNm);
				yield return handle;
				GameObject mapObject = Instantiate(handle.Result, position, Quaternion.identity);
				mapObject.GetComponent<MapObject>().InitializeObj(tileId, new Point2(posX, posY), false, fileNm, mapObj.objType, mapObj.objNameId, mapObj.delSection, mapObj.rotate,-1,-1,-1);
				objDic.Add(tileId, mapObject.GetComponent<MapObject>());
				handleDic.Add(tileId, handle);
			}
			else if (mapObj.objType == 2)
			{
				//透明
				layer.Set(posX, posY, 1);
			}
			else if (mapObj.objType == 3)
			{
				//フラグ(マップに配置しない)
				AsyncOperationHandle<GameObject> handle = Addressables.LoadAssetAsync<GameObject>(fileNm);
				yield return handle;
				// Type 2 loads nothing and only writes 1 into its cell, the value SetDebugTile
				// draws black; type 3 spawns at the origin without touching the layer, so it is
				// reachable only through objDic, and any other type is skipped.
				GameObject mapObject = Instantiate(handle.Result, Vector3.zero, Quaternion.identity);
				mapObject.GetComponent<MapObject>().InitializeObj(tileId, new Point2(posX, posY), false, fileNm, mapObj.objType, mapObj.objNameId, mapObj.delSection, mapObj.rotate, -1, -1, -1);
				objDic.Add(tileId, mapObject.GetComponent<MapObject>());
				handleDic.Add(tileId, handle);
			}
		}
	}

	//cakeの中央に置くためのcakeコード
	
	public float ClcCoordinateX(int posX, int posY)
	{
		// Diamond projection: x is (posX - posY) * 1.72, so (2, 1) gives 1.72 and (1, 2) gives
		// -1.72.
		return (-posY * 1.72f + posX * 1.72f);
	}

  public float ClcCoordinateY(int posX, int posY)
	{
		// Rows run downward as posX + posY grows; (2, 1) and (1, 2) both give -3.
		return (-posY - posX);
	}






}
