/*
 * Turns score replies from the server into a tree of sports, championships and events, and fetches
 * those replies through one shared ScoresSource. The public async methods request data from that
 * source and pass the reply to one of two parsers: ParseScoresReply for dated score lists that
 * carry extra scores, and ParseSubscribeScoresReply for live replies that carry event states and
 * subscription ids. Both parsers walk the same nested dictionaries one level at a time. A bad
 * entry is reported and skipped while its siblings go on, and only a failure outside those levels
 * drops the whole result with a parse error. When the time zone shift splits a day, two dated
 * replies are fetched in parallel, may be cached, and are merged into one filtered and sorted day.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using GetScoresCompletedEventArgs = Core.BL.Managers.ScoresManager.GetScoresCompletedEventArgs;

namespace Core.DAL
{
	///	<summary>
	///   Manager that provides contract for requesting scores from server
	///   and parsing them
	///	</summary>
	public partial class ScoresManager
	{
		/// <summary>
		/// Single shared instance created when the type is first used; every public static method
		/// works through it and its source, so they all share one ScoresSource.
		/// </summary>
		private static ScoresManager smScoresManager = new ScoresManager();

		private ScoresSource mScoresSource;

		/// <summary>
		/// Protected, so outside code cannot create instances; the static field above is the
		/// instance in use.
		/// </summary>
		protected ScoresManager()
		{
			mScoresSource = new ScoresSource();
		}

		#region Private Methods
		/// <summary>
		/// Walks reply[kReplyField] as sports, then championships, then events. Each level has its
		/// own try/catch, so an exception in one event, championship or sport is passed to
		/// CallError.ProcessNotification and only that entry is dropped. An exception outside the
		/// loops clears the result and turns into a Parse error. A reply that already carries an
		/// Error is not parsed and comes back with null sports.
		/// </summary>
		private GetScoresCompletedEventArgs ParseScoresReply(ApiCallCompletedEventArgs reply)
		{
			// Stays null when the reply has no kReplyField dictionary, so callers get null rather
			// than an empty set in that case.
			Dictionary<long, SportType> SportsList = null;
			long scoresModifyDate = 0;

			if (reply.Error == null)
			{
				try
				{
					if (reply.Reply.HasOptionalAttribute(kReplyField, typeof (Dictionary<string, object>)))
					{
						Dictionary<string, object> sportsDictionary = reply.Reply[kReplyField] as Dictionary<string, object>;
						// Invariant culture with the fixed API format makes date parsing
						// independent of the device's culture settings.
						CultureInfo current = CultureInfo.InvariantCulture;
						const string format = kApiFormatFullDate;

						SportsList = new Dictionary<long, SportType>();

						foreach (var sportsEntry in sportsDictionary)
						{
							try
							{
								string sportsEntryPath = string.Format(kFormatReplyPath, sportsEntry.Key);

								long typeId = 0;
								SportType sType = null;

								// CheckAttribute is used for required fields and
								// HasOptionalAttribute for optional ones; the path string built
								// above is passed along so a report names the entry that failed.
								sportsEntry.Value.CheckAttribute(KTypeId, typeof (long), sportsEntryPath);

								typeId = (long)(sportsEntry.Value as Dictionary<string, object>)[KTypeId];

								sType = new SportType(typeId,
										Convert.ToString((sportsEntry.Value as Dictionary<string, object>)[kTypeName]));

								sportsEntry.Value.CheckAttribute(kTypeName, typeof (string), sportsEntryPath);

								// A second sport with the same typeId makes Add throw, and the
								// sport-level catch reports it and skips that sport's
								// championships.
								SportsList.Add(typeId, sType);

								sportsEntry.Value.CheckAttribute(ChampionShipsFieldName,typeof (Dictionary<string, object>),sportsEntryPath);

								Dictionary<string, object> championships = (sportsEntry.Value as Dictionary<string, object>)[ChampionShipsFieldName] as Dictionary<string, object>;

								foreach (var championship in championships)
								{
									try
									{
										string championShipPath = string.Format(FormatChampionship, sportsEntryPath,championship.Key);
										long choampionShipId;
										Championship world;

										championship.Value.CheckAttribute(ChampionShipId, typeof (long), championShipPath);

										choampionShipId = (long) ((Dictionary<string, object>) championship.Value)[ChampionShipId];

										championship.Value.CheckAttribute(ChampionShipName, typeof (string), championShipPath);

										// The championship is given sType as its parent; the sport
										// reaches the result only through SportsList, so the
										// championships must hang off sType to be part of the
										// returned tree.
										world = new Championship(choampionShipId, Convert.ToString((championship.Value as Dictionary<string, object>)[ChampionShipName]),
													sType);

										championship.Value.CheckAttribute(EventsFieldName,typeof (Dictionary<string, object>),championShipPath);

										Dictionary<string, object> sportEvents = (championship.Value as Dictionary<string, object>)[EventsFieldName] as Dictionary<string, object>;

										foreach (var sportEvent in sportEvents)
										{
											try
											{
												string sportEventPath = string.Format(ChampoinShipEventPath,championShipPath,sportEvent.Key); 

												sportEvent.Value.CheckAttribute(kEventId, typeof (long), sportEventPath);

												long evId = (long)(sportEvent.Value as Dictionary<string, object>)[kEventId];

												SportEvent ev;

												sportEvent.Value.CheckAttribute(kPart1, typeof (string), sportEventPath);

												// The second part is optional; without it the event
												// is created with null in that position.
												if (sportEvent.Value.HasOptionalAttribute(ScorePart2, typeof (string), sportEventPath))
													ev = new SportEvent(evId , Convert.ToString((sportEvent.Value as Dictionary<string, object>)[kPart1]), Convert.ToString((sportEvent.Value as Dictionary<string, object>)[ScorePart2]), world);
												else
													ev = new SportEvent(evId , Convert.ToString((sportEvent.Value as Dictionary<string, object>)[kPart1]), null, world);

												if (sportEvent.Value.HasOptionalAttribute(ScorePart1, typeof (string), sportEventPath))
													ev.Score = Convert.ToString((sportEvent.Value as Dictionary<string, object>)[ScorePart1]);

												if (sportEvent.Value.HasOptionalAttribute(ScorePart3, typeof (string), sportEventPath))
													ev.AdditionalScore = Convert.ToString((sportEvent.Value as Dictionary<string, object>)[ScorePart3]);

												if (sportEvent.Value.HasOptionalAttribute(CommenPart1, typeof (string), sportEventPath))
													ev.Comment = Convert.ToString((sportEvent.Value as Dictionary<string, object>)[CommenPart1]);

												if (sportEvent.Value.HasOptionalAttribute(IntermediateScoresName,typeof(string),sportEventPath))
													ev.IntermediateScores = Convert.ToString((sportEvent.Value as Dictionary<string, object>)[IntermediateScoresName]);

												// Unlike the live parser, a start date is required
												// here; a missing or unparsable value ends this
												// event through the event-level catch.
												sportEvent.Value.CheckAttribute(kEventDateStart, typeof (string), sportEventPath);

												try
												{
													ev.BeginTime = DateTime.ParseExact(Convert.ToString((sportEvent.Value as Dictionary<string, object>)[kEventDateStart]), format, current);
												}
												catch (Exception ex)
												{
													// The parse error is rethrown with the event path so
													// the notification names the event, not just the bad
													// text.
													throw new Exception(string.Format(kCannotParse, sportEventPath, ex.Message));
												}

												// Extras come as a list of entries. Entries without
												// a group name attach straight to the event, and
												// entries with a name go into an ExtraScoreGroup
												// under the event.
												if (sportEvent.Value.HasOptionalAttribute(ExtraScoresGroupName, typeof(List<object>),sportEventPath))
												{
													string groupHeader = null;
													string groupName = null;
													ExtraScoreGroup grp = null;
													string eventPath = string.Format(ExtrasEventPath, sportEventPath);

													foreach (object extrasEntry in (sportEvent.Value as Dictionary<string, object>)[ExtraScoresGroupName] as List<object>)
													{
														// groupName is reset on every entry, while
														// groupHeader and grp keep the last group used
														// across the loop.
														if (extrasEntry.HasOptionalAttribute(kGroupName, typeof(string), eventPath))
															groupName = Convert.ToString((extrasEntry as Dictionary<string, object>)[kGroupName]);
														else
															groupName = null;

														// The unit name is optional and falls back to an
														// empty string, not null.
														string extraText = extrasEntry.HasOptionalAttribute(kUnitName, typeof(string), eventPath) ? Convert.ToString((extrasEntry as Dictionary<string, object>)[kUnitName]) : "";

														extrasEntry.CheckAttribute(kUnitValue, typeof(long), eventPath);
														extrasEntry.CheckAttribute(kUnitKind, typeof(string), eventPath);

														// The ExtraScoreSingle is not kept in a variable; it
														// joins the tree through the parent passed to it,
														// either the event or the current group.
														if (groupName == null)
															new ExtraScoreSingle((long)(extrasEntry as Dictionary<string, object>)[kUnitValue],
																	Convert.ToString((extrasEntry as Dictionary<string, object>)[kUnitKind]), extraText, ev);
														else
														{
															// A new group starts only when the name differs from
															// the last named group. Example: names A, A, null, A
															// all give one group A, because the null entry does
															// not touch groupHeader, while A, B, A gives three
															// groups.
															if (groupHeader != groupName)
															{
																grp = new ExtraScoreGroup(groupName, ev);
																groupHeader = groupName;
															}

															new ExtraScoreSingle((long)(extrasEntry as Dictionary<string, object>)[kUnitValue],
																	Convert.ToString((extrasEntry as Dictionary<string, object>)[kUnitKind]), extraText, grp);
														}
													}

													// Set once, after all extras are added, from the
													// event's own ExtraScores collection.
													ev.ExtrasCount = ev.ExtraScores.Count;
												}
											}
											catch(Exception ex)
											{
												// An event that fails is reported with the request
												// URL and skipped; the other events in the
												// championship are still parsed.
												CallError.ProcessNotification(reply.Url, ex.Message);
											}
										}
									}
									catch (Exception ex)
									{
										CallError.ProcessNotification(reply.Url, ex.Message);
									}
								}
							}
							catch (Exception ex)
							{
								CallError.ProcessNotification(reply.Url, ex.Message);
							}
						}
					}

					// The modify date is optional and stays 0 when absent; callers pass it back as
					// the md value of later requests.
					if (reply.Reply.HasOptionalAttribute(ScoresModifyDateFieldName,typeof(long)))
						scoresModifyDate = (long)reply.Reply[ScoresModifyDateFieldName];

				}
				catch (Exception ex)
				{
					Logging.Error(ex.Message);
					// A failure at this level discards everything parsed so far.
					SportsList = null;
					// Writing the error into reply makes it the error carried by the returned args
					// below.
					reply.Error = new CallError(CallError.ErrorTypes.Parse, 2, reply.Url,ex.Message,null,null);
				}
			}

			return new GetScoresCompletedEventArgs(SportsList, scoresModifyDate, reply.Error);
		}

		/// <summary>
		/// Parses a live reply. It follows the same sport, championship and event walk as
		/// ParseScoresReply, but reads event state and stat link, treats events and start date as
		/// optional, has no extra scores, and also returns subscription ids. isSnapshot only marks
		/// the result; it does not change how parsing works.
		/// </summary>
		private GetScoresCompletedEventArgs ParseSubscribeScoresReply(ApiCallCompletedEventArgs reply, bool isSnapshot)
		{
			Dictionary<long, SportType> SportsList = null;
			long scoresModifyDate = 0;
			List<long> subscribesIds = null;

			if (reply.Error == null)
			{
				try
				{
					CultureInfo current = CultureInfo.InvariantCulture;
					const string format = kApiFormatFullDate;

					// Created before the reply field check, so a reply without kReplyField gives
					// an empty dictionary here, not null as in ParseScoresReply.
					SportsList = new Dictionary<long, SportType>();

					if (reply.Reply.HasOptionalAttribute(kReplyField, typeof(Dictionary<string, object>)))
					{
						foreach (var sportsEntry in reply.Reply[kReplyField] as Dictionary<string, object>)
						{
							try
							{
								long typeId;

								string sportsEntryPath = string.Format(kFormatReplyPath, sportsEntry.Key);

								sportsEntry.Value.CheckAttribute (KTypeId, typeof (long), sportsEntryPath);

								typeId = (long) ((Dictionary<string, object>) sportsEntry.Value)[KTypeId];

								SportType sType = new SportType(typeId,
								                                Convert.ToString ((sportsEntry.Value as Dictionary<string, object>) [kTypeName]));

								sportsEntry.Value.CheckAttribute (kTypeName, typeof (string), sportsEntryPath);

								SportsList.Add(typeId, sType);

								sportsEntry.Value.CheckAttribute (ChampionShipsFieldName, typeof (Dictionary<string, object>), sportsEntryPath);

								Dictionary<string, object> championships = (sportsEntry.Value as Dictionary<string, object>) [ChampionShipsFieldName] as Dictionary<string, object>;

								foreach (var championship in championships)
								{
									try
									{
										// The championship path here is built from the
										// championship key alone, not from the sport path.
										string championShipPath = string.Format(SubscribedFormatChampionship, championship.Key);

										championship.Value.CheckAttribute (ChampionShipId, typeof (long), championShipPath);

										long choampionShipId = (long) ((Dictionary<string, object>) championship.Value) [ChampionShipId];

										championship.Value.CheckAttribute (ChampionShipName, typeof (string), championShipPath);

										Championship world = new Championship(choampionShipId,
										                                      Convert.ToString ((championship.Value as Dictionary<string, object>) [ChampionShipName]),
										                                      sType);

										// A championship without events is skipped after it has
										// been created with sType as its parent.
										if (!championship.Value.HasOptionalAttribute (EventsFieldName, typeof (Dictionary<string, object>), championShipPath))
											continue;

										Dictionary<string, object> sportEvents = (championship.Value as Dictionary<string, object>) [EventsFieldName] as Dictionary<string, object>;

										foreach (var sportEvent in sportEvents)
										{
											try
											{
												string sportEventPath = string.Format(ChampoinShipEventPath, championShipPath, sportEvent.Key);

												sportEvent.Value.CheckAttribute(kEventId, typeof(long), sportEventPath);

												long evId = (long) ((Dictionary<string, object>) sportEvent.Value) [kEventId];

												SportEvent ev;

												sportEvent.Value.CheckAttribute(kPart1, typeof(string), sportEventPath);

												if (sportEvent.Value.HasOptionalAttribute(ScorePart2, typeof(string), sportEventPath))
													ev = new SportEvent(evId,
													                    Convert.ToString (
													                                       (sportEvent.Value as Dictionary<string, object>) [kPart1]),
													                    Convert.ToString (
													                                       (sportEvent.Value as Dictionary<string, object>) [ScorePart2]), world);
												else
													ev = new SportEvent(evId,
													                    Convert.ToString (
													                                       (sportEvent.Value as Dictionary<string, object>) [kPart1]),
													                    null, world);

												// State is required; a missing or non-long state
												// drops the event through the event-level catch.
												sportEvent.Value.CheckAttribute(kEventState, typeof(long), sportEventPath);

												long evState = (long) ((sportEvent.Value as Dictionary<string, object>) [kEventState]);

												// Example: state 1 gives Running. Values other than
												// 0, 1 and 2 leave Status as the SportEvent
												// constructor set it.
												switch (evState)
												{
													case 0:
														ev.Status = SportEvent.EventStatus.Paused;
														break;
													case 1:
														ev.Status = SportEvent.EventStatus.Running;
														break;
													case 2:
														ev.Status = SportEvent.EventStatus.Finished;
														break;
													default:
														break;
												}

												if (sportEvent.Value.HasOptionalAttribute(ScorePart1, typeof(string), sportEventPath))
													ev.Score = Convert.ToString ((sportEvent.Value as Dictionary<string, object>) [ScorePart1]);

												if (sportEvent.Value.HasOptionalAttribute(CommenPart1, typeof(string), sportEventPath))
													ev.Comment = Convert.ToString ((sportEvent.Value as Dictionary<string, object>) [CommenPart1]);

												if (sportEvent.Value.HasOptionalAttribute(IntermediateScoresName, typeof(string), sportEventPath))
													ev.IntermediateScores = Convert.ToString ((sportEvent.Value as Dictionary<string, object>) [IntermediateScoresName]);

												if (sportEvent.Value.HasOptionalAttribute(StatLinkName, typeof(string), sportEventPath))
													ev.StatLink = Convert.ToString ((sportEvent.Value as Dictionary<string, object>) [StatLinkName]);

												// Start time is optional here; when present but
												// unparsable it still drops the event, as in
												// ParseScoresReply.
												if (sportEvent.Value.HasOptionalAttribute(kEventDateStart, typeof(string), sportEventPath))
												{
													try
													{
														ev.BeginTime = DateTime.ParseExact (Convert.ToString ((sportEvent.Value as Dictionary<string, object>) [kEventDateStart]), format, current);
													}
													catch (Exception ex)
													{
														throw new Exception (string.Format (kCannotParse, sportEventPath, ex.Message));
													}
												}
											}
											catch (Exception ex)
											{
												CallError.ProcessNotification (reply.Url, ex.Message);
											}
										}
									}
									catch (Exception ex)
									{
										CallError.ProcessNotification (reply.Url, ex.Message);
									}
								}
							}
							catch(Exception ex)
							{
								CallError.ProcessNotification(reply.Url,ex.Message);
							}
						}
					}

					// Each id is unboxed as long; any element of another type throws, and the
					// outer catch then drops the sports and the ids together.
					if (reply.Reply.HasOptionalAttribute(kSubscribesField, typeof (List<object>)))
					{
						subscribesIds = new List<long>();

						foreach (object l in reply.Reply[kSubscribesField] as List<object>)
							subscribesIds.Add((long) l);
					}

					if (reply.Reply.HasOptionalAttribute(ScoresModifyDateFieldName, typeof(long)))
						scoresModifyDate = (long)reply.Reply[ScoresModifyDateFieldName];
				}
				catch (Exception ex)
				{
					Logging.Error(ex.Message);
					SportsList = null;
					subscribesIds = null;
					reply.Error = new CallError(CallError.ErrorTypes.Parse, 2, reply.Url,ex.Message,null,null);
				}
			}

			// This constructor also carries the subscription ids, which stay null when the reply
			// has no subscribes field.
			GetScoresCompletedEventArgs res = new GetScoresCompletedEventArgs(SportsList,subscribesIds,scoresModifyDate, reply.Error);

			res.SetIsSnapshot(isSnapshot);
			return res;
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Requests live scores changed since md. If BaseParser says the reply needs a snapshot,
		/// the first reply is dropped and a second request with md 0 fetches the full state, parsed
		/// as a snapshot. Otherwise the reply is parsed, and it counts as a snapshot only when md
		/// was 0.
		/// </summary>
		public static async Task<GetScoresCompletedEventArgs> GetLiveScoresTaskAsync(CancellationToken token, long md,
			string LangIso3)
		{
				ApiCallCompletedEventArgs reply = await smScoresManager.mScoresSource.GetLiveScoresTask(token,md,LangIso3);

				GetScoresCompletedEventArgs parsed;

				if (BaseParser.IsSnapshotRequestNedded(reply))
				{
					ScoresManager man = smScoresManager;
					// The same token and language are reused, so cancelling the call also cancels
					// the snapshot request.
					ApiCallCompletedEventArgs replySnapshot = await smScoresManager.mScoresSource.GetLiveScoresTask(token, 0,LangIso3);
					parsed = man.ParseSubscribeScoresReply(replySnapshot, true);
				}
				else
					parsed = smScoresManager.ParseSubscribeScoresReply(reply, md==0);

				return parsed;
		}

		///	<summary>
		///   Get scores for specified date since specified moment
		///	</summary>
		///	<param name = "dtDate"></param>
		///	<param name = "md"></param>
		///	<param name = "LangIso3"></param>
		public static async Task<GetScoresCompletedEventArgs> GetScoresTaskAsync(CancellationToken token, DateTime dtDate,
			long md, string LangIso3)
		{
			// Single-day request parsed by ParseScoresReply, with no caching or merging.
			var reply = await smScoresManager.mScoresSource.GetScoresTask(token, dtDate, md, LangIso3);
			return smScoresManager.ParseScoresReply(reply);
		}

		///	<summary>
		///   Get scores for specified date since specified moment and the next day
		///	</summary>
		///	<param name = "date"></param>
		///	<param name = "md1"></param>
		///	<param name = "md2"></param>
		///	<param name = "LangIso3"></param>
		public static async Task<GetScoresCompletedEventArgs> GetScoresTaskAsync(CancellationToken token, DateTime date, long md1, long md2, string LangIso3, bool CacheResult=true)
		{
			List<Task<GetScoresCompletedEventArgs>> tasks = new List<Task<GetScoresCompletedEventArgs>>();

			// Each request runs in a task that blocks on the source call and then parses. If the
			// request throws, this task faults and Task.WaitAll below throws, so the call fails
			// instead of returning an error args.
			Task<GetScoresCompletedEventArgs> taskDate = new Task<GetScoresCompletedEventArgs>(() =>
			{
				Task<ApiCallCompletedEventArgs> replyDate = smScoresManager.mScoresSource.GetScoresTask(token, date, md1, LangIso3);
				replyDate.Wait();
				return smScoresManager.ParseScoresReply(replyDate.Result);
			});

			// tasks[0] is always the request for date itself, and tasks[1], when present, the
			// shifted day; the caching and merging below rely on this order.
			tasks.Add(taskDate);
			taskDate.Start();

			if (Core.BL.Managers.TimeZoneManager.CurrentDayShift != 0)
			{
				// Compares with the local date, so no neighbour is fetched for today or a future
				// date even when the shift is non-zero.
				if (date.Date < DateTime.Now.Date)
				{
					// Example: shift 1 and date yesterday fetch yesterday with md1 and today with
					// md2; shift -1 fetches the day before yesterday.
					DateTime nextDate = date.AddDays(Core.BL.Managers.TimeZoneManager.CurrentDayShift);

					Task<GetScoresCompletedEventArgs> taskNextDate = new Task<GetScoresCompletedEventArgs>(() =>
					{
						Task<ApiCallCompletedEventArgs> replyNextDate = smScoresManager.mScoresSource.GetScoresTask(token, nextDate, md2, LangIso3);
						replyNextDate.Wait();
						return smScoresManager.ParseScoresReply(replyNextDate.Result);
					});

					tasks.Add(taskNextDate);
					taskNextDate.Start();
				}
			}

			// WaitAll blocks, so it runs on a pool thread and the caller awaits that thread
			// instead of blocking itself.
			await Task.Factory.StartNew(() => Task.WaitAll(tasks.ToArray()));

			if (CacheResult)
			{
				// Caching is skipped when nothing new or modified arrived. NewOrModifiedItems is
				// null when a request or its parsing failed, because a parse failure sets
				// SportsList to null, so such a result is not cached.
				if (tasks.Count > 0 && tasks[0].Result.NewOrModifiedItems != null && tasks[0].Result.NewOrModifiedItems.Count > 0)
				{
					CachingManager.CacheScoresToDataBase(tasks[0].Result, date, LanguageMapper.CurrentLanguage);
				}

				if (tasks.Count > 1 && tasks[1].Result.NewOrModifiedItems != null && tasks[1].Result.NewOrModifiedItems.Count > 0)
				{
					// The second reply is cached under the shifted date it was requested for, not
					// under date.
					CachingManager.CacheScoresToDataBase(tasks[1].Result, date.AddDays(Core.BL.Managers.TimeZoneManager.CurrentDayShift), LanguageMapper.CurrentLanguage);
				}
			}

			// With no shift the first reply is returned as parsed, unfiltered and unsorted.
			if (Core.BL.Managers.TimeZoneManager.CurrentDayShift == 0) return tasks[0].Result;

			// With a shift the result is always merged, even when only one request ran; merging
			// keeps only events whose begin time falls on date.
			return await ScoresManager.MergeScores(tasks[0].Result, tasks.Count > 1 ? tasks[1].Result : null, date);
		}

		/// <summary>
		/// Copies events from result that begin on date's day into storage, creating missing sports
		/// and championships as fresh objects. A result with an error is ignored. Events are stored
		/// by reference, and an event id already present is replaced, so the later call wins.
		/// </summary>
		private static void CacheScoresAndAppendNeighbour(Dictionary<long, SportType> storage,
				GetScoresCompletedEventArgs result, DateTime date, bool adjacent = false)
		{
			if ((result == null) || (result.Error != null) ||
					(storage == null))
				return;

			//appending and sorting acquired data
			foreach (var sportType in result.NewOrModifiedItems.Values)
			{
				foreach (var championship in sportType.Championships.Values)
				{
					foreach (var sportEvent in championship.Events.Values)
					{
						// Drops events that started on another calendar day than date; this is
						// what cuts the two fetched days down to one.
						if (sportEvent.BeginTime.Date != date.Date)
							continue;

						if (storage.ContainsKey(sportType.Id))
						{
							if (storage[sportType.Id].Championships.ContainsKey(championship.Id))
							{
								if (storage[sportType.Id].Championships[championship.Id].Events.ContainsKey(sportEvent.Id))
									storage[sportType.Id].Championships[championship.Id].Events[sportEvent.Id] = sportEvent;
								else
									storage[sportType.Id].Championships[championship.Id].Events.Add(sportEvent.Id, sportEvent);
							}
							else
							{
								// The constructor registers the championship with its storage sport.
								new Championship(championship.Id, championship.Name, storage[sportType.Id]);
								storage[sportType.Id].Championships[championship.Id].Events.Add(sportEvent.Id, sportEvent);
							}
						}
						else
						{
							// A new SportType with only id and name is made so that storage does
							// not take the reply's championships, which may hold events from the
							// other day.
							storage.Add(sportType.Id, new SportType(sportType.Id, sportType.Name));
							new Championship(championship.Id, championship.Name, storage[sportType.Id]);
							storage[sportType.Id].Championships[championship.Id].Events.Add(sportEvent.Id, sportEvent);
						}
					}
				}
			}

			// Sorting runs only on the second call, which sets adjacent, so the order is built
			// once after both replies have been added. storage is rebuilt in name order, each
			// championship's events by begin time and each sport's championships by name,
			// relying on a Dictionary keeping insertion order when nothing is removed.
			if (adjacent)
			{
				// Sorts the sports by name before storage is cleared, because the sports are only
				// held by storage until this list is built.
				List<SportType> sortedSports = (from sport in storage.Values
																				orderby sport.Name
																				select sport).ToList();

				storage.Clear();

				foreach (var sport in sortedSports)
				{
					// Each championship's Events dictionary is replaced by a new one built in
					// begin time order.
					foreach (var sChamp in sport.Championships.Values)
						sChamp.Events = (from sEvent in sChamp.Events.Values
														orderby sEvent.BeginTime
														select sEvent).ToDictionary(k => k.Id);

					sport.Championships = (from sChampionship in sport.Championships.Values
																	orderby sChampionship.Name
																	select sChampionship).ToDictionary(k => k.Id);

					storage.Add(sport.Id, sport);
				}
			}
		}

		///	<summary>
		///   Merges two sets of data scores for 24h into one set
		///	</summary>
		///	<param name = "scores1"></param>
		///	<param name = "scores2"></param>
		///	<param name = "date"></param>
		///	<returns></returns>
		public static async Task<GetScoresCompletedEventArgs> MergeScores(GetScoresCompletedEventArgs scores1,
			GetScoresCompletedEventArgs scores2, DateTime date)
		{
			// Merging runs on a pool thread. The first reply is added first and the second is
			// added with adjacent set, so the sorting happens after the second reply is added.
			// When both replies carry errors, the first one's error is kept.
			var task = Task<GetScoresCompletedEventArgs>.Factory.StartNew(() =>
																									{
																										Dictionary<long, SportType> data =
																											new Dictionary<long, SportType>();

																										CallError error = null;

																										CacheScoresAndAppendNeighbour(data, scores1, date);

																										if ((scores1 != null) && (scores1.Error != null))
																											error = scores1.Error;

																										CacheScoresAndAppendNeighbour(data, scores2, date, true);

																										if ((scores2 != null) && (scores2.Error != null) && (error == null))
																											error = scores2.Error;

																										// The merged modify date is the larger of the two,
																										// with a missing second reply counting as 0.
																										return new GetScoresCompletedEventArgs(data,
																											Math.Max(scores1.ScoresModifyDate1,
																												scores2 == null ? 0 : scores2.ScoresModifyDate1), error);
																									});

			// Awaits only when the task is still running; GetResult then returns the value or
			// throws the task's exception.
			var taska = task.GetAwaiter ();
			if (taska.IsCompleted == false)
				await task;

			return taska.GetResult();
		}
		#endregion
    }
}
