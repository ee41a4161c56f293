/*
 * Runs a help screen on its own object. After a one-second wait it takes the main camera's pose,
 * sinks and pitches down, and shows paged text from itsHelpText over an underground plane. It then
 * rises back and wakes the player. itsPhase stays 0 until Start has set the references, and Update
 * and the close button in OnGUI then drive it. The page index is static, so all instances share
 * it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HelpAction : MonoBehaviour
{
	public	TextAsset[]		itsHelpText;
	
	public	AudioClip		itsClickSoundClip;
	public	float			itsClickSoundVolume;
	public	AudioClip		itsLandingSoundClip;
	public	float			itsLandingSoundVolume;
	public	GUIStyle		itsHelpStyle;
	public	GUIStyle		itsPageLtStyle;
	public	GUIStyle		itsPageRtStyle;
	public	GUIStyle[]		itsNavButtonStyle	= new GUIStyle[5];
	public	Texture2D[]		itsDisableButtonPicture	= new Texture2D[4];
	
	/// <summary>
	/// These are static and looked up only while unset, so later instances reuse the player and
	/// plane found earlier.
	/// </summary>
	private static GameObject	itsGamePlayer;
	private static GameObject	itsUnderGroundPlane;
	private static int	itsHelpPage;
	
	private Transform		itsTransform;
	private AudioSource		itsAudio;
	private Transform		itsPlayerTransform;
	private GamePlayerController	itsPlayerController;
	
	private int				itsPhase;
	/// <summary>
	/// These are the world sinking velocity and the pitch rate in degrees per second. Phase 5
	/// negates both, so phase 6 replays the descent in reverse.
	/// </summary>
	private Vector3			itsSpeedW;
	private float			itsSpeedR;
	
	/// <summary>
	/// This is the vertical offset of the page in GUI units: 600 puts it just below the 800×600
	/// layout and 0 shows it fully.
	/// </summary>
	private float			itsHelpPosY;
	private string			itsHelpString;
	private string			itsPageString;
	private string			itsPageLengthString;
	private Matrix4x4		itsGuiMatrix;

	public virtual void Awake()
	{
		itsTransform = transform;
		itsAudio = audio;
		itsPhase = 0;
		itsSpeedW = Vector3.zero;
		itsSpeedR = 0f;
		itsPageLengthString = (" / " + itsHelpText.Length.ToString());
	}
	
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(1f);
		itsHelpPage = 0;
		if (!itsGamePlayer)
		{
			itsGamePlayer = GameObject.FindWithTag("Player");
		}
		if (!itsUnderGroundPlane)
		{
			itsUnderGroundPlane = GameObject.Find("/UnderGround/plane");
		}
		// Takes over the player's view, then sinks below ground while turning to look down.
		itsPlayerTransform = Camera.main.transform;
		itsPlayerController = (GamePlayerController)itsGamePlayer.GetComponent(typeof(GamePlayerController));
		// Every OnGUI rectangle assumes an 800×600 layout drawn through this matrix.
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		itsTransform.position = itsPlayerTransform.position;
		itsTransform.rotation = itsPlayerTransform.rotation;
		// The object sinks at 3 units/s while pitching 90°/s. From an eye height of 1.5, reaching
		// -1 takes about 0.83 s and adds about 75° of pitch.
		itsSpeedW = Vector3.up * -3f;
		itsSpeedR = 90f;
		itsPhase = 1;
	}
	
	/// <summary>
	/// Phase 1 sinks below ground, 2 shows the plane and the first page, 3 slides the page in, 4 is
	/// the page itself, 5 slides it out after close, 6 rises back to the player's view.
	/// </summary>
	public virtual void Update()
	{
		switch (itsPhase)
		{
			case 1:
			case 6:
			itsTransform.Translate(itsSpeedW * Time.deltaTime, Space.World);
			itsTransform.Rotate(Vector3.right * itsSpeedR * Time.deltaTime);
			// Phase 6 stops at the main camera's current height, and the pose is then snapped
			// exactly to remove any overshoot from the last step.
			if (itsPhase == 1 && itsTransform.position.y < -1f)
			{
				itsPhase = 2;
			}
			else if (itsPhase == 6 && itsPlayerTransform.position.y <= itsTransform.position.y)
			{
				// Back in the player's view: the player wakes and this camera goes.
				itsTransform.position = itsPlayerTransform.position;
				itsTransform.rotation = itsPlayerTransform.rotation;
				itsAudio.PlayOneShot(itsLandingSoundClip, itsLandingSoundVolume);
				itsPlayerController.SetSleepLevel(0);
				Destroy(gameObject);
			}
			break;
			case 2:
			// Phase 2 lasts a single frame: it shows the plane, parks the page off-screen at 600
			// and loads the current page.
			itsUnderGroundPlane.renderer.enabled = true;
			itsHelpPosY = 600f;
			SetHelpString();
			itsPhase = 3;
			break;
			case 3:
			// The page slides up from below the screen in 0.4 s.
			itsHelpPosY = Mathf.Max(itsHelpPosY - 1500f * Time.deltaTime, 0f);
			if (itsHelpPosY <= 0f)
			{
				itsPhase = 4;
			}
			break;
			case 5:
			// This mirrors phase 3: climbing back to 600 at 1500/s takes 0.4 s, after which the
			// descent velocity and pitch are reversed for the climb.
			itsHelpPosY = Mathf.Min(itsHelpPosY + 1500f * Time.deltaTime, 600f);
			if (600f <= itsHelpPosY)
			{
				itsUnderGroundPlane.renderer.enabled = false;
				itsSpeedW = -itsSpeedW;
				itsSpeedR = -itsSpeedR;
				itsPhase = 6;
			}
			break;
		}
	}
	
	public virtual void OnGUI()
	{
		switch (itsPhase)
		{
			// Only phase 4 draws clickable buttons. Phases 3, 5 and 6 draw the same layout with
			// disabled pictures, so nothing can be clicked while the page moves.
			case 4:
			useGUILayout = false;
			GUI.matrix = itsGuiMatrix;
			GUI.Label(new Rect(10, 10, 780, 540), itsHelpString, itsHelpStyle);
			GUI.Label(new Rect(110, 550, 86, 32), "page:", itsPageLtStyle);
			GUI.Label(new Rect(110, 550, 86, 32), itsPageString, itsPageRtStyle);
			if (GUI.Button(new Rect(384, 550, 32, 32), string.Empty, itsNavButtonStyle[2]))
			{
				itsPhase = 5;
			}
			// The back and first-page buttons exist only past page 0; on page 0 their disabled
			// pictures take their place.
			if (0 < itsHelpPage)
			{
				if (GUI.Button(new Rect(344, 550, 32, 32), string.Empty, itsNavButtonStyle[1]))
				{
					itsAudio.PlayOneShot(itsClickSoundClip, itsClickSoundVolume);
					itsHelpPage--;
					SetHelpString();
				}
				if (GUI.Button(new Rect(304, 550, 32, 32), string.Empty, itsNavButtonStyle[0]))
				{
					itsAudio.PlayOneShot(itsClickSoundClip, itsClickSoundVolume);
					itsHelpPage = 0;
					SetHelpString();
				}
			}
			else
			{
				GUI.DrawTexture(new Rect(344, 550, 32, 32), itsDisableButtonPicture[1]);
				GUI.DrawTexture(new Rect(304, 550, 32, 32), itsDisableButtonPicture[0]);
			}
			// The next and last-page buttons stop at itsHelpText.Length - 1, so with a single page
			// only disabled pictures show.
			if (itsHelpPage < (itsHelpText.Length - 1))
			{
				if (GUI.Button(new Rect(424, 550, 32, 32), string.Empty, itsNavButtonStyle[3]))
				{
					itsAudio.PlayOneShot(itsClickSoundClip, itsClickSoundVolume);
					itsHelpPage++;
					SetHelpString();
				}
				if (GUI.Button(new Rect(464, 550, 32, 32), string.Empty, itsNavButtonStyle[4]))
				{
					itsAudio.PlayOneShot(itsClickSoundClip, itsClickSoundVolume);
					itsHelpPage = itsHelpText.Length - 1;
					SetHelpString();
				}
			}
			else
			{
				GUI.DrawTexture(new Rect(424, 550, 32, 32), itsDisableButtonPicture[3]);
				GUI.DrawTexture(new Rect(464, 550, 32, 32), itsDisableButtonPicture[4]);
			}
			break;
			case 3:
			case 5:
			case 6:
			useGUILayout = false;
			GUI.matrix = itsGuiMatrix;
			GUI.BeginGroup(new Rect(0, itsHelpPosY, 800, 600), string.Empty);
			GUI.Label(new Rect(10, 10, 780, 540), itsHelpString, itsHelpStyle);
			GUI.Label(new Rect(110, 550, 86, 32), "page:", itsPageLtStyle);
			GUI.Label(new Rect(110, 550, 86, 32), itsPageString, itsPageRtStyle);
			GUI.DrawTexture(new Rect(384, 550, 32, 32), itsDisableButtonPicture[2]);
			GUI.DrawTexture(new Rect(344, 550, 32, 32), itsDisableButtonPicture[1]);
			GUI.DrawTexture(new Rect(304, 550, 32, 32), itsDisableButtonPicture[0]);
			GUI.DrawTexture(new Rect(424, 550, 32, 32), itsDisableButtonPicture[3]);
			GUI.DrawTexture(new Rect(464, 550, 32, 32), itsDisableButtonPicture[4]);
			GUI.EndGroup();
			break;
		}
	}
	
	private void SetHelpString()
	{
		// itsHelpPage must lie within 0..Length-1, which the navigation buttons keep. An empty
		// itsHelpText leaves no valid index.
		itsHelpString = itsHelpText[itsHelpPage].text;
		itsPageString = ((itsHelpPage + 1).ToString() + itsPageLengthString);
	}
	
	/// <summary>
	/// The new matrix is used by OnGUI from the next frame on. If it is set before Start's wait
	/// ends, Start overwrites it.
	/// </summary>
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
