/*
 * Makes a fence piece that stays fixed until a blast of magnitude over 1 frees it, after which it
 * flies and scores. While it is kinematic, OnExplosion lifts it by 0.03 per unit of power. If a
 * short downward sweep then finds nothing below, gravity and physics are turned on. Once free,
 * each blast pushes it and adds a floored score through GameScoreProbe.
 */
using UnityEngine;

[System.Serializable]
public class FenceAction : MonoBehaviour {
	public float itsScoreRate;

	private Transform itsTransform;
	private Rigidbody itsRigidbody;

	public void Awake() {
		itsTransform = transform;
		itsRigidbody = rigidbody;
	}

	public void OnExplosion(Vector3 thePower) {
		var theMagnitude = 0f;
		var theRay = new RaycastHit();

		theMagnitude = thePower.magnitude - 1;
		if(0 < theMagnitude) {
			if(itsRigidbody.isKinematic) {
				itsTransform.Translate(Vector3.up * (thePower.magnitude * 0.03f), Space.World);

				// The 0.01 sweep checks whether the lift cleared whatever the fence rested on.
				if(!itsRigidbody.SweepTest(Vector3.up * -1, out theRay, 0.01f)) {
					itsRigidbody.useGravity = true;
					itsRigidbody.isKinematic = false;
				}
			}

			if(!itsRigidbody.isKinematic) {
				// Below a reduced magnitude of 10, the push follows the blast, applied just above
				// the origin. From 10 up, the direction is flattened and an equal upward part is
				// added. A power of magnitude 11 launches the fence at 45 degrees with an impulse
				// of about 10 × 7.071 × 1.414 ≈ 100.
				if(10 > theMagnitude) {
					itsRigidbody.AddForceAtPosition(thePower.normalized * theMagnitude * 30, itsTransform.position + Vector3.up * 0.05f, ForceMode.Impulse);
					itsRigidbody.AddTorque(Random.insideUnitSphere.normalized * (theMagnitude * 0.2f), ForceMode.Impulse);
				} else {
					itsRigidbody.AddForce(((thePower - Vector3.up * thePower.y).normalized + Vector3.up) * theMagnitude * 7.071f, ForceMode.Impulse);
					itsRigidbody.AddTorque(Random.insideUnitSphere.normalized * (theMagnitude * 2.5f), ForceMode.Impulse);
				}

				(GetComponent(typeof(GameScoreProbe)) as GameScoreProbe).IncreaseScore(Mathf.FloorToInt(theMagnitude * itsScoreRate));
			}
		}
	}
}
