/*
 * At Start, builds a flat quad centred on the object, one local unit per texture pixel of the
 * material's main texture, with white vertex colours and full UVs. The same mesh is used for
 * rendering and for a MeshCollider.
 */
using UnityEngine;

public class CreatePlane : MonoBehaviour {
	public Material material;
	private MeshFilter meshFilter;
	private Mesh mesh;
	private MeshRenderer meshRenderer;

	// Use this for initialization
	void Start () {
		meshFilter = gameObject.AddComponent<MeshFilter>();
		mesh = new Mesh();
		meshFilter.mesh = mesh;
		mesh.Clear();
		meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshRenderer.GetComponent<Renderer>().material = material;
	
		Vector3[] vertices;
		int[] triangles;
		Vector2[] uv;
		
		// The material must have a main texture; e.g. a 256 by 128 texture gives corners at plus
		// or minus 128 and plus or minus 64.
		float halfWidth = material.mainTexture.width * 0.5f;
		float halfHeight = material.mainTexture.height * 0.5f;
		vertices = new Vector3[4] {
									new Vector3(-halfWidth, -halfHeight, 0),
									new Vector3(-halfWidth, halfHeight, 0),
									new Vector3(halfWidth, halfHeight, 0),
									new Vector3(halfWidth, -halfHeight, 0),
									};
		// Two triangles, 0-1-2 and 0-2-3, split the quad along its diagonal; the vertices run
		// bottom-left, top-left, top-right, bottom-right, matching the UV order.
		triangles = new int[6]{0, 1, 2, 0, 2, 3};
		uv = new Vector2[4]{
							new Vector2(0, 0),
							new Vector2(0, 1), 
							new Vector2(1, 1),
							new Vector2(1, 0)
							};
		Color[] vertColor = new Color[4] {
											Color.white,
											Color.white,
											Color.white,
											Color.white
											};
		mesh.vertices = vertices;
		mesh.colors = vertColor;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.normals = new Vector3[4];
		mesh.RecalculateNormals();
		
		// Reuses an existing MeshCollider if there is one; it is given the mesh only after the
		// triangles are set, so it gets the finished shape.
		MeshCollider mc = gameObject.GetComponent<MeshCollider>();
	    if(mc == null) 
		{
			mc = gameObject.AddComponent<MeshCollider>();
		}
	    mc.sharedMesh = mesh;
	}

}
