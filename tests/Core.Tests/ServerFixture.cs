using System;
using System.Net;
using System.Net.Sockets;
using Core.DL;
using Server;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// The server stand-in, started in this process on a free port; Core's user agent is set as the app sets it.
	/// BaseSource is static, so every test that uses it is in this one collection and they run one after another.
	/// </summary>
	public sealed class ServerFixture : IDisposable
	{
		public ServerApp Server { get; }

		public ServerFixture()
		{
			Server = ServerApp.Start(0);
			BaseSource.SetUserAgent("CoreTests", "1");
		}

		/// <summary>The server stand-in, as Core's server list names it.</summary>
		public CoreServer Live
		{
			get { return new CoreServer("127.0.0.1", null, Server.Port); }
		}

		/// <summary>A server that isn't there: a free port nothing listens on.</summary>
		public static CoreServer Dead()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return new CoreServer("127.0.0.1", null, port);
		}

		public void Dispose()
		{
			Server.Dispose();
		}
	}

	[CollectionDefinition("server")]
	public class ServerCollection : ICollectionFixture<ServerFixture>
	{
	}
}
