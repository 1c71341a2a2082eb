using System;
using System.Collections.Generic;
using fastJSON;

namespace Core.DL
{
	/// <summary>
	/// Reply checks of the server probe (BaseSource.Request).
	/// </summary>
	public class BLL
	{
		/// <summary>
		/// True when json parses as JSON.
		/// </summary>
		public bool isJsonValid(ref string json)
		{
			try
			{
				JSON.Parse(json);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The value of the reply object's first property, which names the method that takes the reply; null when the
		/// reply is no object or has no property.
		/// </summary>
		public object TryGetPropValue(string json)
		{
			var reply = JSON.Parse(json) as Dictionary<string, object>;
			if (reply == null)
				return null;
			foreach (var property in reply)
				return property.Value;
			return null;
		}
	}

	/// <summary>
	/// The handlers of probe replies, by the name the reply gives (BaseSource.Request); a name without handler throws
	/// KeyNotFoundException, which Request turns into null.
	/// </summary>
	public static class DLL
	{
		public static readonly Dictionary<string, Method> Methods = new Dictionary<string, Method>();

		public class Method
		{
			readonly Action<object[]> update;

			public Method(Action<object[]> update)
			{
				this.update = update;
			}

			public void Update(object[] args)
			{
				update(args);
			}
		}
	}
}
