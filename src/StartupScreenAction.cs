/*
 * Plays the opening sequence: warms up shaders, adjusts two saved records, spawns the game
 * controller and then moves this screen. After 1.7 s it wakes the player, sends GameOpen(true) to
 * the controller object and destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartupScreenAction : MonoBehaviour
{
	public GameObject itsGameController = null;
	
	private Transform itsTransform;
	
	private float itsSpeedY;
	
	private Vector3 itsSpeed;
	
	private int itsPhase;
	
	public virtual void Awake() {
		itsTransform = transform;
		
		itsSpeedY = 0;
		
		itsSpeed = Vector3.zero;
		
		itsPhase = 0;
	}
	
	public virtual IEnumerator Start() {
		var theGameController = default(GameObject);
		
		Shader.WarmupAllShaders();
		
		if(0 < PlayerPrefs.GetInt("GameRecord8", 0)) {
			PlayerPrefs.SetInt("GameRecord8", 0);
		}
		
		// A missing key reads as 8, so only a stored value below 8 is rewritten.
		if(PlayerPrefs.GetInt("LastGameIndex", 8) < 8) {
			PlayerPrefs.SetInt("LastGameIndex", 8);
		}
		
		yield return new WaitForSeconds(0.1f);
		
		theGameController = (GameObject)Instantiate(itsGameController);
		
		yield return new WaitForSeconds(0.4f);
		
		itsPhase = 1;
		
		// Starting at -0.1, the screen first drifts down. At +1.5 per second, the speed passes
		// zero after about 0.07 s and reaches the 1.2 cap after about 0.87 s.
		itsSpeedY = -0.1f;
		
		itsSpeed = new Vector3(0, itsSpeedY, 0);
		
		yield return new WaitForSeconds(1.7f);
		
		((GamePlayerController)GameObject.FindWithTag("Player").GetComponent(typeof(GamePlayerController))).SetSleepLevel(0);
		
		theGameController.SendMessage("GameOpen", true, SendMessageOptions.DontRequireReceiver);
		
		Destroy(gameObject);
	}
	
	public virtual void Update() {
		if(0 < itsPhase) {
			if(1.20f > itsSpeedY) {
				itsSpeedY += 1.5f * Time.deltaTime;
				
				if(1.20f < itsSpeedY) {
					itsSpeedY = 1.20f;
				}
				
				itsSpeed = new Vector3(0, itsSpeedY, 0);
			}
			
			itsTransform.Translate(itsSpeed * Time.deltaTime);
		}
	}
}
