/*
 * Pressing the "LoadDisplay" button toggles a frame-time bar at the bottom centre of the screen.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LoadRateDisplay : MonoBehaviour
{
	public	Texture2D	itsBasePicture;
	public	Texture2D	itsBarPicture;
	public	Texture2D	itsOverPicture;
	
	private bool		isEnable;
	
	public virtual void Awake()
	{
		isEnable = false;
	}
	
	public virtual void Update()
	{
		if ((Input.GetButtonDown("LoadDisplay") && !Input.GetButtonDown("Void")))
		{
			isEnable = !isEnable;
		}
	}
	
	public virtual void OnGUI()
	{
		int theXPosition = default(int);
		int theYPosition = default(int);
		int theBarValue = default(int);
		if (isEnable)
		{
			useGUILayout = false;
			theXPosition = Mathf.RoundToInt(Screen.width / 2f) - 51;
			theYPosition = Screen.height - 10;
			// The bar gains one pixel per 1/1200 s of frame time, plus one. At 60 fps, 0.0167 ×
			// 1200 gives 20, so 21 of 102 pixels show. At 101/1200 s or more, the over picture
			// replaces the bar.
			theBarValue = Mathf.FloorToInt(Time.deltaTime * 1200) + 1;
			if ((theBarValue < 102))
			{
				GUI.DrawTexture(new Rect(theXPosition, theYPosition, 102, 8), itsBasePicture);
				// Clipping the group to theBarValue pixels wide shows only that much of the full
				// bar picture.
				GUI.BeginGroup(new Rect(theXPosition, theYPosition, theBarValue, 8), string.Empty);
				GUI.DrawTexture(new Rect(0, 0, 102, 8), itsBarPicture);
				GUI.EndGroup();
			}
			else
			{
				GUI.DrawTexture(new Rect(theXPosition, theYPosition, 102, 8), itsOverPicture);
			}
		}
	}
}
