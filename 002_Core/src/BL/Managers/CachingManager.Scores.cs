using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using System.IO;
using System.Linq.Expressions;

namespace Core.BL.Managers
{
    /// <summary>
    /// The score cache of CachingManager, moved here from CachingManager.cs: it needs ScoresManager (line/live), so
    /// this piece is left out until that area is built.
    /// </summary>
    public static partial class CachingManager
    {
        public static async Task<ScoresManager.GetScoresCompletedEventArgs> GetScoresByDate(DateTime Date, string LangIso3)
        {
            if (!EnableCaching)
                return null;
            if (db == null)
                return null;
            // Creating the table on demand lets the query run against a freshly created database.
            db.CreateTable<GetScoresCompletedEventArgsCover>();
            var DataTask = new Task<GetScoresCompletedEventArgsCover>(() =>
            {
                return db.Table<GetScoresCompletedEventArgsCover>().Where(s => s.Date == Date && s.LangIso3 == LangIso3).FirstOrDefault();
            });
            var LocalTasks = new List<Task<GetScoresCompletedEventArgsCover>>();
            LocalTasks.Add(DataTask);
            DataTask.Start();
            // The shifted day is read only when a shift is set and the requested date is today or
            // later. For example, with a shift of 1 and a request for the 10th, the row for the
            // 11th is read too. A negative shift reads an earlier day.
            if (TimeZoneManager.CurrentDayShift != 0)
            {
                if (Date.Date >= DateTime.Now.Date)
                {
                    var NextDayTask = new Task<GetScoresCompletedEventArgsCover>(() =>
                        {
                            DateTime NextDate = Date.AddDays(TimeZoneManager.CurrentDayShift);
                            try
                            {
                                return db.Table<GetScoresCompletedEventArgsCover>().Where(s => s.Date == NextDate && s.LangIso3 == LangIso3).FirstOrDefault();
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message);
                            }
                            return null;
                        });
                    LocalTasks.Add(NextDayTask);
                    NextDayTask.Start();
                }
            }
            // The wait runs on a pool thread so the caller's thread is not blocked while both
            // reads finish.
            await Task.Factory.StartNew(() =>
                {
                    Task.WaitAll(LocalTasks.ToArray());
                });
            GetScoresCompletedEventArgsCover LocalResult = LocalTasks[0].Result;
            // A second result exists only when the shifted-day task was added above.
            GetScoresCompletedEventArgsCover NextDayResult = LocalTasks.Count > 1 ? LocalTasks[1].Result : null;
            ScoresManager.GetScoresCompletedEventArgs DbScores = (LocalResult != null) ? await LocalResult.GetCover<ScoresManager.GetScoresCompletedEventArgs>() : null;
            ScoresManager.GetScoresCompletedEventArgs DbScores2 = (NextDayResult != null) ? await NextDayResult.GetCover<ScoresManager.GetScoresCompletedEventArgs>() : null;
            // The merge receives null for any side that had no cached row.
            ScoresManager.GetScoresCompletedEventArgs FinalResult = await ScoresManager.GetMergedScoresTask(DbScores, DbScores2, Date);
            // The shifted day's own ScoresModifyDate1 is stored as ScoresModifyDate2. This keeps
            // the two sources' modify dates apart in the merged result.
            if (DbScores != null && DbScores2 != null)
            {
                FinalResult.ScoresModifyDate1 = DbScores.ScoresModifyDate1;
                FinalResult.ScoresModifyDate2 = DbScores2.ScoresModifyDate1;
            }
            else
            {
                if (DbScores != null)
                    FinalResult.ScoresModifyDate1 = DbScores.ScoresModifyDate1;
                else if (DbScores2 != null)
                    FinalResult.ScoresModifyDate2 = DbScores2.ScoresModifyDate1;
            }
            return FinalResult;
        }

        public static async Task<GetScoresCompletedEventArgsCover> GetScoresCoverByDate(DateTime Date, string LangIso3)
        {
            if (!EnableCaching)
                return null;
            if (db == null)
                return null;
            db.CreateTable<GetScoresCompletedEventArgsCover>();
            var DataTask = new Task<GetScoresCompletedEventArgsCover>(() =>
            {
                return db.Table<GetScoresCompletedEventArgsCover>().Where(s => s.Date == Date && s.LangIso3 == LangIso3).FirstOrDefault();
            });
            DataTask.Start();
            return await DataTask;
        }

        public static async Task CacheScoresToDataBase(ScoresManager.GetScoresCompletedEventArgs scores, DateTime? Date, string LangIso3)
        {
            if (!EnableCaching)
                return;
            if (db == null)
                return;
            if (!Date.HasValue)
                return;
            if (scores == null)
                return;
            var CacheTask = new Task(async () => 
            {
                var NewDataT = new GetScoresCompletedEventArgsCover(scores, Date.Value, LangIso3);
                // The old row for the same date and language is removed before the insert, so each
                // date and language pair keeps one cached row.
                var OldData = await GetScoresCoverByDate(Date.Value, LangIso3);
                if (OldData != null)
                    db.Delete(OldData);
                db.Insert(NewDataT);
            });
            CacheTask.Start();
            await CacheTask;
        }
    }
}
