// Stand-in for Unity's player services: Time (a fixed 0.02 s frame), Input (set by the host's
// commands), Screen, Application (Quit prints "quit"; a screenshot is a blank PNG) and PlayerPrefs
// (kept in a text file, PlayerPrefs.txt in the working folder unless PlayerPrefs.path says else).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Serves time, input, screen, application and saved-preference calls from Engine's frame and
	/// time counters and from the values the host sets.
	/// </summary>
	public static class Time
	{
		public static float time { get { return (float)Engine.theTime; } }
		public static float deltaTime { get { return 0.02f; } }
		public static int frameCount { get { return Engine.theFrame; } }
	}

	public static class Input
	{
		static readonly Dictionary<string, float> theAxes = new Dictionary<string, float>();
		static readonly Dictionary<string, int> theHeld = new Dictionary<string, int>();
		static Vector3 theMouse;
		static int theResetFrame = -1;
		internal static bool theMouseHeld;
		internal static int theMouseDownFrame = -1, theMouseUpFrame = -1;

		internal static void Clear()
		{
			theAxes.Clear(); theHeld.Clear();
			theMouse = Vector3.zero;
			theMouseHeld = false;
			theResetFrame = theMouseDownFrame = theMouseUpFrame = -1;
		}

		static bool isReset { get { return theResetFrame == Engine.theFrame; } }

		/// <summary>
		/// An axis or button that was never set reads 0 or false here, whereas Unity throws for a
		/// name that is not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return !isReset && theAxes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetButton(string buttonName) { return !isReset && theHeld.ContainsKey(buttonName); }
		public static bool GetButtonDown(string buttonName) { int frame; return !isReset && theHeld.TryGetValue(buttonName, out frame) && frame == Engine.theFrame; }
		/// <summary>
		/// Keys and buttons share one table here, so GetKey sees whatever SetButton held under that
		/// name; Unity keeps keys and virtual buttons apart.
		/// </summary>
		public static bool GetKey(string name) { return GetButton(name); }
		public static void ResetInputAxes() { theResetFrame = Engine.theFrame; }
		// Unity's: pixels from the bottom left.
		public static Vector3 mousePosition { get { return theMouse; } }

		// Hooks for the host: each takes effect from the next frame.
		public static void SetAxis(string axisName, float value) { theAxes[axisName] = value; }
		public static void SetButton(string buttonName, bool isDown)
		{
			if (!isDown) theHeld.Remove(buttonName);
			else if (!theHeld.ContainsKey(buttonName)) theHeld[buttonName] = Engine.theFrame + 1;
		}
		public static void SetMousePosition(float x, float y) { theMouse = new Vector3(x, y, 0); }
		public static void SetMouseButton(bool isDown)
		{
			if (isDown == theMouseHeld) return;
			theMouseHeld = isDown;
			if (isDown) theMouseDownFrame = Engine.theFrame + 1;
			else theMouseUpFrame = Engine.theFrame + 1;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Application
	{
		public static bool isWebPlayer { get { return false; } }
		public static bool isEditor { get { return false; } }

		public static void Quit()
		{
			Console.WriteLine("quit");
			Engine.isQuit = true;
		}

		// A blank placeholder PNG of the screen's size.
		public static void CaptureScreenshot(string filename)
		{
			byte[] rows = new byte[(Screen.width * 3 + 1) * Screen.height];
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(rows, 0, rows.Length);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)Screen.width);
			BigEndian(header, 4, (uint)Screen.height);
			header[8] = 8; header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			File.WriteAllBytes(filename, png.ToArray());
		}

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length], word = new byte[4];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			BigEndian(word, 0, (uint)data.Length);
			s.Write(word, 0, 4);
			s.Write(body, 0, body.Length);
			uint crc = 0xffffffff;
			foreach (byte b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1; }
			BigEndian(word, 0, ~crc);
			s.Write(word, 0, 4);
		}
	}

	public static class PlayerPrefs
	{
		// Where Save writes and the next start reads.
		public static string path = "PlayerPrefs.txt";
		static readonly Dictionary<string, string> theValues = new Dictionary<string, string>();

		internal static void Load()
		{
			theValues.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int cut = line.IndexOf('\t');
				if (cut > 0) theValues[line.Substring(0, cut)] = line.Substring(cut + 1);
			}
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in theValues) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(path, lines);
		}

		public static bool HasKey(string key) { return theValues.ContainsKey(key); }
		public static void SetInt(string key, int value) { theValues[key] = "int " + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { theValues[key] = "float " + value.ToString("R", CultureInfo.InvariantCulture); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; return theValues.TryGetValue(key, out v) && v.StartsWith("int ") ? int.Parse(v.Substring(4), CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key) { string v; return theValues.TryGetValue(key, out v) && v.StartsWith("float ") ? float.Parse(v.Substring(6), CultureInfo.InvariantCulture) : 0; }
	}
}
