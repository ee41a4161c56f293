/*
 * Enables a rectangular shadow projector only while shadows are on for all instances and the
 * projector is close enough to the camera's view. Each LateUpdate takes the projector's
 * camera-space offset in the horizontal plane and checks its distance band and angle. When it
 * passes, the projector is aimed straight down, turned with the parent's yaw and stretched by how
 * steeply the parent points.
 */
using UnityEngine;

[System.Serializable]
public class RectShadowProjectorController : MonoBehaviour {
	public float itsViewRange;
	public float itsCloseRange;
	
	private static Camera itsCamera;
	private static bool isShadowEnable;
	private Transform itsTransform;
	private Projector itsProjector;
	private Transform itsParentTransform;
	private Transform itsCameraTransform;
	private float itsProjectorSize;
	private bool isProjectorActive;
	
	public void Awake() {
		itsTransform = transform;
		itsProjector = (Projector)GetComponent(typeof(Projector));
		
		itsProjector.enabled = false;
		
		itsProjectorSize = itsProjector.orthographicSize;
		
		isProjectorActive = false;
	}
	
	public void Start() {
		if (!itsCamera) itsCamera = Camera.main;
		
		itsParentTransform = itsTransform.parent;
		itsCameraTransform = itsCamera.transform;
	}
	
	public void LateUpdate() {
		Vector3 theViewPosition;
		Vector2 theViewPositionXZ;
		float theLength;
		float theTheta;
		bool theFlag;
		
		theFlag = false;
		if (isShadowEnable) {
			theViewPosition = itsCameraTransform.InverseTransformPoint(itsTransform.position);
			theViewPositionXZ = new Vector2(theViewPosition.x, theViewPosition.z);
			theLength = theViewPositionXZ.magnitude;
			
			if (itsViewRange > theLength && itsCloseRange < theLength) {
				theTheta = Vector2.Angle(theViewPositionXZ, Vector2.up);
				
				// The allowed angle widens by the projector's angular half-size: size 1 at
				// distance 10 adds atan(0.1), about 5.7 degrees, giving a limit near 43.3.
				if (37.589f + Mathf.Atan(itsProjectorSize / theLength) * Mathf.Rad2Deg > theTheta) {
					theFlag = true;
					
					// A parent yaw of 30 gives 420, which wraps to 60.
					itsTransform.eulerAngles = new Vector3(90, 0, Mathf.Repeat(450 - itsParentTransform.eulerAngles.y, 360));
					// A level parent gives aspect 0.07, a vertical one 0.67.
					itsProjector.aspectRatio = (Mathf.Abs(itsParentTransform.forward.y) * 0.6f + 0.07f);
				}
			}
		}
		
		// Enabled is written only when the result changes.
		if (theFlag != isProjectorActive) {
			isProjectorActive = theFlag;
			itsProjector.enabled = theFlag;
		}
	}
	
	public static void SetShadowEnable(bool theValue) { isShadowEnable = theValue; }
}
