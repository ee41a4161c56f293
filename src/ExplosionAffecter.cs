/*
 * Waits distance / 150 + 0.03 s, so the blast seems to travel 150 units per second, then sends
 * OnExplosion to this object.
 */
using UnityEngine;
using System.Collections;

public class ExplosionAffecter : MonoBehaviour {
	
	public IEnumerator SendExplosion(float theDistance, Vector3 thePowerVector){
		// 爆風距離をフレーム時間で表現（150m/sで到達）
		yield return new WaitForSeconds(theDistance / 150 + 0.03f);
		// ExplosionAffecterで設定されているObjectにExplosionを届ける
		SendMessage("OnExplosion", thePowerVector, SendMessageOptions.DontRequireReceiver);
	}
}
