/*
 * Drives the player robot. Update runs one mode per frame, in priority order: flying after a
 * blast, asleep, beyond 120.5 from the origin (game out), stunned, or steered by input.
 * OnExplosion and OnEnemyHit subtract score and broadcast OnDamage to this object and its
 * children. A blast above 2 also launches and stuns the robot. SetSleepLevel gates control and the
 * OnGUI portrait; Awake starts at level 1, so input is ignored until the level drops to 0 or
 * below.
 */
using UnityEngine;

public class GamePlayerController : MonoBehaviour {
	// 前進速度
	public float itsMaxSpeed;
	// 旋回速度
	public float itsMaxRotation;
	// 数値にかかるレート
	public float itsDamageRate;
	// プレイヤの通常状態の絵
	public Texture2D itsPlayerEnablePicture;
	// プレイヤの気絶時状態の絵
	public Texture2D itsPlayerNumbPicture;
	// 感電して気絶時のサウンドクリップ
	public AudioClip itsShockSoundClip;
	// ロボ着地の音のクリップ
	public AudioClip itsLandingSoundClip;
	// ロボ着地の音の大きさ
	public float itsLandingSoundLevel;

	// Transform
	private Transform itsTransform;
	// AudiosSource
	private AudioSource itsAudio;
	// CharacterController
	private CharacterController itsCharacterController;
	// GameScoreProbe
	private GameScoreProbe itsGameScoreProbe;

	// 前進速度
	private float itsSpeedF;
	// 旋回角度
	private float itsSpeedR;
	// 飛ばされる速度
	private Vector3 itsSpeedE;
	// スリープ状態レベル（0:覚醒、1:編隊飛行開始まで、 2:フック吹き出し前まで）
	private int itsSleepLevel;
	// 行動フラグ（爆発でブッ飛び着地までの間）
	private bool isFlying;
	// 行動フラグ（爆発でブッ飛び着地後の感電）
	private bool isNumbed;
	// 感電による行動不能限界日時
	private float itsNumbLimit;
	// ウィンドウサイズに合わせたスプライトを配置する行列
	private Matrix4x4 itsGuiMatrix;

	// 初期設定は最初の１回のみのためAwake()にて
	public void Awake(){
		// 各種参照変数（ローカル変数を含む）も追加可能
		itsTransform			= transform;
		itsAudio				= audio;
		itsCharacterController	= GetComponent(typeof(CharacterController))as CharacterController;
		itsGameScoreProbe		= GetComponent(typeof(GameScoreProbe))as GameScoreProbe;
		// 以下指定しない限りは初期化されないのでここで行う
		// 前進速度
		itsSpeedF = 0;
		// 旋回角度
		itsSpeedR = 0;
		// スリープ状態（起動直後）
		itsSleepLevel = 1;
		// 行動フラグ（終了）
		isFlying = false;
		// 行動フラグ（終了）
		isNumbed = false;
	}
	
	// 初期設定は最初の１回のみのためStartにて
	public void Start(){
		// GUI配置行列を取得
		itsGuiMatrix = ScreenManager.GetGuiMatrix(new Vector2(0.5f, 0.76f), 0.5f, 0);
	}

	/// <summary>
	/// OnExplosion sets itsSpeedE. Within 80° of straight up it follows the blast, capped at 20.
	/// Otherwise it is the horizontal blast direction tilted about 10° upward, times the magnitude.
	/// Pointing straight down it is a small upward 0.2 × magnitude. Flight integrates gravity here
	/// and uses Move until the controller is grounded.
	/// </summary>
	public void Update(){
		// 爆風で飛ばされ中の場合
		if(isFlying){
			// 重力で減速させる(本家重力9.8m/s^2)
			itsSpeedE -= Vector3.up * 9.8f * Time.deltaTime;
			// 飛ばされ中の旋回
			itsTransform.Rotate(Vector3.up * itsSpeedR * Time.deltaTime);
			// 飛ばされ中の直進
			itsCharacterController.Move(itsSpeedE * Time.deltaTime);
			// 飛ばされ中に物理的な重力で地面についた場合
			if(itsCharacterController.isGrounded){
				// スティック類のリセット
				Input.ResetInputAxes();
				// ハンドルリセット
				itsSpeedF = 0;
				// The spin given by OnExplosion stops on landing; the landing sound's volume is
				// the final flight speed times itsLandingSoundLevel, capped at 0.1.
				itsSpeedR = 0;
				// 飛ばされ中が終了
				isFlying = false;
				// ロボ着地の音を入れる
				itsAudio.PlayOneShot(itsLandingSoundClip, Mathf.Min(itsSpeedE.magnitude * itsLandingSoundLevel, 0.1f));
			}
		}
		// スリープ状態中の場合
		else if(0 < itsSleepLevel){
			// 静止
			itsCharacterController.SimpleMove(Vector3.zero);
			// 感電中の場合
			if(isNumbed)isNumbed = false;
		}
		// 特異点の外側の場合
		else if(120.5f <  itsTransform.position.magnitude){
			// 静止
			itsCharacterController.SimpleMove(Vector3.zero);
			// ゲームオーバー
			itsGameScoreProbe.GameOut();
		}
		// 感電中の場合
		else if(isNumbed){
			// 静止
			itsCharacterController.SimpleMove(Vector3.zero);
			// 感電終了日時を過ぎた場合、感電状態解除
			if(itsNumbLimit < Time.time)isNumbed = false;
		}
		// 通常（覚醒中）の場合
		else {
			// 常時仕様操作上の前進操作をブレーキゲタ寄せ
			if(Input.GetButton("Void")){
				// The Void button acts as a brake, overriding both axes.
				itsSpeedF = 0;
				itsSpeedR = 0;
			}
			// 常時仕様操作上の前進操作をInputConfに対応付けて取得
			else{
				// The axes scale the maxima; speed goes to SimpleMove as a velocity, while
				// rotation is multiplied by deltaTime below.
				itsSpeedF = Input.GetAxis("Vertical") * itsMaxSpeed;
				itsSpeedR = Input.GetAxis("Horizontal") * itsMaxRotation;
			}
			// 旋回動作をセット
			itsTransform.Rotate(Vector3.up * itsSpeedR * Time.deltaTime);
			// 直進動作をセット
			itsCharacterController.SimpleMove(itsTransform.forward * itsSpeedF);
		}
	}

	// GUI描画
	public void OnGUI(){
		// 起動中はウインドウ枠を表示
		if(itsSleepLevel < 1){
			// The portrait appears only when the sleep level is 0 or below, drawn 64×64 and
			// centered on the matrix origin.
			useGUILayout = false;
			GUI.matrix = itsGuiMatrix;
			// Each blast above 2 extends the stun to the later of the current limit and now, plus
			// 0.5 × magnitude (4 s for magnitude 8). While stunned, the portrait shows for 0.15 s
			// of every 0.25 s.
			if(isNumbed){
				// 感電中は点滅表示
				if(((itsNumbLimit - Time.time) % 0.25F) < 0.15F)GUI.DrawTexture(new Rect(-32, -32, 64, 64), itsPlayerNumbPicture);
			}
			else GUI.DrawTexture(new Rect(-32, -32, 64, 64), itsPlayerEnablePicture);
		}
	}
	
	// 爆発により影響を受けたらこのハンドラが呼び出される
	// 自機が爆発した際の飛距離を判定してプレイヤの吹き飛び処理
	public void OnExplosion(Vector3 thePower){
		// 爆発の力
		float theLevel = thePower.magnitude;
		// 爆風の力がある場合
		if(0 < theLevel){
			// ダメージに合わせた点数減少（爆発に依るスコア減算）
			itsGameScoreProbe.DecreaseScore(Mathf.CeilToInt(theLevel * itsDamageRate));
			// 子オブジェクト（全オブジェクト）にダメージクラスを届ける
			BroadcastMessage("OnDamage", theLevel, SendMessageOptions.DontRequireReceiver);
			// 爆風により倒される条件
			if(2 < theLevel){
				// 爆風吹き飛ばし時の自由操作前進値をリセット
				itsSpeedF = 0;
				// 爆風吹き飛ばし時の自由操作旋回値をリセット
				itsSpeedR = UnityEngine.Random.Range(-3f, 3f);
				// 爆風吹き飛ばし時の自由操作浮遊値を計算
				float theDipDegree = Vector3.Angle(thePower, Vector3.up);
				// 爆風が比較的横滑りで飛んだ場合の浮遊値計算
				if(theDipDegree < 80)itsSpeedE = thePower.normalized * Mathf.Min(theLevel, 20);
				// 爆風が比較的横滑りにならず飛んだ場合の浮遊値計算
				else if(theDipDegree < 179)itsSpeedE = ((thePower - Vector3.up * thePower.y).normalized * 0.985f + Vector3.up * 0.174f) * theLevel;
				// 爆風が真下に飛んだ場合は振動し続ける浮遊値計算
				else itsSpeedE = Vector3.up * theLevel * 0.2f;
				// 行動フラグ（爆発でブッ飛び着地までの間）
				isFlying = true;
				// 感電による行動不能限界日時を現時限界日時もしくは現時刻のいずれか未来にして爆風吹き飛ばし時間を加える
				itsNumbLimit = Mathf.Max(itsNumbLimit, Time.time) + (theLevel * 0.5f);
				// 感電させる
				isNumbed = true;
				// 感電した音を再生
				itsAudio.PlayOneShot(itsShockSoundClip, Mathf.Min(theLevel * 0.015f + 0.1f, 0.7f));
			}
		}
	}
	// 敵との接触イベントを受け取るハンドラ
	public void OnEnemyHit(float theDamage){
		// スリープ状態中でなく損害がある場合
		if(itsSleepLevel < 1 && 0 < theDamage){
			// ダメージに合わせた点数減少（敵に依るスコア減算）
			itsGameScoreProbe.DecreaseScore(Mathf.CeilToInt(theDamage * itsDamageRate));
			// 子オブジェクト（全オブジェクト）にダメージクラスを届ける
			BroadcastMessage("OnDamage", theDamage, SendMessageOptions.DontRequireReceiver);
		}
	}

	// スリープ状態を設定する
	public void SetSleepLevel(int theLevel){
		// Clearing the speeds and input axes keeps held controls from carrying over into the new
		// level; this object and its children receive the level through ChangeSleepLevel.
		itsSleepLevel = theLevel;
		// 直進を止める
		itsSpeedF = 0;
		// 旋回を止める
		itsSpeedR = 0;
		// 直進と旋回のリセット
		Input.ResetInputAxes();
		// スリープ状態の子オブジェクト（全オブジェクト）に届ける
		BroadcastMessage("ChangeSleepLevel", itsSleepLevel, SendMessageOptions.DontRequireReceiver);
	}
	// スリープ状態を取得する
	public int RefSleepLevel(){
		return itsSleepLevel;
	}

	// ゲーム外の配置行列を変更する
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix){
		// ウィンドウログ前提位置を設定
		itsGuiMatrix = ScreenManager.GetGuiMatrix(new Vector2(0.5f, 0.76f), 0.5f, 0);
	}
}
