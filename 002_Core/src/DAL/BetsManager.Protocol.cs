using System.Collections.Generic;
using System.Threading.Tasks;
using Core.DL;
using WebSocketMessageReceivedEventArgs = Core.BL.Managers.BetsManager.WebSocketMessageReceivedEventArgs;

namespace Core.DAL
{
	/// <summary>
	/// The socket-message handler moved here from BetsManager.cs: it reads messages through a transform
	/// (BetsSource.DoTheTransformAsync, LaunchArgs, MesageArgs, JSONEngine, GetOddTypesAsync) that exists nowhere, so this
	/// piece is left out; ProcessWebSocketMessageRawData (BetsManager.SocketMessages.cs) handles the socket messages.
	/// </summary>
	public partial class BetsManager
	{
		/// <summary>
		/// Turns one raw push message into parsed arguments. The payload's "data" field is
		/// re-serialized into ResponseData, and the odds types are loaded for every message that
		/// has content.
		/// </summary>
		private static async Task<WebSocketMessageReceivedEventArgs> WebMessageRawDataReceived(
			WebSocketMessageRawDataReceivedEventArgs args)
		{
			var r = new WebSocketMessageReceivedEventArgs();

			r.MesageArgs = await _me.src.DoTheTransformAsync(args.LaunchArgs);
			if (r.MesageArgs.ResponseContent != null)
			{
				var data = JSONEngine.Deserialize<Dictionary<string, object>>(r.MesageArgs.ResponseContent)["data"];
				r.ResponseData = JSONEngine.SerializeDynamic(data);
				var oddTypes = await GetOddTypesAsync(r.MesageArgs);
				switch (args.MessageType)
				{
					case WebSocketMessageRawDataReceivedEventArgs.MessageTypes.Sports:
						// Sports messages pass the token from the sports result to BetsSource only
						// when odds types were loaded. Otherwise the stored token is left
						// unchanged.
						if (oddTypes != null)
						{
							var arg = await GetSportsAsync(r.MesageArgs, oddTypes);
							BetsSource.AuthorizationTokenInternal = arg.AuthorizationToken;
						}
						break;
				}
			}

			return r;
		}


		/// <summary>
		/// Handler is async void, so an exception from parsing is not observed by the caller.
		/// Subscribers are raised only after parsing completes.
		/// </summary>
		private async void WebMessageRawDataReceived(object sender, WebSocketMessageRawDataReceivedEventArgs args)
		{
			var args2 = await WebMessageRawDataReceived(args);

			WebSocketMessageReceivedEvent(args2);
		}
	}
}
