/*
 * Validates entries of parsed JSON objects stored as string-keyed dictionaries, and checks an API
 * call result to decide whether a snapshot request is needed. CheckAttribute and
 * HasOptionalAttribute share one type rule: a value passes if its runtime type equals the expected
 * type, or if either of the two types is numeric. Failures surface as plain Exceptions whose
 * messages name the node and key.
 */
using Core.DL;
using System;
using System.Collections.Generic;
namespace Core.DAL
{
	public static partial class BaseParser
	{
		private static bool IsNumericType(Type type)
		{
			return type == typeof(double) || type == typeof(long) || type == typeof(int) || type == typeof(decimal);
		}

		public static void CheckAttribute(object jsonValue, string jsonKey, Type expectedType, string nodeDescription = null)
		{
			if ((jsonValue as Dictionary<string, object>) == null)
			{
				throw new Exception(string.Format("Fatal node {0} is not Dictionary, its {1}", nodeDescription, jsonValue == null ? null : jsonValue.GetType()));
			}
			if ((jsonValue as Dictionary<string, object>).ContainsKey(jsonKey) && (jsonValue as Dictionary<string, object>)[jsonKey] != null)
			{
				try
				{
					Type type = (jsonValue as Dictionary<string, object>)[jsonKey].GetType();
					// The check only fails when neither type is numeric: expected int with a
					// stored double passes, and so does expected string with a stored long, but
					// expected string with a stored bool throws.
					if (type != expectedType && !BaseParser.IsNumericType(expectedType) && !BaseParser.IsNumericType(type))
					{
						throw new Exception(string.Format("Fatal error on {0} node, object {1} is {2}, while {3} expected", new object[]
						{
							nodeDescription,
							jsonKey,
							(jsonValue as Dictionary<string, object>)[jsonKey].GetType(),
							expectedType
						}));
					}
					return;
				}
				catch (Exception ex)
				{
					// This catch also catches the mismatch thrown just above, so that message ends
					// up wrapped inside a second one.
					throw new Exception(string.Format("Fatal error on {0} node, object {1}, {2}", nodeDescription, jsonKey, ex.Message));
				}
			}
			// Reached when the key is absent or its value is null, so a null value counts as
			// missing.
			throw new Exception(string.Format("Fatal error on {0} node, no mandatory {1} key in dictionary", nodeDescription, jsonKey));
		}

		public static bool HasOptionalAttribute(object jsonValue, string jsonKey, Type expectedType, string nodeDescription = null)
		{
			// A null object returns false instead of throwing, unlike CheckAttribute, where null
			// fails the dictionary check.
			if (jsonValue != null)
			{
				if ((jsonValue as Dictionary<string, object>) == null)
				{
					throw new Exception(string.Format("Fatal node {0} is not Dictionary, its {1}", nodeDescription, jsonValue.GetType()));
				}
				if ((jsonValue as Dictionary<string, object>).ContainsKey(jsonKey) && (jsonValue as Dictionary<string, object>)[jsonKey] != null)
				{
					try
					{
						Type type = (jsonValue as Dictionary<string, object>)[jsonKey].GetType();
						if (type != expectedType && !BaseParser.IsNumericType(expectedType) && !BaseParser.IsNumericType(type))
						{
							throw new Exception(string.Format("Fatal error on {0} node, key option {1} is {2}, while {3} expected, or double", new object[]
							{
								nodeDescription,
								jsonKey,
								(jsonValue as Dictionary<string, object>)[jsonKey].GetType(),
								expectedType
							}));
						}
						return true;
					}
					catch (Exception ex)
					{
						throw new Exception(string.Format("Fatal error on {0} node, object {1}, {2}", nodeDescription, jsonKey, ex.Message));
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true only when there is an error, its type is API, and its code is 17; any other
		/// case returns false.
		/// </summary>
		public static bool IsSnapshotRequestNedded(ApiCallCompletedEventArgs args)
		{
			CallError error = args.Error;
			if (error != null)
			{
				CallError.ErrorTypes errorType = args.Error.ErrorType;
				if (errorType != CallError.ErrorTypes.API)
				{
					return false;
				}
				CallError apiError = args.Error;
				if (apiError.Code == 17L)
				{
					return true;
				}
			}
			return false;
		}
	}
}
