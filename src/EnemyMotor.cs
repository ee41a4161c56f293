/*
 * Moves one enemy with a CharacterController. Update steers it each frame toward a point on the
 * ground plane: either a point sliding around a patrol circle or the chase target. It turns in
 * place until the remaining angle fits into one frame's turn, and only then steps forward. The
 * Start coroutine idles until Deploy sets the phase to 1, then alternates between watching for a
 * blocked patrol and attacking while SetChaseTarget has supplied a target. OnExplosion swaps the
 * enemy for a thrown physics body.
 */
using UnityEngine;
using System.Collections;

public class EnemyMotor : MonoBehaviour
{
	// 歩幅距離
	public float itsWalkSpeed;
	// 旋回角度
	public float itsTurnSpeed;
	// 追従アクセル
	public float itsChaseAccel;
	// 爆発して飛ばされている時の物理マテリアル
	public PhysicMaterial itsKnockdownPhysic;
	// 爆発して飛ばされた際に得る得点（飛んでいく距離にかかるレート）
	public float itsScoreRate;
	// 攻撃可能な距離
	public float itsAttackReach;
	// 攻撃に与えるダメージのレート
	public float itsAttackRate;
	// 攻撃時のサウンドクリップ
	public AudioClip itsAttackSoundClip;
	// 攻撃時の音量
	public float itsAttackSoundVolume;

	// Transform
	private Transform itsTransform;
	// CharacterController
	private CharacterController itsCharacterController;
	// BillboardCharacterHandler
	private BillboardCharacterHandler itsBillboard;
	
	// パトロール - 中心座標
	private Vector2 itsPatrolCenter;
	// パトロール - 半径
	private float itsPatrolRadius;
	// パトロール - フェーズ（0：待機中、1：ウロウロ中、2：プレイヤ追跡中）
	private int itsPhase;
	// 追跡 - GameObject
	private GameObject itsChaseTarget;
	// 追跡 - Transform
	private Transform itsTargetTransform;

	// 移動距離（１フレーム毎の）
	private float itsStepF;
	// 旋回角度（１フレーム毎の）
	private float itsStepR;
	// 旋回方向
	private float itsTurnIndex;


	// 初期設定は最初の１回のみのためAwake()にて
	public void Awake(){
		// 各種参照変数（ローカル変数を含む）も追加可能
		itsTransform			= transform;
		itsCharacterController	= GetComponent(typeof(CharacterController))as CharacterController;
		itsBillboard			= GetComponent(typeof(BillboardCharacterHandler))as BillboardCharacterHandler;

		// パトロール - 中心座標
		itsPatrolCenter = new Vector2(transform.position.x, transform.position.z);
		// パトロール - 半径
		itsPatrolRadius = 0;
		// パトロール - フェーズ（0：待機中、1：ウロウロ中、2：プレイヤ追跡中）
		itsPhase = 0;
		// 追跡 - GameObject
		itsChaseTarget = null;
		// 歩幅距離（１フレーム毎の）
		itsStepF = 0;
		// 旋回角度（１フレーム毎の）
		itsStepR = 0;
		// 旋回方向
		itsTurnIndex = 0;

		// パラメータの設定制限
		if(itsAttackReach < 1.16f){
			// Start divides by itsAttackReach - 1.15, so the reach is kept above that value; the
			// rate is zeroed at the same time, so such an enemy deals no damage.
			itsAttackReach = 1.16f;
			itsAttackRate  = 0;
		}
	}
	
	// 実動作はすべてCoroutineで実行
	public IEnumerator Start(){
		// 攻撃ダメージ
		float theDamage;

		// パトロール設定されるまで待機
		while(itsPhase == 0)yield return new WaitForSeconds(0.1f);
		// スタート時に少し間を置く
		yield return new WaitForSeconds(Random.Range(0.5f, 1));

		// While the target is ahead, damage is (reach - distance) / (reach - 1.15) times
		// itsAttackRate. For example, reach 2 at distance 1.5 gives 0.5 / 0.85 ≈ 0.59; at or
		// beyond the reach nothing is sent.
		while(true){
			// プレイヤ追跡以外の場合
			while(itsChaseTarget == null){
				// 障害物に引っかかった場合、振り向いて動き直す
				if(0 < itsStepF && Vector3.Distance(itsCharacterController.velocity, Vector3.up * itsCharacterController.velocity.y)< itsStepF * 0.9f){
					itsTurnIndex *= -1;
					// Allows time for about a 135° turn at itsTurnSpeed degrees per second, e.g.
					// 1.5 s at 90.
					yield return new WaitForSeconds(135 / itsTurnSpeed);
				}
				// 0.5秒毎に障害物チェックを行う
				yield return new WaitForSeconds(0.5f);
			}
			// 追跡フェーズ起動
			itsPhase = 2;
			// プレイヤ追跡の場合
			while(itsChaseTarget){
				// プレイヤが前方にいる場合
				if(0 < itsTransform.InverseTransformPoint(itsTargetTransform.position).z){
					// 攻撃ダメージ計算
					theDamage = (itsAttackReach - Vector3.Distance(itsTargetTransform.position, itsTransform.position)) / (itsAttackReach - 1.15f);
					// 攻撃ダメージが計算されている場合
					if(0 < theDamage){
						// 攻撃サウンドを再生
						audio.PlayOneShot(itsAttackSoundClip, itsAttackSoundVolume);
						// エネミー接触情報を送信
						SendEnemyHit(itsChaseTarget, theDamage * itsAttackRate);
						// 攻撃する間隔
						yield return new WaitForSeconds(Random.Range(0.3f, 0.7f));
					}
				}
				// 何もしない場合
				yield return new WaitForSeconds(0.1f);
			}
			// パトロールフェーズ起動
			itsPhase = 1;
		}
	}

	/// <summary>
	/// A target nearer than 99% of a step keeps the enemy turning without moving. A target more
	/// than one frame's turn away makes it turn by that limit and stand still. Otherwise it snaps
	/// the remaining angle and steps. SimpleMove takes a velocity, hence the division by deltaTime.
	/// </summary>
	public void Update(){
		// 自分の位置を地面に投影したもの
		Vector2 theSelfPosition = new Vector2(itsTransform.position.x, itsTransform.position.z);
		// パトロール地点（中心 or パトロール地点）
		Vector2 theTargetPosition;
		// 歩幅アクセル
		float theStepSpeed;
		// 旋回アクセル
		float theStepAccel;
		if(itsChaseTarget != null){
			// 歩幅アクセル
			theStepSpeed = itsWalkSpeed * itsChaseAccel * Time.deltaTime;
			// 旋回アクセル
			theStepAccel = itsTurnSpeed * itsChaseAccel * Time.deltaTime;
			// パトロール地点（中心 or パトロール地点）
			theTargetPosition = new Vector2(itsTargetTransform.position.x, itsTargetTransform.position.z);
		}
		else{
			// 歩幅アクセル
			theStepSpeed = itsWalkSpeed * Time.deltaTime;
			// 旋回アクセル
			theStepAccel = itsTurnSpeed * Time.deltaTime;
			// A radius under one step, including the 0 left by Awake before Deploy, means walking
			// to the center and turning there.
			if(itsPatrolRadius < theStepSpeed){
				theTargetPosition = itsPatrolCenter;
			}
			else if(0.01f <= Vector3.Distance(theSelfPosition, itsPatrolCenter)){
				// Projects the enemy onto the circle: center (0,0), radius 5 and enemy at (6,8)
				// give (3,4), so an enemy off the circle is drawn back onto it.
				Vector2 theDefaultPosition = itsPatrolCenter + (theSelfPosition - itsPatrolCenter).normalized * itsPatrolRadius;
				Vector2 theDefaultDirection = theDefaultPosition - itsPatrolCenter;
				// Set once: 1 if the center lies to the enemy's left, else -1; afterwards only the
				// blocked check in Start flips it.
				if(itsTurnIndex == 0)
					itsTurnIndex = itsTransform.InverseTransformPoint(new Vector3(itsPatrolCenter.x, itsTransform.position.y, itsPatrolCenter.y)).x < 0 ? 1 : -1;
				// (-y, x) turns the radial vector 90° counterclockwise, giving a target one step
				// further along the circle.
				theTargetPosition = theDefaultPosition + new Vector2(theDefaultDirection.y * -1, theDefaultDirection.x).normalized * theStepSpeed * itsTurnIndex;
			}
			else{
				// At the center the radial direction is undefined, so the enemy first heads along
				// world +Z.
				theTargetPosition = theSelfPosition + new Vector2(0, 1);
			}
		}
		// 移動する方向の矢印ベクトル
		Vector2 theStepVector = theTargetPosition - theSelfPosition;
		// 歩幅より近い場合
		if(theStepVector.magnitude < theStepSpeed * 0.99f){
			// 旋回角度をセット
			itsStepR = itsStepR < 0 ? -theStepAccel : theStepAccel;
			// 直進移動しない
			itsStepF = 0;
		}
		else{
			// 移動する方向のローカル3次元ベクトル
			Vector3 theTurnVector = itsTransform.InverseTransformDirection(new Vector3(theStepVector.x, 0, theStepVector.y));
			// 移動する方向の矢印角度
			float theAngle = Vector3.Angle(theTurnVector, Vector3.forward);
			// 移動する方向の矢印角度が回転可能角度より大きい場合
			if(theStepAccel < theAngle){
				// 旋回方向に旋回
				itsStepR = theTurnVector.x < 0 ? -theStepAccel : theStepAccel;
				// 直進移動しない
				itsStepF = 0;
			}
			else{
				// 最初に旋回
				itsStepR = theTurnVector.x < 0 ? -theAngle : theAngle;
				// 旋回角度の完了後に直進開始
				itsStepF = theStepSpeed;
			}
		}
		// 旋回動作をセット
		itsTransform.Rotate(Vector3.up * itsStepR);
		// 直進動作をセット
		itsCharacterController.SimpleMove(itsTransform.forward * (itsStepF / Time.deltaTime));
	}

	// 爆発により影響を受けたらこのハンドラが呼び出される
	// 自機が爆発した際の飛距離を判定してエネミーの吹き飛び処理
	public void OnExplosion(Vector3 thePower){
		// 爆風ヒット力（大きな値なので計算時には縮小する）
		float theLevel = thePower.magnitude - 2;
		// ヒットの反動（2とか3を入れない場合は飛びすぎる）
		float thePush = Mathf.Atan(thePower.magnitude * 0.075f) * 14;
		// 爆風により倒される条件
		if(0 < theLevel){
			// 倒れた際のObjectが生成される
			GameObject theObject = itsBillboard.KnockDown(1);
			// Billboardのcolliderは当たり判定が立って歩くのに不都合なので削除
			Destroy(theObject.collider);
			// 後ろ倒れになったBillboardにcoliderを再設定
			BoxCollider theCollider = theObject.AddComponent(typeof(BoxCollider))as BoxCollider;
			// size is a struct, so it is copied, thinned on z and assigned back.
			Vector3 theSize = theCollider.size;
			theSize.z = 0.1f;
			theCollider.size = theSize;
			theCollider.material = itsKnockdownPhysic;
			// 倒れたBillboardにRigidbodyを再設定（このBillobardが新しいObjectになる）
			Rigidbody theRigidbody = theObject.AddComponent(typeof(Rigidbody))as Rigidbody;
			// Knockdown needs a blast magnitude above 2. push = atan(magnitude × 0.075) × 14 stays
			// under about 22; magnitude 10 gives 9.0, an impulse of 135 along the blast plus 180
			// upward.
			theRigidbody.mass				= 10;
			theRigidbody.angularDrag		= 0;
			theRigidbody.maxAngularVelocity	= 12;
			// 倒れたBillboardに爆風吹っ飛ばしを再設定
			theRigidbody.AddForce(thePower.normalized * (thePush * 15) + Vector3.up *(thePush * 20), ForceMode.Impulse);
			// The int overload yields 100 to 199, and VelocityChange ignores the mass.
			theRigidbody.AddTorque(Random.insideUnitSphere * Random.Range(100, 200), ForceMode.VelocityChange);
			// 倒れたBillboardにエネミーが飛ばし終わった後に消えるを再設定
			theObject.AddComponent(typeof(KnockdownAction));
			// 倒れたBillboardにエネミーを倒したらスコアが加算されるを再設定
			theObject.AddComponent(typeof(GameScoreProbe));
			// 倒れたBillboardにエネミーも爆風の影響を受けるを再設定
			theObject.AddComponent(typeof(ExplosionAffecter));
			// エネミーに倒した際のスコア加算を行う
			(GetComponent(typeof(GameScoreProbe))as GameScoreProbe).IncreaseScore(Mathf.FloorToInt(theLevel * itsScoreRate));
			// 自身を削除
			Destroy(gameObject);
		}
	}

	// EnemyManagerに呼び出されるハンドラ
	public void Deploy(Vector3 thePosition, float theDirection, Vector3 thePatrolCenter, float thePatrolRadius){
		// 位置を初期化
		itsTransform.position = thePosition;
		// 方向を初期化
		Quaternion theRotation = itsTransform.rotation;
		theRotation.eulerAngles = Vector3.up * theDirection;
		itsTransform.rotation = theRotation;
		// CharacterController再同期
		itsCharacterController.Move(Vector3.zero);
		// パトロール地点を初期化
		itsPatrolCenter = new Vector2(thePatrolCenter.x, thePatrolCenter.z);
		// パトロール半径を初期化
		itsPatrolRadius = thePatrolRadius;
		// 巡回フェーズ起動
		itsPhase = 1;
		// 追跡先を初期化
		itsChaseTarget = null;
	}
	// GamePlayerControllerから呼び出されるハンドラ
	public void SetChaseTarget(GameObject theTarget){ 
		// Update reacts on its next frame and the Start coroutine after its current wait; null
		// resumes patrol.
		itsChaseTarget = theTarget;
		// Transformを確定
		itsTargetTransform = itsChaseTarget == null ? null : itsChaseTarget.transform;
	}

	// 敵に接触し音量に応じてダメージを与えるイベントを送信
	private void SendEnemyHit(GameObject theTarget, float theDamage){
		theTarget.SendMessage("OnEnemyHit", theDamage, SendMessageOptions.DontRequireReceiver);
	}
}
