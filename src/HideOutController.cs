/*
 * Hides or shows a billboard character depending on whether the main camera's line of sight to it
 * passes the circle of radius 18 around the origin in the XZ plane. A never-ending coroutine polls
 * every 1–1.5 s while the character is visible and every 0.2 s while hidden. It calls HideOut only
 * when the state flips.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HideOutController : MonoBehaviour
{
	private static Camera	itsCamera;
	
	public virtual IEnumerator Start()
	{
		Transform theTransform = null;
		BillboardCharacterHandler theBillboard = null;
		Transform theCameraTransform = null;
		Vector2 theCurrentPoint = default(Vector2);
		Vector2 theCameraPoint = default(Vector2);
		float theCameraPointR = default(float);
		float theHideAngle = default(float);
		bool theViewFlag = default(bool);
		bool theHideFlag = default(bool);
		float theRad2Deg = default(float);
		if (!itsCamera)
		{
			itsCamera = Camera.main;
		}
		theTransform = transform;
		theBillboard = (BillboardCharacterHandler)GetComponent(typeof(BillboardCharacterHandler));
		theCameraTransform = itsCamera.transform;
		theHideFlag = false;
		theRad2Deg = Mathf.Rad2Deg;
		yield return new WaitForSeconds(Random.Range(0.5f, 1f));
		while (true)
		{
			theCameraPoint = new Vector2(theCameraTransform.position.x, theCameraTransform.position.z);
			theCameraPointR = theCameraPoint.magnitude;
			theViewFlag = true;
			// Within 25 of the origin the character always counts as visible.
			if ((25 < theCameraPointR))
			{
				theCurrentPoint = new Vector2(theTransform.position.x, theTransform.position.z);
				// This is the half-angle of the tangents from the camera to the circle; for
				// example, r = 36 gives asin(0.5) = 30°.
				theHideAngle = (Mathf.Asin((18 / theCameraPointR)) * theRad2Deg);
				if ((Vector2.Angle(theCameraPoint, theCurrentPoint) > (90 - theHideAngle)))
				{
					theViewFlag = (theHideAngle < Vector2.Angle((theCameraPoint - theCurrentPoint), theCameraPoint));
				}
			}
			// The flags are equal exactly when the visibility has changed, since theHideFlag holds
			// the negation of the last view.
			if ((theViewFlag == theHideFlag))
			{
				theHideFlag = !theViewFlag;
				theBillboard.HideOut(theHideFlag);
			}
			yield return new WaitForSeconds(((!theHideFlag) ? Random.Range(1f, 1.5f) : 0.2f));
		}
	}
}
