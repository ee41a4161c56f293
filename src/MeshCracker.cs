/// <summary>
/// Holds only a public thickness, 0.1 by default, and has no behaviour of its own.
/// </summary>
[System.Serializable]
public class MeshCracker : UnityEngine.MonoBehaviour
{
	public float itsThickness = 0.1f;
}
