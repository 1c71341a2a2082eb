using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using Core.DL;
using Core.DAL;

namespace Core.BL.Managers
{
    public static class UpdateManager
    {
        #region Static Part

        /// <summary>
        /// Периодичность обновления данных о существующих обновлениях
        /// </summary>
        public const long UpdatesCheckPeriod = 4 * 60 * 60 * 1000;

        public delegate void DownloadProgressChangedEventHandler(long total, long completed);
        public delegate void StateChangedEventHandler(UpdateDownloader.StateEnum state, string Message);

        /// <summary>
        /// The app names the same three results in its own words: no update (No, NO_UPDATE), an
        /// update that may wait (Available, APK_UPDATE), an update required before going on (Required, Forcibly).
        /// MLDPI_UPDATE is an update of the app's data that the menu shows like an app update; Unavailable is a
        /// check that gave no answer (the app's version check starts from it and reports it as not completed).
        /// </summary>
        public enum UpdateAvailabilityEnum
        {
            None,
            Minor,
            Major,
            MLDPI_UPDATE,
            No = None,
            NO_UPDATE = None,
            Unavailable = -1,
            Available = Minor,
            APK_UPDATE = Minor,
            Required = Major,
            Forcibly = Major
        }

        /// <summary>
        /// Action of the intent that asks the start screen to update the app.
        /// </summary>
        public const string UPDATE_INTENT = "UPDATE_APP";

        /// <summary>
        /// Extra of that intent: false starts the download without asking first (the start screen's
        /// USER_DECLINED_MINOR extra).
        /// </summary>
        public const string UPDATE_NO_UI_EXTRA_NAME = "USER_DECLINED_MINOR";

        /// <summary>
        /// Broadcast of a finished update check.
        /// </summary>
        public const string UPDATES_CHECKED = "UPDATES_CHECKED";

        /// <summary>
        /// Local settings where the update check keeps the latest and the minimal supported version code
        /// (the periodic service writes them under these names).
        /// </summary>
        public const string KEY_VERSION_CODE = "LATEST_VERSION";
        public const string KEY_MINIMAL_SUPPORTED_VERSION_CODE = "MINIMAL_VERSION";

        private static object sync_obj = new object();
        private static UpdateDownloader updateDownloader;
        /// <summary>
        /// An empty default delegate means the event can be raised without a null check, even with
        /// no subscribers.
        /// </summary>
        private static DownloadProgressChangedEventHandler _downloadProgressChanged = delegate { };
        private static StateChangedEventHandler _stateChanged = delegate { };

        /// <summary>
        /// Версия установленного обновления
        /// </summary>
        public static string InstalledVersion;

        /// <summary>
        /// Subscribers are kept in static fields, so they stay attached for the life of the process
        /// until removed.
        /// </summary>
        public static event DownloadProgressChangedEventHandler DownloadProgressChanged
        {
            add { _downloadProgressChanged += value; }
            remove { try { _downloadProgressChanged -= value; } catch { } }
        }

        public static event StateChangedEventHandler StateChanged
        {
            add { _stateChanged += value; }
            remove { try { _stateChanged -= value; } catch { } }
        }

        static UpdateManager()
        {
            InstalledVersion = "120";
        }

        /// <summary>
        /// Double-checked lock, so only one downloader is created and its events are forwarded
        /// once; later calls skip the lock.
        /// </summary>
        private static void EnsureDownloader()
        {
            if (updateDownloader == null)
            {
                lock (sync_obj)
                {
                    if (updateDownloader == null)
                    {
                        updateDownloader = new UpdateDownloader();
                        updateDownloader.DownloadProgressChanged += _DownloadProgressChanged;
                        updateDownloader.StateChanged += _StateChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Сброс состояния объекта UpdateDownloader
        /// </summary>
        public static void ResetDownloaderState()
        {
            EnsureDownloader();
            updateDownloader.ResetState();
        }

        public static UpdateDownloader.StateEnum DownloaderState
        {
            get
            {
                EnsureDownloader();
                return updateDownloader.State;
            }
        }

        /// <summary>
        /// Прогресс загрузки данных
        /// </summary>
        public static Tuple<long, long> DownloaderProgress
        {
            get
            {
                EnsureDownloader();
                return updateDownloader.Progress;
            }
        }

        /// <summary>
        /// Загружает файл обновления
        /// </summary>
        /// <param name="urls"></param>
        /// <param name="filename"></param>
        /// <param name="token"></param>
        public static async Task DownloadUpdateTaskAsync(string[] urls, string filename, CancellationToken token)
        {
            EnsureDownloader();

            // A new Random on each call is seeded by the clock, so calls made very close together
            // may pick the same mirror.
            Random rnd = new Random();
            var url = "";
            // With a null or empty list the url stays empty, so the download fails and ends in
            // DownloadError.
            if (urls != null && urls.Count() > 0)
                url = urls[rnd.Next(urls.Count())];

            await updateDownloader.DownloadNewVersion(url, filename, token);
        }


        private static void _StateChanged(UpdateDownloader.StateEnum state, string Message)
        {
            _stateChanged(state, Message);
        }

        private static void _DownloadProgressChanged(long total, long completed)
        {
            _downloadProgressChanged(total, completed);
        }

        /// <summary>
        /// Получает информацию о доступности обновления
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static async Task<GetUpdateInfoCompletedEventArgs> GetUpdateInfoTaskAsync(System.Threading.CancellationToken token, Core.DL.UpdateSource.AppType AppType, string LangIso3)
        {
            return await Core.DAL.UpdateManager.GetUpdateInfoTaskAsync(token, AppType, LangIso3);
        }
        #endregion


        public class UpdateDownloader
        {
            #region Static part

            public delegate void DownloadProgressChangedEventHandler(long total, long completed);
            public delegate void StateChangedEventHandler(StateEnum state, string Message);

            public enum StateEnum
            {
                /// <summary>
                /// Простой
                /// </summary>
                Idle,

                /// <summary>
                /// Загрузка файла
                /// </summary>
                Downloading,

                /// <summary>
                /// Ошибка при загрузке файла
                /// </summary>
                DownloadError,

                /// <summary>
                /// Загрузка отменена
                /// </summary>
                DownloadCanceled,

                /// <summary>
                /// Загрузка завершена
                /// </summary>
                DownloadCompleted,

                /// <summary>
                /// The app's names of the same states.
                /// </summary>
                None = Idle,
                Started = Downloading,
                Failed = DownloadError,
                DonePartly = DownloadCanceled,
                DoneFully = DownloadCompleted

            };

            private DownloadProgressChangedEventHandler _downloadProgressChanged;
            private StateChangedEventHandler _stateChanged;

            #endregion

            /// <summary>
            /// Событие изменения прогресса загрузки файла
            /// </summary>
            public event DownloadProgressChangedEventHandler DownloadProgressChanged
            {
                add { _downloadProgressChanged += value; }
                remove { try { _downloadProgressChanged -= value; } catch { } }
            }

            /// <summary>
            /// Событие при изменении состояния загрузки
            /// </summary>
            public event StateChangedEventHandler StateChanged
            {
                add { _stateChanged += value; }
                remove { try { _stateChanged -= value; } catch { } }
            }

            private StateEnum state;
            private string stateMessage;
            private long _total, _completed;

            /// <summary>
            /// Конструктор
            /// </summary>
            public UpdateDownloader()
            {
                _downloadProgressChanged = delegate { };
                _stateChanged = delegate { };
                stateMessage = "";
            }


            /// <summary>
            /// Состояние загрузчика
            /// </summary>
            public StateEnum State
            {
                get
                {
                    return state;
                }
            }

            /// <summary>
            /// Прогресс загрузки файла
            /// </summary>
            public Tuple<long, long> Progress
            {
                // A new tuple is built on each call, so total and completed are read as one pair,
                // though not atomically with respect to the download loop.
                get { return new Tuple<long, long>(_total, _completed); }
            }

            /// <summary>
            /// Сообщение о состоянии состояния при неуспешной загрузке
            /// </summary>
            public string StateMessage
            {
                get { return stateMessage.ToString(); }
            }


            /// <summary>
            /// Установка состояния загрузки
            /// </summary>
            /// <param name="state"></param>
            /// <param name="stateMessage"></param>
            protected void SetState(StateEnum state, string stateMessage)
            {
                this.state = state;
                this.stateMessage = stateMessage;
                _stateChanged(this.state, this.stateMessage);
            }


            /// <summary>
            /// Сбрасывает состояние загрузчика
            /// </summary>
            public void ResetState()
            {
                // The state is left alone while a download is running, so that a reset cannot hide
                // an active transfer.
                if (state == StateEnum.Downloading) return;

                SetState(StateEnum.Idle, "");
                _total = 0;
                _completed = 0;
            }


            /// <summary>
            /// Загружает новую версию с адреса url на локальный диск
            /// </summary>
            /// <param name="url"></param>
            /// <param name="filepath"></param>
            /// <param name="token"></param>
            public async Task DownloadNewVersion(string url, string filepath, CancellationToken token)
            {
                // A second call while a download is running returns immediately without waiting
                // for the first one, so the caller's task completes before the file is ready.
                if (state == StateEnum.Downloading) return;

                // Counters are cleared before switching to Downloading so that subscribers
                // reacting to the state change read 0 of 0 rather than the previous run's numbers.
                _completed = 0;
                _total = 0;
                SetState(StateEnum.Downloading, "");

                try
                {
                    using (WebClient wc = new WebClient())
                    {
                        wc.Headers.Add(f.a(28535), Core.DL.BaseSource.UserAgent);
                        using (Stream stream = await wc.OpenReadTaskAsync(url))
                        {
                            byte[] buff = new byte[4096];

                            // Content-Length is required up front because the completion check
                            // compares the bytes received with this value.
                            _total = long.Parse(wc.ResponseHeaders[HttpResponseHeader.ContentLength]);
                            // The old file is removed first, since opening with OpenOrCreate would
                            // otherwise keep any trailing bytes of a longer previous file.
                            if (File.Exists(filepath))
                                File.Delete(filepath);
                            using (FileStream fs = File.Open(filepath, FileMode.OpenOrCreate))
                            {
                                fs.Seek(0, SeekOrigin.Begin);

                                int bytesLength;
                                // Cancellation is checked both here and through ReadAsync; leaving
                                // the loop this way ends with fewer bytes than expected, which the
                                // finally block reports as cancelled.
                                while (!token.IsCancellationRequested)
                                {
                                    bytesLength = await stream.ReadAsync(buff, 0, buff.Length, token);
                                    // A zero-length read marks the end of the stream; one final
                                    // progress event is raised so listeners see the last totals
                                    // before the loop ends.
                                    if (bytesLength == 0)
                                    {
                                        await Task.Yield();
                                        _downloadProgressChanged(_total, _completed);
                                        break;
                                    }

                                    // The counter is advanced before the write, so if the write
                                    // throws, the reported progress includes bytes that never
                                    // reached the file.
                                    _completed += bytesLength;
                                    await fs.WriteAsync(buff, 0, bytesLength);

                                    _downloadProgressChanged(_total, _completed);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a missing Content-Length header, a non-numeric value,
                    // a bad url or an OperationCanceledException from ReadAsync, lands here; the
                    // finally block may then overwrite DownloadError with DownloadCanceled when
                    // the token was cancelled.
                    SetState(StateEnum.DownloadError, ex.Message);
                }
                finally
                {
                    // Completion is judged only by byte count against Content-Length; an empty
                    // body (0 of 0) never counts as completed. If neither branch matches after a
                    // normal exit, e.g. the stream ended early without cancellation, the state
                    // becomes DownloadError so that later downloads and ResetState are not blocked.
                    if (_completed > 0 && _completed == _total)
                        SetState(StateEnum.DownloadCompleted, "");
                    else if (token.IsCancellationRequested)
                        SetState(StateEnum.DownloadCanceled, f.a(28490));
                    else if (state == StateEnum.Downloading)
                        SetState(StateEnum.DownloadError, "");
                }

            }

        }

        /// <summary>
        /// Аргументы события получения информации о доступности обновления
        /// </summary>
        public class GetUpdateInfoCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            private string actual;
            private string minimal;
            private string hash;
            private string urlUpdateDownload;
            private List<string> hashes;
            private List<string> urls;

            /// <summary>
            /// Актуальная версия обновления
            /// </summary>
            public string Actual { get => actual; set => actual = value; }

            /// <summary>
            /// Минимально-необходимая версия обновления
            /// </summary>
            public string Minimal { get => minimal; set => minimal = value; }

            /// <summary>
            /// Хэш-сумма файла обновления
            /// </summary>
            public string Hash { get => hash; set => hash = value; }

            /// <summary>
            /// Ссылка на актуальный файл обновления
            /// </summary>
            public string UpdateDownloadUrl { get => urlUpdateDownload; set => urlUpdateDownload = value; }

            public List<string> Hashes { get => hashes; set => hashes = value; }

            public List<string> Urls { get => urls; set => urls = value; }

            public GetUpdateInfoCompletedEventArgs(CallError CallError)
            : base(CallError)
            {
                Hashes = new List<string>();
                Urls = new List<string>();
            }



            /// <summary>
            /// Доступность, какого рода обновлений
            /// </summary>
            public UpdateAvailabilityEnum UpdateAvailability
            {
                get
                {
                    try
                    {
                        // Versions are compared as whole numbers, so values such as "1.2" fail to
                        // parse and fall into the catch.
                        long iVersion = long.Parse(InstalledVersion),
                            actual = long.Parse(Actual),
                            minimal = long.Parse(Minimal);

                        // The minimum version is checked first: a build below the minimum is a
                        // required update even when it is also below the current version. For
                        // example, installed 120, minimal 125 and actual 130 gives Major; minimal
                        // 110 and actual 130 gives Minor.
                        if (iVersion < minimal)
                            return UpdateAvailabilityEnum.Major;
                        else if (iVersion < actual)
                            return UpdateAvailabilityEnum.Minor;
                        else
                            return UpdateAvailabilityEnum.None;
                    }
                    catch (Exception ex)
                    {
                        return UpdateAvailabilityEnum.None;
                    }
                }
            }

            public string GetUpdateDownloadUrl()
            {
                // A single UpdateDownloadUrl is used only when the mirror list is empty or null;
                // otherwise a random mirror is picked so the load is spread.
                if (Urls == null || Urls.Count < 1)
                {
                    return UpdateDownloadUrl;
                }
                Random rnd = new Random();
                return Urls[rnd.Next(Urls.Count)];
            }

            public bool CheckHash(string hash)
            {
                if (string.IsNullOrEmpty(hash)) return false;

                // With no hash list, the single Hash must be non-empty and match exactly, with the
                // comparison ordinal and case-sensitive. An empty argument is always rejected.
                if (Hashes == null || Hashes.Count < 1)
                    return !string.IsNullOrEmpty(Hash) && string.Equals(Hash, hash);

                // With a list present, the single Hash is ignored and any listed value is
                // accepted, compared case-sensitively.
                return Hashes.Contains(hash);
            }
        }

    }
}
