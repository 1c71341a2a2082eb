// Stand-in for the betting server: the host. Serves the API under /api/v1/ and the WebSocket channels.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Server
{
	/// <summary>
	/// One running server: HTTPS on 127.0.0.1, its own state (one instance of each area, seeded from data/).
	/// </summary>
	public sealed class ServerApp : IDisposable
	{
		readonly WebApplication app;

		public int Port { get; }

		public Api Api { get; }

		ServerApp(WebApplication app, Api api)
		{
			this.app = app;
			Api = api;
			string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
			Port = new Uri(address).Port;
		}

		/// <summary>
		/// Starts a server on port (0: a free port), with the areas found in this assembly.
		/// </summary>
		public static ServerApp Start(int port)
		{
			string folder = AppContext.BaseDirectory;
			var certificate = X509Certificate2.CreateFromPemFile(Path.Combine(folder, "cert.pem"), Path.Combine(folder, "key.pem"));

			WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = folder });
			builder.Logging.SetMinimumLevel(LogLevel.Warning);
			builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, port, listen => listen.UseHttps(certificate)));
			WebApplication app = builder.Build();
			app.UseWebSockets();

			var api = new Api(new Seed(Path.Combine(folder, "data")));
			foreach (Type type in Assembly.GetExecutingAssembly().GetTypes().Where(t => typeof(IArea).IsAssignableFrom(t) && !t.IsAbstract))
			{
				var area = (IArea)Activator.CreateInstance(type);
				area.Map(api);
				api.Areas.Add(area);
			}
			api.MapTo(app);

			app.StartAsync().GetAwaiter().GetResult();
			return new ServerApp(app, api);
		}

		public void WaitForShutdown()
		{
			app.WaitForShutdown();
		}

		public void Dispose()
		{
			app.StopAsync().GetAwaiter().GetResult();
			((IDisposable)app).Dispose();
		}
	}
}
