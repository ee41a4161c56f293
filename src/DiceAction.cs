/*
 * Tracks which face of a die is up and scores each change while the die moves. Update is skipped
 * while the rigidbody sleeps. It finds the local axis most aligned with world up and maps it to a
 * face value. When the value differs from the last one, it adds itsUnitScore through
 * GameScoreManager. RefValue returns the current value.
 */
using UnityEngine;

[System.Serializable]
public class DiceAction : MonoBehaviour {
	public int itsUnitScore;

	private Rigidbody itsRigidbody;
	private int itsValue;

	public void Awake() {
		itsRigidbody = rigidbody;
		itsValue = 1;
	}

	public void Update() {
		Vector3 theTransformedVec;
		var theY = 0f;
		var theValue = 0;
		int theLastValue;

		if(!itsRigidbody.IsSleeping()) {
			theTransformedVec = transform.InverseTransformDirection(Vector3.up);
			theY = theTransformedVec.y;
			theValue = 1;

			if(Mathf.Abs(theY) < Mathf.Abs(theTransformedVec.x)) {
				theY = theTransformedVec.x;
				theValue = 2;
			}
			if(Mathf.Abs(theY) < Mathf.Abs(theTransformedVec.z)) {
				theY = theTransformedVec.z;
				theValue = 3;
			}

			theLastValue = itsValue;
			// Local y, x and z pointing up give faces 1, 2 and 3. Opposite faces sum to seven, so
			// local x pointing down gives 5.
			itsValue = (0 < theY) ? theValue : (7 - theValue);

			if(itsValue != theLastValue) (GetComponent(typeof(GameScoreManager)) as GameScoreManager).IncreaseScore(itsUnitScore);
		}
	}

	public void OnExplosion(Vector3 thePower) {
		itsRigidbody.AddForceAtPosition(thePower * 20, transform.position + Vector3.up * 0.1f, ForceMode.Impulse);
		itsRigidbody.AddTorque(Random.insideUnitSphere.normalized * thePower.magnitude, ForceMode.Impulse);
	}

	public int RefValue() {
		return itsValue;
	}
}
