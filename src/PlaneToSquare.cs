/// <summary>
/// Replaces the MeshFilter's mesh with one flat square, 10 by 10 in x and z at y 0, and maps a
/// clamped texture rectangle onto it in one of four 90 degree turns. Awake builds the mesh, calls
/// SetupUV and gives the mesh to any MeshCollider; SetUV changes the mapping later and, like
/// SetupUV, needs Awake to have run.
/// </summary>
[System.Serializable]
public class PlaneToSquare : UnityEngine.MonoBehaviour
{
	public UnityEngine.Rect itsUvRect;

	public int itsUvDirection;

	private UnityEngine.Mesh itsMesh;

	public PlaneToSquare()
	{
		this.itsUvRect = new UnityEngine.Rect(0, 0, 1, 1);
	}

	public virtual void Awake()
	{
		{
			UnityEngine.Vector3[] vertices = null;
			int[] polygons = null;
			UnityEngine.Vector4[] tangents = null;
			UnityEngine.MeshCollider theCollider = null;
			vertices = new UnityEngine.Vector3[4];
			vertices[0] = new UnityEngine.Vector3(5, 0, -5);
			vertices[1] = new UnityEngine.Vector3(-5, 0, -5);
			vertices[2] = new UnityEngine.Vector3(5, 0, 5);
			vertices[3] = new UnityEngine.Vector3(-5, 0, 5);
			polygons = new int[6];
			// Two triangles sharing the edge from vertex 1 to vertex 2.
			polygons[0] = 0;
			polygons[1] = 1;
			polygons[2] = 2;
			polygons[3] = 1;
			polygons[4] = 3;
			polygons[5] = 2;
			tangents = new UnityEngine.Vector4[4];
			tangents[0] = new UnityEngine.Vector4(-1, 0, 0, -1);
			tangents[1] = new UnityEngine.Vector4(-1, 0, 0, -1);
			tangents[2] = new UnityEngine.Vector4(-1, 0, 0, -1);
			tangents[3] = new UnityEngine.Vector4(-1, 0, 0, -1);
			itsMesh = ((UnityEngine.MeshFilter)GetComponent(typeof(UnityEngine.MeshFilter))).mesh;
			itsMesh.Clear();
			itsMesh.vertices = vertices;
			itsMesh.triangles = polygons;
			itsMesh.Optimize();
			itsMesh.RecalculateBounds();
			itsMesh.RecalculateNormals();
			// Every tangent is the same, so any vertex reordering by Optimize does not affect
			// them.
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
					// Briefly enabling a disabled collider lets it take the mesh without changing
					// whether it ends up enabled.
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
			// Rect y counts from the top of the texture, hence 1 minus the clamped value.
			minY = 1 - UnityEngine.Mathf.Clamp(itsUvRect.yMin, 0, 1);
			maxY = 1 - UnityEngine.Mathf.Clamp(itsUvRect.yMax, 0, 1);
			uvs = new UnityEngine.Vector2[4];
			// Directions other than 0, 1 and 2, negatives included, all use the default turn.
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
			itsMesh.uv = uvs;
		}
	}
}
