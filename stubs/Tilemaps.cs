// Stand-in for the Unity engine's tilemaps (UnityEngine.Tilemaps): a plain replacement, not the
// engine. Cells are one unit square from the tilemap's position, on layer z = 0.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }
    public class Tile : TileBase { }

    public class Tilemap : Behaviour
    {
        public List<Vector3Int> cells = new List<Vector3Int>();
        public List<TileBase> tiles = new List<TileBase>();

        public void SetTile(Vector3Int position, TileBase tile)
        {
            int at = cells.IndexOf(position);
            if (at >= 0)
            {
                cells.RemoveAt(at);
                tiles.RemoveAt(at);
            }
            if (tile == null) return;
            cells.Add(position);
            tiles.Add(tile);
        }

        public bool HasTile(Vector3Int position) => cells.Contains(position);

        public Vector3Int LocalToCell(Vector3 p) => new Vector3Int(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), 0);

        public Vector3Int WorldToCell(Vector3 p) => LocalToCell(p - transform.position);

        public Vector3 GetCellCenterWorld(Vector3Int cell) => transform.position + new Vector3(cell.x + 0.5f, cell.y + 0.5f, 0);

        // Bounds of the cells that hold a tile.
        public BoundsInt cellBounds
        {
            get
            {
                if (cells.Count == 0) return new BoundsInt();
                var min = new Vector3Int(cells.Min(c => c.x), cells.Min(c => c.y), 0);
                var max = new Vector3Int(cells.Max(c => c.x), cells.Max(c => c.y), 0);
                return new BoundsInt(min, max - min + new Vector3Int(1, 1, 1));
            }
        }

        // Tinting a cell is the renderer's job; there is nothing to draw here.
        public void SetColor(Vector3Int position, Color color) { }
    }
}
