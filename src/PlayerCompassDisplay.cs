/*
 * Draws a compass picture near the lower middle of the screen, turned against the object's yaw,
 * only while the sleep level is below 1.
 */
using UnityEngine;

[System.Serializable]
public class PlayerCompassDisplay : MonoBehaviour {
	public Texture2D itsCompassPicture;
	
	private Transform itsTransform;
	private int itsSleepLevel;
	
	public void Awake() {
		itsTransform = transform;
		// Starting at 1 keeps the compass hidden until ChangeSleepLevel sets a lower level.
		itsSleepLevel = 1;
	}
	
	public void OnGUI() {
		if (itsSleepLevel < 1) {
			useGUILayout = false;
			
			GUI.matrix = ScreenManager.GetGuiMatrix(new Vector2(0.5f, 0.76f), 0.5f, -itsTransform.rotation.eulerAngles.y);
			
			GUI.DrawTexture(new Rect(-64, -64, 128, 128), itsCompassPicture);
		}
	}
	
	public void ChangeSleepLevel(int theLevel) { itsSleepLevel = theLevel; }
}
