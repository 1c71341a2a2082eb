/*
 * Caches values in a local SQLite file under the personal folder, storing each one in a
 * SectionCover<T> row keyed by a section name and a timestamp. The static constructor opens the
 * single shared connection once. If that fails, EnableCaching turns false and the put, get and
 * limit methods return early. PutData leaves one row per section, and GetData reads it back if its
 * timestamp is not before a cutoff. The persistent pair reads or writes the row at an exact
 * section and timestamp, and all database work runs on background tasks sharing the one
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using System.IO;
using System.Linq.Expressions;

namespace Core.BL.Managers
{
    public static partial class CachingManager
    {
        /// <summary>
        /// Cleared when opening the database fails. It can also be set from outside to switch
        /// caching off.
        /// </summary>
        public static bool EnableCaching = true;

        /// <summary>
        /// Shared by every method and background task; null until InitializeDB succeeds.
        /// </summary>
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
                // Stops SQLite from waiting for writes to reach disk, trading durability on a
                // crash or power loss for speed.
                db.Execute("PRAGMA synchronous = OFF");
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                EnableCaching = false;
            }
            
        }

        public static void ReInitializeDb()
        {
            var path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), DB_NAME);
            try
            {
                // Closes the connection before deleting the file, then reopens an empty database;
                // any exception in these steps is ignored.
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

        public static async Task PutData<T>(T Data, string Section, DateTime Timestamp)
        {
            if (!EnableCaching)
                return;
            if (db == null)
                return;
            // A null section or null data stores nothing.
            if (Section == null)
                return;
            if (Data == null)
                return;
            await Task.Factory.StartNew(() =>
                {
                    SectionCover<T> OldData = null;
                    // Deletes every existing row of the section, including rows written by
                    // PutPersistentData, so only the new row remains. This query expects the table
                    // to exist already; the get methods create it.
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
            // Created unstarted and then started, so the synchronous SQLite query runs off the
            // caller's thread.
            var DataTask = new Task<SectionCover<T>>(() =>
            {
                db.CreateTable<SectionCover<T>>();
                // Takes the first row stamped at or after the cutoff. For example, a row stored at
                // 10:00 is found for an Expiration of 09:30 and missed for 10:30.
                return db.Table<SectionCover<T>>().Where(s => s.Section == Section && s.Timestamp >= Expiration).FirstOrDefault();
            });
            DataTask.Start();
            var Data = await DataTask;
            if (Data != null)
            {
                // A null inner value falls through to default(T).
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
                // Matches the timestamp exactly, so each timestamp within a section addresses its
                // own row.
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
            // The async lambda makes this a Task<Task>. Unwrap waits for the inner work; without
            // it, the await would finish at the lambda's first await.
            var CacheTask = new Task<Task>(async () =>
            {
                var NewData = new SectionCover<T>(Data, Section, Timestamp);
                var OldData = await GetPersistentData<T>(Section, Timestamp);
                // Update matches rows by Id, so the new cover takes the existing row's Id.
                NewData.Id = db.Table<SectionCover<T>>().Where(s => s.Section == Section && s.Timestamp == Timestamp).FirstOrDefault()?.Id ?? 0;
                // An existing row is overwritten in place; otherwise a new row is inserted with Id
                // 0.
                if (OldData != null)
                    db.Update(NewData);
                else
                    db.Insert(NewData);
            });
            CacheTask.Start();
            await CacheTask.Unwrap();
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
                // The query has no ordering, so it removes whatever rows come after the first
                // MaxRecordsCount. With five rows and a limit of 3, the last two read are deleted.
                var DataTask = db.Table<SectionCover<T>>().Where(s => s.Section == Section).Skip(MaxRecordsCount);
                foreach (var OldData in DataTask)
                    db.Delete(OldData);
            });
        }
    }
}
