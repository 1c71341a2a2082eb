using System;

namespace Core.DAL
{
	/// <summary>
	/// Checks that the line, live and statistics parsers call on BaseParser and none of its pieces declares; each is a
	/// form of CheckAttribute or HasOptionalAttribute.
	/// </summary>
	public static partial class BaseParser
	{
		/// <summary>
		/// CheckAttribute with the key as the node description.
		/// </summary>
		public static void CheckAttribute<T>(object jsonValue, string jsonKey)
		{
			CheckAttribute(jsonValue, jsonKey, typeof(T), jsonKey);
		}

		/// <summary>
		/// CheckAttribute that also gives the name of the attribute checked.
		/// </summary>
		public static void CheckAttribute(object jsonValue, string jsonKey, Type expectedType, out string attributeName)
		{
			attributeName = jsonKey;
			CheckAttribute(jsonValue, jsonKey, expectedType, jsonKey);
		}

		/// <summary>
		/// HasOptionalAttribute that also gives the name of the attribute looked for.
		/// </summary>
		public static bool HasOptionalAttribute(object jsonValue, string jsonKey, Type expectedType, out string attributeName)
		{
			attributeName = jsonKey;
			return HasOptionalAttribute(jsonValue, jsonKey, expectedType, jsonKey);
		}

		/// <summary>
		/// CheckAttribute when the attribute is mandatory, HasOptionalAttribute otherwise.
		/// </summary>
		public static void CheckOptionalAttribute(object jsonValue, string jsonKey, Type expectedType, string nodeDescription, bool isMandatory)
		{
			if (isMandatory)
				CheckAttribute(jsonValue, jsonKey, expectedType, nodeDescription);
			else
				HasOptionalAttribute(jsonValue, jsonKey, expectedType, nodeDescription);
		}

		/// <summary>
		/// The message of an attribute that a node lacks.
		/// </summary>
		public static string NoAttrMessage(string jsonKey, string nodeDescription, Type expectedType)
		{
			return string.Format("No {0} key ({1}) in the {2} node", jsonKey, expectedType, nodeDescription);
		}
	}

	/// <summary>
	/// CheckAttribute and HasOptionalAttribute in the form the parsers also call them, on the node itself
	/// (node.CheckAttribute(...)).
	/// </summary>
	public static class BaseParserExtensions
	{
		public static void CheckAttribute(this object jsonValue, string jsonKey, Type expectedType, string nodeDescription = null)
		{
			BaseParser.CheckAttribute(jsonValue, jsonKey, expectedType, nodeDescription);
		}

		public static bool HasOptionalAttribute(this object jsonValue, string jsonKey, Type expectedType, string nodeDescription = null)
		{
			return BaseParser.HasOptionalAttribute(jsonValue, jsonKey, expectedType, nodeDescription);
		}
	}
}
