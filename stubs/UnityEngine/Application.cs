// Engine stand-in: saved settings, resources, the application, the log and URL escaping.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace UnityEngine
{
	// Kept as escaped key=value lines in prefs.txt in the host's data folder, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string file { get { return Path.Combine(Host.DataFolder, "prefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null)
					values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('='))
						.ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1])) : new Dictionary<string, string>();
				return values;
			}
		}

		internal static void Reload () { values = null; }

		static string Get (string key, char type) { return Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null; }

		static void Set (string key, char type, string value)
		{
			Values[key] = type + value;
			Save();
		}

		public static bool HasKey (string key) { return Values.ContainsKey(key); }
		public static int GetInt (string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetInt (string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static string GetString (string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static void SetString (string key, string value) { Set(key, 's', value); }

		public static void Save ()
		{
			Directory.CreateDirectory(Host.DataFolder);
			File.WriteAllLines(file, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// A text asset from the host's resources folder (.xml or .txt), or null.
		public static Object Load (string path)
		{
			foreach (string ext in new[] { ".xml", ".txt" }) {
				string f = Path.Combine(Host.ResourcesFolder, path + ext);
				if (File.Exists(f))
					return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) };
			}
			return null;
		}
	}

	public enum RuntimePlatform { WindowsPlayer = 2, Android = 11 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string dataPath { get { return Host.DataFolder; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

		// The level loads at the end of the frame.
		public static void LoadLevel (string name) { Host.pendingLevel = name; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogError (object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException (Exception exception) { Console.Error.WriteLine(exception); }
	}

	public class UnityException : Exception { }

	public class WWW
	{
		public static string EscapeURL (string s, Encoding e) { return HttpUtility.UrlEncode(s, e); }
	}
}
