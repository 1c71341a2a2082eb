/*
 * Builds result objects for a toto program and for a toto bet checkout from API replies, doing the
 * parsing inside a task started with Task.Factory.StartNew. GetTotoListAsync turns the reply's
 * single "totoes" object into one TotoItem. That item carries its bets, grouped by championship,
 * and an optional win list, and it is returned in a dictionary keyed by its id.
 * TotoClientBetCheckoutAsync reads a status code and a hash string. Both methods skip parsing when
 * the incoming event args already carry an error. On a parse exception they log it and replace
 * e.Error with a Parse CallError, which goes back inside the result.
 */
namespace Core.DAL
{
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;

#endregion

public partial class BetsManager
{
    /// <summary>
    /// Returns null for the list when e.Error was already set or when parsing failed, and otherwise
    /// a dictionary with exactly one TotoItem. The cachedAt and totoType values are returned as
    /// zero because nothing here changes them.
    /// </summary>
    public async Task<Core.BL.Managers.BetsManager.GetTotoListCompletedEventArgs> GetTotoListAsync(ApiCallCompletedEventArgs e)
    {
        Dictionary<long, TotoItem> list = null;

        double cachedAt = 0d;
        int totoType = 0;

        // The lambda writes the captured locals list and e.Error, and the constructor call after
        // the await reads them, so the return must stay after the await.
        await Task.Factory.StartNew(() =>
        {
            // With an error already present, list stays null and the original error is passed
            // through untouched.
            if (e.Error != null)
            {
                return;
            }

            CultureInfo culture = CultureInfo.InvariantCulture;
            string format = "yyyy-MM-dd HH:mm:ss"; //2013-03-09 18:08:07

            list = new Dictionary<long, TotoItem>();
            try
            {
                BaseParser.CheckAttribute(e.Reply, "totoes", typeof(Dictionary<string, object>), "GetEventsParallelMulti_ParseSports");
                
                // Пpовеpки результата запpоса
                var t = e.Reply["totoes"] as Dictionary<string, object>;

                BaseParser.CheckAttribute(t, "id", typeof(long), "GetTotoList_Parse_id");
                var mainbet = new TotoItem((long)t["id"]);
                // The hash and the minimum bet are read from the reply root, not from the "totoes"
                // object.
                BaseParser.CheckAttribute(e.Reply, "hash", typeof(string), "GetTotoList_Parse");
                mainbet.Hash = Convert.ToString(e.Reply["hash"]);
                BaseParser.CheckAttribute(e.Reply, "mbet", typeof(double), "GetTotoList_Parse");
                mainbet.BaseMinBet = Convert.ToDouble(e.Reply["mbet"]);
                // VjStatus keeps its default when the reply has no "vjStatus".
                if (BaseParser.HasOptionalAttribute(t, "vjStatus", typeof(long), "GetTotoList_Parse"))
                    mainbet.VjStatus = (long)t["vjStatus"];

                // Later checks on the toto's fields are labelled with the toto id so that a
                // failure can be traced to it.
                string prefix = string.Format("GetTotoList_Parse_id |{0}", mainbet.Id);
                BaseParser.CheckAttribute(t, "date", typeof(string), prefix);
                // ParseExact with the invariant culture accepts only the exact pattern above; any
                // other text throws and fails the whole reply through the outer catch.
                mainbet.Date = DateTime.ParseExact(Convert.ToString(t["date"]), format, culture);
                BaseParser.CheckAttribute(t, "name", typeof(string), prefix);
                string name = Convert.ToString(t["name"]);
                int space = name.IndexOf(' ');
                // Drops the first word of the name. For example, "Toto 12 Football" has its space
                // at 4 and length 16 > 5, so it becomes "12 Football". A name with no space, one
                // starting with a space, or one ending right after its only space, such as "Toto
                // ", is kept whole.
                mainbet.Name = (space > 0 && name.Count() > space + 1) ? name.Substring(space + 1) : name;
                BaseParser.CheckAttribute(t, "pool", typeof(double), prefix);
                mainbet.Pool = Convert.ToDouble(t["pool"]);
                BaseParser.CheckAttribute(t, "jackpot", typeof(double), prefix);
                mainbet.Jackpot = Convert.ToDouble(t["jackpot"]);
                BaseParser.CheckAttribute(t, "betsCount", typeof(long), prefix);
                mainbet.BetsCount = (long)t["betsCount"];
                BaseParser.CheckAttribute(t, "variantsCount", typeof(long), prefix);
                mainbet.VariantsCount = (long)t["variantsCount"];
                BaseParser.CheckAttribute(t, "JackpotType", typeof(long), prefix);
                mainbet.JackpotType = (TotoItem.JackpotTypeEnum)(long)t["JackpotType"];
                int cnt = 1;
                if (BaseParser.HasOptionalAttribute(t, "bets", typeof(List<object>), "GetTotoList_Parse"))
                {
                    Dictionary<long, TotoBetItem> betslist = new Dictionary<long, TotoBetItem>();
                    foreach (var item in t["bets"] as List<object>)
                    {
                        // Each bet is parsed in its own try, so a bad bet is reported through
                        // CallError.ProcessNotification and skipped while the others are still
                        // parsed.
                        try
                        {
                            var t1 = item as Dictionary<string, object>;
                            BaseParser.CheckAttribute(t1, "id", typeof(long), "bets");
                            TotoBetItem bet = new TotoBetItem((long)t1["id"], mainbet);
                            string prefixbet = string.Format("GetTotoList_Parse_bets_id |{0}", bet.Id);
                            BaseParser.CheckAttribute(t1, "date", typeof(string), prefixbet);
                            bet.Date = DateTime.ParseExact(Convert.ToString(t1["date"]), format, culture);   // date  
                            BaseParser.CheckAttribute(t1, "evName", typeof(string), prefixbet);
                            bet.EventTitle = Convert.ToString(t1["evName"]);
                            BaseParser.CheckAttribute(t1, "champName", typeof(string), prefixbet);
                            bet.ChampName = Convert.ToString(t1["champName"]);
                            BaseParser.CheckAttribute(t1, "pefirst", typeof(double), prefixbet);
                            bet.PWinFirst = Convert.ToDouble(t1["pefirst"]);
                            if (BaseParser.HasOptionalAttribute(t1, "score", typeof(string), prefixbet))
                                bet.Score = Convert.ToString(t1["score"]);
                            if (BaseParser.HasOptionalAttribute(t1, "win", typeof(long), prefixbet))
                            {
                                var win = (long)t1["win"];
                                // The value picks one check flag: 1 marks the first team, 2 a draw
                                // and 3 the second team.
                                switch (win)
                                {
                                    case 1:
                                        bet.IsFirstChecked = true;
                                        break;
                                    case 2:
                                        bet.IsDrawChecked = true;
                                        break;
                                    case 3:
                                        bet.IsSecondChecked = true;
                                        break;
                                }
                            }
                        
                            BaseParser.CheckAttribute(t1, "pedraw", typeof(double), prefixbet);
                            bet.PWinDraw = Convert.ToDouble(t1["pedraw"]);
                            BaseParser.CheckAttribute(t1, "pesecond", typeof(double), prefixbet);
                            bet.PWinSecond = Convert.ToDouble(t1["pesecond"]);
                            if (BaseParser.HasOptionalAttribute(t1, "pfirst", typeof(double), prefixbet))
                                bet.PFirst = Convert.ToDouble(t1["pfirst"]);
                            if (BaseParser.HasOptionalAttribute(t1, "pdraw", typeof(double), prefixbet))
                                bet.PDraw = Convert.ToDouble(t1["pdraw"]);
                            if (BaseParser.HasOptionalAttribute(t1, "psecond", typeof(double), prefixbet))
                                bet.PSecond = Convert.ToDouble(t1["psecond"]);
                            // "win" is optional here as above, so a bet with no "win" keeps its
                            // default Win.
                            // Values other than 1, 2 or 3 set no flag.
                            if (BaseParser.HasOptionalAttribute(t1, "win", typeof(long), prefixbet))
                                bet.Win = (long)t1["win"];
                            BaseParser.CheckAttribute(t1, "sportIdS", typeof(long), prefixbet);
                            bet.IdSport = (long)t1["sportIdS"];
                            BaseParser.CheckAttribute(t1, "cIdS", typeof(long), prefixbet);
                            bet.IdChamp = (long)t1["cIdS"];
                            BaseParser.CheckAttribute(t1, "winPrice", typeof(long), prefixbet);
                            bet.IdBetLine = (long)t1["winPrice"];
                            BaseParser.CheckAttribute(t1, "pe1IdS", typeof(long), prefixbet);
                            bet.IdFirstTeam = (long)t1["pe1IdS"];
                            BaseParser.CheckAttribute(t1, "pe2IdS", typeof(long), prefixbet);
                            bet.IdSecondTeam = (long)t1["pe2IdS"];

                            bet.Order = cnt;
                            cnt++;
                            // Dictionary.Add throws on a repeated id, and the catch below reports
                            // it. Because cnt was already incremented, a dropped duplicate leaves
                            // a gap in Order, for example 1, 2, 4.
                            betslist.Add(bet.Id, bet);
                        }
                        catch (Exception exception) // значит что-то пошло не так
                        {
                            CallError.ProcessNotification(e.Url, exception.Message);
                        }
                    }

                    // The grouping loop below opens a new championship only when IdChamp changes,
                    // so bets are sorted by IdChamp first. OrderBy is stable, so bets of one
                    // championship keep their reply order.
                    Dictionary<long, TotoBetItem> tmpbetslist = betslist.OrderBy(a => a.Value.IdChamp).ToDictionary(a => a.Key, a => a.Value);
                    mainbet.BetChampsList = new Dictionary<long, TotoChampItem>();
                    long currentChampId = 0;
                    foreach (var eachbet in tmpbetslist.Values)
                    {
                        // For bets with champ ids 7, 7, 9, champ 7 is created at the first bet and
                        // gets both of its bets, and champ 9 is created at the third. The champ's
                        // name and sport come from its first bet.
                        if (eachbet.IdChamp != currentChampId)
                        {
                            currentChampId = eachbet.IdChamp;
                            var champ = new TotoChampItem(eachbet.IdChamp);
                            champ.IdSport = eachbet.IdSport;
                            champ.Name = eachbet.ChampName;
                            mainbet.BetChampsList.Add(champ.Id, champ);
                        }
                        mainbet.BetChampsList[eachbet.IdChamp].BetsList.Add(eachbet.Id, eachbet);
                    }
                }

                // win list
                if (BaseParser.HasOptionalAttribute(t, "winList", typeof(List<object>), "GetTotoList_Parse"))
                {
                    List<TotoItem.WinList> winList = new List<TotoItem.WinList>();
                    // Win list entries have no per-item try, so one malformed entry fails the
                    // whole reply in the outer catch. Their checks use the toto-level prefix.
                    foreach (var item in t["winList"] as List<object>)
                    {
                        var t1 = item as Dictionary<string, object>;
                        var wl = new TotoItem.WinList();

                        BaseParser.CheckAttribute(t1, "eventsCount", typeof(long), prefix);
                        wl.EventsCount = (long)t1["eventsCount"];
                        BaseParser.CheckAttribute(t1, "sum", typeof(double), prefix);
                        wl.Sum = Convert.ToDouble(t1["sum"]);
                        BaseParser.CheckAttribute(t1, "betsCount", typeof(long), prefix);
                        wl.BetsCount = (long)t1["betsCount"];
                        BaseParser.CheckAttribute(t1, "betSum", typeof(double), prefix);
                        wl.BetSum = Convert.ToDouble(t1["betSum"]);
                        BaseParser.CheckAttribute(t1, "payPerRub", typeof(double), prefix);
                        wl.PayPerRub = Convert.ToDouble(t1["payPerRub"]);

                        winList.Add(wl);

                    }
                    mainbet.TotoWinList = winList;
                }
                // The toto enters the list only after every required field has been parsed.
                list.Add(mainbet.Id, mainbet);
            }
            catch (Exception ex)                        // все сломалось
            {
                Logging.Error(ex.Message);
                // Any partly built result is discarded. The caller sees a null list together with
                // a Parse error that replaces e.Error.
                list = null;
                e.Error = new CallError(CallError.ErrorTypes.Parse, 2L, e.Url, ex.Message, null, null);
            }
        });

        // На входе вроде бы все проверяем, так что этот объект может получиться частично невалидным 
        return new Core.BL.Managers.BetsManager.GetTotoListCompletedEventArgs(list, cachedAt, totoType, e.Error);
    }

    /// <summary>
    /// Parses a checkout reply into a status and a message. Like GetTotoListAsync, it does nothing
    /// when the call already failed and turns a parse exception into a Parse CallError.
    /// </summary>
    public async Task<Core.BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs> TotoClientBetCheckoutAsync(ApiCallCompletedEventArgs e)
    {
        // These starting values are returned unchanged when e.Error is already set or when
        // "response" fails to parse. Status starts as the value 100 cast to the enum, and message
        // starts empty.
        Core.BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs.Status status = (Core.BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs.Status)100;
        string message = "";
        
        await Task.Factory.StartNew(() =>
        {
            if (e.Error != null)
            {
                return;
            }
            try
            {
                BaseParser.CheckAttribute(e.Reply, "response", typeof(long), "TotoClientBetCheckout_Parse");
                // The numeric response is cast straight to the Status enum.
                status = (Core.BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs.Status)(long)e.Reply["response"];

                BaseParser.CheckAttribute(e.Reply, "hash", typeof(string), "TotoClientBetCheckout_Parse");
                // The reply's "hash" string is returned as the message.
                message = Convert.ToString(e.Reply["hash"]);

            }
            catch (Exception ex)                        
            {
                Logging.Error(ex.Message);
                // If "response" parsed but "hash" did not, the result carries the parsed status,
                // an empty message and this Parse error.
                e.Error = new CallError(CallError.ErrorTypes.Parse, 2L, e.Url, ex.Message, null, null);
            }
        });

        // The result always carries e.Error, whether it came with the call, came from parsing, or
        // is absent.
        return new Core.BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs(status, message, e.Error);
    }
}
}
