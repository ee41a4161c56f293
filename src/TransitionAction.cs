using UnityEngine;

/// <summary>
/// Shows the goal message, and in phase 1 a restart notice, while the object is above 25000 and the
/// phase is below 2.
/// </summary>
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
		
		var theAlpha = itsGoalAlpha;
		
		// Color is a struct, so it is copied, changed, and written back to set alpha 0. Both
		// styles must be assigned before Awake runs.
		var theTextColor = itsGoalStyle.normal.textColor;
		
		theTextColor.a = theAlpha;
		
		var theTextColor2 = itsGoalStyle.normal.textColor = theTextColor;
		
		itsRestartAlpha = 0;
		
		var theAlpha2 = itsRestartAlpha;
		
		var theTextColor3 = itsRestartStyle.normal.textColor;
		
		theTextColor3.a = theAlpha2;
		
		var theTextColor4 = itsRestartStyle.normal.textColor = theTextColor3;
		
		itsRestartFlag = false;
	}
	
	public virtual void OnGUI() {
		if(2 >  itsPhase) {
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
	
	public virtual void Main() {}
}
