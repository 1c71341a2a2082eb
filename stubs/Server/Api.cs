// Stand-in for the betting server: the API's routing, the reply envelope, the WebSocket channels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
	/// <summary>
	/// One area of the API (its endpoints, its state, its seed file). Every IArea in the assembly is made once per
	/// server and maps its endpoints; an area adds itself by adding its file.
	/// </summary>
	public interface IArea
	{
		void Map(Api api);
	}

	/// <summary>
	/// The seed files in data/, read as JSON objects.
	/// </summary>
	public sealed class Seed
	{
		readonly string folder;

		public Seed(string folder)
		{
			this.folder = folder;
		}

		public Dictionary<string, object> Load(string file)
		{
			return (Dictionary<string, object>)fastJSON.JSON.Parse(File.ReadAllText(Path.Combine(folder, file)));
		}
	}

	/// <summary>
	/// One call of the API: its method (the path after /api/v1/), query, form fields and headers.
	/// </summary>
	public sealed class ApiRequest
	{
		readonly HttpContext context;
		readonly IFormCollection form;
		readonly Dictionary<string, string> pathQuery;

		public ApiRequest(HttpContext context, string method, IFormCollection form, Dictionary<string, string> pathQuery = null)
		{
			this.context = context;
			this.form = form;
			this.pathQuery = pathQuery;
			Method = method;
		}

		public string Method { get; }

		/// <summary>The port the call came in on.</summary>
		public int LocalPort { get { return context.Connection.LocalPort; } }

		/// <summary>
		/// A query parameter: after the '?', or written straight after the method's name (see Api.Dispatch).
		/// </summary>
		public string Query(string name)
		{
			if (context.Request.Query.TryGetValue(name, out var value))
				return value.ToString();
			return pathQuery != null && pathQuery.TryGetValue(name, out var inPath) ? inPath : null;
		}

		public string Form(string name)
		{
			return form != null && form.TryGetValue(name, out var value) ? value.ToString() : null;
		}

		public IEnumerable<KeyValuePair<string, string>> FormFields
		{
			get { return form == null ? Enumerable.Empty<KeyValuePair<string, string>>() : form.Select(f => new KeyValuePair<string, string>(f.Key, f.Value.ToString())); }
		}

		public IFormFileCollection Files { get { return form?.Files; } }

		public string Header(string name)
		{
			return context.Request.Headers.TryGetValue(name, out var value) ? value.ToString() : null;
		}
	}

	/// <summary>
	/// A reply: the envelope {result, state, action} the client's CheckResponse reads, or a plain text body.
	/// </summary>
	public sealed class Reply
	{
		object body;

		public static Reply Ok(Dictionary<string, object> state, long action = 0)
		{
			var envelope = new Dictionary<string, object> { { "result", true }, { "state", state } };
			if (action != 0)
				envelope.Add("action", action);
			return new Reply { body = envelope };
		}

		public static Reply Error(long code, string text, long action = 0)
		{
			var envelope = new Dictionary<string, object> { { "result", false }, { "state", new Dictionary<string, object> { { "code", code }, { "text", text } } } };
			if (action != 0)
				envelope.Add("action", action);
			return new Reply { body = envelope };
		}

		public static Reply Text(string text)
		{
			return new Reply { body = text };
		}

		internal Task Write(HttpContext context)
		{
			if (body is string text)
			{
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.ContentLength = System.Text.Encoding.UTF8.GetByteCount(text);
				return context.Response.WriteAsync(text);
			}
			context.Response.ContentType = "application/json; charset=utf-8";
			return context.Response.WriteAsync(JsonSerializer.Serialize(body));
		}
	}

	/// <summary>
	/// An open WebSocket of a client: its channel and the path it asked for (language, events or sports).
	/// </summary>
	public sealed class ChannelSocket
	{
		public string Channel { get; internal set; }
		public string Path { get; internal set; }
		public WebSocket Socket { get; internal set; }
	}

	/// <summary>
	/// The API's endpoints (by method and verb) and WebSocket channels.
	/// </summary>
	public sealed class Api
	{
		readonly Dictionary<string, Func<ApiRequest, Reply>> gets = new Dictionary<string, Func<ApiRequest, Reply>>();
		readonly Dictionary<string, Func<ApiRequest, Reply>> posts = new Dictionary<string, Func<ApiRequest, Reply>>();
		readonly List<string> channels = new List<string>();
		readonly List<ChannelSocket> sockets = new List<ChannelSocket>();

		public Api(Seed seed)
		{
			Seed = seed;
		}

		public Seed Seed { get; }

		/// <summary>The areas this API is made of, as the server made them (tests reach an area's state through it).</summary>
		public List<IArea> Areas { get; } = new List<IArea>();

		public void Get(string method, Func<ApiRequest, Reply> handler)
		{
			gets.Add(method, handler);
		}

		public void Post(string method, Func<ApiRequest, Reply> handler)
		{
			posts.Add(method, handler);
		}

		/// <summary>Accepts WebSockets on /channel/...</summary>
		public void Channel(string channel)
		{
			channels.Add(channel);
		}

		/// <summary>The sockets open now.</summary>
		public List<ChannelSocket> Sockets
		{
			get { lock (sockets) return sockets.ToList(); }
		}

		internal void MapTo(WebApplication app)
		{
			app.Map("/api/v1/{**method}", Dispatch);
			// Some sources write the method straight after BaseUrl, without '/': /api/v1getNotifications.
			app.Map("/api/v1{method}", Dispatch);
			app.Map("/api/v1{method}/{**rest}", Dispatch);
			foreach (string channel in channels)
				app.Map("/" + channel + "/{**path}", context => Accept(context, channel));
		}

		async Task Dispatch(HttpContext context)
		{
			string method = (string)context.Request.RouteValues["method"] ?? "";
			// A method written straight after /api/v1 may go on with path segments (getEventStatistics/{link}).
			if (context.Request.RouteValues["rest"] is string rest)
				method += "/" + rest;
			bool post = HttpMethods.IsPost(context.Request.Method);
			IFormCollection form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : null;
			Dictionary<string, Func<ApiRequest, Reply>> handlers = post ? posts : gets;
			Func<ApiRequest, Reply> handler;
			Dictionary<string, string> pathQuery = null;
			if (!handlers.TryGetValue(method, out handler))
			{
				// Many sources write query parameters straight after the method's name, without '?'
				// (resetPaypasssToken=...&lng-id=2): the longest method the path starts with takes the call, and
				// the rest of the path is read as its query.
				string known = handlers.Keys.Where(m => method.StartsWith(m) && method.IndexOf('=', m.Length) >= 0)
					.OrderByDescending(m => m.Length).FirstOrDefault();
				if (known != null)
				{
					handler = handlers[known];
					pathQuery = ParseQuery(method.Substring(known.Length));
					method = known;
				}
			}
			Reply reply = handler != null
				? handler(new ApiRequest(context, method, form, pathQuery))
				: Reply.Error(404, "No such method: " + context.Request.Method + " " + method);
			await reply.Write(context);
		}

		static Dictionary<string, string> ParseQuery(string text)
		{
			var query = new Dictionary<string, string>();
			foreach (string pair in text.TrimStart('?', '&').Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int equals = pair.IndexOf('=');
				string name = equals < 0 ? pair : pair.Substring(0, equals);
				if (!query.ContainsKey(name))
					query.Add(name, equals < 0 ? "" : Uri.UnescapeDataString(pair.Substring(equals + 1)));
			}
			return query;
		}

		async Task Accept(HttpContext context, string channel)
		{
			if (!context.WebSockets.IsWebSocketRequest)
			{
				context.Response.StatusCode = StatusCodes.Status400BadRequest;
				return;
			}
			var socket = new ChannelSocket { Channel = channel, Path = (string)context.Request.RouteValues["path"] ?? "", Socket = await context.WebSockets.AcceptWebSocketAsync() };
			lock (sockets)
				sockets.Add(socket);
			try
			{
				var buffer = new byte[4096];
				while (socket.Socket.State == WebSocketState.Open)
				{
					WebSocketReceiveResult received = await socket.Socket.ReceiveAsync(buffer, CancellationToken.None);
					if (received.MessageType == WebSocketMessageType.Close)
						await socket.Socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
				}
			}
			catch (WebSocketException)
			{
			}
			finally
			{
				lock (sockets)
					sockets.Remove(socket);
			}
		}
	}
}
