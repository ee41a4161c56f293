/*
 * Makes an object that explodes and scores if a blast tips it over. OnExplosion pushes and spins
 * it and starts MoveTest, which checks it each frame. If its up axis leans more than about 45
 * degrees from vertical, it spawns itsExplosion, adds itsScore and destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DangerAction : MonoBehaviour {
	public GameObject itsExplosion;
	public int itsScore;

	private Transform itsTransform;
	private Rigidbody itsRigidbody;
	private float itsTestLimit;
	private bool isTestActive;

	public void Awake() {
		itsTransform = transform;
		itsRigidbody = rigidbody;
		itsTestLimit = 0;
		isTestActive = false;
	}

	public void OnExplosion(Vector3 thePower) {
		itsRigidbody.AddForceAtPosition(thePower * 15, itsTransform.position + Vector3.up * 0.2f, ForceMode.Impulse);
		itsRigidbody.AddTorque(Random.insideUnitSphere.normalized * (thePower.magnitude * 2), ForceMode.Impulse);

		StartCoroutine(MoveTest());
	}

	private IEnumerator MoveTest() {
		// The deadline is set before the isTestActive check, so a later blast extends a running
		// watch instead of starting a second one.
		itsTestLimit = Time.time + 0.1f;

		if(!isTestActive) {
			isTestActive = true;

			// The watch ends once 0.1 seconds pass with the object upright and asleep, since any
			// frame in which it still moves pushes the deadline forward.
			while(Time.time < itsTestLimit) {
				if(itsTransform.up.y < 0.707f) {
					Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);
					(GetComponent(typeof(GameScoreProbe)) as GameScoreProbe).IncreaseScore(itsScore);
					Destroy(gameObject);
				} else if(!itsRigidbody.IsSleeping()) itsTestLimit = Time.time + 0.1f;

				yield return null;
			}

			isTestActive = false;
		}
	}
}
