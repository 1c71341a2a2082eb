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

		/// <summary>Back on the dashboard: the launcher activity, as the options menu's home item starts it.</summary>
		public string Home()
		{
			string screen = Phone.Run("screen");
			if (screen.Contains("[drawer open]"))
				screen = Phone.Run("back");
			return screen.StartsWith("== MainScreen") ? screen : Phone.Run("menu homeScreenMenuItem");
		}

		/// <summary>The screen after the command, checked to be the activity, resumed, with the views, and no exception.</summary>
		public string Opens(string command, string activity, params string[] views)
		{
			string screen = Phone.Run(command);
			Assert.StartsWith("== " + activity + " ", screen);
			Assert.True(Phone.Resumed, activity + " did not reach OnResume");
			Assert.DoesNotContain("!!", screen);
			foreach (string view in views)
				Assert.Contains(" " + view, screen);
			return screen;
		}

		/// <summary>Logs in from the drawer's log-in button, as a user does; gives the screen after it.</summary>
		public string LogIn(string login, string password)
		{
			Home();
			Phone.Run("menu home");
			Phone.Run("tap sliding_btn_authorize");
			Phone.Run("type edtEmailOrPhone " + login);
			Phone.Run("type edtPassword " + password);
			return Phone.Run("tap btnGo");
		}

		/// <summary>Logs out from the drawer's exit icon and its confirmation, back on the dashboard.</summary>
		public string LogOut()
		{
			Home();
			Phone.Run("menu home");
			Phone.Run("tap sliding_btn_exit");
			Phone.Run("tap \"Yes\"");
			return Home();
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
