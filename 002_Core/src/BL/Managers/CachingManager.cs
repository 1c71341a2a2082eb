using Core.BL.Frames;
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
    /// Stores score lists by date and language, and stores other data by section name and
    /// timestamp, in a single SQLite file in the personal folder.
    /// </summary>
    public static class CachingManager
    {
        public static bool EnableCaching = true;

        private static SQLiteConnection db;
        private const string DB_NAME = "oblevia.db3";
        static CachingManager()
        {
            InitializeDB();
        }

        static void InitializeDB()
        {
            try
            {
                string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DB_NAME);
                db = new SQLiteConnection(path, false);
                // With synchronous off, SQLite hands writes to the operating system without
                // waiting for them to reach disk. This trades durability on a crash or power loss
                // for faster inserts and deletes.
                db.Execute("PRAGMA synchronous = OFF");
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Any failure to open the database turns caching off for the process. Every public
                // method then returns null or default, or does nothing.
                EnableCaching = false;
            }
            
        }

        public static void ReInitializeDb()
        {
            var path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), DB_NAME);
            try
            {
                // The connection is closed before the file is deleted so the handle is released.
                // InitializeDB then creates a fresh empty database at the same path. Any exception
                // here is swallowed, and the previous connection object is kept.
                db.Close();
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                InitializeDB();
            }
            catch (Exception)
            { }
        }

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

        public static async Task PutData<T>(T Data, string Section, DateTime Timestamp)
        {
            if (!EnableCaching)
                return;
            if (db == null)
                return;
            if (Section == null)
                return;
            if (Data == null)
                return;
            await Task.Factory.StartNew(() =>
                {
                    SectionCover<T> OldData = null;
                    // Every row with this section name is deleted before the insert, so a section
                    // holds only the latest value.
                    var OldDatas = db.Table<SectionCover<T>>().Where(s => s.Section == Section);
                    foreach (var oldData in OldDatas)
                    {
                        OldData = oldData;
                        db.Delete(OldData);
                    }

                    var NewData = new SectionCover<T>(Data, Section, Timestamp);
                    db.Insert(NewData);
                });
        }

        public static async Task<T> GetData<T>(string Section,DateTime Expiration)
        {
            if (!EnableCaching)
                return default(T);
            if (db == null)
                return default(T);
            var DataTask = new Task<SectionCover<T>>(() =>
            {
                db.CreateTable<SectionCover<T>>();
                // Rows whose timestamp is earlier than Expiration count as expired and are not
                // returned.
                return db.Table<SectionCover<T>>().Where(s => s.Section == Section && s.Timestamp >= Expiration).FirstOrDefault();
            });
            DataTask.Start();
            var Data = await DataTask;
            if (Data != null)
            {
                var InnerData = await Data.GetCover<T>();
                if (InnerData != null)
                    return InnerData;
            }
            return default(T);
        }

        public static async Task<T> GetPersistentData<T>(string Section, DateTime Timestamp)
        {
            if (!EnableCaching)
                return default(T);
            if (db == null)
                return default(T);
            var DataTask = new Task<SectionCover<T>>(() =>
            {
                db.CreateTable<SectionCover<T>>();
                // Only a row with exactly this timestamp matches, so one section can hold several
                // values keyed by timestamp.
                return db.Table<SectionCover<T>>().Where(s => s.Section == Section && s.Timestamp == Timestamp).FirstOrDefault();
            });
            DataTask.Start();
            var Data = await DataTask;
            if (Data != null)
            {
                var InnerData = await Data.GetCover<T>();
                if (InnerData != null)
                    return InnerData;
            }
            return default(T);
        }

        public static async Task PutPersistentData<T>(T Data, string Section, DateTime Timestamp)
        {
            if (!EnableCaching)
                return;
            if (db == null)
                return;
            if (Section == null)
                return;
            if (Data == null)
                return;
            var CacheTask = new Task(async () =>
            {
                var NewData = new SectionCover<T>(Data, Section, Timestamp);
                var OldData = await GetPersistentData<T>(Section, Timestamp);
                // An existing row with the same section and timestamp is updated; otherwise a new
                // row is inserted.
                if (OldData != null)
                    db.Update(NewData);
                else
                    db.Insert(NewData);
            });
            CacheTask.Start();
            await CacheTask;
        }

        public static async Task LimitSectionSize<T>(string Section,int MaxRecordsCount)
        {
            if (!EnableCaching)
                return;
            if (db == null)
                return;
            if (Section == null)
                return;
            await Task.Factory.StartNew(() =>
            {
                // Rows after the first MaxRecordsCount, in the order the query returns them, are
                // deleted. A limit of 0 deletes every row in the section.
                var DataTask = db.Table<SectionCover<T>>().Where(s => s.Section == Section).Skip(MaxRecordsCount);
                foreach (var OldData in DataTask)
                    db.Delete(OldData);
            });
        }
    }
}
