using System.Collections.Generic;

/// <summary>
/// Shortest 4-neighbour path on a layer (A* with a Manhattan heuristic).
/// </summary>
public class AStar
{
    // Neighbour order, fixed so equal-length paths always come out the same.
    private static readonly int[] dx = { 0, 1, 0, -1 };
    private static readonly int[] dy = { -1, 0, 1, 0 };

    /// <summary>
    /// The path from start to goal, both included, or an empty list when there is none or either
    /// end is off the map. A cell can be entered when it holds 0 or selfId, when it is the goal and
    /// holds goalObjId (non-zero), and, with rivers, when it holds 2.
    /// </summary>
    public List<Point2> StartAStar(Layer2D layer, Point2 start, Point2 goal, int selfId, int goalObjId, bool rivers)
    {
        List<Point2> path = new List<Point2>();
        int width = layer.Width;
        int height = layer.Height;
        if (!layer.IsInside(start.x, start.y) || !layer.IsInside(goal.x, goal.y))
        {
            return path;
        }

        int startIndex = start.y * width + start.x;
        int goalIndex = goal.y * width + goal.x;
        int[] cost = new int[width * height];
        int[] parent = new int[width * height];
        bool[] closed = new bool[width * height];
        for (int i = 0; i < cost.Length; i++)
        {
            cost[i] = int.MaxValue;
            parent[i] = -1;
        }

        // Open cells in queued order: lowest f first, then nearest the goal, then first queued.
        List<OpenCell> open = new List<OpenCell>();
        cost[startIndex] = 0;
        open.Add(new OpenCell { index = startIndex, f = Heuristic(start.x, start.y, goal), h = Heuristic(start.x, start.y, goal) });

        while (open.Count > 0)
        {
            int best = 0;
            for (int i = 1; i < open.Count; i++)
            {
                if (open[i].f < open[best].f || (open[i].f == open[best].f && open[i].h < open[best].h))
                {
                    best = i;
                }
            }
            int current = open[best].index;
            open.RemoveAt(best);
            if (closed[current])
            {
                continue;
            }
            if (current == goalIndex)
            {
                for (int i = current; i != -1; i = parent[i])
                {
                    path.Add(new Point2(i % width, i / width));
                }
                path.Reverse();
                return path;
            }
            closed[current] = true;

            int x = current % width;
            int y = current / width;
            for (int d = 0; d < 4; d++)
            {
                int nx = x + dx[d];
                int ny = y + dy[d];
                if (!layer.IsInside(nx, ny))
                {
                    continue;
                }
                int next = ny * width + nx;
                if (closed[next] || !CanEnter(layer.Get(nx, ny), next == goalIndex, selfId, goalObjId, rivers))
                {
                    continue;
                }
                int nextCost = cost[current] + 1;
                if (nextCost < cost[next])
                {
                    cost[next] = nextCost;
                    parent[next] = current;
                    int h = Heuristic(nx, ny, goal);
                    open.Add(new OpenCell { index = next, f = nextCost + h, h = h });
                }
            }
        }
        return path;
    }

    private class OpenCell
    {
        public int index;
        public int f;
        public int h;
    }

    private static bool CanEnter(int value, bool isGoal, int selfId, int goalObjId, bool rivers)
    {
        if (value == 0 || value == selfId)
        {
            return true;
        }
        if (isGoal && goalObjId != 0 && value == goalObjId)
        {
            return true;
        }
        return rivers && value == 2;
    }

    private static int Heuristic(int x, int y, Point2 goal)
    {
        return System.Math.Abs(goal.x - x) + System.Math.Abs(goal.y - y);
    }
}
