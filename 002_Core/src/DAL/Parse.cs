using System;
using System.Collections.Generic;

namespace Core.DAL
{
	/// <summary>
	/// Value readers of the parsers that the first commit calls (DAL/BetsManager.FlatSportsAndExtras.cs) and does not contain.
	/// </summary>
	public static class Parse
	{
		/// <summary>
		/// A long sent as a number or as a numeric string under key; defaultValue when the key is absent or null. A value
		/// that is neither throws, naming the node.
		/// </summary>
		public static long? ParseLongStringWithDefaultValue(long? defaultValue, Dictionary<string, object> node, string key, string nodeDescription)
		{
			if (node == null || !node.ContainsKey(key) || node[key] == null)
				return defaultValue;
			object value = node[key];
			if (value is long)
				return (long)value;
			long parsed;
			if (value is string && long.TryParse((string)value, out parsed))
				return parsed;
			throw new Exception(string.Format("Fatal error on {0} node, {1} is not a number", nodeDescription, value));
		}
	}
}
