/*
 * Plays the failure sequence: an object that starts at the main camera rises and turns away, shows
 * two fading labels, then returns to the camera and wakes the player. Awake clears both label
 * alphas and sets the turn point five seconds ahead; Start sets the speeds and birdseye mode, and
 * Update steps itsPhase from 0 to 1 to 2.
 */
using UnityEngine;

[System.Serializable]
public class RetryAction : MonoBehaviour {
	public AudioClip itsDownSoundClip;
	public float itsDownSoundVolume;
	public AudioClip itsRestartSoundClip;
	public float itsRestartSoundVolume;
	public AudioClip itsLandingSoundClip;
	public float itsLandingSoundVolume;
	public GUIStyle itsFailStyle;
	public GUIStyle itsRestartStyle;
	
	private static GameObject itsGamePlayer;
	private int itsPhase;
	private Vector3 itsSpeedW;
	private float itsSpeedT;
	private float itsSpeedR;
	private float itsFailAlpha;
	private float itsRestartAlpha;
	private bool itsRestartFlag;
	private float itsWaitTime;
	private Matrix4x4 itsGuiMatrix;
	
	public void Awake() {
		Color theColor;
		
		itsPhase = 0;
		
		itsSpeedW = Vector3.zero;
		itsSpeedT = 0f;
		itsSpeedR = 0f;
		
		itsFailAlpha = 0f;
		theColor = itsFailStyle.normal.textColor;
		theColor.a = itsFailAlpha;
		itsFailStyle.normal.textColor = theColor;
		
		itsRestartAlpha = 0f;
		theColor = itsRestartStyle.normal.textColor;
		theColor.a = itsRestartAlpha;
		itsRestartStyle.normal.textColor = theColor;
		
		itsRestartFlag = false;
		// Phase 0 ends five seconds after Awake; at 6 units per second the object has climbed
		// about 30 units by then.
		itsWaitTime = Time.time + 5;
	}
	
	public void Start() {
		Transform theCameraTransform = Camera.main.transform;
		
		if (!itsGamePlayer) itsGamePlayer = GameObject.FindWithTag("Player");
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		
		// Takes over the player's view, then rises, turns and looks down on the place of the
		// failure, with every wall shown.
		transform.position = theCameraTransform.position;
		transform.rotation = theCameraTransform.rotation;
		BarrierCullingController.SetBirdseyeMode(true);
		audio.PlayOneShot(itsDownSoundClip, itsDownSoundVolume);
		// It rises 6 units per second, yaws 6 degrees per second about world up and tips down 12
		// degrees per second.
		itsSpeedW = Vector3.up * 6f;
		itsSpeedT = 6f;
		itsSpeedR = 12f;
	}
	
	/// <summary>
	/// Phase 0 rises until itsWaitTime, when GameWorldController resets the world and puts the
	/// player at the start spot; phase 1 comes down on the player there and wakes it.
	/// </summary>
	public void Update() {
		Color theColor;
		Transform theTransform = transform;
		Transform theCameraTransform = Camera.main.transform;
		
		// The failure label reaches full alpha after one second; the restart label does the same
		// one second after phase 0 ends.
		itsFailAlpha = Mathf.Min(itsFailAlpha + Time.deltaTime, 1f);
		theColor = itsFailStyle.normal.textColor;
		theColor.a = itsFailAlpha;
		itsFailStyle.normal.textColor = theColor;
		
		if (itsRestartFlag) {
			itsRestartAlpha = Mathf.Min(itsRestartAlpha + Time.deltaTime, 1f);
			theColor = itsRestartStyle.normal.textColor;
			theColor.a = itsRestartAlpha;
			itsRestartStyle.normal.textColor = theColor;
		}
		
		switch (itsPhase) {
			case 0:
				theTransform.Translate(itsSpeedW * Time.deltaTime, Space.World);
				theTransform.RotateAround(theTransform.position, Vector3.up, itsSpeedT * Time.deltaTime);
				// Tipping stops once pitch reaches 60 degrees, which takes five seconds at 12 per
				// second; a starting pitch that reads as, say, 350 while looking up is not below
				// 60, so no tipping happens.
				if (theTransform.eulerAngles.x < 60f) theTransform.Rotate(Vector3.right * itsSpeedR * Time.deltaTime);
				if (itsWaitTime <= Time.time) {
					itsRestartFlag = true;
					audio.PlayOneShot(itsRestartSoundClip, itsRestartSoundVolume);
					((GameScoreManager)GameObject.Find("WorldDicePrefab(Clone)").GetComponent(typeof(GameScoreManager))).GuiFadeout();
					itsPhase = 1;
				}
				break;
			case 1:
				// Each frame covers 2 times deltaTime of the remaining gap, about 3.3 percent at
				// 60 frames per second, so the approach slows as it nears and snaps into place
				// once under 0.05 away.
				theTransform.position = Vector3.Lerp(theTransform.position, theCameraTransform.position, 2f * Time.deltaTime);
				theTransform.rotation = Quaternion.Slerp(theTransform.rotation, theCameraTransform.rotation, 2f * Time.deltaTime);
				if (0.05f > Vector3.Distance(theTransform.position, theCameraTransform.position)) {
					theTransform.position = theCameraTransform.position;
					theTransform.rotation = theCameraTransform.rotation;
					audio.PlayOneShot(itsLandingSoundClip, itsLandingSoundVolume);
					// Birdseye mode ends and the player wakes only after the snap, so both happen
					// with the view already back at the camera.
					BarrierCullingController.SetBirdseyeMode(false);
					((GamePlayerController)itsGamePlayer.GetComponent(typeof(GamePlayerController))).SetSleepLevel(0);
					itsPhase = 2;
					Destroy(gameObject);
				}
				break;
		}
	}
	
	public void OnGUI() {
		useGUILayout = false;
		
		GUI.matrix = itsGuiMatrix;
		
		GUI.Label(new Rect(0, 50, 800, 100), "残念", itsFailStyle);
		GUI.Label(new Rect(0, 150, 800, 100), "最初に戻ります", itsRestartStyle);
	}
	/// <summary>
	/// Lets other code replace the matrix that Start set.
	/// </summary>
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) { itsGuiMatrix = theGuiMatrix; }
}
