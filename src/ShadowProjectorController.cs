/*
 * Enables each shadow projector only while the shared static flag is on and the object lies near
 * the main camera's forward view. Awake disables the projector and records its orthographic size
 * and world rotation. LateUpdate re-tests every frame against one camera shared by all instances.
 */
using UnityEngine;

[System.Serializable]
public class ShadowProjectorController : MonoBehaviour
{
	public float itsViewRange;
	public float itsCloseRange;
	
	private static Camera itsCamera;
	
	private static bool isShadowEnable;
	
	private Transform itsTransform;
	
	private Projector itsProjector;
	private Transform itsCameraTransform;
	private float itsProjectorSize;
	private Vector3 itsWorldAngle;
	
	private bool isProjectorActive;
	
	public virtual void Awake() {
		itsTransform = transform;
		
		itsProjector = (Projector)GetComponent(typeof(Projector));
		
		itsProjector.enabled = false;
		
		itsProjectorSize = itsProjector.orthographicSize;
		
		itsWorldAngle = itsTransform.eulerAngles;
		
		isProjectorActive = false;
	}
	
	public virtual void Start() {
		if(!itsCamera) {
			itsCamera = Camera.main;
		}
		
		itsCameraTransform = itsCamera.transform;
	}
	
	public virtual void LateUpdate() {
		var theLocalPosition = Vector3.zero;
		
		var theCameraVector = Vector2.zero;
		
		var theCameraRange = 0f;
		var theCameraAngle = 0f;
		
		var theNewActiveFlag = false;
		
		theNewActiveFlag = false;
		
		if(isShadowEnable) {
			// Only the camera-local x and z are used, so height relative to the camera is ignored.
			theLocalPosition = itsCameraTransform.InverseTransformPoint(itsTransform.position);
			
			theCameraVector = new Vector2(theLocalPosition.x, theLocalPosition.z);
			
			theCameraRange = theCameraVector.magnitude;
			
			if(itsViewRange > theCameraRange && itsCloseRange < theCameraRange) {
				theCameraAngle = Vector2.Angle(theCameraVector, Vector2.up);
				
				// Widens the fixed angle by the projector's angular size at this range. For
				// example, size 1 at range 10 adds atan(0.1) ≈ 5.7°, allowing up to about 43.3°
				// off the camera's forward axis.
				if(37.589f + Mathf.Atan(itsProjectorSize / theCameraRange) * Mathf.Rad2Deg > theCameraAngle) {
					theNewActiveFlag = true;
					
					// Restores the recorded world rotation so a rotating parent does not turn the
					// shadow.
					itsTransform.eulerAngles = itsWorldAngle;
				}
			}
		}
		
		// Writes Projector.enabled only when the result changes.
		if(theNewActiveFlag != isProjectorActive) {
			isProjectorActive = theNewActiveFlag;
			
			itsProjector.enabled = theNewActiveFlag;
		}
	}
	
	public static void SetShadowEnable(bool theValue) {
		isShadowEnable = theValue;
	}
}
