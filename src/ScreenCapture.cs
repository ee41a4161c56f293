/// <summary>
/// Capture(n) asks for screenshots of the next n frames; the most recently awoken instance counts
/// the request down in LateUpdate, each time starting a coroutine that saves a PNG after the frame
/// is drawn. Files go to the desktop folder as ScreenShot plus the frame number, such as
/// ScreenShot120.png.
/// </summary>
[System.Serializable]
public class ScreenCapture : UnityEngine.MonoBehaviour
{

	private static ScreenCapture itsInstance;

	private static int itsCaptureCount;

	private static string itsCapturePath = string.Empty;

	public virtual void Awake()
	{
		if (itsCapturePath == string.Empty)
		{
			itsCapturePath = System.String.Concat(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), "/ScreenShot");
		}
		itsInstance = this;
	}

	public virtual void LateUpdate()
	{
		if (itsInstance == this)
		{
			if (0 < itsCaptureCount)
			{
				itsCaptureCount--;
				StartCoroutine_Auto(CaptureSequence());
			}
		}
	}

	public virtual System.Collections.IEnumerator CaptureSequence()
	{
		yield return new UnityEngine.WaitForEndOfFrame();
		UnityEngine.Application.CaptureScreenshot(itsCapturePath + UnityEngine.Time.frameCount + ".png");
	}

	public static void Capture(int theFrames)
	{
		// Max keeps a longer pending request from being shortened by a smaller one.
		itsCaptureCount = UnityEngine.Mathf.Max(theFrames, itsCaptureCount);
	}
}
