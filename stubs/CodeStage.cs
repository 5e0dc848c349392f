// Stand-in for the anti-cheat SDK (CodeStage.AntiCheat.ObscuredTypes): a plain int and prefs kept in a plain file in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		int value;

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt { value = value }; }
		public static implicit operator int(ObscuredInt obscured) { return obscured.value; }

		public override string ToString() { return value.ToString(); }
	}

	/// <summary>Every change is written to prefs.json in persistentDataPath; a missing key reads 0, false or "".</summary>
	public static class ObscuredPrefs
	{
		internal static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		static string Get(string key) { return Values.TryGetValue(key, out string value) ? value : null; }

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static int GetInt(string key) { return int.TryParse(Get(key), out int value) ? value : 0; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static bool GetBool(string key) { return GetInt(key) == 1; }
		public static void SetBool(string key, bool value) { SetInt(key, value ? 1 : 0); }
		public static string GetString(string key) { return Get(key) ?? ""; }
		public static void SetString(string key, string value) { Set(key, value); }

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}
}
