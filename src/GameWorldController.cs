/*
 * Runs an endless round loop for a Unity scene. Each round it builds the level, waits for the
 * player, starts scoring, waits for the player to reach this object with the boss gone, then waits
 * for the goal check. It ends the round as a clear or a fail, resets, and starts again. `Start` is
 * the only driver and calls the private phase methods in a fixed order. The phases share the
 * cached player references, the score manager created in `GameSetup`, and the start-sensor and
 * boss instances. A round fails whenever `GameScoreManager.RefGameBusy()` turns false during the
 * play or goal phases.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameWorldController : MonoBehaviour {
	/// <summary>
	/// Prefabs indexed directly in `GameSetup`: indices 0 to 5 are used, so the array needs at
	/// least six entries.
	/// </summary>
	public GameObject[] itsBarriers;
	/// <summary>
	/// Indices 0 to 4 are used in `GameSetup`, so at least five entries are needed. Index 4 is the
	/// prefab kept as `itsBossInstance`.
	/// </summary>
	public GameObject[] itsEnemies;
	/// <summary>
	/// Only index 0 is spawned, once per round.
	/// </summary>
	public GameObject[] itsExtras;
	public GameObject itsTransitionCamera;
	public GameObject itsRetryCamera;
	/// <summary>
	/// Spawned at (0, 1.2, 90) each round. Its `GameScoreManager` becomes `itsScoreManager`, and
	/// `GameReset` destroys it again.
	/// </summary>
	public GameObject itsWorldDice;
	/// <summary>
	/// Spawned at the player's position by `GameReady`. `Start` waits until this instance is
	/// destroyed before scoring begins.
	/// </summary>
	public GameObject itsStartSensor;
	private GameObject itsGamePlayer;
	private Transform itsGamePlayerTransform;
	/// <summary>
	/// Read by `Start` to wait on the sleep level, and written by `GameClear` and `GameFail`.
	/// </summary>
	private GamePlayerController itsGamePlayerController;
	private Transform itsTransform;
	/// <summary>
	/// Taken from this same GameObject, so `GameGoal`, `GameClear` and `GameFail` all need a
	/// `MonolithMotor` beside this component.
	/// </summary>
	private MonolithMotor itsMonolithMotor;
	/// <summary>
	/// Replaced on every `GameSetup` call and destroyed at the end of `GameReset`. It is valid only
	/// between those two calls.
	/// </summary>
	private GameScoreManager itsScoreManager;
	/// <summary>
	/// Unity's overloaded null check makes this test false once the object is destroyed. `Start`
	/// relies on that to detect the player triggering the start.
	/// </summary>
	private GameObject itsStartSensorInstance;
	/// <summary>
	/// The play phase keeps waiting while this instance still exists.
	/// </summary>
	private GameObject itsBossInstance;
	
	// Use this for initialization
	void Awake () {
		// Cached in `Awake` so that `Start`, which runs after `Awake`, can measure the player's
		// distance to this object.
		itsTransform = GetComponent<Transform>();
		itsMonolithMotor = GetComponent<MonolithMotor>();
	}
	
	/// <summary>
	/// As a coroutine, `Start` never returns. Each loop pass is one round, and the phases finish in
	/// sequence because every sub-coroutine is awaited with `yield return StartCoroutine`.
	/// </summary>
	IEnumerator Start() {
		var isGameFailed = false;

		// Needs exactly one object tagged "Player" with a `GamePlayerController` component. If
		// none exists, the next line throws and no round ever runs.
		itsGamePlayer = GameObject.FindWithTag("Player");
		itsGamePlayerTransform = itsGamePlayer.transform;
		itsGamePlayerController = itsGamePlayer.GetComponent<GamePlayerController>();
		
		while (true) {
			// Reset at the top of every pass so a fail from the previous round does not carry
			// over.
			isGameFailed = false;

			GameSetup();
			
			// Polls every 0.1 s while the sleep level is above zero. `GameClear` and `GameFail`
			// set it to 1, so each later round waits here until it drops to 0 or below.
			while (0 < itsGamePlayerController.RefSleepLevel()) {
				yield return new WaitForSeconds(0.1f);
			}
			
			GameReady();
			
			yield return new WaitForSeconds(0.1f);
			
			// Polls every 0.1 s until the start sensor placed by `GameReady` has been destroyed.
			while (itsStartSensorInstance) {
				yield return new WaitForSeconds(0.1f);
			}
			
			GameStart();
			
			// Gives a 1.5 s grace period after scoring starts before the busy check below can end
			// the round.
			yield return new WaitForSeconds(1.5f);
			
			// Checked once per frame. Example: the player is 12 units away, so the loop keeps
			// waiting. At 8 units with the boss still alive, it keeps waiting. At 8 units with the
			// boss destroyed, it exits and the goal phase begins.
			while (10 < Vector3.Distance(itsGamePlayerTransform.position, itsTransform.position) || itsBossInstance) {
				yield return null;
				// If the score manager stops being busy before the goal is reached, the round is
				// marked failed and the goal phase is skipped entirely.
				if (!itsScoreManager.RefGameBusy()) {
					isGameFailed = true;
					break;
				}
			}
			
			if (!isGameFailed) {
				GameGoal();
				
				yield return new WaitForSeconds(0.1f);
				
				// Polls `GoalTest` every 0.1 s. The same busy check still applies here, so a round
				// can fail even after the monolith has started rising.
				while (!GoalTest()) {
					yield return new WaitForSeconds(0.1f);
					if (!itsScoreManager.RefGameBusy()) {
						isGameFailed = true;
						break;
					}
				}
			}

			if (!isGameFailed) {
				// Total pause after a clear is 0.3 s inside `GameClear` plus 7.05 s here. After a
				// fail it is 0.3 s plus 5 s.
				yield return StartCoroutine(GameClear());
				yield return new WaitForSeconds(7.05f);
			}
			else {
				yield return StartCoroutine(GameFail());
				yield return new WaitForSeconds(5);
			}
		
			// `GameReset` takes about 0.5 s of its own waits. The extra 1 s pause follows before
			// the next `GameSetup`.
			yield return StartCoroutine(GameReset());
			
			yield return new WaitForSeconds(1);
		}
	}
	
	/// <summary>
	/// Casts five rays, each at most 2 units long, from the main camera through the viewport
	/// corners (0,0), (0,1), (1,0), (1,1) and the centre. The check passes only if every ray hits
	/// something, and each first hit is tagged "Monolith". A single miss or a different tag makes
	/// the result false. `Camera.main` requires a camera tagged "MainCamera".
	/// </summary>
	private bool GoalTest() {
		RaycastHit theHit;
		var theGoalTest = true;
		
		if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0,0,0)), out theHit, 2)) {
			if (theHit.transform.tag != "Monolith") theGoalTest = false;
		}
		else theGoalTest = false;
	
		if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0,1,0)), out theHit, 2)) {
			if (theHit.transform.tag != "Monolith") theGoalTest = false;
		}
		else theGoalTest = false;
	
		if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(1,0,0)), out theHit, 2)) {
			if (theHit.transform.tag != "Monolith") theGoalTest = false;
		}
		else theGoalTest = false;
		
		if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(1,1,0)), out theHit, 2)) {
			if (theHit.transform.tag != "Monolith") theGoalTest = false;
		}
		else theGoalTest = false;
		
		if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f,0.5f,0)), out theHit, 2)) {
			if (theHit.transform.tag != "Monolith") theGoalTest = false;
		}
		else theGoalTest = false;
		
		// No early return is taken, so all five rays are always cast even after one has already
		// failed.
		return theGoalTest;
	}
	
	private void GameSetup() {
		int i;
		
		// This must run before the first `GameStart` call, since that call and the busy checks in
		// `Start` use `itsScoreManager`. In most of the `Deploy` calls below, the last argument
		// equals the horizontal distance from the first position to the third. For example, (0,
		// 1.2, 26) to (0, 0, 0) gives 26, and (18.4, 1.2, 18.4) to the origin gives about 26.
		itsScoreManager = ((GameObject)Instantiate(itsWorldDice, new Vector3(0, 1.2f, 90), Quaternion.identity)).GetComponent<GameScoreManager>();
		
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, 92), 270, new Vector3(0, 0, 90), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(2, 1.2f, 90), 0, new Vector3(0, 0, 90), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, 88), 90, new Vector3(0, 0, 90), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-2, 1.2f, 90), 180, new Vector3(0, 0, 90), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(1.4f, 1.2f, 91.4f), 315, new Vector3(0, 0, 90), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(1.4f, 1.2f, 88.6f), 45, new Vector3(0, 0, 90), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-1.4f, 1.2f, 88.6f), 135, new Vector3(0, 0, 90), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-1.4f, 1.2f, 91.4f), 225, new Vector3(0, 0, 90), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-0.15f, 2.5f, 90), 0, new Vector3(0, 0, 90), 0.1f);

		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 2.5f, 120), 90, new Vector3(-0.1f, 0, -0.1f), 120.1f);
	
		// Each copy is placed at (0, 1.5, -61), tilted 10°, then swung about the world Y axis
		// through the origin. For i = 0 the 180° turn moves it to (0, 1.5, 61). Successive copies
		// differ by 90°, so the four end up 61 units from the origin on the four axes.
		for (i = 0; i<4; i++) {
			((GameObject)Instantiate(itsBarriers[0], new Vector3(0, 1.5f, -61), Quaternion.Euler(10, 0, 0))).transform.RotateAround (Vector3.zero, Vector3.up, i*90+180);
		}
		// Spawned at (0, 1.2, -80), the same point the seven enemies below use as their third
		// `Deploy` argument.
		Instantiate(itsBarriers[1], new Vector3(0, 1.2f, -80), Quaternion.identity);
		
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, -78), 90, new Vector3(0, 0, -80), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(1.732f, 1.2f, -81), 210, new Vector3(0, 0, -80), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-1.732f, 1.2f, -81), 330, new Vector3(0, 0, -80), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, -76.8f), 270, new Vector3(0, 0, -80), 3.2f);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(3.2f, 1.2f, -80), 0, new Vector3(0, 0, -80), 3.2f);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, -83.2f), 90, new Vector3(0, 0, -80), 3.2f);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-3.2f, 1.2f, -80), 180, new Vector3(0, 0, -80), 3.2f);

		// Five copies in a plus shape centred on (90, 0.7, 0), spaced 5 units apart.
		Instantiate(itsBarriers[2], new Vector3(90, 0.7f, 0), Quaternion.identity);
		Instantiate(itsBarriers[2], new Vector3(90, 0.7f, 5), Quaternion.identity);
		Instantiate(itsBarriers[2], new Vector3(95, 0.7f, 0), Quaternion.identity);
		Instantiate(itsBarriers[2], new Vector3(90, 0.7f, -5), Quaternion.identity);
		Instantiate(itsBarriers[2], new Vector3(85, 0.7f, 0), Quaternion.identity);
		
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(90, 1.2f, 2), 270, new Vector3(90, 0, 0), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(90, 1.2f, 7), 90, new Vector3(90, 0, 5), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(95, 1.2f, 2), 90, new Vector3(95, 0, 0), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(90, 1.2f, -3), 90, new Vector3(90, 0, -5), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(85, 1.2f, 2), 90, new Vector3(85, 0, 0), 2);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(90, 1.2f, 8), 90, new Vector3(90, 0, 0), 8);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(90, 1.2f, 10), 270, new Vector3(90, 0, 0), 10);

		// Four copies around (-90, 0.97, 0), offset 0.4 units diagonally and turned in 90° steps
		// about Y.
		Instantiate(itsBarriers[3], new Vector3(-89.6f, 0.97f, 0.4f), Quaternion.Euler(90, 45, 0));
		Instantiate(itsBarriers[3], new Vector3(-89.6f, 0.97f, -0.4f), Quaternion.Euler(90, 135, 0));
		Instantiate(itsBarriers[3], new Vector3(-90.4f, 0.97f, -0.4f), Quaternion.Euler(90, 225, 0));
		Instantiate(itsBarriers[3], new Vector3(-90.4f, 0.97f, 0.4f), Quaternion.Euler(90, 315, 0));
		Instantiate(itsBarriers[4], new Vector3(-90, 1.1f, 0), Quaternion.identity);

		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-90, 1.2f, 6.5f), 270, new Vector3(-90, 0, 0), 6.5f);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-90, 1.2f, 8), 90, new Vector3(-90, 0, 0), 8);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-90, 1.2f, 9.5f), 270, new Vector3(-90, 0, 0), 9.5f);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-90, 1.2f, 11), 90, new Vector3(-90, 0, 0), 11);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-90, 1.2f, 12.5f), 270, new Vector3(-90, 0, 0), 12.5f);

		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-90, 1.2f, -6.5f), 90, new Vector3(-90, 0, 0), 6.5f);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-90, 1.2f, -8), 270, new Vector3(-90, 0, 0), 8);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-90, 1.2f, -9.5f), 90, new Vector3(-90, 0, 0), 9.5f);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-90, 1.2f, -11), 270, new Vector3(-90, 0, 0), 11);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-90, 1.2f, -12.5f), 90, new Vector3(-90, 0, 0), 12.5f);

		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(70, 1.2f, 62), 90, new Vector3(70, 0, 67), 5);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(67.4f, 1.2f, 73.5f), 210, new Vector3(71.732f, 0, 71), 5);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(72.6f, 1.2f, 73.5f), 330, new Vector3(68.268f, 0, 71), 5);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-70, 1.2f, 62), 270, new Vector3(-70, 0, 67), 5);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-67.4f, 1.2f, 73.5f), 150, new Vector3(-71.732f, 0, 71), 5);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-72.6f, 1.2f, 73.5f), 30, new Vector3(-68.268f, 0, 71), 5);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(70, 1.2f, -62), 90, new Vector3(70, 0, -67), 5);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(67.4f, 1.2f, -73.5f), 330, new Vector3(71.732f, 0, -71), 5);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(72.6f, 1.2f, -73.5f), 210, new Vector3(68.268f, 0, -71), 5);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-70, 1.2f, -62), 270, new Vector3(-70, 0, -67), 5);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-67.4f, 1.2f, -73.5f), 30, new Vector3(-71.732f, 0, -71), 5);
		((GameObject)Instantiate(itsEnemies[0])).GetComponent<EnemyMotor>().Deploy(new Vector3(-72.6f, 1.2f, -73.5f), 150, new Vector3(-68.268f, 0, -71), 5);
		
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, 65), 90, new Vector3(0, 0, 0), 65);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(46, 1.2f, 46), 135, new Vector3(0, 0, 0), 65);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(65, 1.2f, 0), 180, new Vector3(0, 0, 0), 65);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(46, 1.2f, -46), 225, new Vector3(0, 0, 0), 65);	
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, -65), 270, new Vector3(0, 0, 0), 65);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(-46, 1.2f, -46), 315, new Vector3(0, 0, 0), 65);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(-65, 1.2f, 0), 0, new Vector3(0, 0, 0), 65);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(-46, 1.2f, 46), 45, new Vector3(0, 0, 0), 65);
		
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, 67), 270, new Vector3(0, 0, 0), 67);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(47, 1.2f, 47), 315, new Vector3(0, 0, 0), 67);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(67, 1.2f, 0), 0, new Vector3(0, 0, 0), 67);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(47, 1.2f, -47), 45, new Vector3(0, 0, 0), 67);	
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, -67), 90, new Vector3(0, 0, 0), 67);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(-47, 1.2f, -47), 135, new Vector3(0, 0, 0), 67);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(-67, 1.2f, 0), 180, new Vector3(0, 0, 0), 67);
		((GameObject)Instantiate(itsEnemies[3])).GetComponent<EnemyMotor>().Deploy(new Vector3(-47, 1.2f, 47), 225, new Vector3(0, 0, 0), 67);
				
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, 26), 90, new Vector3(0, 0, 0), 26);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(18.4f, 1.2f, 18.4f), 135, new Vector3(0, 0, 0), 26);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(26, 1.2f, 0), 180, new Vector3(0, 0, 0), 26);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(18.4f, 1.2f, -18.4f), 225, new Vector3(0, 0, 0), 26);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, -26), 270, new Vector3(0, 0, 0), 26);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(-18.4f, 1.2f, -18.4f), 315, new Vector3(0, 0, 0), 26);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(-26, 1.2f, 0), 0, new Vector3(0, 0, 0), 26);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(-18.4f, 1.2f, 18.4f), 45, new Vector3(0, 0, 0), 26);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, 27), 270, new Vector3(0, 0, 0), 27);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(19, 1.2f, 19), 315, new Vector3(0, 0, 0), 27);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(27, 1.2f, 0), 0, new Vector3(0, 0, 0), 27);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(19, 1.2f, -19), 45, new Vector3(0, 0, 0), 27);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, -27), 90, new Vector3(0, 0, 0), 27);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(-19, 1.2f, -19), 135, new Vector3(0, 0, 0), 27);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(-27, 1.2f, 0), 180, new Vector3(0, 0, 0), 27);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(-19, 1.2f, 19), 225, new Vector3(0, 0, 0), 27);
	
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, 48), 90, new Vector3(0, 0, 0), 48);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(34, 1.2f, 34), 135, new Vector3(0, 0, 0), 48);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(48, 1.2f, 0), 180, new Vector3(0, 0, 0), 48);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(34, 1.2f, -34), 225, new Vector3(0, 0, 0), 48);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, -48), 270, new Vector3(0, 0, 0), 48);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(-34, 1.2f, -34), 315, new Vector3(0, 0, 0), 48);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(-48, 1.2f, 0), 0, new Vector3(0, 0, 0), 48);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(-34, 1.2f, 34), 45, new Vector3(0, 0, 0), 48);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, 50), 270, new Vector3(0, 0, 0), 50);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(35.4f, 1.2f, 35.4f), 315, new Vector3(0, 0, 0), 50);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(50, 1.2f, 0), 0, new Vector3(0, 0, 0), 50);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(35.4f, 1.2f, -35.4f), 45, new Vector3(0, 0, 0), 50);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(0, 1.2f, -50), 90, new Vector3(0, 0, 0), 50);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(-35.4f, 1.2f, -35.4f), 135, new Vector3(0, 0, 0), 50);
		((GameObject)Instantiate(itsEnemies[2])).GetComponent<EnemyMotor>().Deploy(new Vector3(-50, 1.2f, 0), 180, new Vector3(0, 0, 0), 50);
		((GameObject)Instantiate(itsEnemies[1])).GetComponent<EnemyMotor>().Deploy(new Vector3(-35.4f, 1.2f, 35.4f), 225, new Vector3(0, 0, 0), 50);
		
		// Spawned with the prefab's own position and rotation, since no transform is passed.
		Instantiate(itsBarriers[5]);
		
		// Kept so that `Start` can tell when the boss has been destroyed.
		itsBossInstance = (GameObject)Instantiate(itsEnemies[4]);
		itsBossInstance.GetComponent<EnemyMotor>().Deploy(new Vector3(0, 8.2f, 1.6f), 270, new Vector3(0, 0, 0), 1.59155f);
		
		Instantiate(itsExtras[0]);
	}
	
	private void GameReady() {
		// Placed wherever the player is when this phase begins.
		itsStartSensorInstance = (GameObject)Instantiate(itsStartSensor, itsGamePlayer.transform.position, Quaternion.identity);
	}
	
	private void GameStart() {
		itsScoreManager.GameStart();
	}
	
	private void GameGoal() {
		// The coroutine is started on the motor rather than on this component, so it runs under
		// the motor's lifetime.
		itsMonolithMotor.StartCoroutine(itsMonolithMotor.GoUp());
	}
	
	/// <summary>
	/// Only the clear path calls `GameEnd` on the score manager. `GameFail` skips it and differs
	/// otherwise only in which camera prefab it spawns.
	/// </summary>
	private IEnumerator GameClear() {
		itsScoreManager.GameEnd();
		// Setting the sleep level to 1 makes the next round's setup wait at the sleep loop in
		// `Start`.
		itsGamePlayerController.SetSleepLevel(1);
		yield return new WaitForSeconds(0.3f);
		// Spawned 0.3 s after the player's sleep level is raised, at the prefab's own position.
		Instantiate(itsTransitionCamera);
		itsMonolithMotor.StartCoroutine(itsMonolithMotor.GoDown());
	}
	
	private IEnumerator GameFail() {
		itsGamePlayerController.SetSleepLevel(1);
		yield return new WaitForSeconds(0.3f);
		Instantiate(itsRetryCamera);
		itsMonolithMotor.StartCoroutine(itsMonolithMotor.GoDown());
	}
	
	/// <summary>
	/// Moves the player back to (0, 1.23, -100), then clears the tagged objects in stages with 0.1
	/// s gaps. `GameSetup` can then rebuild the level on the next pass without duplicates.
	/// </summary>
	private IEnumerator GameReset() {
		GameObject[] theCleanObjects;
		itsGamePlayer.transform.position = new Vector3(0,1.23f,-100);
		itsGamePlayer.transform.rotation = Quaternion.identity;
		
		yield return new WaitForSeconds(0.1f);
		
		theCleanObjects = GameObject.FindGameObjectsWithTag ("Barrier");
		// Each entry is tested before `Destroy` because an earlier destruction in the same pass
		// may already have removed it.
		if (theCleanObjects != null) foreach (GameObject theCleanObject in theCleanObjects) if (theCleanObject) Destroy(theCleanObject);

		yield return new WaitForSeconds(0.1f);
	
		theCleanObjects = GameObject.FindGameObjectsWithTag ("Enemy");
		if (theCleanObjects != null) foreach (GameObject theCleanObject in theCleanObjects) if (theCleanObject) Destroy(theCleanObject);
		
		yield return new WaitForSeconds(0.1f);
		
		theCleanObjects = GameObject.FindGameObjectsWithTag ("Extra");
		if (theCleanObjects != null) foreach (GameObject theCleanObject in theCleanObjects) if (theCleanObject) Destroy(theCleanObject);
		
		yield return new WaitForSeconds(0.1f);
		
		while(true) {
			// `Destroy` only takes effect at the end of the frame, so the object would still be
			// found by name. Renaming it first lets `GameObject.Find` return the next "KnockDown"
			// object, and the loop ends once none remain.
			GameObject theCleanObject = GameObject.Find ("KnockDown");
			if(theCleanObject) {
				theCleanObject.name = "KnockDownDestroyed";
				Destroy(theCleanObject);
			}
			else break;
		}
		yield return new WaitForSeconds(0.1f);

		// This is done last because `itsScoreManager` still points at the old instance until
		// `GameSetup` replaces it on the next round.
		Destroy(itsScoreManager.gameObject);
	}
}
