// Stand-in for Unity (not Unity itself): UnityEngine.Tilemaps and UnityEngine.SceneManagement.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }

    public class Tile : TileBase { }

    /// <summary>A tile and a colour per cell; cells are 1 x 1 from the tilemap's position.</summary>
    public class Tilemap : Behaviour
    {
        struct Cell
        {
            public TileBase tile;
            public Color color;
        }

        readonly Dictionary<Vector3Int, Cell> cells = new Dictionary<Vector3Int, Cell>();
        Vector3Int min, max;

        /// <summary>
        /// Fixed at 1 x 1, while Unity reads the cell size from the Grid.
        /// </summary>
        public Vector3 cellSize => new Vector3(1, 1, 0);

        /// <summary>Spans the cells that hold tiles.</summary>
        public BoundsInt cellBounds => cells.Count == 0 ? new BoundsInt()
            : new BoundsInt(min.x, min.y, min.z, max.x - min.x + 1, max.y - min.y + 1, max.z - min.z + 1);

        public bool HasTile(Vector3Int position) => cells.ContainsKey(position);

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
            {
                cells.Remove(position);
                return;
            }
            if (cells.Count == 0) min = max = position;
            min = new Vector3Int(System.Math.Min(min.x, position.x), System.Math.Min(min.y, position.y), System.Math.Min(min.z, position.z));
            max = new Vector3Int(System.Math.Max(max.x, position.x), System.Math.Max(max.y, position.y), System.Math.Max(max.z, position.z));
            cells[position] = new Cell { tile = tile, color = Color.white };
        }

        public void SetTilesBlock(BoundsInt bounds, TileBase[] tileArray)
        {
            int i = 0;
            foreach (Vector3Int position in bounds.allPositionsWithin) SetTile(position, tileArray[i++]);
        }

        public Color GetColor(Vector3Int position) => cells.TryGetValue(position, out Cell cell) ? cell.color : Color.white;

        public void SetColor(Vector3Int position, Color color)
        {
            if (cells.TryGetValue(position, out Cell cell)) cells[position] = new Cell { tile = cell.tile, color = color };
        }

        /// <summary>The floor of the point less the tilemap's position; z is 0, as cells are flat.</summary>
        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 local = worldPosition - transform.position;
            return new Vector3Int(Mathf.FloorToInt(local.x), Mathf.FloorToInt(local.y), 0);
        }

        public Vector3 CellToWorld(Vector3Int cellPosition)
        {
            return transform.position + new Vector3(cellPosition.x, cellPosition.y, cellPosition.z);
        }

        public Vector3 GetCellCenterWorld(Vector3Int cellPosition)
        {
            return CellToWorld(cellPosition) + cellSize / 2f;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>Loads at the end of the frame through the builders registered with Engine.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
