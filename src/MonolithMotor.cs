/*
 * Raises and lowers a glowing monolith. GoUp switches on its light, renderer and sound and climbs
 * at 3.5 units per second to a height of 9.8. GoDown sinks at the same speed to 5 and switches
 * them off again. Both are coroutines that advance one frame at a time, and Update pulses the
 * light while the monolith is active.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MonolithMotor : MonoBehaviour {
	private Transform itsTransform;
	private Light itsLight;
	private bool isActive;

	private Vector3 itsUpSpeed;
	private Vector3 itsDownSpeed;

	public void Awake() {
		itsTransform = transform;
		itsLight = light;
		isActive = false;

		itsUpSpeed = Vector3.up * 3.5f;
		itsDownSpeed = -Vector3.up * 3.5f;
	}

	public void Update() {
		// The intensity swings between 0.03 and 0.17, about once every two seconds.
		if(isActive) itsLight.intensity = Mathf.Sin(Time.time * 3.2f) * 0.07f + 0.1f;
	}

	public IEnumerator GoUp() {
		isActive = true;
		itsLight.enabled = true;
		renderer.enabled = true;
		audio.Play();

		while(9.78f > itsTransform.position.y) {
			// Translate without a Space argument moves along the object's own up axis.
			itsTransform.Translate(itsUpSpeed * Time.deltaTime);
			yield return null;
		}

		// The loop stops at or past 9.78, so the height is then set to exactly 9.8.
		var theX = itsTransform.position.x;
		var theY = 9.8f;
		var theZ = itsTransform.position.z;
		itsTransform.position = new Vector3(theX, theY, theZ);
	}

	public IEnumerator GoDown() {
		while(5.02f < itsTransform.position.y) {
			itsTransform.Translate(itsDownSpeed * Time.deltaTime);
			yield return null;
		}

		var theX = itsTransform.position.x;
		var theY = 5f;
		var theZ = itsTransform.position.z;
		itsTransform.position = new Vector3(theX, theY, theZ);

		isActive = false;
		itsLight.enabled = false;
		renderer.enabled = false;
		audio.Stop();
	}
}
