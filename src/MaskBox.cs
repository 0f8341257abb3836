/*
 * Clips a set of planar meshes to the horizontal footprint of this object's collider. Start
 * snapshots each plane's original geometry and the collider's world bounds. Every LateUpdate,
 * onMask checks each plane's local position against the last one seen. Only for planes that moved,
 * maskRead restores the snapshot, then clamps vertices lying past one edge on x and then on z,
 * rewriting their UVs. The snapshot meshes and the position cache share readPlaneAr's index.
 */
using UnityEngine;

public class MaskBox : MonoBehaviour
{
    public Transform[] readPlaneAr;

    /// <summary>
    /// World-space bounds of this object's collider, read once in Start, so moving or resizing this
    /// object later does not change the mask.
    /// </summary>
    private Bounds blueBoundPlane;
    /// <summary>
    /// Unmodified geometry of each plane, used to reset the live mesh before every clip so clipping
    /// never compounds across frames.
    /// </summary>
    private Mesh[] meshAr;

    /// <summary>
    /// Last local position seen per plane; it starts as all Vector3.zero, so a plane that begins at
    /// its local origin is not clipped until it first moves.
    /// </summary>
    private Vector3[] _v3PosAr;

    // Use this for initialization
    void Start()
    {
        // Each plane's vertices, UVs and triangles are copied into a separate Mesh that serves as
        // the reset source, so every readPlaneAr entry needs a MeshFilter.
        blueBoundPlane = GetComponent<Collider>().bounds;
        meshAr = new Mesh[readPlaneAr.Length];
        _v3PosAr = new Vector3[readPlaneAr.Length];

        for (int i = 0; i < readPlaneAr.Length; i++)
        {
            meshAr[i] = new Mesh();
            meshAr[i].vertices = readPlaneAr[i].GetComponent<MeshFilter>().mesh.vertices;
            meshAr[i].uv = readPlaneAr[i].GetComponent<MeshFilter>().mesh.uv;
            meshAr[i].triangles = readPlaneAr[i].GetComponent<MeshFilter>().mesh.triangles;
        }
    }

    /// <summary>
    /// The world offset between matching edges is multiplied by worldToLocalMatrix as a direction,
    /// since the Vector3 widens to a Vector4 with w = 0 and translation is ignored. Vertices past
    /// the derived threshold are pinned to one coordinate and given a new U or V.
    /// </summary>
    void maskRead(int i_iInx, Transform i_objPlane)
    {
        readPlaneAr[i_iInx].GetComponent<MeshFilter>().mesh.vertices = meshAr[i_iInx].vertices;
        readPlaneAr[i_iInx].GetComponent<MeshFilter>().mesh.uv = meshAr[i_iInx].uv;
        readPlaneAr[i_iInx].GetComponent<MeshFilter>().mesh.triangles = meshAr[i_iInx].triangles;

        Mesh mesh = readPlaneAr[i_iInx].GetComponent<MeshFilter>().mesh;
        Bounds redBound = i_objPlane.GetComponent<Collider>().bounds;
        Vector3 v3LocalPos;
        Vector3 v3LocalMaxPos;
        Vector3[] vertices = null;
        Vector2[] uvAr = null;

        // At most one side per axis is clipped: when the plane's min x is past the box's min x,
        // the max-x branch is skipped, and the z tests work the same way.
        if (redBound.min.x > blueBoundPlane.min.x)
        {
            v3LocalPos = i_objPlane.worldToLocalMatrix * new Vector3(redBound.min.x - blueBoundPlane.min.x, 0f, 0);
            v3LocalMaxPos = new Vector3(-(v3LocalPos.x) - mesh.bounds.max.x, v3LocalPos.y, v3LocalPos.z);
            vertices = mesh.vertices;
            uvAr = new Vector2[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                if (vertices[i].x <= v3LocalMaxPos.x)
                {
                    vertices[i] = new Vector3(mesh.bounds.min.x - v3LocalPos.x, vertices[i].y, vertices[i].z);
                    // U becomes (offset + plane width) / plane width, so a 2-unit offset on a
                    // 10-wide plane gives 1.2.
                    uvAr[i] = new Vector2((redBound.min.x - blueBoundPlane.min.x + redBound.size.x) / redBound.size.x, mesh.uv[i].y);
                }
                else
                {
                    uvAr[i] = new Vector2(mesh.uv[i].x, mesh.uv[i].y);
                }
            }
        }
        else if (redBound.max.x < blueBoundPlane.max.x)
        {
            v3LocalPos = i_objPlane.worldToLocalMatrix * new Vector3(redBound.max.x - blueBoundPlane.max.x, 0f, 0);
            v3LocalMaxPos = new Vector3(-(v3LocalPos.x) + mesh.bounds.max.x, v3LocalPos.y, v3LocalPos.z);
            vertices = mesh.vertices;
            uvAr = new Vector2[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                if (vertices[i].x >= v3LocalMaxPos.x)
                {
                    vertices[i] = new Vector3(mesh.bounds.max.x - v3LocalPos.x, vertices[i].y, vertices[i].z);
                    // On this side 1 is subtracted: an offset of -2 on a 10-wide plane gives 0.8 -
                    // 1 = -0.2.
                    uvAr[i] = new Vector2((redBound.max.x - blueBoundPlane.max.x + redBound.size.x) / redBound.size.x - 1, mesh.uv[i].y);
                }
                else
                {
                    uvAr[i] = new Vector2(mesh.uv[i].x, mesh.uv[i].y);
                }
            }
        }
        // Written back before the z pass, which re-reads mesh.vertices and mesh.uv, so z clipping
        // builds on the x result.
        if (vertices != null) { mesh.uv = uvAr; mesh.vertices = vertices; }

        if (redBound.min.z > blueBoundPlane.min.z)
        {
            v3LocalPos = i_objPlane.worldToLocalMatrix * new Vector3(0, 0f, redBound.min.z - blueBoundPlane.min.z);
            v3LocalMaxPos = new Vector3(v3LocalPos.x, v3LocalPos.y, -(v3LocalPos.z) - mesh.bounds.max.z);
            vertices = mesh.vertices;
            uvAr = new Vector2[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                if (vertices[i].z <= v3LocalMaxPos.z)
                {
                    vertices[i] = new Vector3(vertices[i].x, vertices[i].y, mesh.bounds.min.z - v3LocalPos.z);
                    uvAr[i] = new Vector2(mesh.uv[i].x, (redBound.min.z - blueBoundPlane.min.z + redBound.size.z) / redBound.size.z);
                }
                else
                {
                    uvAr[i] = new Vector2(mesh.uv[i].x, mesh.uv[i].y);
                }
            }
        }
        else if (redBound.max.z < blueBoundPlane.max.z)
        {
            v3LocalPos = i_objPlane.worldToLocalMatrix * new Vector3(0, 0f, redBound.max.z - blueBoundPlane.max.z);
            v3LocalMaxPos = new Vector3(v3LocalPos.x, v3LocalPos.y, -(v3LocalPos.z) + mesh.bounds.max.z);
            vertices = mesh.vertices;
            uvAr = new Vector2[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                if (vertices[i].z >= v3LocalMaxPos.z)
                {
                    vertices[i] = new Vector3(vertices[i].x, vertices[i].y, mesh.bounds.max.z - v3LocalPos.z);
                    uvAr[i] = new Vector2(mesh.uv[i].x, (redBound.max.z - blueBoundPlane.max.z + redBound.size.z) / redBound.size.z - 1);
                }
                else
                {
                    uvAr[i] = new Vector2(mesh.uv[i].x, mesh.uv[i].y);
                }
            }
        }

        // Non-null whenever either axis clipped; if only x clipped, this writes the same arrays
        // again.
        if (vertices != null)
        {
            mesh.uv = uvAr;
            mesh.vertices = vertices;
        }
    }

    /// <summary>
    /// Can be called outside LateUpdate too. A plane is reprocessed only when its localPosition
    /// differs from the cached one, so a plane moved only through its parent is not re-clipped.
    /// </summary>
    public void onMask()
    {
        for (int i = 0; i < readPlaneAr.Length; i++)
        {
            if (_v3PosAr[i] != readPlaneAr[i].transform.localPosition)
            {
                _v3PosAr[i] = readPlaneAr[i].transform.localPosition;
                maskRead(i, readPlaneAr[i]);
            }
        }
    }
    
	/// <summary>
	/// Runs after every Update, so plane movements made during Update in the same frame are seen
	/// before rendering.
	/// </summary>
	void LateUpdate()
    {
        onMask();
    }
}
