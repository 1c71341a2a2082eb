/*
 * Packs a scores result together with the date and three-letter language code it was fetched for.
 * Those two values are kept as plain properties beside the blob, so they can be read without
 * unpacking.
 */
using System;

namespace Core.BL.Managers
{
    [Serializable]
    public class GetScoresCompletedEventArgsCover : BasePayloadCompletedEventArgsCover
    {
        #region Convenient properties
        public DateTime Date { get; set; }
        public String LangIso3 { get; set; }
        #endregion

        public GetScoresCompletedEventArgsCover() : base() { }
        public GetScoresCompletedEventArgsCover(ScoresManager.GetScoresCompletedEventArgs Args, DateTime Date, String LangIso3)
            : base(Args)
        {
            this.Date = Date;
            this.LangIso3 = LangIso3;
        }
    }
}
