/*
 * Wraps this GameObject's MapObject as the player. PlayerMove turns a one-tile input offset into a
 * pathing request whose goal id comes from MapManager's layer grid. ChangeImage swaps the four
 * facing sprites and their placement for a chosen shape, and UpdatePlayerPosition writes grid
 * position and facing into the save data. Other code reaches the player's MapObject through
 * Instance.mapObject, as MapObject.PreEvent does to find the player's tile.
 */
using UnityEngine;

public class Player : SingletonMonoBehaviour<Player>
{
    public enum eJoyStickMove
    {
        Idle,
        Down,
        Drag,
        UR,
        UL,
        BR,
        BL,
        Up
    };

    public eJoyStickMove eJoyStickMoveState = eJoyStickMove.Idle;

    /// <summary>
    /// Filled in Awake; it has to be set before anything reads the player's tile or sprites through
    /// it.
    /// </summary>
    public MapObject mapObject;

    public Sprite[] charaImages;

    void Awake()
    {
        // Caches the MapObject on this GameObject for PlayerMove, ChangeImage and other classes.
        mapObject = GetComponent<MapObject>();
    }

    /// <summary>
    /// Moves toward the tile at the current position plus originGPoint, with the goal id chosen
    /// from what the layer grid holds there.
    /// </summary>
    public void PlayerMove(Point2 originGPoint)
    {
        var currentPoint = mapObject.currentGridPosition;

        // Example: standing at (4,6) with offset (1,0) targets (5,6).
        var goalPoint = new Point2((currentPoint.x + originGPoint.x), (currentPoint.y + originGPoint.y));

        int tileValue = SingletonMonoBehaviour<MapManager>.Instance.LayerGetOnMapManager(goalPoint);
        
        //オブジェクト分岐
        if(tileValue > 1000)
        {
            if (SingletonMonoBehaviour<MapManager>.Instance.objDic.ContainsKey(tileValue * 10))
            {
                goalPoint = SingletonMonoBehaviour<MapManager>.Instance.objDic[tileValue * 10].currentGridPosition;
                tileValue *= 10;

            }
        }

        // 0 walks with no goal id; 2 and any value from 100 up walk with that value as goal id, so
        // stopping next to a tile holding it fires its layer event; 1 and 3 to 99 start no move.
        if (tileValue == 0)
        {
            mapObject.PreMoveUsingAStar(goalPoint);
        }
        else if(tileValue == 2)
        {
            mapObject.PreMoveUsingAStar(goalPoint, 2);
        }
        else if (tileValue >= 100)
        {
            mapObject.PreMoveUsingAStar(goalPoint, tileValue);
        }
    }

    /// <summary>
    /// Records the shape in save data, loads its four facing sprites and its placement, then
    /// reapplies the current facing.
    /// </summary>
    public void ChangeImage(int imageNo)
    {
        DataManager.sv.readData.LastShape = imageNo;

        mapObject.PlayerSprite.gameObject.SetActive(true);
        mapObject.shadowObj.gameObject.SetActive(true);

        // charaImages holds four sprites per shape in LB, LU, RB, RU order; shape 3 uses indices
        // 12 to 15.
        transform.Find("ImageWrap/Player").GetComponent<SpriteRenderer>().sprite = charaImages[(imageNo * 4)];
        mapObject.LBSprite = charaImages[(imageNo * 4)];
        mapObject.LUSprite = charaImages[(imageNo * 4) + 1];
        mapObject.RBSprite = charaImages[(imageNo * 4) + 2];
        mapObject.RUSprite = charaImages[(imageNo * 4) + 3];

        //0 特になし
        if (imageNo == 0)
        {
            // Each shape sets the sprite's offset and scale inside ImageWrap and an objSize, which
            // selects the shadow offsets RotationObj2 applies for each facing.
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.07f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.5f, 3.5f, 1f);
            mapObject.objSize = MapObject.eSize.mSize;
        }
        //1 アルフィリース
        else if (imageNo == 1)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.56f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(2.7f, 2.7f, 1f);
            mapObject.objSize = MapObject.eSize.sSize;
        }
        //2 小船
        else if (imageNo == 2)
        {
            // Shape 2 hides sprite and shadow and leaves objSize and placement as they were.
            mapObject.PlayerSprite.gameObject.SetActive(false);
            mapObject.shadowObj.gameObject.SetActive(false);
        }
        //3 アーサー
        else if (imageNo == 3)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.18f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.35f, 3.35f, 1f);
            mapObject.objSize = MapObject.eSize.mSize;
        }
        //4 ラライヤ
        else if (imageNo == 4)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.03f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.65f, 3.65f, 1f);
            mapObject.objSize = MapObject.eSize.LSize;
        }
        //5 社長
        else if (imageNo == 5)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.15f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.4f, 3.4f, 1f);
            mapObject.objSize = MapObject.eSize.mSize;
        }
        //6 アグリア
        else if (imageNo == 6)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.06f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.65f, 3.65f, 1f);
            mapObject.objSize = MapObject.eSize.LSize;
        }
        //7 レオナール
        else if (imageNo == 7)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, 0f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.6f, 3.6f, 1f);
            mapObject.objSize = MapObject.eSize.LSize;
        }
        //8 アルセリア
        else if (imageNo == 8)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.71f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
            mapObject.objSize = MapObject.eSize.sSize;
        }
        //9 ミズハ
        else if (imageNo == 9)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.13f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.4f, 3.4f, 3.4f);
            mapObject.objSize = MapObject.eSize.mSize;
        }
        //10 フェーナ
        else if (imageNo == 10)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.07f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.5f, 3.5f, 1f);
            mapObject.objSize = MapObject.eSize.mSize;
        }
        //11 アインヘイリア
        else if (imageNo == 11)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.53f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(2.8f, 2.8f, 1f);
            mapObject.objSize = MapObject.eSize.sSize;
        }
        //12 マファスス
        else if (imageNo == 12)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.27f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.2f, 3.2f, 1f);
            mapObject.objSize = MapObject.eSize.mSize;
        }
        //13 イルザード
        else if (imageNo == 13)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.06f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.5f, 3.5f, 1f);
            mapObject.objSize = MapObject.eSize.mSize;
        }
        //14 新アルセリア
        else if (imageNo == 14)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0.022f, -0.484f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(2.85f, 2.85f, 1f);
            mapObject.objSize = MapObject.eSize.sSize;
        }
        //15 新アイン
        else if (imageNo == 15)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.61f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(2.65f, 2.65f, 1f);
            mapObject.objSize = MapObject.eSize.sSize;
        }
        //16 新レオナール
        else if (imageNo == 16)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, 0f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.65f, 3.65f, 1f);
            mapObject.objSize = MapObject.eSize.LSize;
        }
        //17 コレド
        else if (imageNo == 17)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(-0.04f, -0.08f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.6f, 3.6f, 1f);
            mapObject.objSize = MapObject.eSize.LLSize;
        }
        //18 レオナール通常版
        else if (imageNo == 18)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, 0.03f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.65f, 3.65f, 1f);
            mapObject.objSize = MapObject.eSize.LSize;
        }
        //19 トウヤ
        else if (imageNo == 19)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.06f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.5f, 3.5f, 1f);
            mapObject.objSize = MapObject.eSize.mSize;
        }
        //20 新フェーナ
        else if (imageNo == 20)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.63f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(2.65f, 2.65f, 1f);
            mapObject.objSize = MapObject.eSize.sSize;
        }
        //21 新フューガ
        else if (imageNo == 21)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0.02f, -0.67f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(2.9f, 2.9f, 1f);
            mapObject.objSize = MapObject.eSize.sSize;
        }
        //22 新アーサー2020
        else if (imageNo == 22)
        {
            mapObject.PlayerSprite.transform.localPosition = new Vector3(0f, -0.26f, 0f);
            mapObject.PlayerSprite.transform.localScale = new Vector3(3.7f, 3.7f, 1f);
            mapObject.objSize = MapObject.eSize.mSize;
        }

        // Refreshes sprite and shadow for the current facing so they match the new set and size; a
        // shape number with no branch keeps the previous placement and size.
        mapObject.RotationObj2(mapObject.rotate);
    }

    public void UpdatePlayerPosition()
    {
        // Copies the current tile and facing into the save data's readData.
        DataManager.sv.readData.LastGridPositionX = mapObject.currentGridPosition.x;
        DataManager.sv.readData.LastGridPositionY = mapObject.currentGridPosition.y;
        DataManager.sv.readData.LastRotate = mapObject.rotate;
    }
}
