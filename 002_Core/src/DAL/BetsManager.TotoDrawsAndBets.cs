/*
 * Converts API replies that have already been parsed into nested dictionaries and lists into toto
 * bet results and toto draw listings. Each method does its parsing inside Task.Factory.StartNew,
 * writing into locals captured by the lambda, and builds the event-args object after the await. An
 * entry that fails parsing is reported through CallError.ProcessNotification and skipped. Any
 * other parse failure is logged, nulls the collection and sets a Parse CallError on the arguments.
 * If the arguments already carry an error, parsing is skipped entirely.
 */
using System;
using System.Collections.Generic;
using Core.BL.Managers;
using Core.DL;
using System.Linq;
using Core.BL;
using System.Threading.Tasks;
using System.Globalization;
using GetTotoBetsCompletedEventArgs = Core.BL.Managers.BetsManager.GetTotoBetsCompletedEventArgs;
using GetTotoListCompletedEventArgs = Core.BL.Managers.BetsManager.GetTotoListCompletedEventArgs;

namespace Core.DAL
{
	public partial class BetsManager
	{
		/// <summary>
		/// Reads the optional count and sum totals, then an optional batch of marks keyed by event
		/// position, and then the bets list; the marks must be read first because every bet element
		/// is compared against them.
		/// </summary>
		public async Task<GetTotoBetsCompletedEventArgs> GetTotoBets(ApiCallCompletedEventArgs arguments)
		{
			List<GetTotoBetsCompletedEventArgs.TotoBet> bets = null;
			long numberBets = 0;
			long sum = 0;

			await
			Task.Factory.StartNew(() =>
			{
				Dictionary<long, String> Marks = new Dictionary<long, String>();

				object BatchReply;
				if (arguments.Error == null)
				{
					var dtfmt = System.Globalization.CultureInfo.InvariantCulture;
					string strDateFormat = "yyyy-MM-dd'T'HH:mm:ss";

					bets = new List<GetTotoBetsCompletedEventArgs.TotoBet>();
					try
					{
						if (BaseParser.HasOptionalAttribute(arguments.Reply, "count", typeof(long)))
							numberBets = ((long)(arguments.Reply["count"]));

						if (BaseParser.HasOptionalAttribute(arguments.Reply, "sum", typeof(long)))
							sum = ((long)(arguments.Reply["sum"]));

						if (BaseParser.HasOptionalAttribute(arguments.Reply, "batch", typeof(Dictionary<String, object>)))
						{
							Marks = new Dictionary<long, String>();
							BatchReply = arguments.Reply["batch"];
							if (BaseParser.HasOptionalAttribute(BatchReply, "marks", typeof(List<object>)))
							{
								// A duplicate mark id makes Marks.Add throw here, outside the
								// per-bet try, so the outer catch discards every bet.
								foreach (var i in ((BatchReply as Dictionary<String, object>)["marks"] as List<Object>))
								{
									Marks.Add(((long)(i as Dictionary<String, object>)["id"]), Convert.ToString((i as Dictionary<String, object>)["mark"]));
								}
							}
						}

						if (BaseParser.HasOptionalAttribute(arguments.Reply, "bets", typeof(List<object>)))
						{
							Int32 BetIndex = 0;
							foreach (var Bet in (arguments.Reply["bets"] as List<Object>))
							{
								try
								{
									// The text comes from a template looked up by key and
									// formatted with the zero-based bet position; CheckAttribute
									// receives it as context for its error message.
									String CurrentBetIndex = String.Format(Dictionary.GetByKey(Dictionary.TEMPLATE_ID_UNDER_OPERATION), BetIndex);
									// The index is advanced before any checks, so a bet that fails
									// still uses up its position number.
									BetIndex++;
									GetTotoBetsCompletedEventArgs.TotoBet Betition = new GetTotoBetsCompletedEventArgs.TotoBet();

									BaseParser.CheckAttribute(Bet, "mark", typeof(String), CurrentBetIndex);
									Betition.Mark = Convert.ToString((Bet as Dictionary<String, object>)["mark"]);

									BaseParser.CheckAttribute(Bet, "idCurrency", typeof(long), CurrentBetIndex);
									Betition.IdCurrency = ((long)(Bet as Dictionary<String, object>)["idCurrency"]);

									BaseParser.CheckAttribute(Bet, "sum", typeof(double), CurrentBetIndex);
									Betition.Sum = Convert.ToDouble((Bet as Dictionary<String, object>)["sum"]);

									BaseParser.CheckAttribute(Bet, "date", typeof(String), CurrentBetIndex);
									// Uses an exact invariant-culture format with no fraction or
									// zone suffix; any other shape throws and skips only this bet.
									Betition.Date = DateTime.ParseExact(Convert.ToString((Bet as Dictionary<String, object>)["date"]), strDateFormat,
																	  dtfmt);

									BaseParser.CheckAttribute(Bet, "events", typeof(List<object>), CurrentBetIndex);
									var BetItemData = new List<GetTotoBetsCompletedEventArgs.BetItemData>();
									foreach (var HistoryEvent in ((Bet as Dictionary<string, object>)["events"] as List<object>))
									{
										var eventData = new List<GetTotoBetsCompletedEventArgs.BetItemElement>();
										foreach (var Result in (HistoryEvent as List<object>))
										{
											var value = Convert.ToString(Result);
											bool? isSelected = null;
											// isSelected stays null when the reply has no marks.
											// Otherwise BetItemData.Count is the zero-based
											// position of the current event. With marks {0:"1",
											// 2:"X"}, element "1" of event 0 is true, "X" of event
											// 0 is false, and every element of event 1 is false
											// because no mark exists for it.
											if (Marks.Count > 0)
											{
												isSelected = !Marks.ContainsKey(BetItemData.Count) ? false :
													(Marks[BetItemData.Count] == value);
											}
											eventData.Add(new GetTotoBetsCompletedEventArgs.BetItemElement(value, isSelected));

										}

										BetItemData.Add(new GetTotoBetsCompletedEventArgs.BetItemData(eventData));
									}
									Betition.Bet = BetItemData;
									bets.Add(Betition);
								}
								catch (Exception e)
								{
									// A single bad bet is reported and dropped while the rest keep
									// parsing.
									CallError.ProcessNotification(arguments.Url, e.Message);
								}
							}
						}
					}
					catch (Exception e)
					{
						// Only failures outside the per-bet loop land here, and the whole bet list
						// is discarded.
						Logging.Error(e.Message);
						bets = null;
						arguments.Error = new CallError(CallError.ErrorTypes.Parse, 2L,
							arguments.Url, e.Message, null, null);
					}
				}
			}
			);
			// numberBets and sum keep any values read before a failure, even when bets is null.
			return new GetTotoBetsCompletedEventArgs(numberBets, sum, bets, arguments.Error);
		}

		/// <summary>
		/// Builds the draw listing keyed by each toto's Id, together with the reply-level sum.
		/// </summary>
		public async Task<GetTotoListCompletedEventArgs> GetTotoList(ApiCallCompletedEventArgs arguments)
		{
			Dictionary<long, TotoItem> betTotos = null;

			long sum = 0;
			await
			Task.Factory.StartNew(() =>
			{
				if (arguments.Error == null)
				{
					var dtfmt = System.Globalization.CultureInfo.InvariantCulture;
					string strDateFormat = "yyyy-MM-dd'T'HH:mm:ss";

					betTotos = new Dictionary<long, TotoItem>();
					try
					{
						if (BaseParser.HasOptionalAttribute(arguments.Reply, "totos", typeof(List<object>)))
						{
							foreach (var bet in (arguments.Reply["totos"] as List<object>))
							{
								try
								{
									BaseParser.CheckAttribute(bet, "idMark", typeof(long), "TotoId");
									TotoItem Toto = new TotoItem((long)(bet as Dictionary<String, object>)["idMark"]);

									// sum is a reply-level field but is checked inside each toto's
									// try; if it is missing, every toto fails and is skipped. It
									// stays 0 when "totos" is absent or empty.
									BaseParser.CheckAttribute(arguments.Reply, "sum", typeof(long));
									sum = (long)(arguments.Reply["sum"]);

									BaseParser.CheckAttribute(bet, "date", typeof(String), "Toto.Id");
									Toto.Date = DateTime.ParseExact(Convert.ToString((bet as Dictionary<String, object>)["date"]), strDateFormat,
																	  dtfmt);

									BaseParser.CheckAttribute(bet, "title", typeof(String), "Toto.Id");
									var fullName = Convert.ToString((bet as Dictionary<String, object>)["title"]);
									var index = fullName.IndexOf(' ');
									// Drops the first word of the title, so "Toto 15 matches"
									// becomes "15 matches". The full title is kept when there is
									// no space, the space is the first character, or the space is
									// the last character.
									Toto.Name = (index > 0 && fullName.Count() > index + 1) ? fullName.Substring(index + 1) : fullName;

									BaseParser.CheckAttribute(bet, "type", typeof(long), "Toto.Id");
									// The numeric code is cast straight to the enum type.
									Toto.Type = (TotoItem.TotoType)(long)(bet as Dictionary<String, object>)[("type")];

									BaseParser.CheckAttribute(bet, "variantsCount", typeof(long), "Toto.Id");
									Toto.VariantsCount = (long)(bet as Dictionary<String, object>)["variantsCount"];

									BaseParser.CheckAttribute(bet, "jackpot", typeof(Double), "Toto.Id");
									Toto.Jackpot = Convert.ToDouble((bet as Dictionary<String, object>)["jackpot"]);

									BaseParser.CheckAttribute(bet, "jackpotType", typeof(long), "Toto.Id");
									Toto.JackpotType = (TotoItem.JackpotTypeEnum)(long)(bet as Dictionary<String, object>)[("jackpotType")];

									BaseParser.CheckAttribute(bet, "betsCount", typeof(long), "Toto.Id");
									Toto.BetsCount = (long)(bet as Dictionary<String, object>)["betsCount"];

									BaseParser.CheckAttribute(bet, "pool", typeof(Double), "Toto.Id");
									Toto.Pool = Convert.ToDouble((bet as Dictionary<String, object>)["pool"]);

									BaseParser.CheckAttribute(bet, "status", typeof(long), "Toto.Id");
									Toto.Status = (TotoItem.TotoStatus)(long)(bet as Dictionary<String, object>)[("status")];

									// If a later entry has an Id already present, Add throws, the
									// inner catch reports it, and only the first entry with that
									// Id is kept.
									betTotos.Add(Toto.Id, Toto);
								}
								catch (Exception e)
								{
									CallError.ProcessNotification(arguments.Url, e.Message);
								}
							}
						}
					}
					catch (Exception e)
					{
						// The partly filled dictionary is dropped, and the error travels back
						// inside the result.
						Logging.Error(e.Message);
						betTotos = null;
						arguments.Error = new CallError(CallError.ErrorTypes.Parse, 2L,
							arguments.Url, e.Message, null, null);
					}
				}
			}
			);
			return new GetTotoListCompletedEventArgs(betTotos, sum, arguments.Error);
		}
	}
}
