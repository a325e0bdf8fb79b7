/// <summary>
/// A grid of tile values (one Tiled layer). x is the column, y the row.
/// </summary>
public class Layer2D
{
    private readonly int[] values;

    public int Width { get; private set; }

    public int Height { get; private set; }

    public string MapTitle { get; set; }

    public Layer2D(int width, int height)
    {
        Width = width;
        Height = height;
        MapTitle = string.Empty;
        values = new int[width * height];
    }

    public bool IsInside(int x, int y)
    {
        return 0 <= x && x < Width && 0 <= y && y < Height;
    }

    // -1 outside the map.
    public int Get(int x, int y)
    {
        if (!IsInside(x, y))
        {
            return -1;
        }
        return values[y * Width + x];
    }

    // Ignored outside the map.
    public void Set(int x, int y, int value)
    {
        if (!IsInside(x, y))
        {
            return;
        }
        values[y * Width + x] = value;
    }
}
