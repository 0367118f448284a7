/*
 * Builds a flat ring-sector mesh in the XZ plane when the object starts. The mesh spans
 * angleDegree between innerRadius and Radius and is split into Segments slices. Each slice adds
 * one outer and one inner vertex, two triangles join neighbouring pairs, and the UVs map the outer
 * circle onto the unit square.
 */
using UnityEngine;

namespace Assets.Scripts.Battle.View.ActorPackage
{
	[RequireComponent(typeof(MeshRenderer),typeof(MeshFilter))]
	public class BuildRange : BaseComponet
	{
		private MeshFilter meshFilter;
		public float Radius = 6;
		//外徑
		public float innerRadius = 3;
		//內徑
		public float angleDegree = 360;
		//角度
		public int Segments = 60;
		//節點數量

		// Use this for initialization
		void Start()
		{
			meshFilter = GetComponent<MeshFilter>();
			meshFilter.mesh = CreateMesh(Radius, innerRadius, angleDegree, Segments);
		}


		Mesh CreateMesh(float radius, float innerradius, float angledegree, int segments)
		{
			// Needs one outer/inner pair per slice edge, so 60 segments gives 61 pairs, which is
			// 122 vertices.
			int vertCount = segments * 2 + 2;
			Vector3[] vertices = new Vector3[vertCount];
			// Converts degrees to radians (π/180). With 360° and 60 segments, each step is 6°.
			float rad = 0.017453292f * angledegree;
			// Starts at the full angle and steps down to 0, so the vertices run from angledegree
			// back to zero.
			float cur_rad = rad;
			float drad = rad / segments;
			for (int i = 0; i < vertCount; i += 2)
			{
				float cos = Mathf.Cos(cur_rad);
				float sin = Mathf.Sin(cur_rad);
				vertices[i] = new Vector3(radius * cos, 0, radius * sin);
				vertices[i + 1] = new Vector3(innerradius * cos, 0, innerradius * sin);
				cur_rad -= drad;
			}
			//陣列 扇起始點(外)0 扇起始點(內)1 第二個扇起始點(外)2 第二個扇起始點(內)3 .... 
			//建立三角形陣列 
			int triangleCount = segments * 6;
			int[] triangles = new int[triangleCount];

			// Each slice uses pair vi/vi+1 and the next pair vi+2/vi+3, making two triangles that
			// share the edge vi to vi+3.
			for (int i = 0, vi = 0; i < triangleCount; i += 6, vi += 2)    // i + 2 矩陣的下一筆頂點
			{
				triangles[i] = vi;
				triangles[i + 1] = vi + 3;
				triangles[i + 2] = vi + 1;

				triangles[i + 3] = vi + 2;
				triangles[i + 4] = vi + 3;
				triangles[i + 5] = vi;
			}


			Vector2[] uv = new Vector2[vertCount];
			for (var i = 0; i < vertCount; i++)
			{
				// Scales x and z from the range −radius..radius into 0..1, so outer vertices touch
				// the UV edge and inner ones fall inside it.
				uv[i] = new Vector2(vertices[i].x / radius / 2 + 0.5f, vertices[i].z / radius / 2 + 0.5f);
			}



			return new Mesh { vertices = vertices, triangles = triangles, uv = uv };
		}
	}
}
