namespace Core.BL
{
    using Core.DL;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Settings shared by Core; the constructor only allows plain instantiation.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Put between the symbols of a toto bet line (BetsManager.GetTotoBetsCompletedEventArgs.BetItemData).
        /// </summary>
        public static string Separator = ", ";

        /// <summary>
        /// Keys of the user's settings (SettingsManager.IsSettingEnabled) that ask to confirm incoming changes of the
        /// line and of the live cart before a checkout; each is its own name.
        /// </summary>
        public const string ttlIncomingChanges = "ttlIncomingChanges";
        public const string ttlIncomingChangesLive = "ttlIncomingChangesLive";

        public Settings()
        {
        }
    }
}
