/*
 * Spawns itsGrenadeCount grenades at this position, one per frame after a first frame's wait. It
 * throws each one upward in a random direction and runs the ReleaseGrenade coroutine with
 * itsGrenadeTime on that grenade's own GrenadeAction.
 */
using UnityEngine;
using System.Collections;

public class DangerExplosionAction : MonoBehaviour {

	public GameObject itsGrenade;
	public int itsGrenadeCount;
	public float itsGrenadeTime;
	
	public IEnumerator Start()
	{
		int theIndex = 0;

		Vector2 theBaseDirection = Vector2.zero;
		Vector3 theForceDirection = Vector3.zero;
		Rigidbody theRigidbody = null;

		yield return null;

		for(theIndex = 0; theIndex < itsGrenadeCount; theIndex++)
		{
			yield return null;
	
			theBaseDirection = Random.insideUnitCircle;
			// y = sqrt(1 − |v|²) lifts the disc point onto the upper unit hemisphere, so the
			// direction has length 1 and never points down; (0.6, 0) gives y 0.8.
			theForceDirection = new Vector3(theBaseDirection.x, Mathf.Sqrt(1 - theBaseDirection.magnitude * theBaseDirection.magnitude), theBaseDirection.y);
            
			theRigidbody = ((GameObject)Instantiate(itsGrenade, this.transform.position, Quaternion.identity)).rigidbody;
			theRigidbody.transform.Translate(theForceDirection, Space.World);
			
			theRigidbody.isKinematic = false;
			theRigidbody.useGravity = true;
			theRigidbody.AddForce(theForceDirection * Random.Range(0.5f, 5), ForceMode.Impulse);

			((GrenadeAction)theRigidbody.GetComponent(typeof(GrenadeAction))).StartCoroutine(((GrenadeAction)theRigidbody.GetComponent(typeof(GrenadeAction))).ReleaseGrenade(itsGrenadeTime));
		}
		
	}
}
