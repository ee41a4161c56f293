/*
 * Makes a board that scores once it is knocked flat and reacts to blasts differently while upright
 * or fallen. Start waits about ten seconds, then polls each second until the forward axis is
 * within about 30 degrees of vertical. It then adds itsScore through GameScoreProbe and clears
 * isStanding, which switches OnExplosion to its fallen branch.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BoardAction : MonoBehaviour {
	public int itsScore;

	private Transform itsTransform;
	private Rigidbody itsRigidbody;
	private bool isStanding;

	public void Awake() {
		itsTransform = transform;
		itsRigidbody = rigidbody;
		isStanding = true;
	}

	public IEnumerator Start() {
		yield return new WaitForSeconds(Random.Range(9.5f, 10.5f));
		while(0.866f > Mathf.Abs(itsTransform.forward.y)) yield return new WaitForSeconds(1);

		(GetComponent(typeof(GameScoreProbe)) as GameScoreProbe).IncreaseScore(itsScore);
		isStanding = false;
	}

	public void OnExplosion(Vector3 thePower) {
		float theMagnitude;
		// Blasts of magnitude 3 or less do nothing; a magnitude of 5 gives 2.
		theMagnitude = thePower.magnitude - 3;
		if(0 < theMagnitude) {
			if(isStanding) {
				var theTransformedPower = itsTransform.InverseTransformDirection(thePower);
				// The sign of the blast's local z picks which way the board tips. With
				// theMagnitude 2 and the blast on its front side, theMulti is 2, giving a forward
				// impulse of 12 and a torque of 12 about world x.
				var theMulti = Mathf.Sign(theTransformedPower.z) * theMagnitude;
				itsRigidbody.AddForce(itsTransform.forward * (theMulti * 6) + Vector3.up * theMagnitude * 2, ForceMode.Impulse);
				itsRigidbody.AddTorque(Vector3.right * (theMulti * 6), ForceMode.Impulse);
			} else {
				// Once fallen, the board is pushed along the blast plus upward and spun about a
				// random axis.
				itsRigidbody.AddForce(thePower * 3 + Vector3.up * theMagnitude * 3, ForceMode.Impulse);
				itsRigidbody.AddTorque(Random.insideUnitSphere.normalized * (theMagnitude * 5), ForceMode.Impulse);
			}
		}
	}
}
