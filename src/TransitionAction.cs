/*
 * Plays the goal transition: takes the main camera's pose, climbs faster and faster while turning,
 * shows the goal message above 25000, then lowers back onto the main camera and returns control.
 * Start runs the timed steps as a coroutine, while Update moves the object and fades the texts.
 * itsPhase (0 rising, 1 returning, 2 landed) and itsRestartFlag link the two.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TransitionAction : MonoBehaviour
{
	public AudioClip itsWarpSoundClip;
	public float itsWarpSoundVolume;
	
	public AudioClip itsRestartSoundClip;
	public float itsRestartSoundVolume;
	
	public AudioClip itsLandingSoundClip;
	public float itsLandingSoundVolume;
	
	public GUIStyle itsGoalStyle = null;
	public GUIStyle itsRestartStyle = null;
	
	private static GameObject itsGamePlayer;
	
	private int itsPhase;
	private float itsSpeedV;
	private float itsSpeedT;
	private float itsGoalAlpha;
	private float itsRestartAlpha;
	
	private bool itsRestartFlag;
	
	private Matrix4x4 itsGuiMatrix;
	
	public virtual void Awake() {
		itsPhase = 0;
		
		itsSpeedV = 0;
		itsSpeedT = 0;
		
		itsGoalAlpha = 0;
		
		// Both messages start fully transparent; Update raises each alpha by 1 per second, capped
		// at 1.
		var theTextColor = itsGoalStyle.normal.textColor;
		
		theTextColor.a = itsGoalAlpha;
		
		itsGoalStyle.normal.textColor = theTextColor;
		
		itsRestartAlpha = 0;
		
		theTextColor = itsRestartStyle.normal.textColor;
		
		theTextColor.a = itsRestartAlpha;
		
		itsRestartStyle.normal.textColor = theTextColor;
		
		itsRestartFlag = false;
	}
	
	/// <summary>
	/// GameWorldController resets the world 7.05 s after this camera appears, putting the player at
	/// the start spot; phase 1 begins once that is done.
	/// </summary>
	public virtual IEnumerator Start() {
		// A fixed deadline 7.6 s after Start, 0.55 s later than the world reset described above.
		var theResetTime = Time.time + 7.6f;
		var theCameraTransform = Camera.main.transform;
		
		if(!itsGamePlayer) {
			itsGamePlayer = GameObject.FindWithTag("Player");
		}
		
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		
		// Takes over the player's view and warps up with every wall shown.
		transform.position = theCameraTransform.position;
		transform.rotation = theCameraTransform.rotation;
		
		BarrierCullingController.SetBirdseyeMode(true);
		
		audio.PlayOneShot(itsWarpSoundClip, itsWarpSoundVolume);
		
		itsSpeedV = 1;
		itsSpeedT = 30;
		
		// The result fades out once the goal message shows.
		while(25000.0f >= transform.position.y) {
			yield return null;
		}
		
		((GameScoreManager)GameObject.Find("WorldDicePrefab(Clone)").GetComponent(typeof(GameScoreManager))).GuiFadeout();
		
		// Waits only for what remains of the 7.6 s, so a longer climb shortens this pause.
		yield return new WaitForSeconds(theResetTime - Time.time);
		
		itsPhase = 1;
		
		audio.PlayOneShot(itsRestartSoundClip, itsRestartSoundVolume);
		
		yield return new WaitForSeconds(1.5f);
		
		// Straight above the start spot, it comes down onto the player.
		itsRestartFlag = true;
		
		transform.position = new Vector3(theCameraTransform.position.x, transform.position.y, theCameraTransform.position.z);
	}
	
	public virtual void Update() {
		var theTransform = transform;
		var theCameraTransform = Camera.main.transform;
		var theTextColor = itsGoalStyle.normal.textColor;
		
		if(25000.0f < theTransform.position.y) {
			itsGoalAlpha = Mathf.Min(itsGoalAlpha + Time.deltaTime, 1);
			
			theTextColor.a = itsGoalAlpha;
			
			itsGoalStyle.normal.textColor = theTextColor;
		}
		
		if(1 == itsPhase) {
			itsRestartAlpha = Mathf.Min(itsRestartAlpha + Time.deltaTime, 1);
			
			theTextColor = itsRestartStyle.normal.textColor;
			
			theTextColor.a = itsRestartAlpha;
			
			itsRestartStyle.normal.textColor = theTextColor;
		}
		
		if(!itsRestartFlag) {
			// Rises faster and faster up to 30000, turning.
			if(30000.0f > theTransform.position.y) {
				// Speed grows by five times itself per second. Starting from 1, the height gained
				// is (e^(5t)−1)/5, which reaches 25000 after about ln(125001)/5 ≈ 2.35 s.
				itsSpeedV += itsSpeedV * 5 * Time.deltaTime;
				
				theTransform.Translate(Vector3.up * itsSpeedV * Time.deltaTime, Space.World);
			}
			
			// Turning continues into phase 1 and stops only once the restart flag is set.
			theTransform.RotateAround(theTransform.position, Vector3.up, itsSpeedT * Time.deltaTime);
		} else if(1 == itsPhase) {
			// Each frame closes a 3·deltaTime share of the gap. At 60 fps that is 5% per frame, so
			// a drop of about 30000 takes roughly 260 frames to come within 0.05.
			theTransform.position = Vector3.Lerp(theTransform.position, theCameraTransform.position, 3 * Time.deltaTime);
			theTransform.rotation = Quaternion.Slerp(theTransform.rotation, theCameraTransform.rotation, 3 * Time.deltaTime);
			
			if(0.05f > Vector3.Distance(theTransform.position, theCameraTransform.position)) {
				itsPhase = 2;
				
				// Snaps exactly onto the camera so no residual offset remains when control is
				// handed back.
				theTransform.position = theCameraTransform.position;
				theTransform.rotation = theCameraTransform.rotation;
				
				audio.PlayOneShot(itsLandingSoundClip, itsLandingSoundVolume);
				
				BarrierCullingController.SetBirdseyeMode(false);
				
				((GamePlayerController)itsGamePlayer.GetComponent(typeof(GamePlayerController))).SetSleepLevel(0);
				
				Destroy(gameObject);
			}
		}
	}
	
	public virtual void OnGUI() {
		if(2 >  itsPhase) {
			// Same 25000 threshold at which Update fades in the goal text and Start triggers the
			// score fadeout.
			if(25000.0f <  transform.position.y) {
				useGUILayout = false;
				
				GUI.matrix = itsGuiMatrix;
				
				GUI.Label(new Rect(0, 50, 800, 100), "ゴール到達", itsGoalStyle);
				
				if(1 == itsPhase) {
					GUI.Label(new Rect(0, 150, 800, 100), "再開します", itsRestartStyle);
				}
			}
		}
	}
	
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
