/*
 * Forwards score changes and quit requests to the GameScoreManager on the object named
 * "WorldDicePrefab(Clone)". The manager is looked up lazily and cached in a static field, and
 * calls are dropped while no such object exists.
 */
using UnityEngine;

public class GameScoreProbe : MonoBehaviour {

	// ゲーム進行コントロール
	public static GameScoreManager itsHost;


	// ゲームスコアに加算
	public void IncreaseScore(int theScore) {
		this.SetupHost();

		if(itsHost) itsHost.IncreaseScore(theScore);
	}

	// ゲームスコアから減算
	public void DecreaseScore(int theScore) {
		this.SetupHost();

		if(itsHost) itsHost.DecreaseScore(theScore);
	}

	// ゲーム強制退出
	public void GameOut() {
		this.SetupHost();

		if(itsHost) itsHost.GameOut();
	}

	// ホスト位置の算定
	private void SetupHost() {
		GameObject theGameObject;

		if(!itsHost) {
			theGameObject = GameObject.Find("WorldDicePrefab(Clone)");
			if(theGameObject) itsHost = (GameScoreManager)theGameObject.GetComponent(typeof(GameScoreManager));
		}
	}
}
