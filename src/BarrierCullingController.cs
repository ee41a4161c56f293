/*
 * Hides this barrier's renderer when, seen from the main camera, it lies in the shadow of a
 * 15-unit circle around the origin, unless birdseye mode is on. The camera and the birdseye flag
 * are static, so SetBirdseyeMode affects every instance.
 */
using UnityEngine;
using System.Collections;

public class BarrierCullingController : MonoBehaviour {

	static Camera itsCamera;
	static bool isBirdseye;

	public IEnumerator Start()
	{
		Transform theTransform = null;
		Renderer theRenderer = null;
		Transform theCameraTransform = null;
		
		Vector2 theCurrentPoint;
		Vector2 theCameraPoint;
		float theCameraPointR;
		
		float theHideAngle;
		
		bool theViewFlag;
		bool theHideFlag;
		
		float theRad2Deg;
		
		if(!itsCamera)		itsCamera = Camera.main;
		
		theTransform       = this.transform;
		theRenderer        = this.renderer;
		theCameraTransform = itsCamera.transform;
		
		theHideFlag = false;
		
		theRad2Deg = Mathf.Rad2Deg;
		
		yield return new WaitForSeconds(Random.Range(1, 2));
		while(true)
		{
			theViewFlag = true;
			if(!isBirdseye)
			{
				theCameraPoint  = new Vector2(theCameraTransform.position.x, theCameraTransform.position.z);
				theCameraPointR = theCameraPoint.magnitude;
				
				// Culling needs the camera over 25 units out horizontally, which also keeps 15/R
				// valid for Asin.
				if(25 < theCameraPointR)
				{
					theCurrentPoint = new Vector2(theTransform.position.x, theTransform.position.z);
				
					// Angle from the camera to a tangent of the 15-unit circle; R = 30 gives 30°.
					theHideAngle = Mathf.Asin(15/theCameraPointR) * theRad2Deg;
				
					if(90 - theHideAngle < Vector2.Angle(theCameraPoint, theCurrentPoint))
						theViewFlag = theHideAngle < Vector2.Angle(theCameraPoint - theCurrentPoint, theCameraPoint);
				}
			}
			
			// change visibility flag
			if(theViewFlag == theHideFlag)
			{
				theHideFlag = !theViewFlag;
				
				theRenderer.enabled = theViewFlag;
			}

			yield return new WaitForSeconds(theHideFlag ? 0.2f : Random.Range(1.9f, 2.1f));

		}
	}
	
	public static void SetBirdseyeMode(bool theValue)
	{
		isBirdseye = theValue;
	}

}
