/*
 * Turns a completed API call's reply into toto win bet results, parsing off the calling thread.
 * The parse runs on a task started with Task.Factory.StartNew, and the method awaits it, so the
 * captured items and requestId locals are fully set before the event args are built. Inside, the
 * top-level RequestID is read first, then each entry of the BetDetails dictionary becomes one
 * TotoWinBet. A bad entry is reported and skipped, while a failure outside the entries discards
 * the whole list and records a parse error on the call result itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using BLBetsManager = Core.BL.Managers.BetsManager;

namespace Core.DAL
{
	/// <summary>
	/// The bets manager class.
	/// </summary>
	public partial class BetsManager
	{
		/// <summary>
		/// Gets the toto win bets async.
		/// </summary>
		/// <returns>The toto win bets async.</returns>
		/// <param name="cnct">The call result to parse.</param>
		public async Task<BLBetsManager.GetTotoWinBetsCompletedEventArgs> GetTotoWinBetsAsync(ApiCallCompletedEventArgs cnct)
		{
			// Stays null when the call already carried an error or top-level parsing failed, so
			// callers see null rather than an empty list in those cases.
			List<BLBetsManager.GetTotoWinBetsCompletedEventArgs.TotoWinBet> items = null;
			// Remains 0 if the reply is never parsed or parsing fails before RequestID is read.
			long requestId = 0;

			await Task.Factory.StartNew(() =>
			{
				// A call that failed upstream is not parsed, and its existing error is passed
				// through unchanged.
				if (cnct.Error == null)
				{
					items = new List<BLBetsManager.GetTotoWinBetsCompletedEventArgs.TotoWinBet>();
					try
					{
						BaseParser.CheckAttribute<long>(cnct.Reply, "RequestID");
						requestId = (long)cnct.Reply["RequestID"];
						BaseParser.CheckAttribute<Dictionary<string, object>>(cnct.Reply, "BetDetails");
						// The dictionary keys are not used; only each value, itself a dictionary
						// of fields, is read.
						foreach (var item in cnct.Reply["BetDetails"] as Dictionary<string, object>)
						{
							try
							{
								var tj = new BLBetsManager.GetTotoWinBetsCompletedEventArgs.TotoWinBet();

								BaseParser.CheckAttribute<long>(item.Value, "Win14");
								tj.Win14 = (long)(item.Value as Dictionary<string, object>)["Win14"];

								BaseParser.CheckAttribute<long>(item.Value, "Win11");
								tj.Win11 = (long)(item.Value as Dictionary<string, object>)["Win11"];

								BaseParser.CheckAttribute<double>(item.Value, "PercentJ");
								tj.PercentJ = Convert.ToDouble((item.Value as Dictionary<string, object>)["PercentJ"]);

								BaseParser.CheckAttribute<double>(item.Value, "Percent14");
								tj.Percent14 = Convert.ToDouble((item.Value as Dictionary<string, object>)["Percent14"]);

								BaseParser.CheckAttribute<long>(item.Value, "Win12");
								tj.Win12 = (long)(item.Value as Dictionary<string, object>)["Win12"];

								BaseParser.CheckAttribute<long>(item.Value, "Win13");
								tj.Win13 = (long)(item.Value as Dictionary<string, object>)["Win13"];

								BaseParser.CheckAttribute<double>(item.Value, "Percent13");
								tj.Percent13 = Convert.ToDouble((item.Value as Dictionary<string, object>)["Percent13"]);

								BaseParser.CheckAttribute<double>(item.Value, "Percent11");
								tj.Percent11 = Convert.ToDouble((item.Value as Dictionary<string, object>)["Percent11"]);

								BaseParser.CheckAttribute<double>(item.Value, "ToPay");
								tj.ToPay = Convert.ToDouble((item.Value as Dictionary<string, object>)["ToPay"]);

								BaseParser.CheckAttribute<double>(item.Value, "Percent10");
								tj.Percent10 = Convert.ToDouble((item.Value as Dictionary<string, object>)["Percent10"]);

								BaseParser.CheckAttribute<long>(item.Value, "Win9");
								tj.Win9 = (long)(item.Value as Dictionary<string, object>)["Win9"];

								BaseParser.CheckAttribute<long>(item.Value, "WinJ");
								tj.WinJ = (long)(item.Value as Dictionary<string, object>)["WinJ"];

								BaseParser.CheckAttribute<long>(item.Value, "BetsCount");
								tj.BetsCount = (long)(item.Value as Dictionary<string, object>)["BetsCount"];

								BaseParser.CheckAttribute<string>(item.Value, "Mark");
								tj.Mark = Convert.ToString((item.Value as Dictionary<string, object>)["Mark"]);

								BaseParser.CheckAttribute<double>(item.Value, "Percent12");
								tj.Percent12 = Convert.ToDouble((item.Value as Dictionary<string, object>)["Percent12"]);

								BaseParser.CheckAttribute<long>(item.Value, "Win10");
								tj.Win10 = (long)(item.Value as Dictionary<string, object>)["Win10"];

								BaseParser.CheckAttribute<double>(item.Value, "Sum");
								tj.Sum = Convert.ToDouble((item.Value as Dictionary<string, object>)["Sum"]);

								BaseParser.CheckAttribute<double>(item.Value, "Percent9");
								tj.Percent9 = Convert.ToDouble((item.Value as Dictionary<string, object>)["Percent9"]);
								// Reached only when every field parsed, so a partially filled bet
								// is never added.
								items.Add(tj);
							}
							catch (Exception ex)
							{
								// A failure in one entry does not stop the loop; the remaining
								// bets are still parsed.
								CallError.ProcessNotification(cnct.Url, ex.Message);
							}
						}
					}
					catch (Exception ex)
					{
						Logging.Error(ex.Message);
						// Discards any bets already added, so callers never get a partial list
						// alongside an error.
						items = null;
						// Overwrites the call's error, so the returned args and cnct report the
						// same parse failure.
						cnct.Error = new CallError(CallError.ErrorTypes.Parse, 2, cnct.Url, ex.Message);
					}
				}
			});

			// Built after the awaited task finishes, from the values the lambda wrote.
			return new BLBetsManager.GetTotoWinBetsCompletedEventArgs(requestId, items, cnct.Error);
		}
	}
}
