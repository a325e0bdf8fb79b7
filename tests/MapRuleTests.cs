/*
 * Tests the grid rules. AStar.StartAStar runs on small Layer2D grids built from digit strings,
 * checking shortest detours, goal cells held by objects, rivers and unreachable or off-map points.
 * TMXLoaderTests, in the Engine collection, resets the game and reads a CSV layer registered as an
 * addressable text asset, with the title taken in the saved language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

public class AStarTests
{
    // 0 floor, 1 wall, 2 river; rows top to bottom.
    private static Layer2D Grid(params string[] rows)
    {
        // Width is the first row's length and y counts down the rows; each character minus '0' is
        // the cell value, so only single digits fit.
        Layer2D layer = new Layer2D(rows[0].Length, rows.Length);
        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < rows[y].Length; x++)
            {
                layer.Set(x, y, rows[y][x] - '0');
            }
        }
        return layer;
    }

    /// <summary>
    /// Defaults: selfId 1000, goal object 0 and rivers not crossed.
    /// </summary>
    private static List<Point2> Path(Layer2D layer, int sx, int sy, int gx, int gy, int selfId = 1000, int goalObjId = 0, bool rivers = false)
    {
        return new AStar().StartAStar(layer, new Point2(sx, sy), new Point2(gx, gy), selfId, goalObjId, rivers);
    }

    [Fact]
    public void FindsTheShortestPathAroundWalls()
    {
        Layer2D layer = Grid("00000", "01110", "00010", "11010", "00000");

        List<Point2> path = Path(layer, 0, 2, 4, 2);

        // The wall at 3,2 forces a detour; the 9 cells count start and goal, and each step is one
        // orthogonal move onto floor.
        Assert.Equal(9, path.Count);
        Assert.Equal((0, 2), (path[0].x, path[0].y));
        Assert.Equal((4, 2), (path[8].x, path[8].y));
        for (int i = 1; i < path.Count; i++)
        {
            Assert.Equal(1, System.Math.Abs(path[i].x - path[i - 1].x) + System.Math.Abs(path[i].y - path[i - 1].y));
            Assert.Equal(0, layer.Get(path[i].x, path[i].y));
        }
    }

    [Fact]
    public void EntersTheGoalOnlyWhenItHoldsTheGoalObject()
    {
        Layer2D layer = Grid("000");
        layer.Set(2, 0, 1001);
        // The walker's own id 1000 sits on the start and object 1001 on the goal, so the goal is
        // entered only when 1001 is passed as goalObjId.
        layer.Set(0, 0, 1000);

        Assert.Equal(3, Path(layer, 0, 0, 2, 0, goalObjId: 1001).Count);
        Assert.Empty(Path(layer, 0, 0, 2, 0, goalObjId: 1002));
    }

    [Fact]
    public void CrossesRiversOnlyWhenAllowed()
    {
        Layer2D layer = Grid("020", "121");

        // Both columns of the river hold 2 and the cells under the ends are walls, so the only way
        // from 0,0 to 2,0 is across the river.
        Assert.Empty(Path(layer, 0, 0, 2, 0));
        Assert.Equal(3, Path(layer, 0, 0, 2, 0, rivers: true).Count);
    }

    [Fact]
    public void GivesNoPathWhenWalledInOrOffTheMap()
    {
        Layer2D layer = Grid("010", "110", "000");

        // 0,0 is shut in by walls at 1,0 and 0,1, and 3,2 and -1,0 lie off the 3-wide grid; each
        // case gives an empty list rather than throwing.
        Assert.Empty(Path(layer, 0, 0, 2, 2));
        Assert.Empty(Path(layer, 2, 2, 3, 2));
        Assert.Empty(Path(layer, -1, 0, 2, 2));
    }
}

[Collection("Engine")]
public class TMXLoaderTests
{
    [Fact]
    public void ReadsTheMapSizeValuesAndTitle()
    {
        InProcess.Reset();
        Addressables.Register("tmx-test", new TextAsset(
            "<map width=\"3\" height=\"2\"><layer name=\"a\" width=\"3\" height=\"2\"><data encoding=\"csv\">\n1,0,101,\n2,999,1\n</data></layer></map>"));
        TMXLoader loader = new TMXLoader();
        DataManager.sv.readDataOnDLC.language = Language.DE;

        InProcess.Run(loader.Load("tmx-test", 110));
        Layer2D layer = loader.GetLayer(0);

        Assert.Equal((3, 2), (layer.Width, layer.Height));
        Assert.Equal(new[] { 1, 0, 101, 2, 999, 1 }, new[] { layer.Get(0, 0), layer.Get(1, 0), layer.Get(2, 0), layer.Get(0, 1), layer.Get(1, 1), layer.Get(2, 1) });
        Assert.Equal("Bahnsteig", layer.MapTitle);
    }
}
