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

        public Settings()
        {
        }
    }
}
