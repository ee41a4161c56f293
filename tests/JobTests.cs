/*
 * Drives whole features of the game through Game, which starts the scene with optional preference
 * entries and replays a script of waits, clicks, mouse, axis and key steps. Game exposes the
 * player, the score manager and a text dump of the GUI in Game.screen. Game.Blast puts an
 * explosion at a chosen point, so blast reactions can be checked without aiming grenades. Each
 * test starts with Game.Start, then reads scene objects by name, PlayerPrefs, and the sound and
 * screen lines that Game.Play returns.
 */
using System.IO;
using UnityEngine;
using Xunit;

// One test a job of the game, played through the scene as the host builds it.
public class JobTests
{
	// The route of a cleared round: around the ball, up the east side, the boss from the north,
	// then the monolith's north face.
	const string Clear = "wait 3\nclick 364 14\naxis Horizontal 1\nwait 0.1\naxis Horizontal 0\naxis Vertical 1\nwait 12\naxis Vertical 0\naxis Horizontal -1\nwait 0.1\naxis Horizontal 0\naxis Vertical 1\nwait 2\naxis Vertical 0\naxis Horizontal -1\nwait 1\naxis Horizontal 0\naxis Vertical 1\nwait 1.7\naxis Vertical 0\naxis Horizontal -1\nwait 1\naxis Horizontal 0\nmouse 573 456\ndown\nwait 0.4\nup\nwait 2\naxis Horizontal 1\nwait 0.11\naxis Horizontal 0\naxis Vertical 1\nwait 1.2\naxis Vertical 0";

	/// <summary>
	/// Used where only the position matters; the object must exist, since a null from Game.Find
	/// would throw here.
	/// </summary>
	static Vector3 At(string name) { return Game.Find(name).transform.position; }

	[Fact]
	public void StartupClearsTheLastRecordWakesThePlayerAndOpensTheTools()
	{
		// Seeds a stale eighth record and a last index of 3, so the startup can be seen to reset
		// both: record 8 goes to 0 and the last index becomes 8.
		Game.Start("GameRecord8\tint 50", "LastGameIndex\tint 3");
		Game.Play("wait 1");
		// One second in, the player is still asleep at level 1 and the startup screen is still
		// above 1.73. By three seconds the screen is gone and the controller and the tool icons
		// are up.
		Assert.Equal(1, Game.player.RefSleepLevel());
		Assert.True(At("StartupScreen").y > 1.73f);
		Game.Play("wait 2");
		Assert.Equal(0, PlayerPrefs.GetInt("GameRecord8", -1));
		Assert.Equal(8, PlayerPrefs.GetInt("LastGameIndex"));
		Assert.Null(Game.Find("StartupScreen"));
		Assert.NotNull(Game.Find("GameController(Clone)"));
		Assert.Equal(0, Game.player.RefSleepLevel());
		Assert.Contains("picture Volume3", Game.screen);
	}

	[Fact]
	public void TheStartSensorSendsThePointerAwayAndStartsTheRound()
	{
		Game.Start();
		Game.Play("wait 3");
		// The quit and help buttons sit at the bottom corners; later tests click inside these
		// rectangles, for example 735, 565 for help.
		Assert.Contains("button 終了 (30, 550, 70, 30)\nbutton 説明 (700, 550, 70, 30)", Game.screen);
		// The goal pointer is fully opaque until the round starts.
		Assert.Equal(1, Game.Find("GoalPointer(Clone)").renderer.material.color.a);
		// One second of forward input walks onto the start sensor, which removes itself and the
		// quit button and starts the game. The pointer then fades and is gone within 2.5 seconds.
		Game.Play("axis Vertical 1\nwait 1\naxis Vertical 0");
		Assert.Null(Game.Find("StartSensorPrefab(Clone)"));
		Assert.DoesNotContain("終了", Game.screen);
		Assert.True(Game.score.RefGameBusy());
		Assert.True(Game.Find("GoalPointer(Clone)").renderer.material.color.a < 1);
		Game.Play("wait 2.5");
		Assert.Null(Game.Find("GoalPointer(Clone)"));
	}

	[Fact]
	public void HelpShowsItsPagesBelowGroundAndGivesThePlayerBack()
	{
		Game.Start();
		// Clicks inside the help button. Three seconds later the player is asleep and a help
		// camera sits below ground, with the underground plane shown.
		Game.Play("wait 3\nclick 735 565\nwait 3");
		Assert.Equal(1, Game.player.RefSleepLevel());
		Assert.True(At("HelpCamera(Clone)").y < -0.29f);
		Assert.True(Game.Find("/UnderGround/plane").renderer.enabled);
		Assert.Contains("label 【操作】", Game.screen);
		Assert.Contains("label 1 / 3", Game.screen);
		Assert.Contains("picture FirstDisabled", Game.screen);
		// The page buttons along y 566 act as last (480), previous (360), first (320) and next
		// (440), as the page label after each click shows; 400 closes help.
		Assert.Contains("sound Click", Game.Play("click 480 566"));
		Assert.Contains("label 3 / 3", Game.screen);
		Assert.Contains("picture LastDisabled", Game.screen);
		Game.Play("click 360 566");
		Assert.Contains("label 2 / 3", Game.screen);
		Game.Play("click 320 566");
		Assert.Contains("label 1 / 3", Game.screen);
		Game.Play("click 440 566");
		Assert.Contains("label 2 / 3", Game.screen);
		// Closing plays the landing sound as the player comes back, puts the camera and plane
		// away, and brings the help button back.
		Assert.Contains("sound Landing", Game.Play("click 400 566\nwait 3"));
		Assert.Null(Game.Find("HelpCamera(Clone)"));
		Assert.False(Game.Find("/UnderGround/plane").renderer.enabled);
		Assert.Equal(0, Game.player.RefSleepLevel());
		Assert.Contains("button 説明", Game.screen);
	}

	[Fact]
	public void QuitLowersTheQuitScreenHidesTheToolsAndQuits()
	{
		Game.Start();
		// Clicks the quit button at 65, 565.
		string output = Game.Play("wait 3\nclick 65 565\nwait 3");
		// Carriage returns are stripped so the ending matches under either line-ending style; the
		// quit-screen sound must be the last line before quit.
		Assert.EndsWith("sound QuitScreen\nquit\n", output.Replace("\r", ""));
		Assert.True(Engine.isQuit);
		Assert.Equal(1, Game.player.RefSleepLevel());
		// The tools are hidden, so no volume picture is on screen.
		Assert.DoesNotContain("Volume", Game.screen);
	}

	[Fact]
	public void ARoundIsClearedAtTheRisenMonolithAndTheNextBegins()
	{
		Game.Start();
		// The screen steps copy the GUI into the output at the goal and again while the next round
		// is announced. That is how these short-lived labels are caught.
		string output = Game.Play(Clear + "\nwait 3\nscreen\nwait 6\nscreen\nwait 5");
		Assert.Contains("sound Monolith\nsound Warp", output);
		Assert.Contains("label ゴール到達", output);
		Assert.Contains("label 再開します", output);
		// A cleared first game is stored in slot 1 with more than the starting score of 100.
		Assert.True(PlayerPrefs.GetInt("GameRecord1") > 100);
		Assert.Null(Game.Find("KnockDown"));
		Assert.Equal(0, Game.player.RefSleepLevel());
		Assert.Contains("button 説明", Game.screen);
		Assert.Contains("label " + PlayerPrefs.GetInt("GameRecord1"), Game.screen);
	}

	[Fact]
	public void TheLimitFollowsTheMultiplierAndAnAbortedGameIsNotRanked()
	{
		Game.Start();
		// From the base limit of 30 seconds, two clicks on the up button at 364, 14 double it
		// twice to 120. The down button at 364, 24 then halves it to 60.
		Game.Play("wait 3\nclick 364 14\nclick 364 14");
		Assert.Contains("label 120.0", Game.screen);
		Game.Play("click 364 24");
		Assert.Contains("label 60.0", Game.screen);
		Game.Play("axis Vertical 1\nwait 1\naxis Vertical 0\nwait 6");
		Assert.Contains("label 残り時間：", Game.screen);
		Assert.DoesNotContain("[Abort]", Game.screen);
		// The abort button shows once the pointer is in the top-left corner; 44, 12 lies inside
		// its rectangle.
		Game.Play("mouse 10 10\nwait 0.1");
		Assert.Contains("button [Abort] (28, 4, 32, 16)", Game.screen);
		Game.Play("click 44 12");
		Assert.False(Game.score.RefGameBusy());
		// An aborted game sets the last index to 7 and writes no record.
		Assert.Equal(7, PlayerPrefs.GetInt("LastGameIndex"));
		Assert.Equal(0, PlayerPrefs.GetInt("GameRecord1"));
	}

	[Fact]
	public void ThePlayerDrivesTurnsIsThrownByBlastsAndLeavesTheGameOutside()
	{
		Game.Start();
		// Half a second of turn input gives 45 degrees, so turning runs at 90 degrees a second.
		Game.Play(Game.Begin + "\naxis Horizontal 1\nwait 0.5\naxis Horizontal 0");
		Assert.Equal(45, Game.player.transform.eulerAngles.y, 0);
		Assert.Contains("picture Compass (355, 411, 91, 91)", Game.screen);
		Vector3 before = Game.player.transform.position;
		// While Void is held, forward input moves nothing.
		Game.Play("axis Vertical 1\nhold Void\nwait 0.5\nrelease Void\naxis Vertical 0");
		Assert.Equal(before, Game.player.transform.position);
		int score = Game.score.RefScore();
		// A blast one unit below and behind the player shocks it, costs score and shows the damage
		// display. The numb picture then appears in one of two screen dumps taken 0.1 seconds
		// apart.
		Game.Blast(before + new Vector3(0, -1, -1));
		Assert.Contains("sound Shock", Game.Play("wait 0.3"));
		Assert.True(Game.score.RefScore() < score);
		Assert.True(Game.Find("DamageDisplay").renderer.enabled);
		Game.Play("wait 0.5");
		Assert.Contains("picture PlayerNumb", Game.Play("wait 0.02\nscreen\nwait 0.1\nscreen"));
		// A further 1.5 seconds of turning adds 135 degrees. Driving on for four seconds then
		// carries the player beyond 120.5 from the centre, which ends the game.
		Game.Play("wait 4\naxis Horizontal 1\nwait 1.5\naxis Horizontal 0\naxis Vertical 1\nwait 4");
		Assert.True(Game.player.transform.position.magnitude > 120.5f);
		Assert.False(Game.score.RefGameBusy());
	}

	[Fact]
	public void TheLauncherChargesThrowsSwitchesHandsAndDropsOnDamage()
	{
		Game.Start();
		Game.Play("wait 1");
		// The launcher is hidden during the first seconds of startup.
		Assert.False(Game.Find("Launcher").renderer.enabled);
		// Pressing at 573, 456 starts a charge: the grenade hangs from the launcher and the charge
		// texture scrolls below 0.5.
		Game.Play("wait 2\nmouse 573 456\ndown\nwait 0.5");
		GameObject grenade = Game.Find("Grenade(Clone)");
		Assert.Equal("Launcher", grenade.transform.parent.name);
		Assert.True(Game.Find("Launcher").renderer.materials[1].mainTextureOffset.y < 0.5f);
		// Release throws it free and upward. By 1.5 seconds later it has burst into an explosion
		// between z -92 and -85.
		Game.Play("up\nwait 0.3");
		Assert.Null(grenade.transform.parent);
		Assert.True(grenade.transform.position.y > 2);
		Game.Play("wait 1.5");
		Assert.Null(Game.Find("Grenade(Clone)"));
		Assert.InRange(At("Explosion(Clone)").z, -92, -85);
		// SwitchHand moves the launcher to local x -0.2. The next press is at 227, 456, since 573
		// and 227 sum to 800.
		Game.Play("press SwitchHand");
		Assert.Equal(-0.2f, Game.Find("Launcher").transform.localPosition.x, 3);
		Game.Play("mouse 227 456\ndown\nwait 0.2");
		// A hit while charging drops the held grenade; the final up only releases the button.
		Game.player.OnEnemyHit(1);
		Assert.Null(Game.Find("Grenade(Clone)").transform.parent);
		Game.Play("up");
	}

	[Fact]
	public void BlastsReachBoxesAndTheDiceWhichScore()
	{
		Game.Start();
		Game.Play(Game.Begin);
		int score = Game.score.RefScore();
		Vector3 box = Game.Find("Box(Clone)").transform.position;
		// A blast beside the box must move it more than a unit, or past x 91, and must raise the
		// score.
		Game.Blast(new Vector3(88.5f, 0.2f, 0));
		Game.Play("wait 0.02");
		Assert.NotNull(Game.Find("Explosion(Clone)"));
		Game.Play("wait 5");
		Assert.Null(Game.Find("Explosion(Clone)"));
		Assert.True(Vector3.Distance(box, Game.Find("Box(Clone)").transform.position) > 1 || Game.Find("Box(Clone)").transform.position.x > 91);
		Assert.True(Game.score.RefScore() > score);
		// The score manager sits on the dice, so its transform is the dice's. A blast by the dice
		// turns it off its resting rotation and adds more than 10.
		Game.Blast(new Vector3(0.8f, 0.1f, 89.2f));
		Game.Play("wait 4");
		Assert.NotEqual(Quaternion.identity, Game.score.transform.rotation);
		Assert.True(Game.score.RefScore() > score + 10);
	}

	[Fact]
	public void DangerBarrelsFencesBoardsAndTheBallAnswerBlasts()
	{
		Game.Start();
		Game.Play(Game.Begin);
		// A blast by the danger barrel destroys it into its own explosion and frees the fence to
		// fall. Shortly after, more than one GrenadeAction exists.
		Game.Blast(new Vector3(-88.5f, 0.2f, 0.5f));
		Game.Play("wait 1");
		Assert.NotNull(Game.Find("DangerExplosion(Clone)"));
		Assert.Null(Game.Find("Danger(Clone)"));
		Assert.False(Game.Find("Fence(Clone)").rigidbody.isKinematic);
		Game.Play("wait 0.3");
		Assert.True(UnityEngine.Object.FindObjectsOfType(typeof(GrenadeAction)).Length > 1);
		// A blast near the ball makes it jump and then removes it.
		Game.Blast(new Vector3(-1.8f, 0.7f, -80));
		Game.Play("wait 6");
		Assert.NotNull(Game.Find("BallJump(Clone)"));
		Game.Play("wait 2");
		Assert.Null(Game.Find("Ball(Clone)"));
		Game.Blast(new Vector3(0, 0.2f, 59.5f));
		int score = Game.score.RefScore();
		Game.Play("wait 8");
		// 0.866 is the sine of 60 degrees, so the board's forward axis has tipped to within 30
		// degrees of vertical.
		Assert.True(Mathf.Abs(Game.Find("Board(Clone)").transform.forward.y) > 0.866f);
		Assert.True(Game.score.RefScore() > score);
	}

	/// <summary>
	/// Returns the first object with the given name whose position passes the test, or null. This
	/// picks one of several clones by where it stands.
	/// </summary>
	static GameObject First(string name, System.Func<Vector3, bool> where)
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			if (o.name == name && where(((GameObject)o).transform.position)) return (GameObject)o;
		return null;
	}

	[Fact]
	public void EnemiesPatrolChaseAttackAndAreKnockedDownIntoScoringObjects()
	{
		Game.Start();
		Game.Play(Game.Begin);
		// Picks the zombie south of the centre near x 0, in the player's path.
		GameObject zombie = First("Gobzombi(Clone)", p => p.z < -60 && Mathf.Abs(p.x) < 10);
		Vector3 start = zombie.transform.position;
		// Walking forward one second draws its attack. The score drops below 100, and the zombie
		// leaves its spot but stays on a ring 63 to 67 from the centre.
		string output = Game.Play("axis Vertical 1\nwait 1\naxis Vertical 0\nwait 3");
		Assert.Contains("sound GoblinAttack", output);
		Assert.True(Game.score.RefScore() < 100);
		Assert.True(Vector3.Distance(start, zombie.transform.position) > 1);
		Assert.InRange(new Vector2(zombie.transform.position.x, zombie.transform.position.z).magnitude, 63, 67);
		// Other enemies are removed, so only this zombie can leave a body and no other attack
		// changes the score.
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) if (enemy != zombie) Object.Destroy(enemy);
		int score = Game.score.RefScore();
		Game.Blast(zombie.transform.position + new Vector3(1, -1, 0));
		Game.Play("wait 0.5");
		// Unity's overloaded equality reports a destroyed object as null, which is why == is used
		// here instead of Assert.Null.
		Assert.True(zombie == null);
		GameObject fallen = First("KnockDown", p => p.z < -50);
		Assert.NotNull(fallen.GetComponent<KnockdownAction>());
		Assert.True(Game.score.RefScore() > score);
		Game.Play("wait 7");
		// Seven seconds let the body come to rest; a later blast must still wake it and lift it.
		Assert.True(fallen.rigidbody.IsSleeping());
		Game.Blast(fallen.transform.position + new Vector3(1, 0, 0));
		Game.Play("wait 0.2");
		Assert.True(fallen.rigidbody.velocity.y > 1);
	}

	[Fact]
	public void BillboardsShowInViewFaceTheCameraStepAndHideBehindTheCentre()
	{
		Game.Start();
		// With birdseye mode off, the near goblin's billboard shows while those far to the north
		// are hidden.
		BarrierCullingController.SetBirdseyeMode(false);
		string output = Game.Play("wait 3");
		Assert.Contains("sound GobkingStep", output);
		Transform near = First("Goblin(Clone)", p => p.z < -70).transform, billboard = near.Find("Billboard");
		Assert.True(billboard.renderer.enabled);
		// The +1 stops a yaw difference just below a multiple of 90, such as 179.99, from wrapping
		// to near 90. Repeat(180.99, 90) is 0.99, which rounds to 1, so the billboard stands
		// square to the goblin's facing.
		Assert.Equal(1, Mathf.Repeat(billboard.eulerAngles.y - near.eulerAngles.y + 1, 90), 0);
		Assert.False(First("Hoblin(Clone)", p => p.z > 20).transform.Find("Billboard").renderer.enabled);
		Assert.False(First("Gobzombi(Clone)", p => p.z > 100).transform.Find("Billboard").renderer.enabled);
		// The billboard's UVs must change within 1.2 seconds as it steps.
		Vector2[] uv = billboard.GetComponent<MeshFilter>().mesh.uv;
		Game.Play("wait 1.2");
		Assert.NotEqual(uv, billboard.GetComponent<MeshFilter>().mesh.uv);
		// Boards in the south show; those beyond z 50 are culled.
		Assert.True(First("Board(Clone)", p => p.z < -50).renderer.enabled);
		Assert.False(First("Board(Clone)", p => p.z > 50).renderer.enabled);
	}

	[Fact]
	public void BlastedSealsFallScoreAndExplodeAndTheShieldGoesWithTheLast()
	{
		Game.Start();
		Game.Play(Game.Begin);
		int score = Game.score.RefScore();
		UnityEngine.Object[] seals = UnityEngine.Object.FindObjectsOfType(typeof(ShieldSealAction));
		// All five seals are blasted at once from half a unit above.
		Assert.Equal(5, seals.Length);
		foreach (ShieldSealAction seal in seals) Game.Blast(seal.transform.position + Vector3.up * 0.5f);
		Game.Play("wait 0.2");
		Assert.False(((ShieldSealAction)seals[0]).rigidbody.isKinematic);
		Game.Play("wait 3");
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(ShieldSealAction)));
		// Together they score more than 100. The shield stays after the last seal goes and is gone
		// six seconds later.
		Assert.True(Game.score.RefScore() > score + 100);
		Assert.NotNull(Game.Find("Shield(Clone)"));
		Game.Play("wait 6");
		Assert.Null(Game.Find("Shield(Clone)"));
	}

	[Fact]
	public void TheGhostRisesUnderAGazeAndItsBlastDoublesScores()
	{
		Game.Start();
		// The turns move the ghost in and out of the player's view. The heights after each wait
		// show it holding at 0.4 and then at 1.4.
		Game.Play("wait 2.5\naxis Horizontal 1\nwait 2.04\naxis Horizontal 0\nwait 2\naxis Horizontal 1\nwait 1\naxis Horizontal 0\nwait 5");
		GameObject ghost = Game.Find("Ghost(Clone)");
		Assert.Equal(0.4f, ghost.transform.position.y, 3);
		Game.Play("axis Horizontal -1\nwait 1\naxis Horizontal 0\nwait 4");
		Assert.Equal(0.4f, ghost.transform.position.y, 3);
		Game.Play("wait 4");
		Assert.Equal(1.4f, ghost.transform.position.y, 3);
		// Blasting from one unit under the ghost destroys it; from then on, IncreaseScore(5) adds
		// 10.
		Game.Blast(ghost.transform.position - Vector3.up);
		Game.Play("wait 0.3\naxis Horizontal 1\nwait 2\naxis Horizontal 0\naxis Vertical 1\nwait 1\naxis Vertical 0\nwait 0.2");
		Assert.True(ghost == null);
		Assert.True(Game.score.RefGameBusy());
		int score = Game.score.RefScore();
		Game.score.IncreaseScore(5);
		Assert.Equal(score + 10, Game.score.RefScore());
	}

	[Fact]
	public void ABlastOnTheMonumentShowsTheVersionFadingWithItsLight()
	{
		Game.Start();
		Game.Play("wait 3");
		// A blast at the monument shows the version label. After two seconds the light is within
		// 0.1 to 1.4, and 1.5 seconds later the message is gone.
		Game.Blast(new Vector3(12, 0.2f, -86.8f));
		Game.Play("wait 0.5");
		Assert.Contains("label Program\\nバージョン 1.0", Game.screen);
		Light light = Game.Find("MonumentLight").GetComponent<Light>();
		Game.Play("wait 2");
		Assert.InRange(light.intensity, 0.1f, 1.4f);
		Game.Play("wait 1.5");
		Assert.Null(Game.Find("MonumentMessage(Clone)"));
	}

	[Fact]
	public void HoldingMBringsTheDayOfMeteorsThenDummies()
	{
		Game.Start();
		// Holding m through the start brings the disaster: first its sound, then its title, then
		// meteors.
		Assert.Contains("sound Disaster", Game.Play("hold m\n" + Game.Begin + "\nwait 0.4\nrelease m\nwait 4.3"));
		Assert.Contains("label 災厄の日", Game.screen);
		Game.Play("wait 3");
		Assert.NotNull(Game.Find("Meteor(Clone)"));
		// Aborting leaves a dummy, and the meteor generator is removed a second later.
		Game.Play("mouse 10 10\nwait 0.1\nclick 44 12\nwait 1");
		Assert.NotNull(Game.Find("Dummy(Clone)"));
		Game.Play("wait 1");
		Assert.Null(Game.Find("MeteorGenerator(Clone)"));
	}

	[Fact]
	public void AFailedRoundShowsTheRetryAndBringsThePlayerBackAwake()
	{
		Game.Start();
		// With the base 30-second limit, waiting 30 fails the round. The screen steps catch the
		// failure and restart labels, and the player lands back at the start awake.
		string output = Game.Play(Game.Begin + "\nwait 30\nscreen\nwait 4.5\nscreen\nwait 5");
		Assert.Contains("sound Down", output);
		Assert.Contains("label 残念", output);
		Assert.Contains("sound Restart", output);
		Assert.Contains("label 最初に戻ります", output);
		Assert.Contains("sound Landing", output);
		Assert.Null(Game.Find("RetryCamera(Clone)"));
		Assert.Equal(new Vector3(0, 1.23f, -100), Game.player.transform.position);
		Assert.Equal(0, Game.player.RefSleepLevel());
		Assert.Contains("button 説明", Game.screen);
	}

	[Fact]
	public void TheToolsSetTheVolumeAndShadowsAndTheLoadBarToggles()
	{
		Game.Start();
		// Hovering the top-right icon opens the volume slider at 0.80. A press at 740 sets the
		// volume to 0.5 and the icon to Volume2.
		Game.Play("wait 3\nmouse 788 12\nwait 0.1");
		Assert.Contains("slider 0.80", Game.screen);
		Game.Play("mouse 740 12\ndown\nwait 0.1\nup\nwait 0.1");
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Contains("picture Volume2", Game.screen);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(Projector)), p => ((Projector)p).enabled);
		// The shadow toggle at 762, 36 turns every projector off.
		Game.Play("mouse 788 36\nwait 0.1\nclick 762 36\nwait 0.02");
		Assert.Contains("toggle off", Game.screen);
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType(typeof(Projector)), p => ((Projector)p).enabled);
		// Both settings are already written to the PlayerPrefs file.
		string saved = File.ReadAllText(PlayerPrefs.path);
		Assert.Contains("SoundVolumeLevel\tfloat 0.5", saved);
		Assert.Contains("ObjectShadowEnable\tint 0", saved);
		// LoadDisplay shows the load bar on one press and hides it on the next.
		Game.Play("press LoadDisplay");
		Assert.Contains("picture LoadBar", Game.screen);
		Game.Play("press LoadDisplay");
		Assert.DoesNotContain("LoadBar", Game.screen);
	}

	[Fact]
	public void GuiLayoutsFollowTheScreenSize()
	{
		Game.Start();
		// At 1600 by 1200 the help button doubles from 700, 550, 70, 30 to 1400, 1100, 140, 60.
		Game.Play("wait 3\nresize 1600 1200\nwait 0.1");
		Assert.Contains("label 制限時間： (320, 10, 380, 60)", Game.screen);
		Assert.Contains("button 説明 (1400, 1100, 140, 60)", Game.screen);
		Assert.Contains("picture Player (768, 880, 64, 64)", Game.screen);
	}

	[Fact]
	public void ScreenCaptureWritesAShotAFrame()
	{
		Game.Start();
		// Empties the desktop folder so only this test's shots are counted.
		foreach (string old in Directory.GetFiles(Game.desktop)) File.Delete(old);
		Game.Play("wait 0.1");
		// Capture(2) must leave two shots, each starting with the first four bytes of the PNG
		// signature.
		ScreenCapture.Capture(2);
		Game.Play("wait 0.1");
		string[] shots = Directory.GetFiles(Game.desktop, "ScreenShot*.png");
		Assert.Equal(2, shots.Length);
		Assert.Equal<byte[]>(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shots[0])[0..4]);
	}

	[Fact]
	public void TheMeshBuildersMakeASlabAndAQuadForTheirMeshAndCollider()
	{
		Game.Start();
		Mesh slab = Game.Find("Ground").GetComponent<MeshFilter>().mesh;
		// 8 corners and 36 indices make 12 triangles, two for each of six faces; the collider uses
		// the same mesh object.
		Assert.Equal(8, slab.vertices.Length);
		Assert.Equal(36, slab.triangles.Length);
		Assert.Same(slab, Game.Find("Ground").GetComponent<MeshCollider>().sharedMesh);
		GameObject plane = Game.Find("/UnderGround/plane");
		Assert.Equal(4, plane.GetComponent<MeshFilter>().mesh.vertices.Length);
		// The underground plane is a four-vertex quad whose collider has a mesh but stays
		// disabled.
		Assert.False(plane.GetComponent<MeshCollider>().enabled);
		Assert.NotNull(plane.GetComponent<MeshCollider>().sharedMesh);
	}
}
