using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.DAL;
using Core.DL;

namespace Core.BL.Managers
{
    /// <summary>
    /// Static holder of the offset dates are shown in. The type initializer selects the default
    /// offset, so CurrentTimeZone is never null unless a caller assigns null.
    /// </summary>
    public static class TimeZoneManager
    {
        public class TimeZone
        {
            public int ZoneTotalMinutes { get; protected set; }

            public string Description { get; protected set; }
            
            /// <summary>
            /// Количество целых часов в зоне
            /// (минуты не учитываются)
            /// </summary>
            public double ZoneTotalHours
            {
                // ZoneTotalMinutes / 60 is integer division and truncates toward zero before
                // Math.Round runs, so a -4:30 zone (-270) yields -4 and +4:30 (270) yields 4.
                get { return (Math.Round((double)(ZoneTotalMinutes / 60))); }
            }

            public TimeZone(int ZoneTotalMinutes, String Description = null)
            {
                this.ZoneTotalMinutes = ZoneTotalMinutes;
                this.Description = Description;
            }

            public string Title
            {
                get
                {
                    String ZoneSign = "";

                    // Only positive offsets get an explicit "+". Negative hours print their own
                    // minus through the format, and zero prints with no sign.
                    if (ZoneTotalMinutes > 0)
                    {
                        ZoneSign = "+";
                    }

                    long ZoneHours = ZoneTotalMinutes / 60;
                    // Abs keeps the minutes positive for negative zones. For -270, ZoneHours is -4
                    // and the minutes are |-270 + 240| = 30, giving "-04:30: " plus the
                    // description.
                    long ZoneMinutes = System.Math.Abs(ZoneTotalMinutes - (ZoneHours * 60));
                    return String.Format("{0}{1:00}:{2:00}: {3}", 
                        ZoneSign, ZoneHours, ZoneMinutes, Description);
                }
            }

            public override String ToString()
            {
                return Title;
            }

        }
        public class GetCurrentServerTimeEventArgs : BaseApiCallCompletedEventArgs
        {
            public DateTime? Date { get; set; }

            public GetCurrentServerTimeEventArgs(DateTime? Date, Core.DL.CallError error)
                : base(error)
            {
                this.Date = Date;
            }

            public GetCurrentServerTimeEventArgs(Core.DL.CallError error)
                : base(error)
            {
                this.Date = null;
            }
        }

        #region событийная модель

        /// <summary>
        /// Событие "Изменена текущая временная зона"
        /// </summary>
        public static event EventHandler CurrentTimeZoneChanged = delegate { };

        #endregion

        /// <summary>
        /// Index into TimeZonesList, where entry 17 is +3:00. It must stay in step with the list
        /// order if entries are added or removed.
        /// </summary>
        const int DefaultTimeZoneIndex = 17; //24-часовой формат

        #region Private fields
        private static TimeZone _currentTimeZone;
        #endregion

        #region Public Static members
        /// <summary>
        /// Список зон на 24-часовом циферблате, в интервале от -12:00 до 12:00,
        /// где:
        /// TimeZone.ZoneTotalMinutes - это количество минут в смещении
        /// TimeZone.Description - это текстовое описание зоны (например, город, в котором выбранное время соответствует полдню).
        /// Пример:
        /// "Россия, Красноярск"
        /// -12:00 соответствует на циферблате = 00:00, т.е. среднему времени (GMT без учета летнего)
        /// +12:00 соответствует на циферблате = 12:00 (GMT без учета летнего)
        /// </summary>
        public static List<TimeZone> TimeZonesList = new List<TimeZone>()
            { //24-часовой формат
            new TimeZone(-12 * 60, null),   //0 > -12:00, соответствует 00:00
            new TimeZone(-11 * 60, null),   //1 > -11:00
            new TimeZone(-10 * 60, null),   //2 > -10:00
            new TimeZone(-9 * 60, null),    //3 > -9:00
            new TimeZone(-8 * 60, null),    //4 > -8:00
            new TimeZone(-7 * 60, null),    //5 > -7:00
            new TimeZone(-6 * 60, null),    //6 > -6:00
            new TimeZone(-5 * 60, null),    //7 > -5:00
            new TimeZone(-4 * 60 - 30, null),//8 > -4:30
            new TimeZone(-4 * 60, null),    //9 > -4:00
            new TimeZone(-3 * 60 - 30, null),//10 > -3:30
            new TimeZone(-3 * 60, null),    //11 -> -3:00
            new TimeZone(-2 * 60, null),    //12 -> -2:00
            new TimeZone(-1 * 60, null),    //13 -> -1:00
            new TimeZone(0 * 60, null),     //14 -> 00:00, GMT
            new TimeZone(1 * 60, null),     //15 -> +1:00
            new TimeZone(2 * 60, null),     //16 -> +2:00
            new TimeZone(3 * 60, null),     //17 -> +3:00
            new TimeZone(3 * 60 + 30, null),     //18 -> +3:30
            new TimeZone(4 * 60, null),     //19 -> +4:00
            new TimeZone(4 * 60 + 30, null),     //20 -> +4:30
            new TimeZone(5 * 60, null),     //21 -> +5:00
            new TimeZone(6 * 60, null),     //22 -> +6:00
            new TimeZone(7 * 60, null),     //23 -> +7:00
            new TimeZone(8 * 60, null),     //24 -> +8:00
            new TimeZone(9 * 60, null),     //25 -> +9:00
            new TimeZone(10 * 60, null),    //26 -> +10:00
            new TimeZone(11 * 60, null),    //27 -> +11:00
            new TimeZone(12 * 60, null),    //28 -> +12:00, GMT
        };

        static TimeZoneManager()
        {
            // Assigning through CurrentTimeZone here raises CurrentTimeZoneChanged during type
            // initialization.
            ResetTimeZone();
        }

        /// <summary>
        /// Текущая установленная зона отображения дат
        /// </summary>
        public static TimeZone CurrentTimeZone 
        { 
            get
            {
                return _currentTimeZone;
            }
            set
            {
                _currentTimeZone = value;
                // The event starts with an empty delegate, so it is never null unless a handler
                // list is cleared. It fires on every assignment, even when the value is unchanged,
                // with a null sender and null args.
                if (CurrentTimeZoneChanged != null)
                    CurrentTimeZoneChanged(null, null);
            }
        }

        /// <summary>
        /// Установка зоны по умолчанию (+3 часа к Гринвичу)
        /// </summary>
        public static void ResetTimeZone()
        {
            SetDefaultTimeZone();
        }

        /// <summary>
        /// Установить часовой пояс по умолчанию
        /// </summary>
        public static void SetDefaultTimeZone()
        {
            CurrentTimeZone = TimeZonesList[(int)DefaultTimeZoneIndex];
        }

        /// <summary>
        /// Returns 0 at the default +3:00 entry, 1 for any lower index and -1 for any higher one.
        /// If the current zone is not in the list, IndexOf gives -1 and the result is 1.
        /// </summary>
        public static int CurrentDayShift
        {
            get
            {
                int index = CurrentTimeZoneIndex;
                if(index == DefaultTimeZoneIndex)
                    return 0;
                if(CurrentTimeZoneIndex < DefaultTimeZoneIndex)
                    return 1;
                return -1;
            }
        }

        /// <summary>
        /// Индекс текущего часового пояса
        /// </summary>
        public static int CurrentTimeZoneIndex
        {
            get
            {
                // This uses reference equality, so a TimeZone built outside the list gives -1.
                return TimeZonesList.IndexOf(CurrentTimeZone);
            }
            set
            {
                // Out-of-range values are ignored silently, and the current zone and event stay
                // untouched.
                if (value >= 0 && value < TimeZonesList.Count)
                {
                    CurrentTimeZone = TimeZonesList[value];
                }
            }
        }

        /// <summary>
        /// Получить текущую серверную дату и время с возможностью отмены запроса
        /// WARNING: Отсутствует обработка результата
        /// </summary>
        /// <param name="token">Токен отмены запроса.</param>
        /// <returns>Возвращает значение текущих даты и времени, либо null, если не получилось</returns>
        public async static Task<GetCurrentServerTimeEventArgs> GetCurrentServerTimeTaskAsync(
            CancellationToken token)
        {
            return await Core.DAL.TimeZoneManager.GetCurrentServerTimeTaskAsync(token, LanguageMapper.CurrentLanguage);
        }

        /// <summary>
        /// Установить системную временную зону
        /// </summary>
        public static void SetSystemTimeZone()
        {
            try
            {
                // Only the base offset is read, so daylight saving is not applied. The cache is
                // cleared after this read, which affects later reads only.
                double systemTotalMinutesGMT = System.TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes;
                //сброс кеширования
                System.TimeZoneInfo.ClearCachedData();

                //ищем, может, в списке есть
                TimeZone timeZone =
                    TimeZonesList
                    .Where(a => a.ZoneTotalMinutes == systemTotalMinutesGMT)
                    .FirstOrDefault();

                //если есть
                if (timeZone != null)
                {
                    CurrentTimeZone = timeZone;
                }
            }
            catch (Exception)
            {
                //по какой-то причине обицели чет, выставляем, как дефолт
                SetDefaultTimeZone();
            }
        }

        /// <summary>
        /// This is in whole hours and is multiplied by 60 for the lookup, so half-hour entries such
        /// as +3:30 can never be chosen from it.
        /// </summary>
        public static long ApiTimezone = 3;//current timezone of api

        /// <summary>
        /// Установить временную зону согласно часовому поясу, сообщенному API
        /// </summary>
        public static void SetApiTimeZone()
        {
            try
            {
                TimeZone timeZone = 
                    TimeZonesList
                    .Where(a => a.ZoneTotalMinutes == ApiTimezone * 60)
                    .FirstOrDefault();

                // If no entry matches, the current zone stays unchanged and the default is not
                // applied.
                if (timeZone != null)
                    CurrentTimeZone = timeZone;
            }
            catch (Exception)
            {
                //по какой-то причине обицели чет, выставляем, как дефолт
                SetDefaultTimeZone();
            }
        }

        #endregion

    }
}
