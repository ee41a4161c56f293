/*
 * Keeps the master volume in PlayerPrefs, defaulting to 0.8, and applies it to
 * AudioListener.volume in Start. Once GameOpen(true) is called, it draws a speaker icon that opens
 * a 0..1 slider on hover. Every slider change is applied and saved at once.
 */
using UnityEngine;

[System.Serializable]
public class SoundVolumeManager : MonoBehaviour
{
	public Texture[] itsSoundVolumePicture = new Texture[4];
	
	public GUIStyle itsBackStyle = null;
	public GUIStyle itsHzSliderBaseStyle = null;
	public GUIStyle itsHzSliderThumbStyle = null;
	
	private float itsVolumeLevel;
	private float itsToolDelay;
	
	private bool isToolEnable;
	private Matrix4x4 itsGuiMatrix;
	
	public virtual void Awake() {
		isToolEnable = false;
		
		itsToolDelay = 0;
	}
	
	public virtual void Start() {
		if(!PlayerPrefs.HasKey("SoundVolumeLevel")) {
			PlayerPrefs.SetFloat("SoundVolumeLevel", 0.8f);
			
			PlayerPrefs.Save();
		}
		
		itsVolumeLevel = PlayerPrefs.GetFloat("SoundVolumeLevel");
		
		AudioListener.volume = itsVolumeLevel;
		
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	
	public virtual void OnGUI() {
		var theVolumeLevel = 0f;
		
		var theVolumeImageSelect = 0;
		
		if(isToolEnable) {
			useGUILayout = false;
			
			GUI.matrix = itsGuiMatrix;
			
			{
				GUI.BeginGroup(new Rect(700, 0, 100, 24), string.Empty);
				
				// When collapsed, only the icon area (x 76–100) carries the "SoundArea" tooltip.
				// When expanded, the label covers the whole 100-wide group, so the slider stays
				// reachable while hovered.
				if(Time.time >= itsToolDelay) {
					GUI.Label(new Rect(76, 0, 24, 24), new GUIContent(string.Empty, "SoundArea"));
				} else {
					GUI.Label(new Rect(0, 0, 100, 24), new GUIContent(string.Empty, "SoundArea"), itsBackStyle);
					
					theVolumeLevel = GUI.HorizontalSlider(new Rect(5, 6, 70, 12), itsVolumeLevel, 0, 1, itsHzSliderBaseStyle, itsHzSliderThumbStyle);
					
					if(theVolumeLevel != itsVolumeLevel) {
						itsVolumeLevel = theVolumeLevel;
						
						AudioListener.volume = itsVolumeLevel;
						
						PlayerPrefs.SetFloat("SoundVolumeLevel", itsVolumeLevel);
						
						PlayerPrefs.Save();
					}
				}
				
				// Hovering either label keeps the panel open; it collapses 0.5 s after the pointer
				// leaves.
				if(GUI.tooltip == "SoundArea") {
					itsToolDelay = Time.time + 0.5f;
				}
				
				// Picks one of four icons using strict bounds: 0.05 gives 0, 0.5 gives 2 and 0.8
				// gives 3, while exactly 0.4 still gives 1.
				theVolumeImageSelect = (0.4f < itsVolumeLevel ? (0.7f < itsVolumeLevel ? 3 : 2) : (0.1f < itsVolumeLevel ? 1 : 0));
				
				GUI.DrawTexture(new Rect(80, 4, 16, 16), itsSoundVolumePicture[theVolumeImageSelect]);
				
				GUI.EndGroup();
			}
		}
	}
	
	public virtual void GameOpen(bool theValue) {
		isToolEnable = theValue;
		
		// Resetting the delay makes the panel start collapsed each time the tool is shown or
		// hidden.
		itsToolDelay = 0;
	}
	
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
