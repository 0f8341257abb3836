// Stand-in for Unity's grids and tilemaps: UnityEngine.GridLayout and Grid (cell <-> local/world arithmetic over cellSize
// and cellGap through the transform), UnityEngine.Tilemaps.Tilemap (cell size/gap from its Grid),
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
        public Vector3Int LocalToCell(Vector3 local) { var s = Step; return new Vector3Int(Mathf.FloorToInt(s.x == 0 ? 0 : local.x / s.x), Mathf.FloorToInt(s.y == 0 ? 0 : local.y / s.y), Mathf.FloorToInt(s.z == 0 ? 0 : local.z / s.z)); }
        public Vector3Int WorldToCell(Vector3 world) => LocalToCell(transform.InverseTransformPoint(world));
    }
    public sealed class Grid : GridLayout
    {
    }
}
namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
    }
    public class Tile : TileBase
    {
        public Color color = Color.white;
    }
    public sealed class Tilemap : GridLayout
    {
        public Color color = Color.white;
        public GridLayout layoutGrid => GetComponentInParent<Grid>();
        public override Vector3 cellSize { get => layoutGrid != null && layoutGrid != this ? layoutGrid.cellSize : base.cellSize; set => base.cellSize = value; }
        public override Vector3 cellGap { get => layoutGrid != null && layoutGrid != this ? layoutGrid.cellGap : base.cellGap; set => base.cellGap = value; }
    }
    public sealed class TilemapRenderer : Renderer { }
}
