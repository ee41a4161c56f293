/*
 * Runs a ghost that rises only after the player has held still and looked at it. The Start
 * coroutine records the camera position after one second and makes its first check at 4.3 seconds.
 * It then checks again each second while the player's sleep level is below 1, and Update drives
 * the rise, hover and sink. Both share itsPhase: 1 is watching, 2 is being looked at, 3 rising, 4
 * hovering, 5 sinking, and 6 and 7 mean removed. Moving the camera more than 0.5 from the recorded
 * spot removes the ghost in phases 1 and 2 and makes it sink in phase 4.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GhostAction : MonoBehaviour {
	public int itsScore;
	/// <summary>
	/// Shared by all ghosts and looked up by the first one to start.
	/// </summary>
	private static Transform itsCameraTransform;
	private static GamePlayerController itsGamePlayerController;
	
	private Transform itsTransform;
	private int itsPhase;
	private Vector3 itsCameraPosition;
	private float itsAppearTime;
	private float itsLeaveTime;
	
	public void Awake() {
		itsTransform = transform;
		itsPhase = 0;
		itsAppearTime = float.PositiveInfinity;
		itsLeaveTime = float.PositiveInfinity;
	}
	
	public IEnumerator Start() {
		if (!itsCameraTransform) itsCameraTransform = Camera.main.transform;
		if (!itsGamePlayerController) itsGamePlayerController = (GamePlayerController)GameObject.FindWithTag("Player").GetComponent(typeof(GamePlayerController));
		
		yield return new WaitForSeconds(1);
		
		itsCameraPosition = itsCameraTransform.position;
		
		yield return new WaitForSeconds(3.3f);
		
		itsPhase = 1;
		// The coroutine ends once Update moves the phase to 3 or beyond; a return from 2 to 1 runs
		// the watch loop again.
		while (itsPhase < 3) {
			while (itsPhase == 1) {
				if (itsGamePlayerController.RefSleepLevel() < 1) {
					if (0.5f >= Vector3.Distance(itsCameraTransform.position, itsCameraPosition)) {
						// Being within 10 degrees of the camera's forward axis in camera space
						// puts the ghost near the middle of the view; if the view holds it for 5
						// seconds, Update starts the rise.
						if (10 > Vector3.Angle(itsCameraTransform.InverseTransformPoint(itsTransform.position), Vector3.forward)) {
							itsAppearTime = Time.time + 5f;
							itsPhase = 2;
						}
					}
					else {
						itsPhase = 6;
						Destroy(gameObject);
					}
				}
				yield return new WaitForSeconds(1);
			}
			
			while (itsPhase == 2) yield return new WaitForSeconds(0.1f);
			
			yield return null;
		}
	}
	
	public void Update() {
		Vector3 thePosition;
		
		switch (itsPhase) {
			case 2:
				if (itsAppearTime < Time.time) {
					itsPhase = 3;
				} else {
					if (0.5f >= Vector3.Distance(itsCameraTransform.position, itsCameraPosition)) {
						if (10 < Vector3.Angle(itsCameraTransform.InverseTransformPoint(itsTransform.position), Vector3.forward)) {
							itsAppearTime = float.PositiveInfinity;
							itsPhase = 1;
						}
					}
					else {
						itsPhase = 6;
						Destroy(gameObject);
					}
				}
				break;
			case 3:
				thePosition = transform.position;
				thePosition.y += Time.deltaTime;
				transform.position = thePosition;
				// At one unit per second, a ghost starting at y 0.4 reaches the 1.4 cap after one
				// second, then hovers for up to 10 seconds.
				if (1.4f < transform.position.y) {
					itsLeaveTime = Time.time + 10;
					thePosition = transform.position;
					thePosition.y = 1.4f;
					transform.position = thePosition;
					itsPhase = 4;
				}
				break;
			case 4:
				if (itsLeaveTime < Time.time) {
					itsPhase = 5;
				} else if (0.5f < Vector3.Distance(itsCameraTransform.position, itsCameraPosition)) {
					itsPhase = 5;
				}
				break;
			case 5:
				thePosition = transform.position;
				thePosition.y -= Time.deltaTime;
				transform.position = thePosition;
				if (0.5f > transform.position.y) {
					thePosition = transform.position;
					thePosition.y = 0.5f;
					transform.position = thePosition;
					itsPhase = 6;
					Destroy(gameObject);
				}
				break;
		}
	}
	
	public void OnExplosion(Vector3 thePower) {
		float theForce;
		
		if (itsPhase == 4) {
			// Only blasts stronger than 4.5 count; a power of magnitude 6 leaves 1.5 and scores.
			theForce = thePower.magnitude - 4.5f;
			if (0f < theForce) {
				((GameScoreProbe)GetComponent(typeof(GameScoreProbe))).IncreaseScore(itsScore);
				((GameScoreManager)GameObject.Find("WorldDicePrefab(Clone)").GetComponent(typeof(GameScoreManager))).SetDoubleScore();
				
				itsPhase = 7;
				Destroy(gameObject);
			}
		}
	}
}
