/*
 * Shows the text asset's contents as a label floating at a child light, then dims the light and
 * text together and removes itself. Start waits 1.5 seconds, then lowers itsDimLevel at 0.667 per
 * second (about 1.5 seconds to zero), scaling both the light's base intensity and the text alpha;
 * OnGUI places the label each frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MonumentMessageAction : MonoBehaviour {
	public TextAsset itsVersionText;
	public GUIStyle itsTextStyle;
	
	private Camera itsMainCamera;
	private Transform itsLightTransform;
	private Light itsLight;
	private string itsVersionString;
	private Vector3 itsCenterPoint;
	private float itsBaseIntensity;
	private float itsDimLevel;
	
	public IEnumerator Start() {
		Color theColor;
		
		itsMainCamera = Camera.main;
		itsLightTransform = transform.Find("MonumentLight");
		itsLight = itsLightTransform.light;
		itsVersionString = itsVersionText.text;
		itsCenterPoint = itsLightTransform.position + Vector3.up * 0.1f;
		itsBaseIntensity = itsLight.intensity;
		itsDimLevel = 1f;
		
		yield return new WaitForSeconds(1.5f);
		
		while (0 < itsDimLevel) {
			if (0 < (itsDimLevel -= 0.667f * Time.deltaTime)) {
				itsLight.intensity = itsBaseIntensity * itsDimLevel;
				theColor = itsTextStyle.normal.textColor;
				theColor.a = itsDimLevel;
				itsTextStyle.normal.textColor = theColor;
			}
			else itsDimLevel = 0;
			
			yield return null;
		}
		Destroy(gameObject);
	}
	
	public void OnGUI() {
		Vector3 theScreenPoint;
		
		useGUILayout = false;
		
		theScreenPoint = itsMainCamera.WorldToViewportPoint(itsCenterPoint);
		// Viewport y grows upward and GUI y downward, hence the flip; the scale 4.5/z is 1 at 4.5
		// units depth and 0.5 at 9.
		GUI.matrix = ScreenManager.GetGuiMatrix(new Vector2(theScreenPoint.x, 1f - theScreenPoint.y), 4.5f / theScreenPoint.z, 0);
		
		GUI.Label(new Rect(-250, -150, 500, 300), itsVersionString, itsTextStyle);
	}
}
