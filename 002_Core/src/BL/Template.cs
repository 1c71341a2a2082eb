/*
 * Turns a JSON-decoded layout of lists, dictionaries, strings, longs and doubles into an ordered
 * list of TemplateItem columns and a map from sport id to visual group ids. Template.FillByData
 * then applies that layout to one block of event data. It asks each TemplateItem in turn for a
 * BetCoefficient, and each item builds its display name from its ItemLabelPart pieces. Items that
 * cannot be resolved are skipped, and consecutive items with the same GroupKey are collected into
 * one BetsGroup. The static VisualGroupsData is shared by all templates and is read only when a
 * template is constructed.
 */
namespace Core.BL
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class Template
	{
		/// <summary>Номер шаблона</summary>
		public long Id;

		/// <summary>
		/// Kept in JSON order; each item's Order is its 1-based position in this list.
		/// </summary>
		public List<TemplateItem> Items;

		/// <summary>
		/// Maps a group key, the first segment of a dotted path, to the display name used for that
		/// group's BetsGroup.
		/// </summary>
		public Dictionary<string, string> GroupNames;
		
		public static long ntime { get; set; }

		/// <summary>Флаг что происходит обновление ресурсов</summary>
		public static bool IsUpdating { get; set; }

		/// <summary>Группы коэффициентов</summary>
		public Dictionary<long, List<long>> VisualGroupsDictionary
		{
			// Keyed by sport id parsed from the JSON keys, with "!System" stored under 0; the
			// constructor adds a single default entry under 0 when nothing valid was read.
			get;
			protected set;
		}

		/// <summary>Описания групп коэффициентов</summary>
		public static Dictionary<long, VisualGroup> VisualGroupsData
		{
			get;
			protected set;
		}

		static Template()
		{
			// Starts empty, so until entries are added every columnIndex resolves to long.MaxValue
			// in the constructor.
			VisualGroupsData = new Dictionary<long, VisualGroup>();
		}

		/// <summary>
		/// Numbers in the decoded JSON arrive either as long or as double, which is why most fields
		/// are type-checked for both before conversion.
		/// </summary>
		public Template(long id, List<object> jsonItems, Dictionary<string, object> jsonGroups, Dictionary<string, object> jsonSports)
		{
			Items = new List<TemplateItem>();
			GroupNames = new Dictionary<string, string>();
			Id = id;
			VisualGroupsDictionary = new Dictionary<long, List<long>>();
			if (jsonSports != null)
			{
				foreach(KeyValuePair<string, object> kvp in jsonSports)
				{
					try
					{
						List<long> gIds = new List<long>();
						// A key other than "!System" that is not an Int64 throws here; the catch
						// logs it and skips only that sport entry.
						long sId = (kvp.Key != "!System") ? Int64.Parse(kvp.Key) : 0;
						// The value must be a list of boxed longs; a missing list or a double
						// element throws and is caught below the same way.
						foreach (object gId in kvp.Value as List<object>)
						{
							gIds.Add((long)gId);
						}
						// The first entry for a sport id wins, so "!System" followed by "0" keeps
						// only the "!System" groups.
						if (!VisualGroupsDictionary.ContainsKey(sId))
						{
							VisualGroupsDictionary.Add(sId, gIds);
						}
					}
					catch (Exception ex)
					{
						Logging.Error("Template with invalid formation data", id, ex.Message);
					}
				}
			}			
			// Reached with an empty map when jsonSports is null or every entry failed to parse.
			if (VisualGroupsDictionary.Count < 1)
			{
				//Default value
				VisualGroupsDictionary.Add(0L, new List<long> {8}); 
			}
			if (jsonItems != null)
			{
				foreach(object jsonObject in jsonItems)
				{
					// The item is added before its fields are read, so the third JSON element gets
					// Order 3.
					TemplateItem item = new TemplateItem();
					Items.Add(item);
					item.Order = Items.Count;
					if ((jsonObject as Dictionary<string, object>).ContainsKey("dataPath"))
					{
						if ((jsonObject as Dictionary<string, object>)["dataPath"] is string)
						{
							item.ValuePath = Convert.ToString((jsonObject as Dictionary<string, object>)["dataPath"]);
							// "main.win" sets GroupKey to "main"; a path without a dot leaves
							// GroupKey for the label tags to supply.
							string[] pathParts = item.ValuePath.Split('.');
							if (pathParts.Length > 1)
							{
								item.GroupKey = pathParts[0];
							}
						}
					}
					if ((jsonObject as Dictionary<string, object>).ContainsKey("width") && ((jsonObject as Dictionary<string, object>)["width"] is double || (jsonObject as Dictionary<string, object>)["width"] is long))
					{
						// Accepts integer or fractional widths, stored as float.
						item.Width = Convert.ToSingle((jsonObject as Dictionary<string, object>)["width"]);
					}
					if ((jsonObject as Dictionary<string, object>).ContainsKey("isName") && (jsonObject as Dictionary<string, object>)["isName"] is long)
					{
						item.IsHead = (long)(jsonObject as Dictionary<string, object>)["isName"] == 1;
					}
					if ((jsonObject as Dictionary<string, object>).ContainsKey("columnIndex") && (jsonObject as Dictionary<string, object>)["columnIndex"] is long)
					{
						long index = (long)(jsonObject as Dictionary<string, object>)["columnIndex"];
						// Indices absent from the shared VisualGroupsData, like a missing
						// columnIndex, fall back to long.MaxValue.
						item.VisualGroupId = VisualGroupsData.ContainsKey(index) ? index : long.MaxValue;
					}
					else
					{
						item.VisualGroupId = long.MaxValue;
					}
					if ((jsonObject as Dictionary<string, object>).ContainsKey("template") && (jsonObject as Dictionary<string, object>)["template"] is List<object>)
					{
						foreach(object labelPart in (jsonObject as Dictionary<string, object>)["template"] as List<object>)
						{
							TemplateItem.ItemLabelPart part = new TemplateItem.ItemLabelPart ();
							item.Label.Add(part);

							if ((labelPart as Dictionary<string, object>).ContainsKey("prefix") && (labelPart as Dictionary<string, object>)["prefix"] is string)
							{
								part.Prefix = Convert.ToString((labelPart as Dictionary<string, object>)["prefix"]);
							}
							if ((labelPart as Dictionary<string, object>).ContainsKey("postfix") && (labelPart as Dictionary<string, object>)["postfix"] is string)
							{
								part.Postfix = Convert.ToString((labelPart as Dictionary<string, object>)["postfix"]);
							}
							if ((labelPart as Dictionary<string, object>).ContainsKey("tag") && (labelPart as Dictionary<string, object>)["tag"] is string)
							{
								part.Tag = Convert.ToString((labelPart as Dictionary<string, object>)["tag"]);
								// dataPath takes priority; otherwise the first tag with a dot
								// supplies the group key.
								if (item.GroupKey == null)
								{
									string[] pathParts = part.Tag.Split('.');
									if (pathParts.Length > 1)
									{
										item.GroupKey = pathParts[0];
									}
								}
							}
							if ((labelPart as Dictionary<string, object>).ContainsKey("team") && (labelPart as Dictionary<string, object>)["team"] is long)
							{
								// team equal to 1 makes this part print positive numbers with a
								// "+" sign and turns bare numeric values into Fora coefficients.
								part.isFora = ((long)(labelPart as Dictionary<string, object>)["team"]) == 1;
							}
						}
					}
				}
			}
			if (jsonGroups != null)
			{
				foreach(KeyValuePair<string, object> kvp in jsonGroups)
				{
					// Values are stored as strings whatever their JSON type.
					GroupNames.Add(kvp.Key, Convert.ToString(kvp.Value));
				}
			}
		}

		/// <summary>
		/// groupsId becomes each group's id and the fallback bet id. A group starts whenever the
		/// key changes, so the same key in two separate runs yields two groups. order counts from 0
		/// and includes skipped items, so each group's Order is the index of the item that opened
		/// it.
		/// </summary>
		public List<BetsGroup> FillByData(long groupsId, Dictionary<string, object> jsonObjectBlocks)
		{
			List<BetsGroup> groups = new List<BetsGroup>();
			BetsGroup group = null;

			// по порядку заполняем объекты
			int order = -1;
			foreach (TemplateItem itm in Items)
			{
				order++;
				BetCoefficient c = itm.FillByData (jsonObjectBlocks);
				if (c == null)
					continue;
				// Only coefficients whose block had no numeric idevent take the groups id.
				if (c.IdBet == null) 
					c.IdBet = groupsId;
				if (group == null || group.Key != itm.GroupKey)
				{
					// The name comes from GroupNames if present, otherwise from the opening item's
					// own text when it is a head item, otherwise it stays empty.
					group = new BetsGroup (groupsId, GroupNames.ContainsKey(itm.GroupKey) ? GroupNames[itm.GroupKey] : (itm.IsHead ? c.Name : ""), itm.GroupKey, null);
					group.Order = order;
					group.VisualGroupId = itm.VisualGroupId;
					groups.Add(group);
				}

				// A head item only opens or names a group; it never becomes a coefficient, even
				// when it joins an existing group.
				if (itm.IsHead)
					continue;
				c.Parent = group;
				group.Coefficients.Add(c.Key, c);
				
			}
			// Groups are already created in rising Order, and OrderBy is stable, so this keeps
			// that sequence.
			return groups.OrderBy (a => a.Order).ToList ();
		}

		public override string ToString()
		{
			// Produces the id, a backtick, then the items joined by underscores, e.g.
			// "5`{a.b}=x.y_...".
			return String.Format("{0}`{1}", Id, String.Join("_", Items));
		}
		public class TemplateItem
		{
			public float Width;
			public int Order;
			public List<ItemLabelPart> Label;
			public string ValuePath;
			public string GroupKey;
			public bool IsHead;
			public long VisualGroupId;
			public override string ToString()
			{
				return String.Format ("{0}={1}", String.Join (",", Label), ValuePath);
			}
			public TemplateItem ()
			{
				Label = new List<ItemLabelPart> ();
			}
			/// <summary>
			/// The name is the concatenation of all label parts, and the result is null if the name
			/// is empty. With a ValuePath "block.field", the block must be a dictionary. A nested
			/// dictionary field fills param, value and time data and keeps type Common, while a
			/// bare number gives Total or Fora. A field of any other type still returns a
			/// coefficient with default values.
			/// </summary>
			public BetCoefficient FillByData(Dictionary<string, object> jsonObject)
			{
				string itemKey = "";
				string name = "";
				double value = 0;
				double? linkedValue = null, linkedValue1 = null, linkedValue2 = null, labelValue = null;
				// datetime stays -1 and livedatetime 0 when the source has no such fields.
				long livedatetime = 0, datetime = -1;
				bool isFora = false, isDeleted = false;
                long? idBet = null;
				BetCoefficient.ValueType valueType = BetCoefficient.ValueType.Common;
				foreach (ItemLabelPart part in Label)
				{
					if(part.isFora)
						isFora = true;
					
					double? labelNumericValue;
					string labelPart = part.FillByData(jsonObject, out labelNumericValue);
					if (labelPart == null)
					{
						// A part whose tag cannot be resolved drops the whole item.
						return null;
					}
					// When several parts are numeric, the last one becomes LabelValue.
					if (labelNumericValue != null)
					{
						labelValue = labelNumericValue;
					}
					name += labelPart;
				}
				if (String.IsNullOrEmpty(name))
					return null;
				
				if (!String.IsNullOrEmpty(ValuePath))
				{
					string[] pathParts = ValuePath.Split('.');
					if (pathParts.Length <= 1)
						return null;
					string key = pathParts [0], valueName = pathParts [1];
					if (!jsonObject.ContainsKey(key))
						return null;
					if (jsonObject[key] == null)
						return null;
					if (! (jsonObject [key] is Dictionary<string, object>))
						return null;
					Dictionary<string, object> data = jsonObject [key] as Dictionary<string, object>;

					// A numeric idevent in the block becomes the bet id; without it
					// Template.FillByData substitutes its groupsId.
					if (data.ContainsKey ("idevent"))
					{
						if (data["idevent"] is long)
						{
							idBet = (long)data["idevent"];
						}
					}
					if (!data.ContainsKey(valueName))
						return null;

					if (data[valueName] is Dictionary<string, object>)
					{
						Dictionary<string, object> values = (data[valueName] as Dictionary<string, object>);
						
						if (values.ContainsKey ("param"))
						{
							if (values ["param"] != null)
							{
								if (values ["param"] is double || values ["param"] is long)
								{
									value = Convert.ToDouble (values ["param"]);
								}
							}
						}
						if (values.ContainsKey ("param1"))
						{
							if (values ["param1"] is long)
							{
								datetime = (long)values ["param1"];
							}
						}
						if (values.ContainsKey ("value"))
						{
							if (values ["value"] is double || values ["value"] is long)
							{
								linkedValue = Convert.ToDouble (values ["value"]);
							}
						}
						if (values.ContainsKey ("value1"))
						{
							if (values ["value1"] is double || values ["value1"] is long)
							{
								linkedValue1 = Convert.ToDouble (values ["value1"]);
							}
						}
						if (values.ContainsKey ("value2"))
						{
							if (values ["value2"] is double || values ["value2"] is long)
							{
								linkedValue2 = Convert.ToDouble (values ["value2"]);
							}
						}
						if (values.ContainsKey ("time"))
						{
							if (values ["time"] is long)
							{
								livedatetime = (long)values ["time"] - 10800;
							}
						}
						if (values.ContainsKey ("closed") && values ["closed"] is long)
						{
							// Any non-zero closed value marks the coefficient deleted.
							isDeleted = ((long)values ["closed"] != 0);
						}
					}
					else if (data [valueName] is double || data [valueName] is long)
					{
						value = Convert.ToDouble (data [valueName]);
						// For example, field 2.5 gives value 2.5 with type Total, or Fora if any
						// label part had team set.
						valueType = isFora ? BetCoefficient.ValueType.Fora : BetCoefficient.ValueType.Total;
					}
					itemKey = ValuePath;
				} else
				{					
					// Without a data path the key is the position, e.g. "3", and only the label
					// carries data.
					itemKey = Order.ToString ();

					// valueType is still Common here, so the result is Fora or Team.
					if (isFora)
						valueType = BetCoefficient.ValueType.Fora;
					else if(valueType == BetCoefficient.ValueType.Common)
						valueType = BetCoefficient.ValueType.Team;
				}
				
				return new BetCoefficient(itemKey, name, datetime, value, livedatetime)
				{
					LinkedValue1 = linkedValue1,
					LinkedValue2 = linkedValue2,
					IdBet = idBet,
					LinkedValue = linkedValue,
					IsDeleted = isDeleted,
					CoefficientType = valueType,
					LabelValue = labelValue,
					Order = Order
				};			
		}
			
			/// <summary>
			/// One fragment of an item's label: prefix, resolved tag text, then postfix.
			/// </summary>
			public class ItemLabelPart
			{
				public string Tag;
				public string Prefix;
				public string Postfix;
				public bool isFora = false;

				/// <summary>
				/// Shows the tag unresolved, so prefix "Over " with tag "t.v" prints "Over {t.v}".
				/// </summary>
				public override string ToString()
				{
					string ret = "";

					if (!String.IsNullOrEmpty(Prefix))
						ret += Prefix;

					if (!String.IsNullOrEmpty (Tag)) {
						ret += "{" + Tag + "}";
					}
					if (!String.IsNullOrEmpty(Postfix))
						ret += Postfix;

					return ret;
				}
				/// <summary>
				/// Returns null when a dotted tag cannot be resolved to a number or string, which
				/// makes TemplateItem.FillByData drop the whole item. A numeric value is also
				/// passed out through labelNumericValue.
				/// </summary>
				public String FillByData(Dictionary<string, object> jsonObject, out double? labelNumericValue)
				{
					labelNumericValue = null;
					string name = "";
					if (!String.IsNullOrEmpty(Prefix))
						name += Prefix;
					if (!String.IsNullOrEmpty(Tag))
					{
						string value = "";
						string[] jsonParts = Tag.Split('.');
						// A tag without a dot is literal text, e.g. "vs" stays "vs".
						if (jsonParts.Length <= 1)
						{
							value = Tag;
						}
						else
						{
							string labelTag = jsonParts [0];
							string labelTagValue = jsonParts [1];
							if (!jsonObject.ContainsKey(labelTag))
								return null;
							if (jsonObject[labelTag] is Dictionary<string, object>)
							{
								Dictionary<string, object> labelData = jsonObject[labelTag] as Dictionary<string, object>;
								if (labelData.ContainsKey(labelTagValue))
								{
									if (labelData[labelTagValue] is double || labelData[labelTagValue] is long)
									{
										double dbl = Convert.ToDouble(labelData[labelTagValue]);
										labelNumericValue = dbl;
										// For a team part, 1.5 becomes "+1.5", while -1.5 and 0
										// print unchanged.
										if (isFora && dbl > 0)
										{
											value = "+" + dbl;
										}
										else
										{
											// double.ToString uses the current culture, so the
											// decimal separator follows the thread's culture.
											value = dbl.ToString();
										}
									}
									else
										if (labelData[labelTagValue] is string)
										{
											value = Convert.ToString(labelData[labelTagValue]);
										}
									else
										return null;
								}
								else
									return null;
							}
							else
								return null;
						}
						name += value;
					}
					if (!String.IsNullOrEmpty(Postfix))
						name += Postfix;
					return name;
				}
			}
		}
	}
}
