/*
 * Flashes a damage overlay: OnDamage sets the material alpha and shows the renderer, and Update
 * fades the alpha back out and hides the renderer at zero.
 */
using UnityEngine;

public class DamageDisplayController : MonoBehaviour {

	Renderer itsRenderer;
	Material itsMaterial;

	float itsDisplayAlpha;
	
	// Use this for initialization
	public void Awake () {
		
		itsRenderer = this.renderer;
		itsMaterial = itsRenderer.material;

		itsDisplayAlpha = 0;
		
		itsMaterial.color = ColorWithAlpha(itsMaterial.color, itsDisplayAlpha);
	}
	
	public void Update ()
	{
		if(itsDisplayAlpha > 0)
		{
			// Fades 0.8 alpha per second, so the 0.4 maximum clears in 0.5 s.
			itsDisplayAlpha -= Time.deltaTime * 0.8f;
			if(itsDisplayAlpha <= 0)
			{
				itsDisplayAlpha = 0;
				itsRenderer.enabled = false;
			}
			
			itsMaterial.color = ColorWithAlpha(itsMaterial.color, itsDisplayAlpha);
		}
	}
	
	public void OnDamage(float theDamage)
	{
		// Damage 2 gives 0.3; damage 5 or more clamps to 0.4.
		itsDisplayAlpha = Mathf.Clamp(0.1f + theDamage/10, 0, 0.4f);
		
		itsMaterial.color = ColorWithAlpha(itsMaterial.color, itsDisplayAlpha);
		
		itsRenderer.enabled = true;
	}
	
	static Color ColorWithAlpha(Color theColor, float theAlpha)
	{
		theColor.a = theAlpha;
		return theColor;
	}
	
}
