/*
 * Scores a box by how far a blast moves it. OnExplosion pushes and spins the box and starts
 * ScoreTest. ScoreTest records the position, waits until the rigidbody sleeps, then adds the
 * distance times itsScoreRate, floored, through GameScoreProbe.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BoxAction : MonoBehaviour {
	public float itsScoreRate;

	private Transform itsTransform;
	private Rigidbody itsRigidbody;
	private bool isMoving;

	public void Awake() {
		itsTransform = transform;
		itsRigidbody = rigidbody;
		isMoving = false;
	}

	public void OnExplosion(Vector3 thePower) {
		itsRigidbody.AddForceAtPosition(thePower * 23, itsTransform.position + Vector3.up * 0.08f, ForceMode.Impulse);
		itsRigidbody.AddTorque(Random.insideUnitSphere.normalized * (thePower.magnitude * 0.5f), ForceMode.Impulse);

		StartCoroutine(ScoreTest());
	}

	private IEnumerator ScoreTest() {
		Vector3 theStartPoint;

		// isMoving lets only one measurement run at a time. Blasts during it still add force but
		// start no new count, so a 3-unit move at rate 10 scores 30 once.
		if(!isMoving) {
			isMoving = true;

			theStartPoint = itsTransform.position;
			yield return new WaitForSeconds(0.5f);

			while(!rigidbody.IsSleeping()) yield return new WaitForSeconds(0.2f);

			(GetComponent(typeof(GameScoreProbe)) as GameScoreProbe).IncreaseScore(Mathf.FloorToInt(Vector3.Distance(itsTransform.position, theStartPoint) * itsScoreRate));
			isMoving = false;
		}
	}
}
