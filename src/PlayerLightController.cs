/*
 * The light is on for sleep levels below 2 and off otherwise.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLightController : MonoBehaviour {
	private int itsSleepLevel;
	
	public void ChangeSleepLevel(int theLevel) {
		itsSleepLevel = theLevel;
		light.enabled = itsSleepLevel < 2;
	}
}
