/*
 * Fades a goal pointer and its child message in, holds them, fades them out after GoAway, then
 * removes the object. Awake clears the body alpha and Start clears the child text alpha, because
 * Update writes both materials from the one shared itsDisplayAlpha.
 */
using UnityEngine;

[System.Serializable]
public class GoalPointerAction : MonoBehaviour {
	private Material itsBodyMaterial;
	private Material itsTextMaterial;
	private int itsPhase;
	private float itsDisplayAlpha;
	
	public void Awake() {
		Color theColor;
		
		itsPhase = 0;
		itsDisplayAlpha = 0f;
		itsBodyMaterial = renderer.material;
		theColor = itsBodyMaterial.color;
		theColor.a = itsDisplayAlpha;
		itsBodyMaterial.color = theColor;
	}
	
	public void Start() {
		Renderer theRenderer = null;
		Color theColor;
		
		theRenderer = transform.Find("GoalPointerMessage").renderer;
		itsTextMaterial = theRenderer.material;
		theColor = itsTextMaterial.color;
		theColor.a = itsDisplayAlpha;
		itsTextMaterial.color = theColor;
		
		renderer.enabled = true;
		theRenderer.enabled = true;
	}
	
	public void Update() {
		Color theColor;
		
		switch (itsPhase) {
			case 0:
				// At 2 per second the fade-in takes half a second; phase 1 then holds full alpha
				// until GoAway.
				itsDisplayAlpha += 2f * Time.deltaTime;
				if (1f < itsDisplayAlpha) {
					itsDisplayAlpha = 1f;
					itsPhase = 1;
				}
				theColor = itsBodyMaterial.color;
				theColor.a = itsDisplayAlpha;
				itsBodyMaterial.color = theColor;
				theColor = itsTextMaterial.color;
				theColor.a = itsDisplayAlpha;
				itsTextMaterial.color = theColor;
				break;
			case 2:
				// The fade-out runs at 0.5 per second, two seconds from full; calling GoAway
				// during the fade-in starts it from the current alpha.
				itsDisplayAlpha -= 0.5f * Time.deltaTime;
				if (0f > itsDisplayAlpha) {
					itsDisplayAlpha = 0f;
					itsPhase = 3;
				}
				theColor = itsBodyMaterial.color;
				theColor.a = itsDisplayAlpha;
				itsBodyMaterial.color = theColor;
				theColor = itsTextMaterial.color;
				theColor.a = itsDisplayAlpha;
				itsTextMaterial.color = theColor;
				break;
			case 3:
				Destroy(gameObject);
				break;
		}
	}
	
	public void GoAway() {
		itsPhase = 2;
	}
}
