/*
 * Decides when a thrown grenade bursts and then removes it. itsFireStatus holds the shared state:
 * 0 armed, 1 explode, 2 remove without exploding after touching a "Monolith"-tagged object, 3
 * finished. OnCollisionEnter and the sweep only set it while it is 0, and only FixedUpdate spawns
 * the explosion and destroys the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GrenadeAction : MonoBehaviour
{
	public GameObject	itsExplosion;
	
	private Rigidbody	itsRigidbody;
	private int			itsFireStatus;
	private Vector3		itsLastVelocity;
	private bool		isTimerActive;
	
	public virtual void Awake()
	{
		itsRigidbody = rigidbody;
		itsFireStatus = 0;
		itsLastVelocity = Vector3.zero;
		isTimerActive = false;
	}
	
	public virtual void FixedUpdate()
	{
		Vector3 theVelocity = default(Vector3);
		RaycastHit theHitInfo = default(RaycastHit);
		theVelocity = itsRigidbody.velocity;
		// Sweeps ahead by this step's travel distance, so a fast grenade is caught before it can
		// pass through a thin collider between physics steps.
		if (((itsFireStatus < 1) && itsRigidbody.SweepTest(theVelocity, out theHitInfo, (theVelocity.magnitude * Time.deltaTime))))
		{
			itsFireStatus = ((theHitInfo.transform.tag == "Monolith") ? 2 : 1);
		}
		if (((itsFireStatus < 1) && isTimerActive))
		{
			// Once the release timer has run, a velocity change larger than 49 × deltaTime counts
			// as a hit even without a collision; at a 0.02 s step that is 0.98.
			if (((49 * Time.deltaTime) < (theVelocity - itsLastVelocity).magnitude))
			{
				itsFireStatus = 1;
			}
		}
		itsLastVelocity = theVelocity;
		if (((0 < itsFireStatus) && (itsFireStatus < 3)))
		{
			if ((itsFireStatus == 1))
			{
				Object.Instantiate(itsExplosion, (transform.position + (Vector3.up * 0.1f)), Quaternion.identity);
			}
			itsFireStatus = 3;
			Object.Destroy(gameObject);
		}
	}
	
	public virtual void OnCollisionEnter(Collision theCollision)
	{
		if ((itsFireStatus < 1))
		{
			itsFireStatus = ((theCollision.transform.tag == "Monolith") ? 2 : 1);
		}
	}
	
	public virtual IEnumerator ReleaseGrenade(float theTimeLimit)
	{
		yield return new WaitForSeconds(theTimeLimit);
		isTimerActive = true;
	}
}
