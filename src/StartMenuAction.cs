/*
 * Runs the start menu as a coroutine driven by itsMode: 1 waits for input, 2 shows help, 8 starts
 * the game and 9 quits. OnGUI buttons and SensorHit change the mode only while it is 1. The
 * coroutine sees the change a frame later and sets the player's sleep level to 1 unless the game
 * is starting; after help it returns to waiting.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartMenuAction : MonoBehaviour
{
	public GameObject itsGoalPointer = null;
	public GameObject itsHelpCamera = null;
	public GameObject itsQuitScreen = null;
	
	public GUIStyle itsButtonStyle = null;
	
	public static GameObject itsGamePlayer = null;
	
	private int itsMode;
	
	private Matrix4x4 itsGuiMatrix;
	
	public virtual IEnumerator Start() {
		var theGoalPointerInstance = default(GameObject);
		
		var theHelpCameraInstance = default(GameObject);
		
		if(!itsGamePlayer) {
			itsGamePlayer = GameObject.FindWithTag("Player");
		}
		
		theGoalPointerInstance = (GameObject)Instantiate(itsGoalPointer);
		
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		
		itsMode = 0;
		
		while(8 > itsMode) {
			itsMode = 1;
			while(1 == itsMode) {
				yield return null;
			}
			
			if(8 != itsMode) {
				((GamePlayerController)itsGamePlayer.GetComponent(typeof(GamePlayerController))).SetSleepLevel(1);
			}
			
			yield return new WaitForSeconds(0.1f);
			
			if(2 == itsMode) {
				theHelpCameraInstance = (GameObject)Instantiate(itsHelpCamera);
				
				// Waits for the help camera to sink to -0.29 or lower, then rise to -0.28 or
				// above, then be destroyed, before the menu shows again.
				while(-0.29f < theHelpCameraInstance.transform.position.y) {
					yield return new WaitForSeconds(0.1f);
				}
				
				while(-0.28f > theHelpCameraInstance.transform.position.y) {
					yield return new WaitForSeconds(0.1f);
				}
				
				while(theHelpCameraInstance) {
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		
		// Mode 8 sends the goal pointer away and removes the menu; mode 9 destroys the pointer and
		// opens the quit screen.
		if(9 > itsMode) {
			((GoalPointerAction)theGoalPointerInstance.GetComponent(typeof(GoalPointerAction))).GoAway();
			Destroy(gameObject);
		} else {
			Destroy(theGoalPointerInstance);
			Instantiate(itsQuitScreen);
		}
	}
	
	public virtual void OnGUI() {
		if(1 == itsMode) {
			useGUILayout = false;
			GUI.matrix = itsGuiMatrix;
			
			// In the web player the quit button is not drawn, so mode 9 cannot be set there.
			if(!Application.isWebPlayer) {
				if(GUI.Button(new Rect(30, 550, 70, 30), "終了", itsButtonStyle)) {
					itsMode = 9;
				}
			}
			
			if(GUI.Button(new Rect(700, 550, 70, 30), "説明", itsButtonStyle)) {
				itsMode = 2;
			}
		}
	}
	
	public virtual void SensorHit() {
		if(1 == itsMode) {
			itsMode = 8;
		}
	}
	
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
