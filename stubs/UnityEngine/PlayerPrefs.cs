// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and in a file under the persistent data path.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Int values by key. Loaded on first use from PlayerPrefs.txt in
	/// Application.persistentDataPath (again after an EngineHost reset); written there by Save only.
	/// </summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		static bool _loaded;

		static PlayerPrefs()
		{
			EngineHost.OnReset += Unload;
		}

		#region Game API
		public static int GetInt(string key, int defaultValue = 0)
		{
			object value = Get(key);
			return value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }

		/// <summary>Writes every value to the file (nothing without a persistent data path).</summary>
		public static void Save()
		{
			Load();
			string path = FilePath();
			if (path == null) return;
			List<string> lines = new List<string>();
			foreach (string key in SortedKeys())
			{
				lines.Add("i\t" + Escape(key) + "\t" + Escape(Format(_values[key])));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllLines(path, lines);
		}
		#endregion

		#region Host API
		/// <summary>Every key and value as "key=value", sorted by key.</summary>
		public static IEnumerable<string> Dump()
		{
			Load();
			List<string> lines = new List<string>();
			foreach (string key in SortedKeys()) lines.Add(key + "=" + Format(_values[key]));
			return lines;
		}
		#endregion

		#region Store
		static object Get(string key)
		{
			Load();
			object value;
			return _values.TryGetValue(key, out value) ? value : null;
		}

		static void Set(string key, object value)
		{
			Load();
			_values[key] = value;
		}

		static List<string> SortedKeys()
		{
			List<string> keys = new List<string>(_values.Keys);
			keys.Sort(string.CompareOrdinal);
			return keys;
		}

		static string FilePath()
		{
			string dir = Application.persistentDataPath;
			return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, FileName);
		}

		/// <summary>Reads the file once: lines of type (i), key and value, tab-separated and escaped.</summary>
		static void Load()
		{
			if (_loaded) return;
			_loaded = true;
			_values.Clear();
			string path = FilePath();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				if (parts[0] == "i") _values[key] = int.Parse(text, CultureInfo.InvariantCulture);
			}
		}

		static void Unload()
		{
			_values.Clear();
			_loaded = false;
		}

		static string Format(object value)
		{
			return ((int)value).ToString(CultureInfo.InvariantCulture);
		}

		static string Escape(string text)
		{
			return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string text)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\' && i + 1 < text.Length)
				{
					char n = text[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
		#endregion
	}
}
