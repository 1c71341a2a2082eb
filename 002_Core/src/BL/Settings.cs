namespace Core.BL
{
    using Core.DL;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// No members yet; the constructor only allows plain instantiation.
    /// </summary>
    public class Settings
    {
        public Settings()
        {
        }
    }
}
