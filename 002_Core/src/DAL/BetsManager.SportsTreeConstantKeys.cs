/*
 * Turns a finished API reply into a tree of sports, championships and events, and returns that
 * tree with the call's error. GetSportsAsync does the parsing on a background task. It reads the
 * server timestamp into the static TimeShift. It then walks each sport's championships and each
 * championship's events, building SportType, Championship and SportEvent objects, each one handed
 * its parent. Each sport, championship and event is parsed inside its own try/catch, so a bad
 * entry is reported through CallError.ProcessNotification and skipped without losing its siblings.
 * Events are sorted per championship, championships per sport, and the sports dictionary last.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using GetSportsCompletedEventArgs = Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs;

namespace Core.DAL
{
	public partial class BetsManager
	{
		/// <summary>
		/// The returned args hold a null dictionary when tt.Error was already set on entry or when
		/// the outer catch fires. Otherwise they hold the sorted sports, which is empty if the
		/// reply has no sports key.
		/// </summary>
		public static async Task<GetSportsCompletedEventArgs> GetSportsAsync(ApiCallCompletedEventArgs tt)
		{
			// Stays null when the reply arrived with an error, because the parsing block is then
			// skipped entirely.
			Dictionary<long, SportType> _sports = null;

			if (tt.Error == null) {
				// The parsing runs through Task.Factory.StartNew and is awaited, so _sports and
				// tt.Error are final by the time the result is built.
				await Task.Factory.StartNew (() => {
					try {
						var	_culture = System.Globalization.CultureInfo.InvariantCulture;
						// The interpolation yields "yyyy-M-d HH:mm:ss", which allows one-digit
						// month and day. It is used only for BEGIN_TIME, while _f1 uses the T
						// separator with two-digit parts for the reply timestamp and
						// START_TIME_STAMP.
						var _f = $"{"yyyy-M-d"} {"HH:mm:ss"}";
						var _f1 = "yyyy-MM-ddTHH:mm:ss";

						// Created before the sports key is checked, so a reply without that key
						// yields an empty dictionary rather than null.
						_sports = new Dictionary<long, SportType>();

						if (BaseParser.HasOptionalAttribute (tt.Reply, Constants.Parsing.SPORTS, typeof(Dictionary<string, object>), "")) {
							if (BaseParser.HasOptionalAttribute (tt.Reply, Constants.Parsing.TIMESTAMP, typeof(string), "")) {
								// Local time minus server time in seconds; a local clock 30
								// seconds ahead gives 30. A format mismatch here is not inside any
								// per-item handler, so it fails the whole call.
								TimeShift = (DateTime.Now - DateTime.ParseExact (Convert.ToString (tt.Reply [Constants.Parsing.TIMESTAMP]), _f1, _culture)).TotalSeconds;
							}
			
							foreach (var _sportObject in (tt.Reply[Constants.Parsing.SPORTS] as Dictionary<string, object>)) {
								try {
									// A generic message is used until the id is known; once the id
									// is read, a message naming it replaces this one.
									var _errMsg0 = Constants.Parsing.Sport.DEFAULT;

									BaseParser.CheckAttribute (_sportObject.Value, Constants.Parsing.ID, typeof(long), _errMsg0);
									var _id = (long)(_sportObject.Value as Dictionary<string, object>) [Constants.Parsing.ID];

									_errMsg0 = String.Format (Constants.Parsing.Sport.Template, _id);
									
									BaseParser.CheckAttribute (_sportObject.Value, Constants.Parsing.Sport.NAME, typeof(string), _errMsg0);
									
									SportType _sport = new SportType (_id, Convert.ToString ((_sportObject.Value as Dictionary<string, object>) [Constants.Parsing.Sport.NAME]));

									if (BaseParser.HasOptionalAttribute (_sportObject.Value, Constants.Parsing.Event.EV_ORDER, typeof(long), _errMsg0))
										_sport.Order = (long)(_sportObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.EV_ORDER];

									// The sport is added before its championships are checked, so
									// it is kept even if CHAMPS is missing. A duplicate id makes
									// Add throw, and the sport-level catch then reports that entry
									// and skips it.
									_sports.Add (_id, _sport);
									
									BaseParser.CheckAttribute (_sportObject.Value, Constants.Parsing.CHAMPS, typeof(Dictionary<string, object>), _errMsg0);
			
									foreach (var _championshipObject in ((_sportObject.Value as Dictionary<string, object>) [Constants.Parsing.CHAMPS] as Dictionary<string, object>)) {
										try {
											// Each level's message embeds its parent's, so an
											// event error names the sport id, championship key and
											// event key.
											var _errMsg1 = String.Format (Constants.Parsing.Championship.Template, _errMsg0, _championshipObject.Key);
											
											BaseParser.CheckAttribute (_championshipObject.Value, Constants.Parsing.Championship.ID, typeof(long), _errMsg1);
											var _idC = (long)(_championshipObject.Value as Dictionary<string, object>) [Constants.Parsing.Championship.ID];
											
											BaseParser.CheckAttribute (_championshipObject.Value, Constants.Parsing.Championship.NAME, typeof(string), _errMsg1);
			
											Championship _championship = new Championship (_idC, Convert.ToString ((_championshipObject.Value as Dictionary<string, object>) [Constants.Parsing.Championship.NAME]), _sport);

											if (BaseParser.HasOptionalAttribute (_championshipObject.Value, Constants.Parsing.Championship.EV_ORDER, typeof(List<object>), _errMsg1))
												_championship.SetOrderingRules ((_championshipObject.Value as Dictionary<string, object>) [Constants.Parsing.Championship.EV_ORDER] as List<object>);
											
											BaseParser.CheckAttribute (_championshipObject.Value, Constants.Parsing.Championship.EVENTS, typeof(Dictionary<string, object>), _errMsg1);
											
											foreach (var _eventObject in ((_championshipObject.Value as Dictionary<string, object>) [Constants.Parsing.Championship.EVENTS] as Dictionary<string, object>)) {
												try {
													var _errMsg2 = String.Format (Constants.Parsing.Event.Template, _errMsg1, _eventObject.Key);
													
													BaseParser.CheckAttribute (_eventObject.Value, Constants.Parsing.Event.ID, typeof(long), _errMsg2);
													var _idE = (long)(_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.ID];
													
													// A missing TEAM1 leaves the name as an empty
													// string, while a missing TEAM2 passes null as the
													// second name.
													var _nameE = "";
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.TEAM1, typeof(string), _errMsg2))
														_nameE = Convert.ToString ((_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.TEAM1]);
																				
													SportEvent _sportEvent = null;
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.TEAM2, typeof(string), _errMsg2))
														_sportEvent = new SportEvent (_idE, _nameE, Convert.ToString ((_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.TEAM2]), _championship);
													else
														_sportEvent = new SportEvent (_idE, _nameE, null, _championship);

													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.STAT_LINK, typeof(string), _errMsg2))
														_sportEvent.StatLink = Convert.ToString ((_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.STAT_LINK]);
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.IS_ONLINE, typeof(long), _errMsg2))
														_sportEvent.IsOnline = ((long)(_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.IS_ONLINE] != 0);
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.CURRENT_GIVES_STATUS, typeof(long), _errMsg2))
														_sportEvent.CurrentGivesStatus = (SportEvent.CurrentGivesStatusEnum)(long)(_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.CURRENT_GIVES_STATUS];
																									
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.CURRENT_MINUTE, typeof(long), _errMsg2))
														_sportEvent.CurrentMinute = (long)(_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.CURRENT_MINUTE];
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.ADD_MINUTE, typeof(long), _errMsg2))
														_sportEvent.AdditionalTime = (long)(_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.ADD_MINUTE];
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.TIME_TYPE, typeof(long), _errMsg2))
														_sportEvent.TimeType = (SportEvent.TimeTypesEnum)(long)(_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.TIME_TYPE];
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.START_TIME_STAMP, typeof(string), _errMsg2))
														_sportEvent.StartTimeStamp = DateTime.ParseExact (Convert.ToString ((_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.START_TIME_STAMP]), _f1, _culture);
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.EXTRAS_COUNT, typeof(long), _errMsg2)) {
														var _extras = (long)(_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.EXTRAS_COUNT];
														_sportEvent.ExtrasCount = _extras;
													}
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.SCORE, typeof(string), _errMsg2)) {
														var _score = Convert.ToString ((_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.SCORE]);
														// Empty strings are ignored and leave Score at
														// whatever the constructor set. The same pattern
														// applies to ADD_SCORE, SCORE_HISTORY and COMMENT.
														if (!string.IsNullOrEmpty (_score))
															_sportEvent.Score = _score;
													}
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.ADD_SCORE, typeof(string), _errMsg2)) {
														var _score = Convert.ToString ((_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.ADD_SCORE]);
														if (!string.IsNullOrEmpty (_score))
															_sportEvent.AdditionalScore = _score;
													}
	                                               
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.SCORE_HISTORY, typeof(string), _errMsg2)) {
														var _scoreHistory = Convert.ToString ((_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.SCORE_HISTORY]);
														if (!string.IsNullOrEmpty (_scoreHistory))
															_sportEvent.IntermediateScores = _scoreHistory;
													}
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.EV_ORDER, typeof(long), _errMsg2))
														_sportEvent.Order = (long)(_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.EV_ORDER];
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.COMMENT, typeof(string), _errMsg2)) {
														var _comment = Convert.ToString ((_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.COMMENT]);
														if (!string.IsNullOrEmpty (_comment))
															_sportEvent.Comment = _comment;
													}

													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.TV_CHANNEL, typeof(string), _errMsg2)){
														var _tvChannel = Convert.ToString ((_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.TV_CHANNEL]);
														// Uses IsNullOrWhiteSpace rather than IsNullOrEmpty,
														// so a channel made only of spaces is also ignored.
														if (!string.IsNullOrWhiteSpace (_tvChannel))
															_sportEvent.TvChannel = _tvChannel;
													}				
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.BEGIN_TIME_TIMESTAMP, typeof(long), _errMsg2))
														_sportEvent.BeginTimeUnixtimestamp = (long)(_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.BEGIN_TIME_TIMESTAMP];
													
													// BEGIN_TIME is required and checked only after all
													// optional fields, so an event without it is dropped
													// even when everything else parsed.
													BaseParser.CheckAttribute (_eventObject.Value, Constants.Parsing.Event.BEGIN_TIME, typeof(string), _errMsg2);
													
													try {
														_sportEvent.BeginTime = DateTime.ParseExact (Convert.ToString ((_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.BEGIN_TIME]), _f, _culture);
													} catch (Exception _ex) {
														// Rethrown with a message that combines the event's
														// path message with the parser's own text, so the
														// report shows where the date was and why it failed.
														throw new Exception (string.Format (Constants.Parsing.Event.BEGIN_TIME_TEMPLATE, _errMsg2, _ex.Message));
													}
													
													BaseParser.CheckAttribute (_eventObject.Value, Constants.Parsing.Event.BETTING_STATUS, typeof(long), _errMsg2);
													try {
														// This message keeps only the event path and drops
														// the original exception text.
														_sportEvent.BettingStatus = (SportEvent.EventBettingStatus)(long)(_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.BETTING_STATUS];
													} catch (Exception) {
														throw new Exception (string.Format (Constants.Parsing.Event.BETTING_STATUS_TEMPLATE, _errMsg2));
													}
													
													if (BaseParser.HasOptionalAttribute (_eventObject.Value, Constants.Parsing.Event.ODINAR_ONLY, typeof(long), _errMsg2))
														_sportEvent.IsOdinarsOnly = ((long)(_eventObject.Value as Dictionary<string, object>) [Constants.Parsing.Event.ODINAR_ONLY] == 1);
												} catch (Exception _ex) {
													// Event failures are reported and the loop moves on
													// to the next event in the same championship.
													CallError.ProcessNotification (tt.Url, _ex.Message);
												}
											}
											// Runs once after all events are processed, including
											// when some were skipped.
											_championship.SortEvents();
										} catch (Exception _ex) {
											CallError.ProcessNotification (tt.Url, _ex.Message);
										}
									}
									// Reached only if every championship was processed without an
									// escaping exception. A missing CHAMPS throws before this
									// line, so that sport's championships are never sorted.
									_sport.SortChampionships();
								} catch (Exception _ex) {
									CallError.ProcessNotification (tt.Url, _ex.Message);
								}
							}
							
							// SortSports returns a new dictionary, which replaces the unsorted
							// one.
							_sports = SportType.SortSports (_sports);
						}

					} catch (Exception _e) {
						Logging.Error (_e.Message);
						// Writes a Parse error with code 2 into the same tt object, so the
						// returned args carry it. Any partial results are thrown away on the next
						// line.
						tt.Error = new CallError (CallError.ErrorTypes.Parse, 2L, tt.Url, _e.Message);
						_sports = null;
					}
				});
			}
			
			// Built from tt.Error after parsing, so errors set on entry and errors raised during
			// parsing both reach the caller.
			return new GetSportsCompletedEventArgs (_sports, tt.Error);
		}
	}
}
