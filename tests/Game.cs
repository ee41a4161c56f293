using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the scene as the host does and plays the host's commands on it.
static class Game
{
	static readonly string theFolder = Path.Combine(Path.GetTempPath(), "ProgramTests");

	// The round starts: the player wakes, then drives into the start sensor.
	public const string Begin = "wait 3\naxis Vertical 1\nwait 1\naxis Vertical 0\nwait 1.6";

	static Game()
	{
		Directory.CreateDirectory(Path.Combine(theFolder, "Desktop"));
		Environment.SetEnvironmentVariable("HOME", theFolder);
		PlayerPrefs.path = Path.Combine(theFolder, "PlayerPrefs.txt");
	}

	public static string desktop { get { return Path.Combine(theFolder, "Desktop"); } }

	// A new scene on the given PlayerPrefs lines ("key\tint 5"), none by default.
	public static void Start(params string[] prefs)
	{
		File.WriteAllLines(PlayerPrefs.path, prefs);
		Scene.Build(1);
	}

	// Runs the host's commands, one a line, and gives what they printed; no script may fail.
	public static string Play(string commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { foreach (string line in commands.Split('\n')) Assert.True(Program.Run(line.Trim().Split(' ')), line); }
		finally { Console.SetOut(console); }
		Assert.Equal(0, Engine.errorCount);
		return output.ToString();
	}

	// The visible GUI of the last frame, as `screen` prints it.
	public static string screen { get { return string.Join("\n", GUI.records.Where(r => r.isVisible)); } }

	public static T Get<T>() where T : Component { return (T)UnityEngine.Object.FindObjectsOfType(typeof(T)).FirstOrDefault(); }
	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static GameScoreManager score { get { return Get<GameScoreManager>(); } }
	public static GamePlayerController player { get { return Get<GamePlayerController>(); } }

	// An explosion where a grenade would make one.
	public static void Blast(Vector3 at)
	{
		UnityEngine.Object.Instantiate(Get<LauncherAction>().itsGrenade.GetComponent<GrenadeAction>().itsExplosion, at, Quaternion.identity);
	}
}
