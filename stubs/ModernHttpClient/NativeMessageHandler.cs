// Stand-in for ModernHttpClient's NativeMessageHandler (an HTTP handler on the phone's own network stack; not served
// by NuGet). Here .NET's managed handler does the work, with its normal certificate checks.
using System.Net.Http;

namespace ModernHttpClient
{
	public class NativeMessageHandler : HttpClientHandler
	{
		public NativeMessageHandler()
		{
		}

		/// <summary>The two flags choose options of the platform's native stack, which has no counterpart here.</summary>
		public NativeMessageHandler(bool flag1, bool flag2, object cookieHandler = null)
		{
		}
	}
}
