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
		
		// Both labels start transparent.
		itsFailAlpha = 0f;
		theColor = itsFailStyle.normal.textColor;
		theColor.a = itsFailAlpha;
		itsFailStyle.normal.textColor = theColor;
		
		itsRestartAlpha = 0f;
		theColor = itsRestartStyle.normal.textColor;
		theColor.a = itsRestartAlpha;
		itsRestartStyle.normal.textColor = theColor;
		
		itsRestartFlag = false;
		// Sets a deadline 5 seconds after the object wakes.
		itsWaitTime = Time.time + 5;
	}
	
	public void OnGUI() {
		useGUILayout = false;
		
		// The matrix stays at its default until ChangeGuiMatrix is called.
		GUI.matrix = itsGuiMatrix;
		
		GUI.Label(new Rect(0, 50, 800, 100), "残念", itsFailStyle);
		GUI.Label(new Rect(0, 150, 800, 100), "最初に戻ります", itsRestartStyle);
	}
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) { itsGuiMatrix = theGuiMatrix; }
	public void Main() {}
}
