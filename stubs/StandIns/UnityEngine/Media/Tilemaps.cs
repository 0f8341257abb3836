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
        public enum CellLayout { Rectangle, Hexagon, Isometric, IsometricZAsY }
        public enum CellSwizzle { XYZ, XZY, YXZ, YZX, ZXY, ZYX }
        public virtual Vector3 cellSize { get; set; } = Vector3.one;
        public virtual Vector3 cellGap { get; set; } = Vector3.zero;
        public virtual CellLayout cellLayout { get; set; }
        public virtual CellSwizzle cellSwizzle { get; set; }
        Vector3 Step => cellSize + cellGap;
        public Vector3 CellToLocal(Vector3Int cell) => Vector3.Scale(cell, Step);
        public Vector3 CellToLocalInterpolated(Vector3 cell) => Vector3.Scale(cell, Step);
        public Vector3Int LocalToCell(Vector3 local) { var s = Step; return new Vector3Int(Mathf.FloorToInt(s.x == 0 ? 0 : local.x / s.x), Mathf.FloorToInt(s.y == 0 ? 0 : local.y / s.y), Mathf.FloorToInt(s.z == 0 ? 0 : local.z / s.z)); }
        public Vector3 LocalToCellInterpolated(Vector3 local) { var s = Step; return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z); }
        public Vector3 CellToWorld(Vector3Int cell) => transform.TransformPoint(CellToLocal(cell));
        public Vector3Int WorldToCell(Vector3 world) => LocalToCell(transform.InverseTransformPoint(world));
        public Vector3 LocalToWorld(Vector3 local) => transform.TransformPoint(local);
        public Vector3 WorldToLocal(Vector3 world) => transform.InverseTransformPoint(world);
        public Vector3 GetLayoutCellCenter() => new Vector3(cellSize.x / 2, cellSize.y / 2, 0);
        public Bounds GetBoundsLocal(Vector3Int cell) => new Bounds(CellToLocal(cell) + GetLayoutCellCenter(), cellSize);
    }
    public sealed class Grid : GridLayout
    {
        public static Vector3 Swizzle(CellSwizzle s, Vector3 p) => s switch { CellSwizzle.XZY => new Vector3(p.x, p.z, p.y), CellSwizzle.YXZ => new Vector3(p.y, p.x, p.z), CellSwizzle.YZX => new Vector3(p.y, p.z, p.x), CellSwizzle.ZXY => new Vector3(p.z, p.x, p.y), CellSwizzle.ZYX => new Vector3(p.z, p.y, p.x), _ => p };
        public Vector3 GetCellCenterLocal(Vector3Int position) => CellToLocal(position) + GetLayoutCellCenter();
        public Vector3 GetCellCenterWorld(Vector3Int position) => LocalToWorld(GetCellCenterLocal(position));
    }
}
namespace UnityEngine.Tilemaps
{
    public enum TileFlags { None = 0, LockColor = 1, LockTransform = 2, InstantiateGameObjectRuntimeOnly = 4, LockAll = 3 }
    public struct TileData { public Sprite sprite; public Color color; public Matrix4x4 transform; public GameObject gameObject; public TileFlags flags; public Tile.ColliderType colliderType; }
    public abstract class TileBase : ScriptableObject
    {
        public virtual void RefreshTile(Vector3Int position, ITilemap tilemap) { }
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { }
        public virtual bool StartUp(Vector3Int position, ITilemap tilemap, GameObject go) => false;
    }
    public class ITilemap { }
    public class Tile : TileBase
    {
        public enum ColliderType { None, Sprite, Grid }
        public Sprite sprite;
        public Color color = Color.white;
        public Matrix4x4 transform = Matrix4x4.identity;
        public GameObject gameObject;
        public TileFlags flags = TileFlags.LockColor;
        public ColliderType colliderType = ColliderType.Sprite;
        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData d) { d.sprite = sprite; d.color = color; d.transform = transform; d.gameObject = gameObject; d.flags = flags; d.colliderType = colliderType; }
    }
    public sealed class Tilemap : GridLayout
    {
        public enum Orientation { XY, XZ, YX, YZ, ZX, ZY, Custom }
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();
        readonly Dictionary<Vector3Int, Color> colors = new Dictionary<Vector3Int, Color>();
        readonly Dictionary<Vector3Int, Matrix4x4> mats = new Dictionary<Vector3Int, Matrix4x4>();
        public Color color = Color.white;
        public Vector3 tileAnchor = new Vector3(0.5f, 0.5f, 0);
        public Orientation orientation;
        public Matrix4x4 orientationMatrix = Matrix4x4.identity;
        public float animationFrameRate = 1;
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
        public void SetTiles(Vector3Int[] positions, TileBase[] tileArray) { for (int i = 0; i < positions.Length; i++) SetTile(positions[i], tileArray[i]); }
        public void SetTilesBlock(BoundsInt position, TileBase[] tileArray) { int i = 0; foreach (var p in position.allPositionsWithin) SetTile(p, i < tileArray.Length ? tileArray[i++] : null); }
        public TileBase[] GetTilesBlock(BoundsInt bounds) { var l = new List<TileBase>(); foreach (var p in bounds.allPositionsWithin) l.Add(GetTile(p)); return l.ToArray(); }
        public void BoxFill(Vector3Int position, TileBase tile, int startX, int startY, int endX, int endY) { for (int y = startY; y <= endY; y++) for (int x = startX; x <= endX; x++) SetTile(new Vector3Int(x, y, position.z), tile); }
        public void FloodFill(Vector3Int position, TileBase tile)
        {
            var from = GetTile(position); if (from == tile) return; var b = cellBounds; var q = new Queue<Vector3Int>(); q.Enqueue(position);
            while (q.Count > 0) { var p = q.Dequeue(); if (GetTile(p) != from || (from == null && !b.Contains(p))) continue; SetTile(p, tile); foreach (var d in new[] { Vector3Int.left, Vector3Int.right, Vector3Int.up, Vector3Int.down }) q.Enqueue(p + d); }
        }
        public void SwapTile(TileBase changeTile, TileBase newTile) { foreach (var p in new List<Vector3Int>(tiles.Keys)) if (tiles[p] == changeTile) SetTile(p, newTile); }
        public void ClearAllTiles() { tiles.Clear(); colors.Clear(); mats.Clear(); origin = Vector3Int.zero; size = Vector3Int.zero; }
        public void CompressBounds()
        {
            if (tiles.Count == 0) { origin = Vector3Int.zero; size = Vector3Int.zero; return; }
            bool first = true; Vector3Int mn = default, mx = default;
            foreach (var p in tiles.Keys) { if (first) { mn = mx = p; first = false; } else { mn = Vector3Int.FloorToInt(Vector3.Min(mn, p)); mx = Vector3Int.FloorToInt(Vector3.Max(mx, p)); } }
            origin = mn; size = mx - mn + Vector3Int.one;
        }
        public void ResizeBounds() { }
        public int GetUsedTilesCount() => new HashSet<TileBase>(tiles.Values).Count;
        public int GetUsedTilesNonAlloc(TileBase[] usedTiles) { int i = 0; foreach (var t in new HashSet<TileBase>(tiles.Values)) { if (i >= usedTiles.Length) break; usedTiles[i++] = t; } return i; }
        public Sprite GetSprite(Vector3Int position) => (GetTile(position) as Tile)?.sprite;
        public Color GetColor(Vector3Int position) => colors.TryGetValue(position, out var c) ? c : Color.white;
        public void SetColor(Vector3Int position, Color c) { if (HasTile(position)) colors[position] = c; }
        public Matrix4x4 GetTransformMatrix(Vector3Int position) => mats.TryGetValue(position, out var m) ? m : Matrix4x4.identity;
        public void SetTransformMatrix(Vector3Int position, Matrix4x4 m) { if (HasTile(position)) mats[position] = m; }
        public TileFlags GetTileFlags(Vector3Int position) => (GetTile(position) as Tile)?.flags ?? TileFlags.None;
        public void SetTileFlags(Vector3Int position, TileFlags flags) { }
        public void RemoveTileFlags(Vector3Int position, TileFlags flags) { }
        public Tile.ColliderType GetColliderType(Vector3Int position) => (GetTile(position) as Tile)?.colliderType ?? Tile.ColliderType.None;
        public Vector3 GetCellCenterLocal(Vector3Int position) => CellToLocal(position) + Vector3.Scale(tileAnchor, cellSize);
        public Vector3 GetCellCenterWorld(Vector3Int position) => LocalToWorld(GetCellCenterLocal(position));
        public void RefreshTile(Vector3Int position) { }
        public void RefreshAllTiles() { }
        public bool ContainsTile(TileBase tile) => tiles.ContainsValue(tile);
        /// <summary>Stand-in: every cell that holds a tile.</summary>
        public IEnumerable<Vector3Int> HostCells => tiles.Keys;
    }
    public sealed class TilemapRenderer : Renderer
    {
        public enum SortOrder { BottomLeft, BottomRight, TopLeft, TopRight }
        public enum Mode { Chunk, Individual }
        public enum DetectChunkCullingBounds { Auto, Manual }
        public SortOrder sortOrder;
        public Mode mode;
        public DetectChunkCullingBounds detectChunkCullingBounds;
        public Vector3 chunkCullingBounds;
        public Vector3Int chunkSize = new Vector3Int(32, 32, 32);
        public int maxChunkCount = 16, maxFrameAge = 16;
        public SpriteMaskInteraction maskInteraction;
    }
}
