/*
 * Detects a falling meteor's impact, spawns an explosion unless it hit a Monolith-tagged object,
 * and removes the meteor. FixedUpdate sweeps ahead along the velocity for one step's travel, so
 * fast meteors register before passing through. OnCollisionEnter catches direct contacts. Start
 * removes any meteor still unhit after ten seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MeteorMotor : MonoBehaviour {
	public GameObject itsExplosion;

	private Transform itsTransform;
	private Rigidbody itsRigidbody;
	private bool isCollided;

	public IEnumerator Start() {
		itsTransform = transform;
		itsRigidbody = rigidbody;
		isCollided = false;

		yield return new WaitForSeconds(10);

		if(!isCollided) Destroy(gameObject);
	}

	public void FixedUpdate() {
		Vector3 theVelocity;
		var theRay = new RaycastHit();

		theVelocity = itsRigidbody.velocity;
		if(itsRigidbody.SweepTest(theVelocity, out theRay, theVelocity.magnitude * Time.deltaTime)) CollideGround(theRay.transform);
	}

	public void OnCollisionEnter(Collision theCollision) {
		CollideGround(theCollision.transform);
	}

	private void CollideGround(Transform theTarget) {
		// isCollided makes the sweep and the collision callback act only once between them.
		if(!isCollided) {
			isCollided = true;

			if(theTarget.tag != "Monolith" && itsExplosion) Instantiate(itsExplosion, itsTransform.position + Vector3.up * 0.1f, Quaternion.identity);
			Destroy(gameObject);
		}
	}
}
