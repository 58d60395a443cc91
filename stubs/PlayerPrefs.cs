// Replacement for PreviewLabs PlayerPrefs: a key store kept in a text file (one "key<TAB>value"
// a line) under Application.persistentDataPath, read on first use and again when that path
// changes, written by Flush.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string loadedFile;
		
		static string file
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}
		
		static Dictionary<string, string> store()
		{
			if (loadedFile != file)
			{
				loadedFile = file;
				values.Clear();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						string[] kv = line.Split('\t');
						values[kv[0]] = kv[1];
					}
				}
			}
			return values;
		}
		
		static string get(string key)
		{
			return store().GetValueOrDefault(key, "0");
		}
		
		static void set(string key, object value)
		{
			store()[key] = string.Format(CultureInfo.InvariantCulture, "{0}", value);
		}
		
		public static bool HasKey(string key)
		{
			return store().ContainsKey(key);
		}
		
		public static void SetInt(string key, int value)
		{
			set(key, value);
		}
		
		public static int GetInt(string key)
		{
			return int.Parse(get(key));
		}
		
		public static void SetFloat(string key, float value)
		{
			set(key, value);
		}
		
		public static float GetFloat(string key)
		{
			return float.Parse(get(key), CultureInfo.InvariantCulture);
		}
		
		public static void SetBool(string key, bool value)
		{
			set(key, value ? 1 : 0);
		}
		
		public static bool GetBool(string key)
		{
			return get(key) == "1";
		}
		
		public static void SetLong(string key, long value)
		{
			set(key, value);
		}
		
		public static long GetLong(string key)
		{
			return long.Parse(get(key));
		}
		
		public static void Flush()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in store())
			{
				lines.Add(kv.Key + "\t" + kv.Value);
			}
			File.WriteAllLines(file, lines);
		}
	}
}
