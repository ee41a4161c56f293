/*
 * Checks the numeric rules under the game's features: record ranking, score scaling by the time
 * multiplier and dice, the multiplier's range, enemy sight and reach, dice faces, the double-score
 * window, the goal test and the mesh builders' UVs. Each test sets up the scene through Game, then
 * places objects or calls GameScoreManager, EnemyEye and the mesh builders directly to hit exact
 * boundaries. The private GoalTest is reached by reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, related cases grouped.
public class RuleTests
{
	// Plays a round to its start and ends it cleared at the same moment each time; gives the result.
	static int Cleared(params string[] prefs)
	{
		// Ending right after Begin makes every call take the same time, so each call gives the
		// same result.
		Game.Start(prefs);
		Game.Play(Game.Begin);
		Game.score.GameEnd();
		// Records are numbered from 1, so the slot is the last index plus one.
		return PlayerPrefs.GetInt("GameRecord" + (PlayerPrefs.GetInt("LastGameIndex") + 1));
	}

	[Fact]
	public void TheRankingBubblesANewScoreUpKeepsTiesBelowAndSkipsAbandonedGames()
	{
		// With no records, the result goes to slot 1 (index 0) and slot 8 stays empty.
		int result = Cleared();
		Assert.Equal(0, PlayerPrefs.GetInt("LastGameIndex"));
		Assert.Equal(0, PlayerPrefs.GetInt("GameRecord8"));
		// Two records equal to the result stay above it, so it lands in slot 4 (index 3) and the
		// old 5 moves down to slot 5.
		Assert.Equal(result, Cleared("GameRecord1\tint " + (result + 1), "GameRecord2\tint " + result, "GameRecord3\tint " + result, "GameRecord4\tint 5"));
		Assert.Equal(3, PlayerPrefs.GetInt("LastGameIndex"));
		Assert.Equal(5, PlayerPrefs.GetInt("GameRecord5"));
		Assert.Equal(0, PlayerPrefs.GetInt("GameRecord8"));
		string[] full = new string[7];
		// Seven records, all above the result, fill slots 1 to 7 and leave it in slot 8 with index
		// 7.
		for (int i = 0; i < 7; i++) full[i] = "GameRecord" + (i + 1) + "\tint " + (result + 7 - i);
		Cleared(full);
		Assert.Equal(7, PlayerPrefs.GetInt("LastGameIndex"));
		Assert.Equal(result, PlayerPrefs.GetInt("GameRecord8"));
		Game.Start("GameRecord1\tint 9");
		Game.Play(Game.Begin);
		// GameOut abandons the game: the index becomes 7 and the records are untouched.
		Game.score.GameOut();
		Assert.False(Game.score.RefGameBusy());
		Assert.Equal(7, PlayerPrefs.GetInt("LastGameIndex"));
		Assert.Equal(9, PlayerPrefs.GetInt("GameRecord1"));
		Assert.Equal(0, PlayerPrefs.GetInt("GameRecord2"));
	}

	[Fact]
	public void ScoresAreDividedRoundingUpByTheMultiplierTimesTheDiceAndDoubleRateWithABonusOverItsSquareCappedAndEndingAtZero()
	{
		Game.Start();
		// Two up clicks set the multiplier to 4 before the round starts; the score starts at 100.
		Game.Play("wait 3\nclick 364 14\nclick 364 14\naxis Vertical 1\nwait 1\naxis Vertical 0\nwait 0.2");
		GameScoreManager score = Game.score;
		// Scores divide by 4 rounding up: 7 adds 2, 3 adds 1, and losing 1 removes 1.
		score.IncreaseScore(7);
		Assert.Equal(102, score.RefScore());
		score.IncreaseScore(3);
		Assert.Equal(103, score.RefScore());
		score.DecreaseScore(1);
		Assert.Equal(102, score.RefScore());
		// Tipping the dice 90 degrees about z and waking it makes it read 2. With double score on,
		// 8 then adds 6.
		score.transform.rotation = Quaternion.Euler(0, 0, 90);
		score.rigidbody.AddForce(Vector3.zero, ForceMode.Impulse);
		Game.Play("wait 0.02");
		Assert.Equal(2, score.GetComponent<DiceAction>().RefValue());
		int before = score.RefScore();
		score.SetDoubleScore();
		score.IncreaseScore(8);
		Assert.Equal(before + 6, score.RefScore());
		Game.Play("wait 10");
		before = score.RefScore();
		score.GameEnd();
		Game.Play("wait 0.02");
		int shown = System.Linq.Enumerable.ToList(GUI.records).FindIndex(r => r.text == "残り時間：") + 1;
		float left = float.Parse(GUI.records[shown].text, System.Globalization.CultureInfo.InvariantCulture);
		// The end bonus is twice floor(left × 10 / 16), where left is the remaining time printed
		// after its label, and ±0.05 covers that printed rounding. For 50.0 seconds left that is 2
		// × 31 = 62.
		Assert.InRange(PlayerPrefs.GetInt("GameRecord1") - before, Mathf.FloorToInt((left - 0.05f) * 10 / 16) * 2, Mathf.FloorToInt((left + 0.05f) * 10 / 16) * 2);
		Game.Start();
		Game.Play(Game.Begin);
		// The score caps at 999999, and falling to 0 ends the game without ranking it.
		Game.score.IncreaseScore(10000000);
		Assert.Equal(999999, Game.score.RefScore());
		Game.score.DecreaseScore(10000000);
		Assert.Equal(0, Game.score.RefScore());
		Assert.False(Game.score.RefGameBusy());
		Assert.Equal(7, PlayerPrefs.GetInt("LastGameIndex"));
	}

	[Fact]
	public void TheMultiplierStaysBetweenOneAndSixteen()
	{
		Game.Start();
		// The limit starts at 30 with down disabled. Four up clicks reach 480, sixteen times the
		// base, and further ups are ignored.
		Game.Play("wait 3\nclick 364 24");
		Assert.Contains("label 30.0", Game.screen);
		Assert.Contains("picture TimeDownDisabled", Game.screen);
		Game.Play("click 364 14\nclick 364 14\nclick 364 14\nclick 364 14\nclick 364 14");
		Assert.Contains("label 480.0", Game.screen);
		Assert.Contains("picture TimeUpDisabled", Game.screen);
		Game.Play("click 364 14");
		Assert.Contains("label 480.0", Game.screen);
	}

	[Fact]
	public void AnEnemySeesAllRoundWithinItsRearSightAndAheadByAngle()
	{
		Game.Start();
		Game.Play("wait 3");
		EnemyEye eye = Game.Find("Goblin(Clone)").GetComponent<EnemyEye>();
		Vector3 player = Game.player.transform.position;
		eye.transform.rotation = Quaternion.identity;
		// Moves the eye so the player sits at the offset from it, with the eye facing +z. The eye
		// sees to 8 ahead, to about 5.5 sideways and to 3 behind.
		System.Func<Vector3, bool> sees = at => { eye.transform.position = player - at; return eye.GetTarget() == Game.player.gameObject; };
		Assert.True(sees(new Vector3(0, 0, -2.9f)));
		Assert.True(sees(new Vector3(0, 0, 7.9f)));
		Assert.False(sees(new Vector3(0, 0, 8.1f)));
		Assert.True(sees(new Vector3(5.4f, 0, 0)));
		Assert.False(sees(new Vector3(5.6f, 0, 0)));
		Assert.False(sees(new Vector3(0, 0, -3.1f)));
	}

	[Fact]
	public void AnEnemyHurtsByItsDistanceWithinReachAndAShortReachIsHarmless()
	{
		Game.Start();
		Game.Play(Game.Begin);
		EnemyMotor goblin = Game.Find("Goblin(Clone)").GetComponent<EnemyMotor>();
		goblin.itsWalkSpeed = 0;
		// Places the goblin 1.222 in front of the player, facing it, and stops it walking so the
		// distance stays fixed.
		goblin.transform.position = Game.player.transform.position + new Vector3(0, -0.63f, 1.222f);
		goblin.transform.rotation = Quaternion.Euler(0, 180, 0);
		goblin.SetChaseTarget(Game.player.gameObject);
		Assert.Contains("sound GoblinAttack", Game.Play("wait 1"));
		int lost = 100 - Game.score.RefScore();
		// The loss must be positive and even.
		Assert.True(lost > 0 && lost % 2 == 0);
		GameObject prefab = Game.Get<GameWorldController>().itsEnemies[0];
		// Setting the prefab's reach to 1 and instantiating it gives a reach of 1.16 and an attack
		// rate of 0, so the short reach does no harm.
		prefab.GetComponent<EnemyMotor>().itsAttackReach = 1;
		EnemyMotor harmless = ((GameObject)Object.Instantiate(prefab)).GetComponent<EnemyMotor>();
		Assert.Equal(1.16f, harmless.itsAttackReach);
		Assert.Equal(0, harmless.itsAttackRate);
	}

	[Fact]
	public void TheDiceReadsItsFaceFromTheAxisNearestUp()
	{
		Game.Start();
		Game.Play("wait 3");
		DiceAction dice = Game.Get<DiceAction>();
		int[] faces = { 1, 6, 2, 5, 3, 4 };
		Vector3[] turns = { Vector3.zero, new Vector3(180, 0, 0), new Vector3(0, 0, 90), new Vector3(0, 0, -90), new Vector3(-90, 0, 0), new Vector3(90, 0, 0) };
		for (int i = 0; i < 6; i++)
		{
			// Each turn is offset 10 degrees on x and z so the dice is not square, and must still
			// read the face at the same index. The zero-force impulse wakes the body.
			dice.transform.rotation = Quaternion.Euler(turns[i] + new Vector3(10, 0, 10));
			dice.rigidbody.AddForce(Vector3.zero, ForceMode.Impulse);
			Game.Play("wait 0.02");
			Assert.Equal(faces[i], dice.RefValue());
		}
	}

	[Fact]
	public void DoubleScoreLastsOneHundredTwentySecondsAndSixtyMoreForEachFurtherCall()
	{
		Game.Start();
		Game.Play("wait 3\nclick 364 14\nclick 364 14\nclick 364 14\nclick 364 14\naxis Vertical 1\nwait 1\naxis Vertical 0");
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
		GameScoreManager score = Game.score;
		// With multiplier 16, a doubled 16 adds 2. A second call at 100 seconds extends the
		// 120-second window by 60, to 180: still doubled at 170, back to 1 at 181.
		score.SetDoubleScore();
		Game.Play("wait 100");
		score.SetDoubleScore();
		Game.Play("wait 70");
		int before = score.RefScore();
		score.IncreaseScore(16);
		Assert.Equal(before + 2, score.RefScore());
		Game.Play("wait 11");
		score.IncreaseScore(16);
		Assert.Equal(before + 3, score.RefScore());
	}

	[Fact]
	public void TheGoalNeedsAllFiveRaysOnTheMonolithWithinTwo()
	{
		Game.Start();
		Game.Play("wait 3");
		MonolithMotor monolith = Game.Get<MonolithMotor>();
		// Raises the monolith and gives it two seconds to rise.
		monolith.StartCoroutine(monolith.GoUp());
		Game.Play("wait 2");
		MethodInfo goal = typeof(GameWorldController).GetMethod("GoalTest", BindingFlags.Instance | BindingFlags.NonPublic);
		System.Func<float, float, float, bool> reached = (x, z, heading) =>
		{
			Game.player.transform.position = new Vector3(x, 1.23f, z);
			Game.player.transform.rotation = Quaternion.Euler(0, heading, 0);
			// Places the player at height 1.23 with the given heading and asks the private
			// GoalTest.
			return (bool)goal.Invoke(Game.Get<GameWorldController>(), null);
		};
		// At heading 0 and z -0.7 the goal holds up to x 1.1. It fails at x 1.3, at z -2.5, or at
		// heading 180.
		Assert.True(reached(0, -0.7f, 0));
		Assert.True(reached(1.1f, -0.7f, 0));
		Assert.False(reached(1.3f, -0.7f, 0));
		Assert.False(reached(0, -2.5f, 0));
		Assert.False(reached(0, -0.7f, 180));
	}

	[Fact]
	public void TheMeshBuildersTurnAndClampTheirUvs()
	{
		Game.Start();
		PlaneToSquare square = Game.Get<PlaneToSquare>();
		PlaneToPanel panel = Game.Get<PlaneToPanel>();
		Vector2 a = new Vector2(0.25f, 0.5f), b = new Vector2(0.5f, 0.5f), c = new Vector2(0.25f, 0), d = new Vector2(0.5f, 0);
		Vector2[][] turns = { new[] { a, b, c, d }, new[] { c, a, d, b }, new[] { d, c, b, a }, new[] { b, d, a, c } };
		for (int turn = 0; turn < 4; turn++)
		{
			// The rect is read from the top: y 0.5 and height 0.5 give v from 0 to 0.5, so corners
			// a to d are (0.25, 0.5), (0.5, 0.5), (0.25, 0) and (0.5, 0), and each turn rotates
			// their order. The panel's height of 0.9 would reach v -0.4 and is clamped to 0,
			// giving the same corners repeated over its eight vertices.
			square.SetUV(new Rect(0.25f, 0.5f, 0.25f, 0.5f), turn);
			Assert.Equal<Vector2[]>(turns[turn], square.GetComponent<MeshFilter>().mesh.uv);
			panel.SetUV(new Rect(0.25f, 0.5f, 0.25f, 0.9f), turn);
			Assert.Equal<Vector2[]>(new[] { turns[turn][0], turns[turn][1], turns[turn][2], turns[turn][3], turns[turn][0], turns[turn][1], turns[turn][2], turns[turn][3] }, panel.GetComponent<MeshFilter>().mesh.uv);
		}
	}
}
