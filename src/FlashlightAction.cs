/*
 * Fades this object's light to zero, then destroys the object.
 */
using UnityEngine;

public class FlashlightAction : MonoBehaviour {
	public int itsDelay;
	
	private float itsIntensityDecrease;

	public void Start(){
		// Loses intensity / itsDelay × 50 per second; 2 / 100 × 50 = 1, so the light lasts 2 s.
		itsIntensityDecrease = light.intensity / itsDelay * 50;
	}
	
	public void Update(){
		float theIntensity = light.intensity - itsIntensityDecrease * Time.deltaTime;
		if(theIntensity < 0){
			Destroy(gameObject);
		}
		else{
			light.intensity = theIntensity;
		}
	}
}
