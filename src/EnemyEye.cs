/*
 * Checks whether the Player-tagged object, looked up once and shared by all instances through a
 * static field, is in sight. GetTarget returns it within itsRearSight in any direction, or farther
 * out inside a limit that shrinks from itsFrontSight ahead to itsRearSight behind.
 */
using UnityEngine;

public class EnemyEye : MonoBehaviour {

	public float itsFrontSight;
	public float itsRearSight;
	
	static GameObject itsTarget;

	Transform itsTransform;
	Transform itsTargetTransform;

	float itsSightDifference;
	float itsDeg2Rad;
	
	public void Awake()
	{
		itsTransform = this.transform;

		itsSightDifference = itsFrontSight - itsRearSight;
		
		itsDeg2Rad = Mathf.Deg2Rad;
	}
	
	public void Start()
	{
		if(!itsTarget) itsTarget = GameObject.FindWithTag("Player");
		
		itsTargetTransform = itsTarget.transform;
	}
	
	public GameObject GetTarget()
	{
		Vector3 thePointPath = Vector3.zero;
		
		float thePointDistance = 0;
		
		float theSightLimit = 0;
		
		GameObject theGameObject = null;

		thePointPath = itsTargetTransform.position - itsTransform.position;
		
		thePointDistance = thePointPath.magnitude - itsRearSight;

		theGameObject = null;
				
		// between near and far then check sight
		if(itsSightDifference > thePointDistance)
		{
			if(0 > thePointDistance) theGameObject = itsTarget;
			else
			{		
				// The band is scaled by (cos angle + 1)/2: with front 10 and rear 2, a target at
				// 90° gives 4, so it is seen out to 6 units.
				theSightLimit =    (Mathf.Cos(Vector3.Angle(thePointPath, itsTransform.forward) * itsDeg2Rad) + 1) / 2 * itsSightDifference;
		
				if(thePointDistance < theSightLimit) theGameObject = itsTarget;
			}
		}
		
		return theGameObject;
	}
}
