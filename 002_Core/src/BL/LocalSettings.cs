using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using fastJSON;

namespace Core.BL
{
	/// <summary>
	/// The app's own settings on the device (SettingsManager.localSettings): values by key, kept as JSON in the file
	/// given to Initialize. Put* change the values in memory; Commit writes them to the file.
	/// </summary>
	public class LocalSettings
	{
		readonly object sync = new object();
		Dictionary<string, object> values = new Dictionary<string, object>();
		string filePath;

		/// <summary>
		/// Keeps the settings in the file at path; with load, the values already in that file are read in (a missing
		/// or unreadable file gives no values).
		/// </summary>
		public void Initialize(string path, bool load)
		{
			var read = new Dictionary<string, object>();
			if (load && File.Exists(path))
			{
				try
				{
					read = JSON.Parse(File.ReadAllText(path)) as Dictionary<string, object> ?? read;
				}
				catch (Exception e)
				{
					Logging.Error(e.Message);
				}
			}
			lock (sync)
			{
				filePath = path;
				values = read;
			}
		}

		object Get(string key)
		{
			lock (sync)
			{
				object value;
				return values.TryGetValue(key, out value) ? value : null;
			}
		}

		/// <summary>
		/// The value under key, or defValue when there is none or it is not of the asked kind.
		/// </summary>
		T Get<T>(string key, T defValue, Func<object, T> convert)
		{
			object value = Get(key);
			if (value == null)
				return defValue;
			try
			{
				return convert(value);
			}
			catch (Exception)
			{
				return defValue;
			}
		}

		public string GetString(string key, string defValue)
		{
			return Get(key, defValue, Convert.ToString);
		}

		public bool GetBool(string key, bool defValue)
		{
			return Get(key, defValue, Convert.ToBoolean);
		}

		public long GetLong(string key, long defValue)
		{
			return Get(key, defValue, Convert.ToInt64);
		}

		public double GetDouble(string key, double defValue)
		{
			return Get(key, defValue, Convert.ToDouble);
		}

		public List<string> GetStringList(string key, List<string> defValue)
		{
			return Get(key, defValue, value => ((IEnumerable<object>)value).Select(Convert.ToString).ToList());
		}

		public LocalSettings PutValue(string key, object value)
		{
			lock (sync)
				values[key] = value;
			return this;
		}

		public LocalSettings PutStringList(string key, IEnumerable<string> list)
		{
			lock (sync)
				values[key] = list == null ? null : list.Cast<object>().ToList();
			return this;
		}

		/// <summary>
		/// Writes the values to the file given to Initialize; true when they are written. Before Initialize there is no
		/// file and nothing is written; a file that can't be written is logged.
		/// </summary>
		public bool Commit()
		{
			lock (sync)
			{
				if (filePath == null)
					return false;
				try
				{
					string folder = Path.GetDirectoryName(filePath);
					if (!string.IsNullOrEmpty(folder))
						Directory.CreateDirectory(folder);
					File.WriteAllText(filePath, JSON.ToJSON(values));
					return true;
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
				{
					Logging.Error(e.Message);
					return false;
				}
			}
		}
	}
}
