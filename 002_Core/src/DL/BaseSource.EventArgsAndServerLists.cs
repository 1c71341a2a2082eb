/*
 * Builds the event data for CUD messages and for a finished sources call, and fills the static
 * server lists. GetSourcesCompletedEventArgs decrypts its payload with configCihper and hands the
 * plain text to ParseSources during construction. LoadServerLists decrypts in place each public
 * static field whose name starts with "src", then builds the source, server and websocket lists
 * from decrypted resources. It overwrites those fields with their decrypted text, so calling it a
 * second time would decrypt plain text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Core.BL;
using Core.CoreUtils;
using Core.Properties;
using Resources = Core.Properties.Resources;

namespace Core.DL
{
	public partial class BaseSource
	{
		public class CudEventArgs : EventArgs
		{
			private string _message;

			public CudEventArgs (string messageData)
			{
				_message = messageData;
			}

			public string CUD {
				set {
					// The setter locks on the outer class's _webSocketStateLock, so it shares that
					// lock with the websocket state.
					lock (_webSocketStateLock)
						this._message = value;
				}

				get {
					return _message;
				}
			}
		}

		public class GetSourcesCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			private string _encSources;

			private Tuple<List<CoreServer>, List<CoreWebsocketServer>, List<string>> _sources;

			public string EncSources {
				get { return this._encSources; }
				protected set { this._encSources = value; }
			}

			public Tuple<List<CoreServer>, List<CoreWebsocketServer>, List<string>> Sources {
				get { return this._sources; }
				protected set { this._sources = value; }
			}

			public GetSourcesCompletedEventArgs (string EncSources, CallError Error)
				: base (Error)
			{
				this.EncSources = EncSources;

				// Decryption and parsing both run here, so an exception from either one is thrown
				// by this constructor.
				Sources = ParseSources (configCihper.Decrypt (EncSources));
			}
		}

		static void LoadServerLists ()
		{
			// The match is case-sensitive, so a field named "Src..." is left untouched.
			var props = typeof(BaseSource)
				.GetFields (System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
				.Where (f => f.Name.StartsWith ("src", false, CultureInfo.InvariantCulture))
				.ToArray ();

			foreach (var field in props) {
				var fieldValue = field.GetValue (null).ToString ();

				var decryptedFieldValue = configCihper.Decrypt (fieldValue);

				field.SetValue (null, decryptedFieldValue);
			}

			_coreSources = new List<string> { configCihper.Decrypt (Resources.configIP) };

			_coreServers = new List<CoreServer> {
				/*ip1*/
				new CoreServer (configCihper.Decrypt (Resources.configCoreIP1), null, null, 1, 0),
				/*ip2*/
				new CoreServer (configCihper.Decrypt (Resources.configCoreIP2), null, null, 1, 0),
				/*ip3*/
				new CoreServer (configCihper.Decrypt (Resources.configCoreIP3), null, null, 1, 0)
			};

			_coreWebsocketServers = new List<CoreWebsocketServer> {
				/*wsip1*/
				new CoreWebsocketServer (configCihper.Decrypt (Resources.configCoreWebsocketIP1), null, null, 1, 0),
				/*wsip2*/
				new CoreWebsocketServer (configCihper.Decrypt (Resources.configCoreWebsocketIP2), null, null, 1, 0),
				/*wsip3*/
				new CoreWebsocketServer (configCihper.Decrypt (Resources.configCoreWebsocketIP3), null, null, 1, 0)
			};
		}
	}
}
