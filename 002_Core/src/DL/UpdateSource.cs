using System.Threading.Tasks;
using System.Threading;

namespace Core.DL
{
	public class UpdateSource: BaseSource
	{
		/// <summary>
		/// Возвращает информацию о доступных обновлениях.
		/// </summary>
		public Task<ApiCallCompletedEventArgs> GetUpdateInfo( CancellationToken token, AppType appType, string langIso3)
		{
			// The query string starts here, so the language parameter that follows is called with
			// false.
			string url = "/INTAPI/api" + API_METHOD_GET_UPDATE_INFO + "?appType={0}";
			// The enum is sent as its integer, for example Android becomes appType=1.
			url = string.Format( url, (int)appType);
			url += GetLangUrlParam(langIso3, false);
			if (TEST) { url += TestString; }
			return GetApiRequestTask(url, token);
		}

		/// <summary>
		/// These numbers go into the URL, so existing values must not change.
		/// </summary>
		public enum AppType{
			Android = 1,
			Iphone = 2,
			DesktopWin = 3,
			TerminalClient = 4,
			TerminalServer = 5,
			AndroidLite = 6,
			AndroidCash = 7,
			AppleCash = 8,
			DesktopBelarus = 9,
			AndroidBelarus = 10,
			/// <summary>
			/// The app (GUIAndroid) names its own type Gui: the Android client.
			/// </summary>
			Gui = Android
		}
	}
}
