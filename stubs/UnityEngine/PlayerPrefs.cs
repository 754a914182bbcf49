// Stand-in for the Unity engine (UnityEngine): saved settings, kept in memory and, when the host names a file
// (Engine.prefsFile), read from it on first use and written back on every change. Rendering and sound are not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues;

		/// <summary>The values, loaded on first use. File lines: kind (i, f or s), tab, key, tab, value with \\, \t, \n escaped.</summary>
		static Dictionary<string, object> Values
		{
			get
			{
				if (sValues != null)
					return sValues;
				sValues = new Dictionary<string, object>();
				if (Engine.prefsFile != null && File.Exists(Engine.prefsFile))
					foreach (string line in File.ReadAllLines(Engine.prefsFile))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3)
							continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						if (p[0] == "i")
							sValues[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[0] == "f")
							sValues[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else
							sValues[key] = v;
					}
				return sValues;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static void DeleteAll()
		{
			Values.Clear();
			Write();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Write();
		}

		static void Write()
		{
			if (Engine.prefsFile == null)
				return;
			var sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in sValues)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(Engine.prefsFile, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>Forgets the values (Engine.Reset); the next use reads the file again.</summary>
		internal static void Reset() { sValues = null; }
	}
}
