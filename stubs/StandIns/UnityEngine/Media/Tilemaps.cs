// Stand-in for Unity's grids and tilemaps: UnityEngine.GridLayout and Grid (cell <-> local/world arithmetic over cellSize
// and cellGap through the transform), UnityEngine.Tilemaps.Tilemap (tiles kept per cell with colours, cellBounds),
// TileBase, Tile and TilemapRenderer. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Tilemaps;
namespace UnityEngine
{
    public class GridLayout : Behaviour
    {
        public virtual Vector3 cellSize { get; set; } = Vector3.one;
        public virtual Vector3 cellGap { get; set; } = Vector3.zero;
        Vector3 Step => cellSize + cellGap;
        public Vector3 CellToLocal(Vector3Int cell) => Vector3.Scale(cell, Step);
        public Vector3Int LocalToCell(Vector3 local) { var s = Step; return new Vector3Int(Mathf.FloorToInt(s.x == 0 ? 0 : local.x / s.x), Mathf.FloorToInt(s.y == 0 ? 0 : local.y / s.y), Mathf.FloorToInt(s.z == 0 ? 0 : local.z / s.z)); }
        public Vector3 CellToWorld(Vector3Int cell) => transform.TransformPoint(CellToLocal(cell));
        public Vector3Int WorldToCell(Vector3 world) => LocalToCell(transform.InverseTransformPoint(world));
        public Vector3 LocalToWorld(Vector3 local) => transform.TransformPoint(local);
        public Vector3 GetLayoutCellCenter() => new Vector3(cellSize.x / 2, cellSize.y / 2, 0);
    }
    public sealed class Grid : GridLayout
    {
        public Vector3 GetCellCenterLocal(Vector3Int position) => CellToLocal(position) + GetLayoutCellCenter();
        public Vector3 GetCellCenterWorld(Vector3Int position) => LocalToWorld(GetCellCenterLocal(position));
    }
}
namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
    }
    public class Tile : TileBase
    {
        public enum ColliderType { None, Sprite, Grid }
        public Sprite sprite;
        public Color color = Color.white;
        public Matrix4x4 transform = Matrix4x4.identity;
        public GameObject gameObject;
        public ColliderType colliderType = ColliderType.Sprite;
    }
    public sealed class Tilemap : GridLayout
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();
        readonly Dictionary<Vector3Int, Color> colors = new Dictionary<Vector3Int, Color>();
        readonly Dictionary<Vector3Int, Matrix4x4> mats = new Dictionary<Vector3Int, Matrix4x4>();
        public Color color = Color.white;
        public Vector3 tileAnchor = new Vector3(0.5f, 0.5f, 0);
        public Vector3Int origin { get; set; }
        public Vector3Int size { get; set; }
        public GridLayout layoutGrid => GetComponentInParent<Grid>();
        public override Vector3 cellSize { get => layoutGrid != null && layoutGrid != this ? layoutGrid.cellSize : base.cellSize; set => base.cellSize = value; }
        public override Vector3 cellGap { get => layoutGrid != null && layoutGrid != this ? layoutGrid.cellGap : base.cellGap; set => base.cellGap = value; }
        public BoundsInt cellBounds => new BoundsInt(origin, size);
        public Bounds localBounds { get { var b = cellBounds; var mn = CellToLocal(b.min); var mx = CellToLocal(b.max); var r = new Bounds(mn, Vector3.zero); r.Encapsulate(mx); return r; } }
        void Grow(Vector3Int p)
        {
            if (size.x == 0 || size.y == 0 || size.z == 0) { origin = p; size = Vector3Int.one; return; }
            var mn = Vector3Int.FloorToInt(Vector3.Min(origin, p)); var mx = Vector3Int.FloorToInt(Vector3.Max(origin + size, p + Vector3Int.one));
            origin = mn; size = mx - mn;
        }
        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out var t) ? t : null;
        public T GetTile<T>(Vector3Int position) where T : TileBase => GetTile(position) as T;
        public bool HasTile(Vector3Int position) => tiles.ContainsKey(position);
        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) { tiles.Remove(position); colors.Remove(position); mats.Remove(position); return; }
            tiles[position] = tile; Grow(position);
            if (tile is Tile t) { colors[position] = t.color; mats[position] = t.transform; }
        }
        public void ClearAllTiles() { tiles.Clear(); colors.Clear(); mats.Clear(); origin = Vector3Int.zero; size = Vector3Int.zero; }
        public void CompressBounds()
        {
            if (tiles.Count == 0) { origin = Vector3Int.zero; size = Vector3Int.zero; return; }
            bool first = true; Vector3Int mn = default, mx = default;
            foreach (var p in tiles.Keys) { if (first) { mn = mx = p; first = false; } else { mn = Vector3Int.FloorToInt(Vector3.Min(mn, p)); mx = Vector3Int.FloorToInt(Vector3.Max(mx, p)); } }
            origin = mn; size = mx - mn + Vector3Int.one;
        }
        public Sprite GetSprite(Vector3Int position) => (GetTile(position) as Tile)?.sprite;
        public Color GetColor(Vector3Int position) => colors.TryGetValue(position, out var c) ? c : Color.white;
        public void SetColor(Vector3Int position, Color c) { if (HasTile(position)) colors[position] = c; }
        public Vector3 GetCellCenterLocal(Vector3Int position) => CellToLocal(position) + Vector3.Scale(tileAnchor, cellSize);
        public Vector3 GetCellCenterWorld(Vector3Int position) => LocalToWorld(GetCellCenterLocal(position));
        /// <summary>Stand-in: every cell that holds a tile.</summary>
        public IEnumerable<Vector3Int> HostCells => tiles.Keys;
    }
    public sealed class TilemapRenderer : Renderer
    {
        public enum Mode { Chunk, Individual }
        public Mode mode;
    }
}
