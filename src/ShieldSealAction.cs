/*
 * A blast over 4 makes the seal fall and fixes its score at that moment as the floor of its
 * distance from the player times itsScoreRate; 12.5 units at rate 2 gives 25. The first collision
 * after that pays the score, spawns an explosion and destroys the seal, and phase 2 stops later
 * collisions from paying again.
 */
using UnityEngine;

[System.Serializable]
public class ShieldSealAction : MonoBehaviour {
	public GameObject itsExplosion;
	public float itsScoreRate;
	
	private static GameObject itsGamePlayer;
	private int itsPhase;
	private int itsScore;
	
	public void Awake() {
		itsPhase = 0;
		itsScore = 0;
	}
	
	public void Start() {
		if (!itsGamePlayer) itsGamePlayer = GameObject.FindWithTag("Player");
	}
	
	public void OnCollisionEnter() {
		if (itsPhase == 1) {
			itsPhase = 2;
			
			((GameScoreProbe)GetComponent(typeof(GameScoreProbe))).IncreaseScore(itsScore);
			
			Instantiate(itsExplosion, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}
	
	public void OnExplosion(Vector3 thePower) {
		if (itsPhase < 1) {
			if (4 < thePower.magnitude) {
				itsPhase = 1;
				itsScore = Mathf.FloorToInt(Vector3.Distance(itsGamePlayer.transform.position, transform.position) * itsScoreRate);
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
				particleEmitter.emit = false;
			}
		}
	}
}
