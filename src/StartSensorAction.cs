/*
 * Any collider entering the trigger calls SensorHit on the root's StartMenuAction.
 */
using UnityEngine;

[System.Serializable]
public class StartSensorAction : MonoBehaviour {
	public void OnTriggerEnter() {
		((StartMenuAction)transform.root.GetComponent(typeof(StartMenuAction))).SensorHit();
	}
}
