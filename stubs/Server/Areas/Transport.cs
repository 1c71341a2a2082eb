// Stand-in for the betting server: the transport area (server lists, server time, server check, error reports, the
// WebSocket channels). Seed: data/transport.json.
using System;
using System.Collections.Generic;
using System.Linq;
using Core.DL;

namespace Server.Areas
{
	public sealed class Transport : IArea
	{
		readonly object sync = new object();
		Dictionary<string, object> sources;
		readonly List<string> reports = new List<string>();

		public void Map(Api api)
		{
			sources = (Dictionary<string, object>)api.Seed.Load("transport.json")["sources"];
			api.Get("getSources", request => Reply.Ok(new Dictionary<string, object> { { "response", EncryptedSources(request) } }));
			api.Get("sources", request => Reply.Text(EncryptedSources(request)));
			api.Get("_server_check", request => Reply.Text("test"));
			api.Get("INTAPI/apigetServerTimestamp", request => Reply.Ok(new Dictionary<string, object> { { "unixTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds() } }));
			api.Post("live/report", Report);
			api.Channel("lanleza");
			api.Channel("linebets");
			api.Channel("lscores");
		}

		/// <summary>
		/// The server lists, encrypted with the client's cipher. A server without Port is this server's port; "{port}" in
		/// an api_url is this server's port too.
		/// </summary>
		string EncryptedSources(ApiRequest request)
		{
			Dictionary<string, object> lists;
			lock (sync)
				lists = new Dictionary<string, object>
				{
					{ "servers", WithPort((List<object>)sources["servers"], request.LocalPort) },
					{ "websocket_servers", WithPort((List<object>)sources["websocket_servers"], request.LocalPort) },
					{ "apis", ((List<object>)sources["apis"]).Cast<Dictionary<string, object>>()
						.Select(api => new Dictionary<string, object> { { "api_url", ((string)api["api_url"]).Replace("{port}", request.LocalPort.ToString()) } }).ToList() }
				};
			return BaseSource.configCihper.Encrypt(fastJSON.JSON.ToJSON(lists));
		}

		static List<Dictionary<string, object>> WithPort(List<object> servers, int port)
		{
			return servers.Cast<Dictionary<string, object>>().Select(server =>
			{
				var copy = new Dictionary<string, object>(server);
				if (!copy.ContainsKey("Port"))
					copy.Add("Port", (long)port);
				return copy;
			}).ToList();
		}

		/// <summary>
		/// The error reports received so far.
		/// </summary>
		public List<string> Reports
		{
			get
			{
				lock (sync)
					return reports.ToList();
			}
		}

		/// <summary>
		/// Keeps the reports posted as report[0], report[1]...
		/// </summary>
		Reply Report(ApiRequest request)
		{
			List<string> received = request.FormFields.Where(f => f.Key.StartsWith("report[")).Select(f => f.Value).ToList();
			if (received.Count == 0)
				return Reply.Error(400, "No report in the request");
			int stored;
			lock (sync)
			{
				reports.AddRange(received);
				stored = reports.Count;
			}
			return Reply.Ok(new Dictionary<string, object> { { "received", (long)received.Count }, { "stored", (long)stored } });
		}
	}
}
