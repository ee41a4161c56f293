/*
 * Makes a ball hop and then burst once it has rolled away from where it settled. Start waits for
 * the ball to settle and records that spot. It then waits for the ball to move away, spawns a jump
 * effect, stops the ball and kicks it upward. When the ball stops rising, Start spawns an
 * explosion and destroys the ball. OnExplosion pushes it by half the blast's power meanwhile.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BallAction : MonoBehaviour {
	public GameObject itsBallExplosion;
	public GameObject itsBallJump;

	private Transform itsTransform;
	private Rigidbody itsRigidbody;
	private Vector3 itsStartPoint;

	public void Awake() {
		itsTransform = transform;
		itsRigidbody = rigidbody;
	}

	public IEnumerator Start() {
		yield return new WaitForSeconds(1);
		// The start point is taken one second after spawn. The ball must then get 0.5 units from
		// it, checked each second, and then 5 units, checked every 0.1 seconds.
		itsStartPoint = itsTransform.position;

		while(0.5f > Vector3.Distance(itsTransform.position, itsStartPoint)) yield return new WaitForSeconds(1);
		while(5 > Vector3.Distance(itsTransform.position, itsStartPoint)) yield return new WaitForSeconds(0.1f);

		Instantiate(itsBallJump, itsTransform.position - Vector3.up * 0.5f, Quaternion.identity);

		// Adding the negated velocity as a VelocityChange brings the ball to rest, so the upward
		// impulse that follows starts the hop from a standstill.
		itsRigidbody.AddForce(itsRigidbody.velocity * -1, ForceMode.VelocityChange);
		yield return null;

		itsRigidbody.AddForce(Vector3.up * 5.5f, ForceMode.Impulse);
		// This wait lets the impulse lift the ball before the loop below tests for upward speed,
		// so the explosion comes at the top of the hop.
		yield return new WaitForSeconds(0.1f);

		while(0 < itsRigidbody.velocity.y) yield return new WaitForSeconds(0.1f);

		Instantiate(itsBallExplosion, itsTransform.position, Quaternion.identity);
		Destroy(gameObject);
	}

	public void OnExplosion(Vector3 thePower) {
		itsRigidbody.AddForceAtPosition(thePower * 0.5f, itsTransform.position, ForceMode.Impulse);
	}
}
