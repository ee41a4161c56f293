using UnityEngine;

/// <summary>
/// Maps the scripts' 800 x 600 GUI layout to the screen, and tells every object when the screen
/// size changes, through its ChangeGuiMatrix handler.
/// </summary>
public class ScreenManager : MonoBehaviour {
	private int itsScreenWidth;
	private int itsScreenHeight;

	public void Awake() {
		itsScreenWidth = Screen.width;
		itsScreenHeight = Screen.height;
	}

	public void Update() {
		if(itsScreenWidth != Screen.width || itsScreenHeight != Screen.height) {
			itsScreenWidth = Screen.width;
			itsScreenHeight = Screen.height;

			Matrix4x4 theGuiMatrix = GetGuiMatrix(Vector2.zero, 1, 0);
			foreach(GameObject theObject in FindObjectsOfType(typeof(GameObject))) theObject.SendMessage("ChangeGuiMatrix", theGuiMatrix, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The layout's origin goes to thePivot, given in fractions of the screen from the top left. The
	/// layout is scaled to fit the screen, times theScale, and turned by theAngle degrees. For
	/// example, on a 1600 x 1200 screen a pivot of (0.5, 0.76) puts the origin at pixel (800, 912).
	/// </summary>
	public static Matrix4x4 GetGuiMatrix(Vector2 thePivot, float theScale, float theAngle) {
		float theFit = Mathf.Min(Screen.width / 800.0f, Screen.height / 600.0f);
		return Matrix4x4.TRS(new Vector3(thePivot.x * Screen.width, thePivot.y * Screen.height, 0), Quaternion.Euler(0, 0, theAngle), new Vector3(theFit * theScale, theFit * theScale, 1));
	}
}
