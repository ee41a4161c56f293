/*
 * Delivers one explosion. It samples its position, waits a frame, collects colliders within
 * itsRange, and asks each one's ExplosionAffecter to deliver a power vector pointing away from the
 * blast. It then waits while any child effect remains and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ExplosionAction : MonoBehaviour {
	// 爆風が届く半径
	public float itsRange;

	// 実動作はCoroutineで実行
	public IEnumerator Start(){
		// 一旦Transformを取得
		Transform theTransform = null;
		// 爆発した位置
		Vector3 theCurrentPosition = new Vector3();
		// 爆風の影響を受ける対象
		Collider[] theColliders = null;
		// 影響を受ける対象
		ExplosionAffecter theAffecter = null;
		// 爆発の影響を受ける方向
		Vector3 theTargetDirection = new Vector3();
		// 爆発の影響をうける余裕
		float theLeftDistance;

		// 爆発した位置
		theTransform = transform;
		theCurrentPosition = theTransform.position;
		// 次のフレームまで待機
		yield return null;
		// 爆発した位置の半径itsRange内で影響を受けるコライダーを取得する
		theColliders = Physics.OverlapSphere(theCurrentPosition, itsRange);
		if(theColliders != null){
			// 爆風の影響を受けるオブジェクトを検出した場合
			foreach(Collider theCollider in theColliders){
				// Power is direction × (range - distance)^1.25 × 0.8; range 10 and distance 4 give
				// 6^1.25 × 0.8 ≈ 7.5. Within 0.1 of the edge nothing is sent.
				theAffecter = theCollider.GetComponent(typeof(ExplosionAffecter))as ExplosionAffecter;
				// スクリプトExplosionAffecterが設定されていたらメッセージの送信先になる
				if(theAffecter){
					// 爆発した位置からコライダーがある方向を計算
					theTargetDirection = theCollider.transform.position - theCurrentPosition;
					// 爆発した位置から爆風範囲ギリギリ離れている場合は影響を受けない
					theLeftDistance = itsRange - theTargetDirection.magnitude;
					// 爆風の力に影響しないため、無視できない距離にある場合のみメッセージを送る
					if(0.1f < theLeftDistance){
						// コライダーがある方向と距離１乗以上を掛け算し爆発の影響を算出
						theAffecter.StartCoroutine(theAffecter.SendExplosion(theTargetDirection.magnitude, theTargetDirection.normalized * Mathf.Pow(theLeftDistance, 1.25f) * 0.8f));
					}
				}
			}
		}
		// 一つでも子供のエフェクトがあったら待機する（エフェクトは強制削除しない）
		while(0 < theTransform.childCount)yield return new WaitForSeconds(1);
		// これは生成された瞬間の爆発のため削除する
		Destroy(gameObject);
	}
}
