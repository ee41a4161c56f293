/*
 * Builds a dark dome ringed by five seal children and removes it once they are gone. After ten
 * seconds it checks every 0.1 seconds, darkening the dome as the camera nears the world origin,
 * until only two children remain. The dome then flashes to alpha 0.2 and fades out in 0.2 seconds
 * before being destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShieldAction : MonoBehaviour {
	public GameObject itsSeal;
	
	public IEnumerator Start() {
		Transform theTransform = null;
		Renderer theRendererOut = null;
		Renderer theRendererIn = null;
		Transform theCameraTransform = null;
		float theCameraDistance;
		int theIndex;
		GameObject theSeal = null;
		float theAlpha;
		Color theColor;
		
		theTransform = transform;
		theRendererOut = theTransform.Find("DomeOutside").renderer;
		theRendererIn = theTransform.Find("DomeInside").renderer;
		
		theCameraTransform = Camera.main.transform;
		
		for (theIndex = 0; theIndex < 5; theIndex++) {
			theSeal = (GameObject)Instantiate(itsSeal, new Vector3(0f, 7f, 28f), Quaternion.identity);
			theSeal.transform.parent = theTransform;
			// Each seal starts at (0, 7, 28) and is swung a further 72 degrees about the world
			// origin, so the five sit evenly on a circle of radius 28.
			theSeal.transform.RotateAround(Vector3.zero, Vector3.up, theIndex * 72);
		}
		
		theAlpha = 0.02f;
		theColor = new Color(0f, 0f, 0f, theAlpha);
		theRendererOut.material.color = theColor;
		theRendererIn.material.color = theColor;
		
		yield return new WaitForSeconds(10f);
		
		while (2 < theTransform.childCount) {
			theCameraDistance = theCameraTransform.position.magnitude;
			if (theCameraDistance < 51) {
				// Distance 0 gives 0.06, 25 gives 0.04, and 50 reaches the 0.02 floor; beyond 51
				// the last value stays.
				theAlpha = Mathf.Max(0.06f - theCameraDistance * 0.0008f, 0.02f);
				theColor = new Color(0f, 0f, 0f, theAlpha);
				theRendererOut.material.color = theColor;
				theRendererIn.material.color = theColor;
			}
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return null;
		
		theAlpha = 0.2f;
		while (0 < theAlpha) {
			theColor.a = theAlpha;
			theRendererOut.material.color = theColor;
			theRendererIn.material.color = theColor;
			theAlpha = Mathf.Max(theAlpha - Time.deltaTime, 0f);
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
