/*
 * A blast of magnitude over 4 shows one message instance at the monument, facing as the main
 * camera does; another can appear once it is gone.
 */
using UnityEngine;

[System.Serializable]
public class MonumentAction : MonoBehaviour {
	public GameObject itsMessage;
	private GameObject itsMessageInstance;
	
	public void OnExplosion(Vector3 thePower) {
		float theForce;
		
		theForce = thePower.magnitude - 4;
		if (0 < theForce) {
			if (!itsMessageInstance) itsMessageInstance =  (GameObject)Instantiate(itsMessage, transform.position, Camera.main.transform.rotation);
		}
	}
}
