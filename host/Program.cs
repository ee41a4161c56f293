// The start: builds the scene, then reads play commands, one a line, from standard input until it
// ends or the game quits. See README.md for the commands.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Console.InputEncoding = Encoding.UTF8;
		Scene.Build(1);
		string line;
		// The quit flag is tested before reading, so once a command makes the game quit no further
		// line is consumed and the rest of the input is left unread.
		while (!Engine.isQuit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Lines that are empty after trimming, or that start with #, are skipped without
			// stepping a frame.
			if (line == "" || line.StartsWith("#")) continue;
			if (!Run(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))) Console.WriteLine("unknown command: " + line);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on every locale; a malformed number throws
	/// and ends the run.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Stops early if a step sets the quit flag, so fewer than count frames may run.
	/// </summary>
	static void Frames(int count) { for (int i = 0; i < count && !Engine.isQuit; i++) Engine.Step(); }

	// One command; false when it is not known.
	public static bool Run(string[] c)
	{
		// The key joins the word and the token count: "axis Horizontal 1" becomes "axis/3". A
		// wrong number of arguments therefore falls to default and is reported as unknown.
		switch (c[0] + "/" + c.Length)
		{
			// Seconds become whole frames: 1.5 seconds at a deltaTime of 0.02 gives 75 frames.
			case "wait/2": Frames((int)Math.Round(Number(c[1]) / Time.deltaTime)); break;
			case "axis/3": Input.SetAxis(c[1], Number(c[2])); break;
			case "hold/2": Input.SetButton(c[1], true); break;
			case "release/2": Input.SetButton(c[1], false); break;
			case "press/2": Input.SetButton(c[1], true); Frames(1); Input.SetButton(c[1], false); break;
			// The command's y counts down from the top of the screen; it is flipped against
			// Screen.height before being stored.
			case "mouse/3": Input.SetMousePosition(Number(c[1]), Screen.height - Number(c[2])); break;
			case "down/1": Input.SetMouseButton(true); break;
			case "up/1": Input.SetMouseButton(false); break;
			// Moves the pointer, then holds the button for one frame and releases it for one more,
			// so a click spans two frames.
			case "click/3": Run(new[] { "mouse", c[1], c[2] }); Input.SetMouseButton(true); Frames(1); Input.SetMouseButton(false); Frames(1); break;
			case "resize/3": Screen.SetResolution((int)Number(c[1]), (int)Number(c[2]), false); break;
			case "screen/1":
				foreach (GUI.Record r in GUI.records) if (r.isVisible) Console.WriteLine(r);
				break;
			case "find/2":
				// A name that starts with / is resolved once as a path and only that object is
				// printed; any other name prints every object with exactly that name.
				GameObject found = c[1].StartsWith("/") ? GameObject.Find(c[1]) : null;
				foreach (GameObject o in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
				{
					if (c[1].StartsWith("/") ? o != found : o.name != c[1]) continue;
					Renderer r = o.renderer;
					Console.WriteLine(o.name + " " + o.transform.position + " heading " + o.transform.eulerAngles.y.ToString("F1", CultureInfo.InvariantCulture) + " " + (r == null ? "no renderer" : r.enabled ? "shown" : "hidden"));
				}
				break;
			default: return false;
		}
		return true;
	}
}
