/*
 * Runs a timed scoring round, draws its timer, score and an eight-slot ranking with immediate-mode
 * GUI, and keeps the ranking in PlayerPrefs. Start polls the player's sleep level every 0.1 s to
 * switch the display between hidden and pre-game until GameStart or GuiFadeout moves the phase
 * past 1. Update fades two alpha values and ends the round when the limit time passes. Rounds
 * finish through GameEnd, which adds a remaining-time bonus and ranks the score, or through
 * AbortScore, which ranks nothing. Score changes arrive through IncreaseScore and DecreaseScore,
 * scaled by the multiplier, the dice value and the double-score rate.
 */
using UnityEngine;
using System.Collections;

public class GameScoreManager : MonoBehaviour {

	// タイマー制限最小値
	public float itsTimeLimit;

	// 積算値／秒
	public float itsTimeScore;

	// スタイルランタイム参照用
	public GUIStyle itsTitleStyle;
	public GUIStyle itsDataStyle;
	/// <summary>
	/// The styles ending in 2 draw results of zero or less; Rank2 and Record2 highlight the row at
	/// itsLastGameIndex.
	/// </summary>
	public GUIStyle itsTitle2Style;
	public GUIStyle itsData2Style;
	public GUIStyle itsRankStyle;
	public GUIStyle itsRecordStyle;
	public GUIStyle itsRank2Style;
	public GUIStyle itsRecord2Style;
	public GUIStyle itsUpButtonStyle;
	public GUIStyle itsDnButtonStyle;
	/// <summary>
	/// Drawn in place of the up or down button once the multiplier reaches 16 or 1.
	/// </summary>
	public Texture2D itsUpDisablePicture;
	public Texture2D itsDnDisablePicture;
	public GUIStyle itsAbortStyle;
	public GUIStyle itsBackStyle;
	public Texture2D itsAbortPicture;

// 宣言セクション
	// プレイヤー操作
	static GamePlayerController itsGamePlayerController;


	// ダイスの目
	private DiceAction itsDiceAction;

	// ゲーム状態
	private bool isGameBusy;
	/// <summary>
	/// Holds 1, 2, 4, 8 or 16; only the phase 1 buttons change it.
	/// </summary>
	private int itsTimeMultiplier;        // 制限時間倍率
	private float itsStartTime;           // 実際の開始時刻
	private float itsLimitTime;           // ゲーム制限時刻
	/// <summary>
	/// Either 0 or 1; it is added to the dice value in every score change.
	/// </summary>
	private int itsDoubleScoreRate;       // 得点倍率
	private float itsDoubleScoreTime;     // 得点倍率制限
	private int itsScore;                 // ゲーム得点
	private float itsResultTime;          // ゲーム残り時間
	private int itsResultScore;           // ゲーム確定得点

	// 本体ランキング
	private int[] itsRecord;
	/// <summary>
	/// The value 8 matches no row, so no entry is highlighted.
	/// </summary>
	private int itsLastGameIndex;         // 最終成績の表記色反転用

	// Gui表示
	private int itsGuiPhase;
	private bool isGuiFadeout;
	private float itsGuiAlpha;
	private bool isRecordFadeout;
	private float itsRecordAlpha;

	// ヒントいろいろ
	private float itsToolDelay;

// フレーム変換行列
	private Matrix4x4 itsGuiMatrix;
// end宣言セクション


// Script系処理
	public void Awake() {

		// ダイスの目
		itsDiceAction = (DiceAction)GetComponent(typeof(DiceAction));

		// ゲーム状態
		isGameBusy = false;
		itsTimeMultiplier = 1;
		itsStartTime = 0;
		itsLimitTime = 0;
		itsDoubleScoreRate = 0;
		itsDoubleScoreTime = 0;
		itsScore = 0;

		// 本体ランキング
		itsRecord = new int[8];
		itsRecord[0] = 0;
		itsRecord[1] = 0;
		itsRecord[2] = 0;
		itsRecord[3] = 0;
		itsRecord[4] = 0;
		itsRecord[5] = 0;
		itsRecord[6] = 0;
		itsRecord[7] = 0;
		itsLastGameIndex = 8;

		// Gui表示
		itsGuiPhase = 0;
		isGuiFadeout = true;
		itsGuiAlpha = 0;
			// Alpha starts at zero in every style so the labels are invisible until Update fades
			// them in.
			Color color;
			color = itsTitleStyle.normal.textColor;
			color.a = itsGuiAlpha;
			itsTitleStyle.normal.textColor = color;
			color = itsDataStyle.normal.textColor;
			color.a = itsGuiAlpha;
			itsDataStyle.normal.textColor = color;
			color = itsTitle2Style.normal.textColor;
			color.a = itsGuiAlpha;
			itsTitle2Style.normal.textColor = color;
			color = itsData2Style.normal.textColor;
			color.a = itsGuiAlpha;
			itsData2Style.normal.textColor = color;

		isRecordFadeout = true;
		itsRecordAlpha = 0;
			color = itsRankStyle.normal.textColor;
			color.a = itsRecordAlpha;
			itsRankStyle.normal.textColor = color;
			color = itsRecordStyle.normal.textColor;
			color.a = itsRecordAlpha;
			itsRecordStyle.normal.textColor = color;
			color = itsRank2Style.normal.textColor;
			color.a = itsRecordAlpha;
			itsRank2Style.normal.textColor = color;
			color = itsRecord2Style.normal.textColor;
			color.a = itsRecordAlpha;
			itsRecord2Style.normal.textColor = color;

		// ヒントいろいろ
		itsToolDelay = 0;
	}

	// 実行直前処理
	public IEnumerator Start() {

		// プレイヤー操作
		if(!itsGamePlayerController) itsGamePlayerController = (GamePlayerController)GameObject.FindWithTag("Player").GetComponent(typeof(GamePlayerController));

		// 本体ランキング
		itsRecord[0] = PlayerPrefs.GetInt("GameRecord1",0);
		itsRecord[1] = PlayerPrefs.GetInt("GameRecord2",0);
		itsRecord[2] = PlayerPrefs.GetInt("GameRecord3",0);
		itsRecord[3] = PlayerPrefs.GetInt("GameRecord4",0);
		itsRecord[4] = PlayerPrefs.GetInt("GameRecord5",0);
		itsRecord[5] = PlayerPrefs.GetInt("GameRecord6",0);
		itsRecord[6] = PlayerPrefs.GetInt("GameRecord7",0);
		itsRecord[7] = PlayerPrefs.GetInt("GameRecord8",0);
		itsLastGameIndex = PlayerPrefs.GetInt("LastGameIndex",8);

		// フレーム変換行列
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);

		// 描画ループ
		while (itsGuiPhase < 2) {
			// 描画タイミング調整ルーチン
			if(0 < itsGamePlayerController.RefSleepLevel()) {
				if(0 < itsGuiPhase) {
					itsGuiPhase = 0;
					isGuiFadeout = true;
					isRecordFadeout = true;
				}
			} else {
				if(1 > itsGuiPhase) {
					itsGuiPhase = 1;
					isGuiFadeout = false;
					isRecordFadeout = false;
				}
			}

		 	yield return new WaitForSeconds(0.1f);
		}
	}

	// 毎フレーム処理
	public void Update() {

		// GUI透過度
		if(!isGuiFadeout) {
			// フェードイン中の場合
			if(itsGuiAlpha < 1) {
				// Fade-in runs at 5 per second (full in 0.2 s), fade-out at 2 per second (0.5 s).
				itsGuiAlpha = Mathf.Min(itsGuiAlpha+5*Time.deltaTime, 1.0f);
					Color color;
					color = itsTitleStyle.normal.textColor;
					color.a = itsGuiAlpha;
					itsTitleStyle.normal.textColor = color;
					color = itsDataStyle.normal.textColor;
					color.a = itsGuiAlpha;
					itsDataStyle.normal.textColor = color;
					color = itsTitle2Style.normal.textColor;
					color.a = itsGuiAlpha;
					itsTitle2Style.normal.textColor = color;
					color = itsData2Style.normal.textColor;
					color.a = itsGuiAlpha;
					itsData2Style.normal.textColor = color;
			}
		} else {
			// フェードアウト中の場合
			if(0 < itsGuiAlpha) {
				itsGuiAlpha = Mathf.Max(itsGuiAlpha-2*Time.deltaTime, 0.0f);
					Color color;
					color = itsTitleStyle.normal.textColor;
					color.a = itsGuiAlpha;
					itsTitleStyle.normal.textColor = color;
					color = itsDataStyle.normal.textColor;
					color.a = itsGuiAlpha;
					itsDataStyle.normal.textColor = color;
					color = itsTitle2Style.normal.textColor;
					color.a = itsGuiAlpha;
					itsTitle2Style.normal.textColor = color;
					color = itsData2Style.normal.textColor;
					color.a = itsGuiAlpha;
					itsData2Style.normal.textColor = color;
			}
		}

		// Record視認
		if(!isRecordFadeout) {
			// フェードイン中の場合
			if(itsRecordAlpha < 1) {
				// Both directions run at 2 per second, so a full fade takes half a second.
				itsRecordAlpha = Mathf.Min(itsRecordAlpha+2*Time.deltaTime, 1.0f);
					Color color;
					color = itsRankStyle.normal.textColor;
					color.a = itsRecordAlpha;
					itsRankStyle.normal.textColor = color;
					color = itsRecordStyle.normal.textColor;
					color.a = itsRecordAlpha;
					itsRecordStyle.normal.textColor = color;
					color = itsRank2Style.normal.textColor;
					color.a = itsRecordAlpha;
					itsRank2Style.normal.textColor = color;
					color = itsRecord2Style.normal.textColor;
					color.a = itsRecordAlpha;
					itsRecord2Style.normal.textColor = color;
			}
		} else {
			// フェードアウト中の場合
			if(0 < itsRecordAlpha) {
				itsRecordAlpha = Mathf.Max(itsRecordAlpha-2*Time.deltaTime, 0.0f);
					Color color;
					color = itsRankStyle.normal.textColor;
					color.a = itsRecordAlpha;
					itsRankStyle.normal.textColor = color;
					color = itsRecordStyle.normal.textColor;
					color.a = itsRecordAlpha;
					itsRecordStyle.normal.textColor = color;
					color = itsRank2Style.normal.textColor;
					color.a = itsRecordAlpha;
					itsRank2Style.normal.textColor = color;
					color = itsRecord2Style.normal.textColor;
					color.a = itsRecordAlpha;
					itsRecord2Style.normal.textColor = color;
			}
		}

		// ゲーム終了判定
		if(isGameBusy && itsLimitTime <= Time.time) AbortScore();

		// 得点倍率判定
		if(0 < itsDoubleScoreRate && itsDoubleScoreTime < Time.time) {
			itsDoubleScoreRate = 0;
			itsDoubleScoreTime = 0;
		}
	}

	// ＧＵＩ表示
	public void OnGUI() {

		// フレーム変換行列
		useGUILayout = false;
		GUI.matrix = itsGuiMatrix;

		// ゲーム情報
		if(0 < itsGuiAlpha) {
			switch(itsGuiPhase) {
			case 1:		// ゲーム開始前
				// ゲーム制限時間
				GUI.Label(new Rect(160, 5, 190, 30), "制限時間：", itsTitleStyle);
				// For example, a 30 s limit with multiplier 4 shows "120.0".
				GUI.Label(new Rect(160, 4, 190, 30), (itsTimeLimit * itsTimeMultiplier).ToString("F1"), itsDataStyle);

				GUI.Label(new Rect(450, 5, 198, 30), "総合得点：", itsTitleStyle);
				GUI.Label(new Rect(450, 4, 198, 30), "0", itsDataStyle);

				// The buttons appear only once the fade-in is almost complete.
				if(0.95f < itsGuiAlpha) {
					// ゲーム制限追加ボタン
					if(16 > itsTimeMultiplier) {
						// Doubling and halving keep the multiplier a power of two between 1 and
						// 16.
						if(GUI.Button(new Rect(360, 10, 8, 8), string.Empty, itsUpButtonStyle)) itsTimeMultiplier *= 2;
					} else {
						GUI.DrawTexture(new Rect(360, 10, 8, 8), itsUpDisablePicture);
					}

					// ゲーム制限削除ボタン
					if(1 < itsTimeMultiplier) {
						if(GUI.Button(new Rect(360, 20, 8, 8), string.Empty, itsDnButtonStyle)) itsTimeMultiplier /= 2;
					} else {
						GUI.DrawTexture(new Rect(360, 20, 8, 8), itsDnDisablePicture);
					}
				}
				break;

			case 2:		// ゲーム開始中
			case 3:		// 表示フェードアウト中
				// ゲーム進行しているかどうかを見る
				if(isGameBusy) {
					// ゲーム残り時間
					GUI.Label(new Rect(160, 5, 190, 30), "残り時間：", itsTitleStyle);
					GUI.Label(new Rect(160, 4, 190, 30), (itsLimitTime - Time.time).ToString("F1"), itsDataStyle);

					GUI.Label(new Rect(450, 5, 198, 30), "総合得点：", itsTitleStyle);
					GUI.Label(new Rect(450, 4, 198, 30), itsScore.ToString(), itsDataStyle);

					// ゲーム開始前と終了直前以外では邪魔。
					if(itsStartTime + 5 < Time.time && Time.time < itsLimitTime - 5) {
						// ゲーム中止ボタン
						GUI.BeginGroup(new Rect(0, 0, 64, 24), string.Empty);
							// While the delay is in the future the full panel with its button
							// shows; otherwise only a 24-wide hotspot. Hovering either sets the
							// tooltip "AbortArea", which pushes the delay 0.5 s ahead, so the
							// panel stays open while hovered and closes half a second after.
							if(Time.time < itsToolDelay) {
								GUI.Label(new Rect(0, 0, 64, 24), new GUIContent(string.Empty, "AbortArea"), itsBackStyle);
								if(GUI.Button(new Rect(28,4,32,16), string.Empty, itsAbortStyle)) this.AbortScore();
							} else {
								GUI.Label(new Rect(0, 0, 24, 24), new GUIContent(string.Empty, "AbortArea"));
							}

							// ツールチップ感知タイム延長
							if(GUI.tooltip == "AbortArea") itsToolDelay = Time.time + 0.5f;

							GUI.DrawTexture(new Rect(4, 4, 16, 16), itsAbortPicture);
						GUI.EndGroup();
					}
				} else {
					// ゲーム残り時間
					if(itsResultTime > 0) {
						GUI.Label(new Rect(160, 5, 190, 30), "残り時間：", itsTitleStyle);
						GUI.Label(new Rect(160, 4, 190, 30), itsResultTime.ToString("F1"), itsDataStyle);
					} else {
						GUI.Label(new Rect(160, 5, 190, 30), "残り時間：", itsTitle2Style);
						GUI.Label(new Rect(160, 4, 190, 30), itsResultTime.ToString("F1"), itsData2Style);
					}

					// ゲーム総合得点
					if(itsResultScore > 0) {
						GUI.Label(new Rect(450, 5, 198, 30), "総合得点：", itsTitleStyle);
						GUI.Label(new Rect(450, 4, 198, 30), itsResultScore.ToString(), itsDataStyle);
					} else {
						GUI.Label(new Rect(450, 5, 198, 30), "総合得点：", itsTitle2Style);
						GUI.Label(new Rect(450, 4, 198, 30), itsResultScore.ToString(), itsData2Style);
					}
				}
				break;
			}
		}

		// 本体ランキング
		if(0 < itsRecordAlpha && 0 < itsGuiPhase && 0 < itsRecord[0]) {
			GUI.BeginGroup(new Rect(630, 60, 90, 200));
				GUI.Label(new Rect(15, 0, 75, 22), "- 成績 -", itsRankStyle);
				for(int i = 0; i < 8; i++) {
					// 記録がある時だけ処理
					if(itsRecord[i] > 0) {
						// 最終成績かどうかで表記色を切り替え
						if(itsLastGameIndex == i) {
							// Slot 7 is labelled ":" rather than 8, marking an unranked result;
							// rows are 22 units apart from y 24.
							GUI.Label(new Rect(0, i * 22 + 24, 90, 22), i == 7 ? ":" : (i + 1).ToString(), itsRank2Style);
							GUI.Label(new Rect(0, i * 22 + 24, 90, 22), itsRecord[i].ToString(), itsRecord2Style);
						} else {
							GUI.Label(new Rect(0, i * 22 + 24, 90, 22), i == 7 ? ":" : (i + 1).ToString(), itsRankStyle);
							GUI.Label(new Rect(0, i * 22 + 24, 90, 22), itsRecord[i].ToString(), itsRecordStyle);
						}
					} else {
						// 記録の終端に達したのでループ終了
						break;
					}
				}
			GUI.EndGroup();
		}
	}

	// ゲーム開始
	public void GameStart() {
		// Starting at 100 lets DecreaseScore end the round once the score reaches zero; phase 2
		// also ends Start's polling loop.
		isGameBusy = true;

		// プレイ時間
		itsStartTime = Time.time;
		// For example, a 30 s limit at multiplier 4 started at time 10 gives a limit time of 130.
		itsLimitTime = itsStartTime + itsTimeLimit * itsTimeMultiplier;

		// ゲーム設定
		itsScore = 100;

		// GUI制御
		itsGuiPhase = 2;
		isRecordFadeout = true;
	}

	// ゲーム終了
	public void GameEnd() {
		// Does nothing after a timeout or abort, so a result is ranked at most once per round.
		if(isGameBusy) {
			// ゲーム終了
			isGameBusy = false;

			// ゲーム終了条件
			itsResultTime = Mathf.Max(itsLimitTime - Time.time, 0.0f);
			// Example: 10 s left, itsTimeScore 50, multiplier 2 gives floor(10*50/2/2)=125, times
			// dice value 3 adds 375.
			itsResultScore = itsScore + (Mathf.FloorToInt(itsResultTime * itsTimeScore / itsTimeMultiplier / itsTimeMultiplier) * itsDiceAction.RefValue());

			// ランキング更新
			UpdateRecord(itsResultScore);
		}
	}

	// ゲーム放棄
	public void GameOut() {
		if(isGameBusy) this.AbortScore();
	}

	// ゲーム放棄(内部処理)
	private void AbortScore() {

		// ゲーム終了扱い
		isGameBusy = false;

		// ゲーム終了条件
		itsResultTime = Mathf.Max(itsLimitTime - Time.time, 0.0f);
		// The score is kept for display but not ranked.
		itsResultScore = itsScore;

		// ランキング破棄
		itsRecord[7] = 0;
		itsLastGameIndex = 7;

		// Save
		PlayerPrefs.SetInt("GameRecord8", itsRecord[7]);
		PlayerPrefs.SetInt("LastGameIndex", itsLastGameIndex);
		PlayerPrefs.Save();
	}

	// ランキング更新
	private void UpdateRecord(int theScore) {
		// ランキング更新
		int wk;
		// One pass of insertion sort moves the new score up from slot 7 and stops at the first
		// slot not lower, so ties keep older scores above. Example: [500,300,0,...] with 400 stops
		// at slot 1, giving [500,400,300,...] and index 1.
		itsRecord[7] = theScore;
		itsLastGameIndex = 7;
		for(int j = 6; j >= 0; j--) {
			if(itsRecord[j] < itsRecord[j + 1]) {
				wk = itsRecord[j];
				itsRecord[j] = itsRecord[j + 1];
				itsRecord[j + 1] = wk;
				itsLastGameIndex = j;
			} else {
				break;
			}
		}

		// ランキング登録
		if(itsLastGameIndex < 7) {
			PlayerPrefs.SetInt("GameRecord1", itsRecord[0]);
			PlayerPrefs.SetInt("GameRecord2", itsRecord[1]);
			PlayerPrefs.SetInt("GameRecord3", itsRecord[2]);
			PlayerPrefs.SetInt("GameRecord4", itsRecord[3]);
			PlayerPrefs.SetInt("GameRecord5", itsRecord[4]);
			PlayerPrefs.SetInt("GameRecord6", itsRecord[5]);
			PlayerPrefs.SetInt("GameRecord7", itsRecord[6]);

			// 圏外枠をクリア
			itsRecord[7] = 0;
		}

		// Save
		PlayerPrefs.SetInt("GameRecord8", itsRecord[7]);
		PlayerPrefs.SetInt("LastGameIndex", itsLastGameIndex);
		PlayerPrefs.Save();
	}

	// 得点加算
	public void IncreaseScore(int theScore) {
		// Non-positive amounts and calls outside a round are ignored.
		if(isGameBusy && theScore>0) {
			// The division rounds up. For example, 7 with multiplier 4 gives 2, times
			// (RefValue() + double rate).
			itsScore += Mathf.CeilToInt((float)theScore / itsTimeMultiplier) * (itsDiceAction.RefValue() + itsDoubleScoreRate);
			// The score is capped at 999999.
			if(itsScore>999999) itsScore = 999999;
		}
	}

	// 得点減算
	public void DecreaseScore(int theScore) {
		if(isGameBusy && theScore>0) {
			// Uses the same rounding and scaling as IncreaseScore; reaching zero or below aborts
			// the round.
			itsScore -= Mathf.CeilToInt((float)theScore / itsTimeMultiplier) * (itsDiceAction.RefValue() + itsDoubleScoreRate);
			if(itsScore<=0) {
				itsScore = 0;
				AbortScore();
			}
		}
	}

	// ＧＵＩフェードアウト
	public void GuiFadeout() {
		// Phase 3 also ends Start's loop; only the game info fades, not the ranking.
		itsGuiPhase = 3;
		isGuiFadeout = true;
	}

	// 得点にダブルスコア加算
	public void SetDoubleScore() {
		// The first call lasts 120 s; later calls while active add 60 s to the deadline without
		// raising the rate.
		if(itsDoubleScoreRate < 1) {
			// その場限り
			itsDoubleScoreRate = 1;
			itsDoubleScoreTime = Time.time + 120;
		} else {
			// 猶予時間を延長
			itsDoubleScoreTime = itsDoubleScoreTime + 60;
		}
	}

	// ゲーム中かどうか
	public bool RefGameBusy() {
		return isGameBusy;
	}

	// 現在の総合点を参照する
	public int RefScore() {
		return itsScore;
	}

	// フレーム変換行列の通知
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		// The next OnGUI call draws with this matrix.
		itsGuiMatrix = theGuiMatrix;
	}
}
