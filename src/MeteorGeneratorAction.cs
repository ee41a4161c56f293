/*
 * Runs a meteor shower around the player until the player is fully asleep, then a closing rain of
 * dummies. Start finds the Player-tagged object, plays a sound and shows a label for one second
 * through OnGUI. It then spawns a meteor every 0.25 seconds ahead of the player. When the sleep
 * level reaches 1, it schedules its own destruction and spawns dummies above the player every 0.2
 * seconds until then. ChangeGuiMatrix replaces the matrix used to draw the label.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MeteorGeneratorAction : MonoBehaviour {
	public GameObject itsMeteor;
	public GameObject itsDummy;
	public GUIStyle itsDisplayStyle;

	/// <summary>
	/// Because this is static, the tag search runs only while the field is still empty, and later
	/// generators reuse the found object.
	/// </summary>
	private static GameObject itsGamePlayer;
	private bool isMessage;
	private Matrix4x4 itsGuiMatrix;

	public void Awake() {
		isMessage = false;
	}

	public IEnumerator Start() {
		Transform thePlayerTransform = null;
		GamePlayerController thePlayerController = null;

		Vector3 theFallHeight;
		var theFallDistance = 0f;
		Vector3 thePlayerForward;
		var thePlayerForwardY = 0f;
		Vector3 theFallCenter;

		if(!itsGamePlayer) itsGamePlayer = GameObject.FindWithTag("Player");
		thePlayerTransform = itsGamePlayer.transform;
		thePlayerController = (GamePlayerController)itsGamePlayer.GetComponent(typeof(GamePlayerController));

		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);

		theFallHeight = Vector3.up * 25;
		theFallDistance = 12.5f;
		// The drop centre starts 12.5 units in front of the player and 25 units up.
		theFallCenter = thePlayerTransform.position + thePlayerTransform.forward * theFallDistance + theFallHeight;

		yield return new WaitForSeconds(0.1f);

		audio.Play();
		isMessage = true;
		yield return new WaitForSeconds(1);
		isMessage = false;

		while(thePlayerController.RefSleepLevel() < 1) {
			thePlayerForward = thePlayerTransform.forward;
			thePlayerForwardY = thePlayerForward.y;

			// The centre follows the player only while their facing is within 30 degrees of level.
			// The vertical part of the facing is removed so the height stays fixed. Each meteor
			// lands within a 10-unit sphere of the centre.
			if(Mathf.Abs(thePlayerForwardY) < 0.5f) theFallCenter = thePlayerTransform.position + (thePlayerForward - Vector3.up * thePlayerForwardY) * theFallDistance + theFallHeight;

			Instantiate(itsMeteor, theFallCenter + Random.insideUnitSphere * 10, Quaternion.identity);

			// Each spawn pulls the centre 0.1 closer, from 12.5 to about 2 after some 105 spawns,
			// roughly 26 seconds.
			if(2 < theFallDistance) theFallDistance -= 0.1f;
			yield return new WaitForSeconds(0.25f);
		}

		Destroy(gameObject, 1.5f);

		theFallCenter = thePlayerTransform.position + theFallHeight;

		// This loop has no exit of its own; it stops when the Destroy scheduled 1.5 seconds
		// earlier removes the object.
		while(true) {
			Instantiate(itsDummy, theFallCenter + Random.insideUnitSphere * 10, Quaternion.identity);
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// The label is drawn through itsGuiMatrix only during the one second that isMessage is set.
	/// </summary>
	public void OnGUI() {
		if(isMessage) {
			useGUILayout = false;
			GUI.matrix = itsGuiMatrix;
			GUI.Label(new Rect(100, 80, 600, 150), "災厄の日", itsDisplayStyle);
		}
	}

	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
