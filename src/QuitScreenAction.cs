/*
 * Plays the quit sequence. Start sets the player's sleep level to 1, waits one frame, hangs this
 * object under the main camera and sends GameOpen false to the Monolith. Update then lowers it
 * until its world height drops below 2.23, where it stops, plays its sound and starts
 * QuitSequence, which quits after 0.2 seconds.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class QuitScreenAction : MonoBehaviour {
	public GUIStyle itsDisplayStyle;
	
	private Transform itsTransform;
	private float itsSpeedY;
	private Vector3 itsSpeed;
	private int itsPhase;
	private Matrix4x4 itsGuiMatrix;
	
	public void Awake() {
		itsTransform = transform;
		itsSpeedY = 0f;
		itsSpeed = Vector3.zero;
		itsPhase = 0;
	}
	
	public IEnumerator Start() {
		((GamePlayerController)GameObject.FindWithTag("Player").GetComponent(typeof(GamePlayerController))).SetSleepLevel(1);
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1f, 0);
		
		yield return null;
		
		itsTransform.parent = Camera.main.transform;
		itsTransform.localPosition = new Vector3(0f, 1.8f, 1f);
		itsTransform.localRotation = Quaternion.identity;
		
		GameObject.FindWithTag("Monolith").SendMessage("GameOpen", false, SendMessageOptions.DontRequireReceiver);
		
		itsPhase = 1;
		
		itsSpeedY = -1.2f;
		itsSpeed = new Vector3(0f, itsSpeedY, 0f);
	}
	
	public void Update() {
		Vector3 thePosition;
		
		if (itsPhase == 1) {
			// Translate defaults to local space, so the fall follows the object's own down axis at
			// 1.2 units per second, which matches the camera's axes since the local rotation is
			// identity.
			itsTransform.Translate(itsSpeed * Time.deltaTime);
			if (2.23f > itsTransform.position.y) {
				audio.Play();
				thePosition = itsTransform.position;
				thePosition.y = 2.23f;
				itsTransform.position = thePosition;
				itsPhase = 2;
				StartCoroutine(QuitSequence());
			}
		}
	}
	
	private IEnumerator QuitSequence() {
		yield return new WaitForSeconds(0.2f);
		Application.Quit();
	}
	
	public void OnGUI() {
		if (itsPhase == 2) {
			// Application.Quit does not close the editor or web player, so a text label is shown
			// there instead.
			if (Application.isWebPlayer || Application.isEditor) {
				useGUILayout = false;
				GUI.matrix = itsGuiMatrix;
				GUI.Label(new Rect(50, 550, 700, 30), "ウインドウを閉じて下さい。", itsDisplayStyle);
			}
		}
	}
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) { itsGuiMatrix = theGuiMatrix; }
}
