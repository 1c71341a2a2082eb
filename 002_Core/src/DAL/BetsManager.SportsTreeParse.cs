/*
 * Turns a parsed reply, held as nested string-keyed dictionaries, into a dictionary of sports
 * keyed by id, each carrying championships, events and their coefficient sets. The walk goes from
 * the sports, to each sport's "section" entries, to each section's "event" entries. Before every
 * cast, BaseParser checks the required attributes and tests the optional ones. A failure inside
 * one sport, championship or event is reported through CallError.ProcessNotification, stops the
 * rest of that item's parsing, and lets the loop move on. A failure outside those loops makes the
 * whole result a parse error, returned with the sports in GetSportsCompletedEventArgs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.BL;
using Core.DAL;
using Core.DL;
namespace Core.DAL
{
	public partial class BetsManager
	{
		/// <summary>
		/// Runs the parse on a task-pool task. The caller gets null sports when Args already holds
		/// an error or parsing fails outright, and an empty dictionary when the reply has no usable
		/// "sports" dictionary.
		/// </summary>
		public async Task<Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs> GetSports(BaseApiCallCompletedEventArgs Args)
		{
			// Written from inside the task and read only after it finishes; stays null on the
			// early return.
			Dictionary<long, SportType> Sports = null;
			// StartNew with an async lambda yields a task of a task, so the first await gets the
			// inner task and the second waits for the lambda's body, including its awaited calls
			// to a, to end.
			await await Task.Factory.StartNew(async () =>
			{
				// An error from the call itself is passed through untouched, with Sports left
				// null.
				if (Args.Error != null)
				{
					return;
				}
				try
				{
					// Invariant culture keeps the date parsing below independent of the device's
					// regional settings.
					var Localization = System.Globalization.CultureInfo.InvariantCulture;
					var Format = "yyyy-MM-dd HH:mm:ss";
					Sports = new Dictionary<long, SportType>();
					// A missing "sports" entry, or one that is not a dictionary, leaves Sports
					// empty rather than null and skips the sort at the end.
					if (BaseParser.HasOptionalAttribute(Args.Reply, "sports", typeof(Dictionary<string, object>), "sports(SPORTS)"))
					{
						foreach (var Sport in (Args.Reply["sports"] as Dictionary<string, object>))
						{
							try
							{
								Int64 SportId;
								// Reading the id first lets later messages name the sport: id 5
								// gives "sports/id[5]", extended below to
								// "sports/id[5]/section[12]/event[7]" for section key "12" and
								// event key "7".
								BaseParser.CheckAttribute(Sport.Value, "id", typeof(Int64), "sports/id(INT64)");
								SportId = (Int64)((Sport.Value as Dictionary<string, object>)["id"]);
								var CheckParam = string.Format("sports/id[{0}]", SportId);
								BaseParser.CheckAttribute(Sport.Value, "name", typeof(string), CheckParam);
								var Sp = new SportType(SportId, Convert.ToString((Sport.Value as Dictionary<string, object>)["name"]));
								if (BaseParser.HasOptionalAttribute(Sport.Value, "order", typeof(Int64), CheckParam))
								{
									Sp.Order = (Int64)(Sport.Value as Dictionary<string, object>)["order"];
								}
								// The sport is added before its championships are read, so a later
								// failure in this sport still leaves it in the result. A duplicate
								// id makes Add throw, so that duplicate is skipped with a
								// notification while the first one stays.
								Sports.Add(Sp.Id, Sp);
								string SectionCheckParam;
								// "section" is required; without it the sport's catch fires and
								// its sorting and counts below are not computed.
								BaseParser.CheckAttribute(Sport.Value, "section", typeof(Dictionary<string, object>), CheckParam);
								foreach (var Championship in ((Sport.Value as Dictionary<string, object>)["section"] as Dictionary<string, object>))
								{
									try
									{
										SectionCheckParam = CheckParam + string.Format("/section[{0}]", Championship.Key);
										Int64 ChampionshipId;
										// The championship id comes from its "title" attribute,
										// which must be an Int64.
										BaseParser.CheckAttribute(Championship.Value, "title", typeof(Int64), SectionCheckParam);
										ChampionshipId = (Int64)(Championship.Value as Dictionary<string, object>)["title"];
										BaseParser.CheckAttribute(Championship.Value, "name", typeof(string), SectionCheckParam);
										var Ch = new Championship(ChampionshipId, Convert.ToString((Championship.Value as Dictionary<string, object>)["name"]), Sp);
										if (BaseParser.HasOptionalAttribute(Championship.Value, "orderingRules", typeof(List<Object>), SectionCheckParam))
										{
											Ch.SetOrderingRules((Championship.Value as Dictionary<string, object>)["orderingRules"] as List<Object>);
										}
										// Any value above zero marks it long-term, so 2 counts as
										// true, unlike "onlyord" below, which needs exactly 1.
										if (BaseParser.HasOptionalAttribute(Championship.Value, "is_longterm", typeof(Int64), SectionCheckParam))
										{
											Ch.IsLongTerm = ((Int64)(Championship.Value as Dictionary<string, object>)["is_longterm"]) > 0;
										}
										// A championship without an "event" dictionary fails as a
										// whole, skipping its sort and counts.
										BaseParser.CheckAttribute(Championship.Value, "event", typeof(Dictionary<string, object>), SectionCheckParam);
										foreach (var EventKeyValue in ((Championship.Value as Dictionary<string, object>)["event"] as Dictionary<string, object>))
										{
											var EventCheckParam = SectionCheckParam + string.Format("/event[{0}]", EventKeyValue.Key);
											try
											{
												string EventName;
												Int64 SevenId;
												BaseParser.CheckAttribute(EventKeyValue.Value, "ID", typeof(Int64), EventCheckParam);
												SevenId = (Int64)(EventKeyValue.Value as Dictionary<string, object>)["ID"];
												// The name is optional and falls back to an empty
												// string; "head" likewise falls back to null.
												EventName = "";
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "name", typeof(string), EventCheckParam))
												{
													EventName = Convert.ToString((EventKeyValue.Value as Dictionary<string, object>)["name"]);
												}
												SportEvent Event;
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "head", typeof(string), EventCheckParam))
												{
													Event = new SportEvent(SevenId, EventName, Convert.ToString((EventKeyValue.Value as Dictionary<string, object>)["head"]), Ch);
												}
												else
												{
													Event = new SportEvent(SevenId, EventName, null, Ch);
												}
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "num", typeof(Int64), EventCheckParam))
												{
													Event.Number = (Int64)(EventKeyValue.Value as Dictionary<string, object>)["num"];
												}
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "stat_link", typeof(string), EventCheckParam))
												{
													Event.StatLink = Convert.ToString((EventKeyValue.Value as Dictionary<string, object>)["stat_link"]);
												}
												// Same optional Int64 flag pattern, read under the
												// key returned by StringTable.Get(29041); only the
												// value 1 sets it true.
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, StringTable.Get(29041), typeof(Int64), EventCheckParam))
												{
													Event.IsExistsInOfflineEvents = (Int64)(EventKeyValue.Value as Dictionary<string, object>)[StringTable.Get(29041)] == 1;
												}
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "more", typeof(Int64), EventCheckParam))
												{
													var More = (Int64)(EventKeyValue.Value as Dictionary<string, object>)["more"];
													Event.ExtrasCount = More;
												}
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "sortdate", typeof(Int64), EventCheckParam))
												{
													Event.BeginTimeUnixtimestamp = (Int64)(EventKeyValue.Value as Dictionary<string, object>)["sortdate"];
												}
												// "date" must match Format exactly: four-digit year
												// through seconds, with a space before the time. A
												// mismatch is rethrown with the event path and the
												// parser's message, which drops this event.
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "date", typeof(string), EventCheckParam))
												{
													try
													{
														Event.BeginTime = DateTime.ParseExact(Convert.ToString((EventKeyValue.Value as Dictionary<string, object>)["date"]), Format, Localization);
													}
													catch (Exception E)
													{
														throw new Exception(string.Format("Не корректный формат даты \"date\" события {0} / {1}.", EventCheckParam, E.Message));
													}
												}
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "order", typeof(Int64), EventCheckParam))
												{
													Event.Order = (Int64)(EventKeyValue.Value as Dictionary<string, object>)["order"];
												}
												string Comment;
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "name_extra", typeof(string), EventCheckParam))
												{
													Comment = Convert.ToString((EventKeyValue.Value as Dictionary<string, object>)["name_extra"]);
													// Blank or whitespace-only values are ignored, so
													// Comment, and TvChannel below, keep whatever the
													// event already holds.
													if (!string.IsNullOrWhiteSpace(Comment))
													{
														Event.Comment = Comment;
													}
												}
												string TvChannel;
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "tvchannel", typeof(string), EventCheckParam))
												{
													TvChannel = Convert.ToString((EventKeyValue.Value as Dictionary<string, object>)["tvchannel"]);
													if (!string.IsNullOrWhiteSpace(TvChannel))
													{
														Event.TvChannel = TvChannel;
													}
												}
												// "level" is narrowed to Int32 and cast to
												// EventStatus; any exception here is rethrown with
												// the event path.
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "level", typeof(Int64), EventCheckParam))
												{
													try
													{
														Event.Status = (SportEvent.EventStatus)(Int32)((Int64)(EventKeyValue.Value as Dictionary<string, object>)["level"]);
													}
													catch (Exception)
													{
														throw new Exception(string.Format("Не корректный формат статуса \"level\" события {0}.", EventCheckParam));
													}
												}
												if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "onlyord", typeof(Int64), EventCheckParam))
												{
													Event.IsOdinarsOnly = (Int64)(EventKeyValue.Value as Dictionary<string, object>)["onlyord"] == 1;
												}
												// Assigned again although the constructor already
												// received Ch.
												Event.Parent = Ch;
												// Groups go to a only when the entry exists, is not
												// a List<Object>, and passes the dictionary check; a
												// list form is skipped without a notification.
												if (!(EventKeyValue.Value as Dictionary<string, object>).ContainsKey("groups") || !((EventKeyValue.Value as Dictionary<string, object>)["groups"] is List<Object>))
												{
													if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "groups", typeof(Dictionary<string, object>), EventCheckParam))
													{
														await a((EventKeyValue.Value as Dictionary<string, object>)["groups"] as Dictionary<string, object>, EventCheckParam, Event, Event.MainCoefficients, Args);
													}
												}
												// Rebuilds MainCoefficients from its values ordered
												// by Order and keyed by Id. Two coefficients with
												// the same Id make ToDictionary throw, dropping into
												// this event's catch.
												Event.MainCoefficients = Event.MainCoefficients.Values.OrderBy(D => D.Order).ToDictionary(C => C.Id);
												// Markets follow the same rule and fill
												// ExtraCoefficients, which is then rebuilt the same
												// way.
												if (!(EventKeyValue.Value as Dictionary<string, object>).ContainsKey("markets") || !((EventKeyValue.Value as Dictionary<string, object>)["markets"] is List<Object>))
												{
													if (BaseParser.HasOptionalAttribute(EventKeyValue.Value, "markets", typeof(Dictionary<string, object>), EventCheckParam))
													{
														await a((EventKeyValue.Value as Dictionary<string, object>)["markets"] as Dictionary<string, object>, EventCheckParam, Event, Event.ExtraCoefficients, Args);
													}
												}
												Event.ExtraCoefficients = Event.ExtraCoefficients.Values.OrderBy(D => D.Order).ToDictionary(C => C.Id);
											}
											catch (Exception E)
											{
												// Only this event's parse stops; the loop continues
												// with the next event.
												CallError.ProcessNotification(Args.Url, E.Message);
											}
										}
										// EventsCount first takes the number of events held after
										// sorting; a supplied "eventsCount" below replaces it.
										Ch.SortEvents();
										Ch.EventsCount = Ch.Events.Count;
										// A list sent without its events (the sports and championships
										// lists) gives the championship's count, its closest event and its
										// counts by period of the date filters.
										if (BaseParser.HasOptionalAttribute(Championship.Value, "eventsCount", typeof(Int64), SectionCheckParam))
										{
											Ch.EventsCount = (Int64)(Championship.Value as Dictionary<string, object>)["eventsCount"];
										}
										if (BaseParser.HasOptionalAttribute(Championship.Value, "closestEventDate", typeof(string), SectionCheckParam))
										{
											// Needs seven fractional digits followed by the
											// literal text "+00:00", which is matched rather than
											// applied as an offset. A parse failure here is not
											// wrapped and lands in the championship catch.
											Ch.ClosestEvent = DateTime.ParseExact(Convert.ToString((Championship.Value as Dictionary<string, object>)["closestEventDate"]), "yyyy-MM-ddTHH:mm:ss.fffffff+00:00", Localization);
										}
										if (BaseParser.HasOptionalAttribute(Championship.Value, "eventsCountByPeriods", typeof(Dictionary<string, object>), SectionCheckParam))
										{
											foreach (var Period in ((Championship.Value as Dictionary<string, object>)["eventsCountByPeriods"] as Dictionary<string, object>))
											{
												// Each period's count must be an Int64; another type
												// throws into the championship catch, keeping the
												// periods added before it.
												Ch.EventsCountByPeriod.Add(Period.Key, (Int64)Period.Value);
											}
										}
									}
									catch (Exception E)
									{
										// The failed championship is reported and the loop goes on
										// with the sport's next section.
										CallError.ProcessNotification(Args.Url, E.Message);
									}
								}
								Sp.SortChampionships();
								// By default the sport's count is the sum of its championships'
								// counts; 3 and 5 give 8, unless the sport supplies "eventsCount".
								Sp.EventsCount = Sp.Championships.Sum(C => C.Value.EventsCount);
								// The same for the sport: its count, its closest event and its counts by period.
								if (BaseParser.HasOptionalAttribute(Sport.Value, "eventsCount", typeof(Int64), CheckParam))
								{
									Sp.EventsCount = (Int64)(Sport.Value as Dictionary<string, object>)["eventsCount"];
								}
								if (BaseParser.HasOptionalAttribute(Sport.Value, ".MIT", typeof(string), CheckParam))
								{
									// ".MIT" uses a shorter format than the championship's closest
									// date: three fractional digits and no offset text.
									Sp.ClosestEvent = DateTime.ParseExact(Convert.ToString((Sport.Value as Dictionary<string, object>)[".MIT"]), "yyyy-MM-ddTHH:mm:ss.fff", Localization);
								}
								if (BaseParser.HasOptionalAttribute(Sport.Value, ".VC", typeof(Dictionary<string, object>), CheckParam))
								{
									foreach (var Period in ((Sport.Value as Dictionary<string, object>)[".VC"] as Dictionary<string, object>))
									{
										// As for championships, each ".VC" value must be an Int64.
										Sp.EventsCountByPeriod.Add(Period.Key, (Int64)Period.Value);
									}
								}
							}
							catch (Exception E)
							{
								// The failed sport is reported and the next sport is parsed; a
								// sport already added above stays in Sports.
								CallError.ProcessNotification(Args.Url, E.Message);
							}
						}
						// The dictionary returned by SortSports replaces Sports; this runs only
						// when the "sports" entry was present.
						Sports = SportType.SortSports(Sports);
					}
				}
				catch (Exception E)
				{
					// Reached for errors outside the per-item catches, such as one from
					// SortSports. The whole result becomes null, with a Parse error carrying the
					// reply's URL and the message.
					Logging.Error(E.Message);
					Args.Error = new Core.DL.CallError(DL.CallError.ErrorTypes.Parse, 2, Args.Url, E.Message);
					Sports = null;
				}
			});
			// Args.Error is the incoming error, the parse error set above, or null when neither
			// occurred.
			return new Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs(Sports, Args.Error);
		}
	}
}
