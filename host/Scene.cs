// The first scene and the prefabs, laid out in C# as the editor's scene file would hold them: only
// the objects, components, field values, names, tags and hierarchies the scripts look up, with
// blank placeholder art (named textures, clips, materials) and plain GUI styles.
using System;
using System.IO;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// The parent is set before localPosition, so the position is taken relative to the parent;
	/// with no parent it is the position in the scene.
	/// </summary>
	static GameObject Make(string name, Vector3 position, GameObject parent)
	{
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.localPosition = position;
		return o;
	}

	static T Add<T>(GameObject o) where T : Component { return (T)o.AddComponent(typeof(T)); }
	static GUIStyle Style(string name) { return new GUIStyle { name = name }; }
	static Texture2D Picture(string name) { return new Texture2D(1, 1) { name = name }; }
	static Texture2D[] Pictures(params string[] names) { return Array.ConvertAll(names, Picture); }
	static TextAsset Text(string file) { return new TextAsset(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "assets", file + ".txt"))); }

	/// <summary>
	/// Builds one new Material per name, in the order given. The renderer is returned so that
	/// callers can disable it in the same statement.
	/// </summary>
	static MeshRenderer Look(GameObject o, params string[] materials)
	{
		MeshRenderer r = Add<MeshRenderer>(o);
		r.sharedMaterials = Array.ConvertAll(materials, m => new Material(m));
		return r;
	}

	static BoxCollider Box(GameObject o, Vector3 size)
	{
		BoxCollider box = Add<BoxCollider>(o);
		box.size = size;
		return box;
	}

	/// <summary>
	/// Gravity is always the opposite of isKinematic: kinematic bodies float and are moved by their
	/// scripts, dynamic ones fall.
	/// </summary>
	static Rigidbody Body(GameObject o, float mass, bool isKinematic)
	{
		Rigidbody body = Add<Rigidbody>(o);
		body.mass = mass;
		body.isKinematic = isKinematic;
		body.useGravity = !isKinematic;
		return body;
	}

	// A thing the blasts reach and that scores through the score manager.
	static GameObject Target(string name, string tag, GameObject parent)
	{
		// Every target starts at the origin. The tag is set here, so the caller passes "Untagged"
		// when the object needs no real tag.
		GameObject o = Make(name, Vector3.zero, parent);
		o.tag = tag;
		Add<GameScoreProbe>(o);
		Add<ExplosionAffecter>(o);
		return o;
	}

	/// <summary>
	/// The projector sits on a child named "Shadow", 2 units above its owner and turned 90 degrees
	/// about x, so that it faces down. A rectangular owner gets the rect controller and any other
	/// owner gets the round one. Both controllers get the same view range of 60 and close range of
	/// 0.5.
	/// </summary>
	static void Shadow(GameObject o, float size, bool isRect)
	{
		GameObject shadow = Make("Shadow", Vector3.up * 2, o);
		shadow.transform.localRotation = Quaternion.Euler(90, 0, 0);
		Add<Projector>(shadow).orthographicSize = size;
		if (isRect) { RectShadowProjectorController c = Add<RectShadowProjectorController>(shadow); c.itsViewRange = 60; c.itsCloseRange = 0.5f; }
		else { ShadowProjectorController c = Add<ShadowProjectorController>(shadow); c.itsViewRange = 60; c.itsCloseRange = 0.5f; }
	}

	/// <summary>
	/// Makes a blast with a child "Flash" light that carries its own FlashlightAction. The object
	/// is not made a prefab here, so a caller can add more components first, as the danger
	/// explosion does.
	/// </summary>
	static GameObject Explosion(string name, float range)
	{
		GameObject o = Make(name, Vector3.zero, null);
		Add<ExplosionAction>(o).itsRange = range;
		GameObject flash = Make("Flash", Vector3.zero, o);
		Add<Light>(flash).intensity = 2;
		Add<FlashlightAction>(flash).itsDelay = 25;
		return o;
	}

	/// <summary>
	/// The grenade is kinematic, so it ignores gravity. It is returned as a prefab, and the
	/// launcher and the danger explosion share it.
	/// </summary>
	static GameObject Grenade(GameObject explosion)
	{
		GameObject o = Make("Grenade", Vector3.zero, null);
		Body(o, 1, true);
		Add<SphereCollider>(o).radius = 0.08f;
		Look(o, "Grenade");
		Add<GrenadeAction>(o).itsExplosion = explosion;
		return Engine.Prefab(o);
	}

	/// <summary>
	/// The arguments are used as follows: radius and height go to the CharacterController, size
	/// sets the billboard and half of it sets the shadow, walk and reach go to the motor, front and
	/// rear go to the eye, and T is the kind-specific behaviour. The motor's turning, chasing and
	/// attack values are the same for every kind. The result is already a prefab.
	/// </summary>
	static GameObject Enemy<T>(string name, float radius, float height, float size, float walk, float reach, float front, float rear, AudioClip[] steps) where T : Component
	{
		GameObject o = Target(name, "Enemy", null);
		CharacterController body = Add<CharacterController>(o);
		body.radius = radius;
		body.height = height;
		Add<AudioSource>(o);
		EnemyMotor motor = Add<EnemyMotor>(o);
		motor.itsWalkSpeed = walk;
		motor.itsTurnSpeed = 120;
		motor.itsChaseAccel = 2;
		motor.itsKnockdownPhysic = new PhysicMaterial("Knockdown");
		motor.itsScoreRate = 2;
		motor.itsAttackReach = reach;
		motor.itsAttackRate = 3;
		motor.itsAttackSoundClip = new AudioClip(name + "Attack");
		motor.itsAttackSoundVolume = 0.5f;
		EnemyEye eye = Add<EnemyEye>(o);
		eye.itsFrontSight = front;
		eye.itsRearSight = rear;
		Add<T>(o);
		BillboardCharacterHandler billboard = Add<BillboardCharacterHandler>(o);
		billboard.itsMaterial = new Material(name);
		billboard.itsStepSound = steps;
		billboard.itsSoundVolume = 0.3f;
		billboard.itsPhaseInterval = 1;
		billboard.itsPhaseSpread = 0.2f;
		billboard.itsBillboardSize = size;
		billboard.itsBillboardScale = 1;
		Add<HideOutController>(o);
		Shadow(o, size / 2, false);
		return Engine.Prefab(o);
	}

	/// <summary>
	/// The camera is placed at (0, 1.73, -100). This is the player's eye position in the scene: the
	/// player stands at a height of 1.23 and the eye sits 0.5 above it.
	/// </summary>
	static GameObject Camera(string name)
	{
		GameObject o = Make(name, new Vector3(0, 1.73f, -100), null);
		Add<Camera>(o);
		Add<AudioSource>(o);
		return o;
	}

	// Builds the scene and the prefabs on a cleared world, then loads it (Awake on every object).
	public static void Build(int seed)
	{
		// Clears the world with the given seed before anything is created. Every object made after
		// this belongs to the new scene.
		Engine.Reset(seed);

		// This one explosion prefab, with range 6, is shared by the grenade, the shield seal and
		// the meteor.
		GameObject explosion = Engine.Prefab(Explosion("Explosion", 6));
		GameObject grenade = Grenade(explosion);

		// The barriers GameWorldController spawns each round: board, ball, box, fence, danger, ghost.
		GameObject board = Target("Board", "Barrier", null);
		Body(board, 3, false);
		Box(board, new Vector3(2, 3, 0.1f));
		Look(board, "Board");
		Add<BoardAction>(board).itsScore = 5;
		Add<BarrierCullingController>(board);
		Shadow(board, 1.5f, true);

		GameObject ball = Target("Ball", "Barrier", null);
		Body(ball, 2, false);
		Add<SphereCollider>(ball).radius = 1.2f;
		Look(ball, "Ball");
		BallAction ballAction = Add<BallAction>(ball);
		// The ball has two blasts of its own: a small one with range 3 for jumping and a large one
		// with range 10 for exploding.
		ballAction.itsBallJump = Engine.Prefab(Explosion("BallJump", 3));
		ballAction.itsBallExplosion = Engine.Prefab(Explosion("BallExplosion", 10));
		Add<BarrierCullingController>(ball);
		Shadow(ball, 1.2f, false);

		GameObject box = Target("Box", "Barrier", null);
		Body(box, 2, false);
		Box(box, new Vector3(1.4f, 1.4f, 1.4f));
		Look(box, "Box");
		Add<BoxAction>(box).itsScoreRate = 2;
		Add<BarrierCullingController>(box);
		Shadow(box, 0.7f, false);

		GameObject fence = Target("Fence", "Barrier", null);
		Body(fence, 2, true);
		Box(fence, new Vector3(0.5f, 0.1f, 1.94f));
		Look(fence, "Fence");
		Add<FenceAction>(fence).itsScoreRate = 2;
		Add<BarrierCullingController>(fence);
		Shadow(fence, 0.5f, true);

		// The explosion stays an ordinary object until DangerExplosionAction is added and filled
		// in. It is made a prefab only at the next step, when it is given to the danger barrier.
		// It scatters 8 grenades.
		GameObject dangerExplosion = Explosion("DangerExplosion", 8);
		DangerExplosionAction scatter = Add<DangerExplosionAction>(dangerExplosion);
		scatter.itsGrenade = grenade;
		scatter.itsGrenadeCount = 8;
		scatter.itsGrenadeTime = 0.5f;
		GameObject danger = Target("Danger", "Barrier", null);
		Body(danger, 2, false);
		Box(danger, new Vector3(0.3f, 2.2f, 0.3f));
		Look(danger, "Danger");
		DangerAction dangerAction = Add<DangerAction>(danger);
		dangerAction.itsExplosion = Engine.Prefab(dangerExplosion);
		dangerAction.itsScore = 10;
		Add<BarrierCullingController>(danger);

		GameObject ghost = Target("Ghost", "Barrier", null);
		// The ghost is the only barrier given a position. It has a trigger collider and no
		// Rigidbody, so it neither falls nor blocks anything.
		ghost.transform.position = new Vector3(0, 0.4f, -115);
		SphereCollider ghostBody = Add<SphereCollider>(ghost);
		ghostBody.isTrigger = true;
		Look(ghost, "Ghost");
		Add<GhostAction>(ghost).itsScore = 20;

		// The extra: the shield's dome with its five seals.
		GameObject shield = Make("Shield", Vector3.zero, null);
		shield.tag = "Extra";
		Look(Make("DomeOutside", Vector3.zero, shield), "Dome");
		Look(Make("DomeInside", Vector3.zero, shield), "Dome");
		// The seal becomes a prefab only through ShieldAction.itsSeal. The shield itself becomes a
		// prefab later, when it is put into the world's extras.
		GameObject seal = Target("Seal", "Untagged", null);
		Body(seal, 1, true);
		Add<SphereCollider>(seal).radius = 0.5f;
		Add<ParticleEmitter>(seal);
		Look(seal, "Seal");
		ShieldSealAction sealAction = Add<ShieldSealAction>(seal);
		sealAction.itsExplosion = explosion;
		sealAction.itsScoreRate = 0.5f;
		Add<ShieldAction>(shield).itsSeal = Engine.Prefab(seal);

		// Enemies: index 4 is the boss. Only the boss's steps sound, so the console is not flooded.
		GameObject[] enemies = {
			Enemy<GoblinBehaviour>("Goblin", 0.3f, 1.2f, 1.2f, 1.5f, 1.6f, 8, 3, new AudioClip[2]),
			Enemy<HoblinBehaviour>("Hoblin", 0.4f, 1.8f, 1.8f, 1.5f, 2, 10, 4, new AudioClip[2]),
			Enemy<AlbilinBehaviour>("Albilin", 0.4f, 1.8f, 1.8f, 2, 2, 12, 4, new AudioClip[2]),
			Enemy<GobzombiBehaviour>("Gobzombi", 0.4f, 1.8f, 1.8f, 1, 2, 8, 3, new AudioClip[2]),
			Enemy<GobkingBehaviour>("Gobking", 0.6f, 3, 3, 1, 2.5f, 12, 5, new AudioClip[] { new AudioClip("GobkingStep1"), new AudioClip("GobkingStep2") }) };

		// The start sensor: the menu at the root, the trigger the player drives into ahead of it.
		GameObject pointer = Make("GoalPointer", new Vector3(0, 15, 0), null);
		// Both renderers of the pointer start disabled.
		Look(pointer, "GoalPointer").enabled = false;
		Look(Make("GoalPointerMessage", Vector3.up * 2, pointer), "GoalPointerMessage").enabled = false;
		Add<GoalPointerAction>(pointer);

		GameObject help = Camera("HelpCamera");
		HelpAction helpAction = Add<HelpAction>(help);
		helpAction.itsHelpText = new TextAsset[] { Text("help1"), Text("help2"), Text("help3") };
		helpAction.itsClickSoundClip = new AudioClip("Click");
		helpAction.itsClickSoundVolume = 0.5f;
		helpAction.itsLandingSoundClip = new AudioClip("Landing");
		helpAction.itsLandingSoundVolume = 0.5f;
		helpAction.itsHelpStyle = Style("HelpText");
		helpAction.itsPageLtStyle = Style("PageLeft");
		helpAction.itsPageRtStyle = Style("PageRight");
		helpAction.itsNavButtonStyle = new GUIStyle[] { Style("First"), Style("Previous"), Style("Close"), Style("Next"), Style("Last") };
		helpAction.itsDisableButtonPicture = Pictures("FirstDisabled", "PreviousDisabled", "CloseDisabled", "NextDisabled", "LastDisabled");

		GameObject quit = Make("QuitScreen", Vector3.zero, null);
		Look(quit, "QuitScreen");
		Add<AudioSource>(quit).clip = new AudioClip("QuitScreen");
		Add<QuitScreenAction>(quit).itsDisplayStyle = Style("QuitMessage");

		GameObject sensor = Make("StartSensorPrefab", Vector3.zero, null);
		StartMenuAction menu = Add<StartMenuAction>(sensor);
		// The menu holds prefabs of the pointer, the help camera and the quit screen. The plain
		// objects are not used anywhere else.
		menu.itsGoalPointer = Engine.Prefab(pointer);
		menu.itsHelpCamera = Engine.Prefab(help);
		menu.itsQuitScreen = Engine.Prefab(quit);
		menu.itsButtonStyle = Style("MenuButton");
		// The trigger is placed 6 units ahead of the sensor root along z. Its box is 8 wide, 3
		// high and 1 deep, and it is made a trigger so that the player can pass through it.
		GameObject trigger = Make("StartSensor", new Vector3(0, 0, 6), sensor);
		Add<StartSensorAction>(trigger);
		Box(trigger, new Vector3(8, 3, 1)).isTrigger = true;

		// The world dice carries the round's score manager.
		GameObject dice = Make("WorldDicePrefab", Vector3.zero, null);
		Body(dice, 1, false);
		Box(dice, Vector3.one);
		Look(dice, "Dice");
		Add<ExplosionAffecter>(dice);
		Add<DiceAction>(dice).itsUnitScore = 1;
		GameScoreManager score = Add<GameScoreManager>(dice);
		// A round lasts 30 time units and is worth a time score of 10.
		score.itsTimeLimit = 30;
		score.itsTimeScore = 10;
		score.itsTitleStyle = Style("Title");
		score.itsDataStyle = Style("Data");
		score.itsTitle2Style = Style("Title2");
		score.itsData2Style = Style("Data2");
		score.itsRankStyle = Style("Rank");
		score.itsRecordStyle = Style("Record");
		score.itsRank2Style = Style("Rank2");
		score.itsRecord2Style = Style("Record2");
		score.itsUpButtonStyle = Style("TimeUp");
		score.itsDnButtonStyle = Style("TimeDown");
		score.itsUpDisablePicture = Picture("TimeUpDisabled");
		score.itsDnDisablePicture = Picture("TimeDownDisabled");
		score.itsAbortStyle = Style("Abort");
		score.itsBackStyle = Style("AbortBack");
		score.itsAbortPicture = Picture("Abort");

		GameObject transition = Camera("TransitionCamera");
		TransitionAction transitionAction = Add<TransitionAction>(transition);
		transitionAction.itsWarpSoundClip = new AudioClip("Warp");
		transitionAction.itsRestartSoundClip = new AudioClip("Restart");
		transitionAction.itsLandingSoundClip = new AudioClip("Landing");
		// The chained assignment sets all three volumes to 0.5, and the retry camera below does
		// the same.
		transitionAction.itsWarpSoundVolume = transitionAction.itsRestartSoundVolume = transitionAction.itsLandingSoundVolume = 0.5f;
		transitionAction.itsGoalStyle = Style("Goal");
		transitionAction.itsRestartStyle = Style("Restart");

		GameObject retry = Camera("RetryCamera");
		RetryAction retryAction = Add<RetryAction>(retry);
		retryAction.itsDownSoundClip = new AudioClip("Down");
		retryAction.itsRestartSoundClip = new AudioClip("Restart");
		retryAction.itsLandingSoundClip = new AudioClip("Landing");
		retryAction.itsDownSoundVolume = retryAction.itsRestartSoundVolume = retryAction.itsLandingSoundVolume = 0.5f;
		retryAction.itsFailStyle = Style("Fail");
		retryAction.itsRestartStyle = Style("Restart");

		// The game controller is the monolith: hidden and sunk until the goal raises it.
		GameObject controller = Make("GameController", new Vector3(0, 5, 0), null);
		// The controller starts with its light and its renderer disabled. It is tagged Monolith
		// and carries the round logic together with the sound and shadow toggles.
		controller.tag = "Monolith";
		Light glow = Add<Light>(controller);
		glow.enabled = false;
		Look(controller, "Monolith").enabled = false;
		Add<AudioSource>(controller).clip = new AudioClip("Monolith");
		Box(controller, new Vector3(3, 20, 0.6f));
		Add<MonolithMotor>(controller);
		GameWorldController world = Add<GameWorldController>(controller);
		// Each barrier is turned into a prefab in this order: board, ball, box, fence, danger,
		// ghost. Which one is spawned depends on its index in itsBarriers.
		world.itsBarriers = Array.ConvertAll(new[] { board, ball, box, fence, danger, ghost }, Engine.Prefab);
		world.itsEnemies = enemies;
		world.itsExtras = new GameObject[] { Engine.Prefab(shield) };
		world.itsTransitionCamera = Engine.Prefab(transition);
		world.itsRetryCamera = Engine.Prefab(retry);
		world.itsWorldDice = Engine.Prefab(dice);
		world.itsStartSensor = Engine.Prefab(sensor);
		SoundVolumeManager sound = Add<SoundVolumeManager>(controller);
		sound.itsSoundVolumePicture = Pictures("Volume0", "Volume1", "Volume2", "Volume3");
		sound.itsBackStyle = Style("ToolBack");
		sound.itsHzSliderBaseStyle = Style("Slider");
		sound.itsHzSliderThumbStyle = Style("SliderThumb");
		ShadowEnableManager shadows = Add<ShadowEnableManager>(controller);
		shadows.itsShadowEnablePicture = Pictures("ShadowOff", "ShadowOn");
		shadows.itsBackStyle = Style("ToolBack");
		shadows.itsControlStyle = Style("Toggle");
		// The return value is discarded. StartupScreenAction below keeps a reference to the
		// controller object itself. The same holds for the monument message and the meteor
		// generator, which are referenced directly by MonumentAction and GameJoker.
		Engine.Prefab(controller);

		GameObject message = Make("MonumentMessage", Vector3.zero, null);
		MonumentMessageAction messageAction = Add<MonumentMessageAction>(message);
		messageAction.itsVersionText = Text("version");
		messageAction.itsTextStyle = Style("Version");
		Add<Light>(Make("MonumentLight", Vector3.up * 2, message)).intensity = 1.5f;
		Engine.Prefab(message);

		GameObject meteor = Make("Meteor", Vector3.zero, null);
		Body(meteor, 5, false);
		Add<SphereCollider>(meteor).radius = 0.5f;
		Look(meteor, "Meteor");
		Add<MeteorMotor>(meteor).itsExplosion = explosion;
		GameObject dummy = Make("Dummy", Vector3.zero, null);
		Body(dummy, 5, false);
		Add<SphereCollider>(dummy).radius = 0.5f;
		Look(dummy, "Meteor");
		// The dummy looks and weighs the same as the meteor, but its MeteorMotor is given no
		// explosion.
		Add<MeteorMotor>(dummy);
		GameObject generator = Make("MeteorGenerator", Vector3.zero, null);
		Add<AudioSource>(generator).clip = new AudioClip("Disaster");
		MeteorGeneratorAction generatorAction = Add<MeteorGeneratorAction>(generator);
		generatorAction.itsMeteor = Engine.Prefab(meteor);
		generatorAction.itsDummy = Engine.Prefab(dummy);
		generatorAction.itsDisplayStyle = Style("Disaster");
		Engine.Prefab(generator);

		// The scene.
		GameObject ground = Make("Ground", new Vector3(0, -0.5f, 0), null);
		ground.transform.localScale = new Vector3(26, 1, 26);
		Add<MeshFilter>(ground);
		Look(ground, "Ground");
		Add<MeshCollider>(ground);
		Add<PlaneToPanel>(ground).itsThickness = 1;
		Add<MeshCracker>(ground).itsThickness = 1;
		Add<BaseGroundManager>(ground);

		// The plane is a child of UnderGround, 3 units below the ground. Its renderer and collider
		// start disabled.
		GameObject plane = Make("plane", Vector3.zero, Make("UnderGround", new Vector3(0, -3, 0), null));
		plane.transform.localScale = new Vector3(26, 1, 26);
		Add<MeshFilter>(plane);
		Look(plane, "UnderGround").enabled = false;
		Add<MeshCollider>(plane).enabled = false;
		Add<PlaneToSquare>(plane);

		GameObject player = Make("Player", new Vector3(0, 1.23f, -100), null);
		player.tag = "Player";
		CharacterController playerBody = Add<CharacterController>(player);
		playerBody.radius = 0.4f;
		// The capsule's height of 2.46 is twice the player's y of 1.23. A capsule centred on the
		// object therefore reaches down to y 0.
		playerBody.height = 2.46f;
		Add<AudioSource>(player);
		Add<GameScoreProbe>(player);
		Add<ExplosionAffecter>(player);
		Add<Light>(player);
		Add<PlayerLightController>(player);
		Add<PlayerCompassDisplay>(player).itsCompassPicture = Picture("Compass");
		GamePlayerController playerController = Add<GamePlayerController>(player);
		playerController.itsMaxSpeed = 8;
		playerController.itsMaxRotation = 90;
		playerController.itsDamageRate = 1;
		playerController.itsPlayerEnablePicture = Picture("Player");
		playerController.itsPlayerNumbPicture = Picture("PlayerNumb");
		playerController.itsShockSoundClip = new AudioClip("Shock");
		playerController.itsLandingSoundClip = new AudioClip("Landing");
		playerController.itsLandingSoundLevel = 0.02f;
		// The eye is 0.5 above the player, at a height of 1.73 in the scene. The help, transition
		// and retry cameras are placed at this same point.
		GameObject eye = Make("Main Camera", new Vector3(0, 0.5f, 0), player);
		eye.tag = "MainCamera";
		Add<Camera>(eye);
		GameObject launcher = Make("Launcher", new Vector3(0.2f, -0.18f, 0.6f), eye);
		// The launcher is turned 210 degrees about x, and its renderer and box start disabled.
		launcher.transform.localRotation = Quaternion.Euler(210, 0, 0);
		Look(launcher, "Launcher", "LauncherGauge").enabled = false;
		Box(launcher, new Vector3(0.12f, 0.12f, 0.12f)).enabled = false;
		LauncherAction launcherAction = Add<LauncherAction>(launcher);
		launcherAction.itsGrenade = grenade;
		launcherAction.itsMaxSpeed = 20;
		launcherAction.itsHoldLimit = 1;
		launcherAction.itsGrenadeTime = 0.5f;
		GameObject damage = Make("DamageDisplay", new Vector3(0, 0, 0.35f), eye);
		Look(damage, "Damage").enabled = false;
		Add<DamageDisplayController>(damage);

		// The startup screen is placed at eye height, 0.5 ahead of the eye, which puts it directly
		// in the view at the start.
		GameObject startup = Make("StartupScreen", new Vector3(0, 1.73f, -99.5f), null);
		Look(startup, "StartupScreen");
		Add<StartupScreenAction>(startup).itsGameController = controller;

		GameObject manager = Make("ScreenManager", Vector3.zero, null);
		Add<ScreenManager>(manager);
		Add<ScreenCapture>(manager);
		LoadRateDisplay load = Add<LoadRateDisplay>(manager);
		load.itsBasePicture = Picture("LoadBase");
		load.itsBarPicture = Picture("LoadBar");
		load.itsOverPicture = Picture("LoadOver");
		Add<GameJoker>(Make("GameJoker", Vector3.zero, null)).itsMeteorGenerator = generator;

		GameObject monument = Make("Monument", new Vector3(12, 1.5f, -88), null);
		Box(monument, new Vector3(1, 3, 1));
		Look(monument, "Monument");
		Add<ExplosionAffecter>(monument);
		Add<MonumentAction>(monument).itsMessage = message;

		// Load runs last so that every object exists and every field is assigned before any Awake
		// runs.
		Engine.Load();
	}
}
