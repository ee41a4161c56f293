// Stand-in for Unity's art, sound and camera components: plain data with a name. Renderers,
// lights and projectors only keep their state (nothing is drawn); AudioSource prints
// "sound NAME" when it plays; Camera does the view maths that rays and viewport points need.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string name, string text) { this.name = name; this.text = text; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; }
	}

	public class Mesh : Object
	{
		Vector3[] theVertices = new Vector3[0];
		internal Vector3 theCenter, theExtents;
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Vector4[] tangents = new Vector4[0];
		internal Vector3[] normals = new Vector3[0];

		public Vector3[] vertices { get { return (Vector3[])theVertices.Clone(); } set { theVertices = (Vector3[])value.Clone(); } }

		public void Clear() { theVertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; tangents = new Vector4[0]; normals = new Vector3[0]; }
		// Reorders for the graphics card in Unity; nothing to do here.
		public void Optimize() { }

		public void RecalculateBounds()
		{
			if (theVertices.Length == 0) { theCenter = theExtents = Vector3.zero; return; }
			Vector3 min = theVertices[0], max = theVertices[0];
			foreach (Vector3 v in theVertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			theCenter = (min + max) / 2;
			theExtents = (max - min) / 2;
		}

		public void RecalculateNormals()
		{
			normals = new Vector3[theVertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 n = Vector3.Cross(theVertices[triangles[i + 1]] - theVertices[triangles[i]], theVertices[triangles[i + 2]] - theVertices[triangles[i]]);
				for (int k = 0; k < 3; k++) normals[triangles[i + k]] += n;
			}
			for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
		}
	}

	public class MeshFilter : Component
	{
		internal Mesh sharedMesh;
		[NonSerialized] bool isOwnMesh;
		// As in Unity, the first read gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (!isOwnMesh)
				{
					Mesh copy = new Mesh { name = sharedMesh == null ? "mesh" : sharedMesh.name + " Instance" };
					if (sharedMesh != null)
					{
						copy.vertices = sharedMesh.vertices; copy.triangles = sharedMesh.triangles; copy.uv = sharedMesh.uv;
						copy.RecalculateBounds();
					}
					sharedMesh = copy;
					isOwnMesh = true;
				}
				return sharedMesh;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] bool isOwnMaterials;
		// As in Unity, the first read gives this renderer its own copies of its materials.
		public Material[] materials
		{
			get
			{
				if (!isOwnMaterials) { sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m)); isOwnMaterials = true; }
				return sharedMaterials;
			}
		}
		public Material material { get { return materials.Length == 0 ? null : materials[0]; } set { sharedMaterials = new Material[] { value }; isOwnMaterials = true; } }
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Projector : Behaviour
	{
		public float orthographicSize = 1, aspectRatio = 1;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play() { Print(clip); }
		// Nothing plays on here, so there is nothing to stop.
		public void Stop() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Print(clip); }
		static void Print(AudioClip clip) { if (clip != null) Console.WriteLine("sound " + clip.name); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Shader
	{
		// Compiles shaders ahead in Unity; nothing is drawn here.
		public static void WarmupAllShaders() { }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, farClipPlane = 1000;
		const float nearClipPlane = 0.3f;
		public float aspect { get { return Screen.width / (float)Screen.height; } }

		// The enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject o in Engine.theObjects)
					if (o.tag == "MainCamera" && o.isLive) { Camera c = o.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}

		public Ray ViewportPointToRay(Vector3 p)
		{
			float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 local = new Vector3((p.x * 2 - 1) * h * aspect, (p.y * 2 - 1) * h, 1);
			Vector3 direction = transform.rotation * local;
			return new Ray(transform.position + direction * nearClipPlane, direction);
		}

		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0)); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(local.x / (local.z * h * aspect) / 2 + 0.5f, local.y / (local.z * h) / 2 + 0.5f, local.z);
		}
	}
}
