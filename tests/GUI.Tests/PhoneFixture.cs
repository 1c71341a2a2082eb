using System;
using System.IO;
using Device;
using Server;
using Xunit;

namespace GUI.Tests
{
	/// <summary>
	/// The server stand-in in this process on a free port, and the app started on the device stand-in whose external
	/// storage holds the server list file pointing at it (as the README's start steps do). The platform is one per
	/// process, so every test that uses the app is in this one collection and they run one after another.
	/// </summary>
	public sealed class PhoneFixture : IDisposable
	{
		public ServerApp Server { get; }
		public Phone Phone { get; }
		readonly string home;

		public PhoneFixture()
		{
			Server = ServerApp.Start(0);
			home = Path.Combine(Path.GetTempPath(), "gui-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(home, "sdcard"));
			File.WriteAllText(Path.Combine(home, "sdcard", "core_servers.json"),
				"[{\"Ip\": \"127.0.0.1\", \"Port\": " + Server.Port + "}]");
			Phone = Phone.Start(home);
		}

		public void Dispose()
		{
			Server.Dispose();
		}
	}

	[CollectionDefinition("phone")]
	public class PhoneCollection : ICollectionFixture<PhoneFixture>
	{
	}
}
