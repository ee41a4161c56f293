/// <summary>
/// Replaces the MeshFilter's mesh with a thin box, 10 by 10 in x and z and itsThickness high,
/// centred on the object, then maps a texture rectangle onto its top and bottom. Awake builds the
/// geometry, calls SetupUV and hands the mesh to any MeshCollider; SetUV can be called afterwards
/// to change the rectangle or its rotation. Both SetUV and SetupUV need Awake to have run first,
/// since they write to the mesh it creates.
/// </summary>
[System.Serializable]
public class PlaneToPanel : UnityEngine.MonoBehaviour
{
	public float itsThickness;

	public UnityEngine.Rect itsUvRect;

	public int itsUvDirection;

	private UnityEngine.Mesh itsMesh;

	public PlaneToPanel()
	{
		this.itsThickness = 0.001f;
		this.itsUvRect = new UnityEngine.Rect(0, 0, 1, 1);
	}

	public virtual void Awake()
	{
		{
			UnityEngine.Vector3[] vertices = null;
			int[] polygons = null;
			UnityEngine.Vector4[] tangents = null;
			UnityEngine.MeshCollider theCollider = null;
			vertices = new UnityEngine.Vector3[8];
			// Vertices 0 to 3 are the top corners and 4 to 7 the bottom ones in the same x and z
			// order, so index + 4 is the corner directly below.
			vertices[0] = new UnityEngine.Vector3(5, itsThickness / 2, -5);
			vertices[1] = new UnityEngine.Vector3(-5, itsThickness / 2, -5);
			vertices[2] = new UnityEngine.Vector3(5, itsThickness / 2, 5);
			vertices[3] = new UnityEngine.Vector3(-5, itsThickness / 2, 5);
			vertices[4] = new UnityEngine.Vector3(5, -itsThickness / 2, -5);
			vertices[5] = new UnityEngine.Vector3(-5, -itsThickness / 2, -5);
			vertices[6] = new UnityEngine.Vector3(5, -itsThickness / 2, 5);
			vertices[7] = new UnityEngine.Vector3(-5, -itsThickness / 2, 5);
			// Twelve triangles: top at 0 to 5, bottom at 6 to 11 and the four sides at 12 to 35,
			// all sharing the eight corners, so each corner gets one normal averaged over the
			// faces that meet there.
			polygons = new int[36];
			polygons[0] = 0;
			polygons[1] = 1;
			polygons[2] = 2;
			polygons[3] = 1;
			polygons[4] = 3;
			polygons[5] = 2;
			polygons[6] = 5;
			polygons[7] = 4;
			polygons[8] = 7;
			polygons[9] = 4;
			polygons[10] = 6;
			polygons[11] = 7;
			polygons[18] = 0;
			polygons[19] = 4;
			polygons[20] = 1;
			polygons[21] = 4;
			polygons[22] = 5;
			polygons[23] = 1;
			polygons[12] = 1;
			polygons[13] = 5;
			polygons[14] = 3;
			polygons[15] = 5;
			polygons[16] = 7;
			polygons[17] = 3;
			polygons[24] = 3;
			polygons[25] = 7;
			polygons[26] = 2;
			polygons[27] = 7;
			polygons[28] = 6;
			polygons[29] = 2;
			polygons[30] = 2;
			polygons[31] = 6;
			polygons[32] = 0;
			polygons[33] = 6;
			polygons[34] = 4;
			polygons[35] = 0;
			tangents = new UnityEngine.Vector4[8];
			tangents[0] = new UnityEngine.Vector4(-1, 0, 0, -1);
			tangents[1] = new UnityEngine.Vector4(-1, 0, 0, -1);
			tangents[2] = new UnityEngine.Vector4(-1, 0, 0, -1);
			tangents[3] = new UnityEngine.Vector4(-1, 0, 0, -1);
			tangents[4] = new UnityEngine.Vector4(-1, 0, 0, -1);
			tangents[5] = new UnityEngine.Vector4(-1, 0, 0, -1);
			tangents[6] = new UnityEngine.Vector4(-1, 0, 0, -1);
			tangents[7] = new UnityEngine.Vector4(-1, 0, 0, -1);
			itsMesh = ((UnityEngine.MeshFilter)GetComponent(typeof(UnityEngine.MeshFilter))).mesh;
			itsMesh.Clear();
			itsMesh.vertices = vertices;
			itsMesh.triangles = polygons;
			itsMesh.Optimize();
			itsMesh.RecalculateBounds();
			itsMesh.RecalculateNormals();
			// All tangents are equal, so any vertex reordering by Optimize leaves them correct.
			itsMesh.tangents = tangents;
			SetupUV();
			theCollider = (UnityEngine.MeshCollider)GetComponent(typeof(UnityEngine.MeshCollider));
			if (theCollider != null)
			{
				if (theCollider.enabled)
				{
					theCollider.sharedMesh = itsMesh;
				}
				else
				{
					// A disabled collider is switched on just to take the mesh and then off again,
					// leaving its enabled state unchanged.
					theCollider.enabled = true;
					theCollider.sharedMesh = itsMesh;
					theCollider.enabled = false;
				}
			}
		}
	}

	public virtual void SetUV(UnityEngine.Rect theRect, int theDirection)
	{
		{
			itsUvRect = theRect;
			itsUvDirection = theDirection;
			SetupUV();
		}
	}

	private void SetupUV()
	{
		{
			float minX = 0;
			float maxX = 0;
			float minY = 0;
			float maxY = 0;
			UnityEngine.Vector2[] uvs = null;
			minX = UnityEngine.Mathf.Clamp(itsUvRect.xMin, 0, 1);
			maxX = UnityEngine.Mathf.Clamp(itsUvRect.xMax, 0, 1);
			// V is flipped, so the rectangle's y counts down from the top of the texture: Rect(0,
			// 0, 0.5, 0.5) gives minY 1 and maxY 0.5; values outside 0 to 1 are pinned to the
			// edges.
			minY = 1 - UnityEngine.Mathf.Clamp(itsUvRect.yMin, 0, 1);
			maxY = 1 - UnityEngine.Mathf.Clamp(itsUvRect.yMax, 0, 1);
			uvs = new UnityEngine.Vector2[8];
			// Each case passes the same four corner UVs one step further around the quad, a 90
			// degree turn; any value other than 0, 1 or 2 takes the default turn.
			switch (itsUvDirection)
			{
				case 0:
					uvs[0] = new UnityEngine.Vector2(minX, minY);
					uvs[1] = new UnityEngine.Vector2(maxX, minY);
					uvs[2] = new UnityEngine.Vector2(minX, maxY);
					uvs[3] = new UnityEngine.Vector2(maxX, maxY);
					break;
				case 1:
					uvs[1] = new UnityEngine.Vector2(minX, minY);
					uvs[3] = new UnityEngine.Vector2(maxX, minY);
					uvs[0] = new UnityEngine.Vector2(minX, maxY);
					uvs[2] = new UnityEngine.Vector2(maxX, maxY);
					break;
				case 2:
					uvs[3] = new UnityEngine.Vector2(minX, minY);
					uvs[2] = new UnityEngine.Vector2(maxX, minY);
					uvs[1] = new UnityEngine.Vector2(minX, maxY);
					uvs[0] = new UnityEngine.Vector2(maxX, maxY);
					break;
				default:
					uvs[2] = new UnityEngine.Vector2(minX, minY);
					uvs[0] = new UnityEngine.Vector2(maxX, minY);
					uvs[3] = new UnityEngine.Vector2(minX, maxY);
					uvs[1] = new UnityEngine.Vector2(maxX, maxY);
					break;
			}
			// The bottom corners copy the top ones, so the bottom face shows the same region.
			uvs[4] = uvs[0];
			uvs[5] = uvs[1];
			uvs[6] = uvs[2];
			uvs[7] = uvs[3];
			itsMesh.uv = uvs;
		}
	}
}
