/*
 * Keeps the shadow on/off preference in PlayerPrefs, defaulting to on. It pushes that value into
 * the static flags of both projector controllers. Once GameOpen(true) is called, it draws an icon
 * that opens a toggle on hover, and each change is applied and saved at once.
 */
using UnityEngine;

[System.Serializable]
public class ShadowEnableManager : MonoBehaviour
{
	public Texture[] itsShadowEnablePicture = new Texture[2];
	public GUIStyle itsBackStyle = null;
	public GUIStyle itsControlStyle = null;
	
	private bool itsShadowEnable;
	private float itsToolDelay;
	
	private bool isToolEnable;
	private Matrix4x4 itsGuiMatrix;
	
	public virtual void Awake() {
		itsToolDelay = 0;
		
		isToolEnable = false;
	}
	
	public virtual void Start() {
		if(!PlayerPrefs.HasKey("ObjectShadowEnable")) {
			PlayerPrefs.SetInt("ObjectShadowEnable", 1);
			
			PlayerPrefs.Save();
		}
		
		itsShadowEnable = (0 < PlayerPrefs.GetInt("ObjectShadowEnable"));
		
		ShadowProjectorController.SetShadowEnable(itsShadowEnable);
		
		RectShadowProjectorController.SetShadowEnable(itsShadowEnable);
		
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	
	public virtual void OnGUI() {
		var theShadowEnable = false;
		
		if(isToolEnable) {
			useGUILayout = false;
			
			GUI.matrix = itsGuiMatrix;
			
			{
				GUI.BeginGroup(new Rect(752, 24, 48, 24), string.Empty);
				
				// When collapsed, only a bare label over the icon (x 24–48) carries the
				// "ShadowArea" tooltip. When expanded, the label spans the whole 48-wide group, so
				// hovering anywhere in it keeps the toggle reachable.
				if(Time.time >= itsToolDelay) {
					GUI.Label(new Rect(24, 0, 24, 24), new GUIContent(string.Empty, "ShadowArea"));
				} else {
					GUI.Label(new Rect(0, 0, 48, 24), new GUIContent(string.Empty, "ShadowArea"), itsBackStyle);
					
					theShadowEnable = GUI.Toggle(new Rect(5, 5, 15, 14), itsShadowEnable, string.Empty, itsControlStyle);
					
					if(theShadowEnable != itsShadowEnable) {
						itsShadowEnable = theShadowEnable;
						
						ShadowProjectorController.SetShadowEnable(itsShadowEnable);
						
						RectShadowProjectorController.SetShadowEnable(itsShadowEnable);
						
						PlayerPrefs.SetInt("ObjectShadowEnable", (itsShadowEnable ? 1 : 0));
						
						PlayerPrefs.Save();
					}
				}
				
				// Each frame that the pointer rests on a "ShadowArea" label pushes the deadline
				// 0.5 s ahead, so the panel closes half a second after the pointer leaves.
				if(GUI.tooltip == "ShadowArea") {
					itsToolDelay = Time.time + 0.5f;
				}
				
				GUI.DrawTexture(new Rect(27, 4, 16, 16), itsShadowEnablePicture[(itsShadowEnable ? 1 : 0)]);
				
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
