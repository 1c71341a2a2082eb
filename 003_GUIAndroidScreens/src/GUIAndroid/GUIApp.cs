/*
 * Android application object that sets up the process once: it registers global exception handlers
 * and data-source events, restores saved settings and core-server lists, and starts the periodic
 * background service for sync, bonus enrollment and saved login. Later changes of authorization or
 * active segment are passed to the same service as new intent actions. Server lists go both ways:
 * they are read from an external JSON file or from settings at startup, and written back to
 * settings whenever the sources report a synchronization. Unhandled exceptions go through three
 * stages in turn: trace writer, analytics, then a crash email intent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Telephony;
using Android.Util;

using Core;
using Core.BL.Managers;
using Core.DL;

using fastJSON;

using GUIAndroidService;

using HockeyApp;

using Java.Util;
namespace GUIAndroid
{
	[Application]
	public class GuiApp : Application
	{
		/// <summary>
		/// Assigned in OnCreate, so it is null until the application has been created.
		/// </summary>
		private static GuiApp current;

		public static GuiApp Current
		{
			get { return current; }
			set
			{
				current = value;
			}
		}

		public const string UserAgent = "BCMA";

		public const Core.DL.UpdateSource.AppType AppType = Core.DL.UpdateSource.AppType.Android;

		public string GetUserAgent()
		{
			return UserAgent + "1.6.7.2" + "a";
		}

		public GuiApp(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		/// <summary>
		/// Last-resort reporter, used after both the trace writer and analytics tracking threw; ex
		/// is the trace writer's failure and exInitial the exception that started the chain. Device
		/// name and version stay Unknown when their lookups throw, and a failure to launch a mail
		/// app is only printed.
		/// </summary>
		protected void SendCrashMail(Exception ex, Exception exInitial)
		{
			try
			{
				Intent intent = new Intent(Android.Content.Intent.ActionSend);
				string deviceName = "Unknown",
					appVer = "Unknown";
				try
				{
					deviceName = getDeviceName();
				}
				catch (Exception ex1)
				{
					System.Console.WriteLine(ex1.Message);
				}
				try
				{
					var pi = this.PackageManager.GetPackageInfo(this.PackageName, 0);
					appVer = string.Format("{0} ({1})", pi.VersionName, pi.VersionCode);
				}
				catch (Exception ex1)
				{
					System.Console.WriteLine(ex1.Message);
				}
				// Body order: version, separator, device name, then the trace writer's failure,
				// then the original exception after the initial: marker.
				intent.PutExtra(Android.Content.Intent.ExtraText, string.Format(@"{0}
----------
{1}


{2}
{3}

initial:

{4}
{5}", appVer, deviceName, ex.Message, ex.StackTrace, exInitial.Message, exInitial.StackTrace));
				intent.PutExtra(Android.Content.Intent.ExtraEmail, new string[] { "support@company.example" });
				intent.PutExtra(Android.Content.Intent.ExtraSubject, string.Format("GUI CRASH REPORT - {0}", deviceName));
				intent.SetType("message/rfc822");
				// NewTask is needed because the activity is started from the application context
				// rather than from an activity.
				intent.SetFlags(ActivityFlags.NewTask);
				StartActivity(intent);
			}
			catch (Exception e1)
			{
				System.Console.WriteLine(e1.Message);
			}
		}

		/// <summary>
		/// Persists each CUD value the sources report so that LoadCudValue can restore it on the
		/// next start; any failure is ignored.
		/// </summary>
		protected void OnCudValueReceived(object sender, BaseSource.CudEventArgs e)
		{
			try
			{
				SettingsManager.localSettings.PutValue(Core.Constants.SettingKeyCud, e.CUD).Commit();
			}
			catch (Exception e1) { }
		}

		public override void OnCreate()
		{
			string currentAppFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Core.Constants.CurrentConfigFile),
			ipsSourcesFilePath = Android.OS.Environment.ExternalStorageDirectory.Path + Core.Constants.ExternalIpsSourcesFilePath;
			BaseSource.SetUserAgent(GetUserAgent(), GetVersionCode().ToString());
			// Handlers are registered first so that failures during the rest of startup are also
			// reported.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
			AndroidEnvironment.UnhandledExceptionRaiser += new EventHandler<RaiseThrowableEventArgs>(OnUnhandledException);
			TaskScheduler.UnobservedTaskException += new EventHandler<UnobservedTaskExceptionEventArgs>(OnUnhandledTaskException);
			BaseSource.SourcesSyncronized += OnSourcesSyncronized;
			BaseSource.CudValueReceived += OnCudValueReceived;
			base.OnCreate();
			Current = this;
			// Settings must be initialized before LoadCudValue, LoadCoresData and the login check
			// read from them.
			SettingsManager.localSettings.Initialize(currentAppFolder, true);
			LoadCudValue();
			// The external JSON file takes priority when present, and entries CoreServer cannot
			// parse are dropped. A missing file, or any exception while reading or converting it,
			// falls back to the lists saved in settings.
			if (File.Exists(ipsSourcesFilePath))
				try
				{
					BaseSource.CoreIPs = (JSON.Parse(
						File.ReadAllText(ipsSourcesFilePath))as List<object>)
						.ConvertAll(item => CoreServer.FromJSON(item)).FindAll(item => item != null).ToArray();
				}
				catch { LoadCoresData(); }
			else
				LoadCoresData();
			// Sync and event-update work is requested only when an active segment is set, with Id
			// 0 treated as none; the same pair is requested again on every segment change.
			if (SegmentsManager.ActiveSegment.Id != 0)
			{
				Intent dataService = new Intent(this.ApplicationContext, typeof(PeriodicTasksService));
				dataService.SetAction(Core.Constants.IntentActionSyncActiveBets);
				StartService(dataService);
				dataService = new Intent(this.ApplicationContext, typeof(PeriodicTasksService));
				dataService.SetAction(Core.Constants.IntentActionUpdateEvents);
				StartService(dataService);
			}
			AuthorizationManager.AuthorizationChanged += Current_AuthStateChanged;
			int currentVersion = GetVersionCode();
			UpdateManager.InstalledVersion = currentVersion.ToString();
			Intent serviceIntent = new Intent(this.ApplicationContext, typeof(PeriodicTasksService));
			serviceIntent.SetAction(Core.Constants.IntentActionEnrollBonus);
			StartService(serviceIntent);
			// With the saved-login flag set, the stored login, password and session go to the
			// service as extras; missing values are sent as null.
			if (SettingsManager.localSettings.GetBool(Core.Constants.SettingKeyLogin, false))
			{
				serviceIntent = new Intent(this.ApplicationContext, typeof(PeriodicTasksService));
				serviceIntent.SetAction(Core.Constants.IntentActionLogin);
				serviceIntent.PutExtra(Core.Constants.IntentExtraLogin, SettingsManager.localSettings.GetString(Core.Constants.SettingKeyUserLogin, null))
					.PutExtra(Core.Constants.IntentExtraPassword, SettingsManager.localSettings.GetString(Core.Constants.SettingKeyUserPassword, null))
					.PutExtra(Core.Constants.IntentExtraSession, SettingsManager.localSettings.GetString(Core.Constants.SettingKeySession, null));
				StartService(serviceIntent);
				// A copy of the login intent, with the same extras, is started a second time.
				serviceIntent = new Intent(serviceIntent);
				serviceIntent.SetAction(Core.Constants.IntentActionLogin);
				StartService(serviceIntent);
			}
			SegmentsManager.ActiveSegmentChangedEvent += Current_ActiveSegmentChangedEvent;
			// Stays empty unless the phone-state permission is granted.
			HelpdeskManager.deviceId = GetDeviceId(this);
		}

		/// <summary>
		/// Returns -1 when the package lookup throws NameNotFoundException; other exceptions
		/// propagate to the caller.
		/// </summary>
		public int GetVersionCode()
		{
			try
			{
				var pi = this.PackageManager.GetPackageInfo(this.PackageName, 0);
				return pi.VersionCode;
			}
			catch (PackageManager.NameNotFoundException e)
			{
				Logging.Error("BaseApplication.getVersionCode", e.Message);
			}
			return -1;
		}

		private void Current_ActiveSegmentChangedEvent(Core.BL.Segment segment)
		{
			Intent dataService = new Intent(this.ApplicationContext, typeof(PeriodicTasksService));
			dataService.SetAction(Core.Constants.IntentActionSyncActiveBets);
			StartService(dataService);
			dataService = new Intent(this.ApplicationContext, typeof(PeriodicTasksService));
			dataService.SetAction(Core.Constants.IntentActionUpdateEvents);
			StartService(dataService);
		}

		private void Current_AuthStateChanged(bool isAuthorized)
		{
			Intent serviceIntent = new Intent(this.ApplicationContext, typeof(PeriodicTasksService));
			if (isAuthorized)
				serviceIntent.SetAction(Core.Constants.IntentActionAuthorized);
			else
				serviceIntent.SetAction(Core.Constants.IntentActionLogout);
			StartService(serviceIntent);
		}

		/// <summary>
		/// Leaves BaseSource.CUD unchanged when no value was saved.
		/// </summary>
		private void LoadCudValue()
		{
			try
			{
				string cudS = SettingsManager.localSettings.GetString(Constants.SettingKeyCud, null);
				if (cudS != null)
					BaseSource.CUD = cudS;
			}
			catch (Exception e1) { }
		}

		/// <summary>
		/// Each saved entry is a JSON string. Cores that fail to parse are skipped, and current
		/// values are replaced only when a saved list is non-empty, so an empty or failed read
		/// keeps the defaults. Each list has its own try block, so a failure in one does not skip
		/// the other.
		/// </summary>
		private void LoadCoresData()
		{
			try
			{
				string[] coresListStr = SettingsManager.localSettings.GetStringList("coresCam", new List<string>()).ToArray();
				List<CoreServer> coresList = new List<CoreServer>();
				for (int i = 0; i < coresListStr.Length; ++i)
				{
					var core = CoreServer.FromJSON(JSON.Parse(coresListStr[i]));
					if (core != null)
						coresList.Add(core);
				}
				if (coresList.Count() > 0)
					BaseSource.CoreIPs = coresList.ToArray();
			}
			catch (Exception e1) { }
			try
			{
				string[] sourcesListStr = SettingsManager.localSettings.GetStringList("sourcesCam", new List<string>()).ToArray();
				if (sourcesListStr.Count() > 0)
					BaseSource.CoreSources = sourcesListStr;
			}
			catch (Exception e2) { }

		}

		/// <summary>
		/// Counterpart of LoadCoresData: writes the same two keys, with cores serialized to JSON
		/// strings, in a single commit.
		/// </summary>
		private void OnSourcesSyncronized(object sender, EventArgs e)
		{
			try
			{
				var coresCam = BaseSource.CoreIPs.Select(item => item.ToJSON());
				SettingsManager.localSettings.
					PutStringList("sourcesCam", BaseSource.CoreSources)
					.PutStringList("coresCam", coresCam.ToArray()).Commit();
			}
			catch (Exception e1) { }

		}

		/// <summary>
		/// Avoids repeating the manufacturer: with manufacturer Acme, model "Acme X1" gives "Acme
		/// X1" and model "X1" gives "Acme X1". The prefix check is case-sensitive.
		/// </summary>
		public string getDeviceName()
		{
			string manufacturer = Build.Manufacturer;
			string model = Build.Model;
			if (model.StartsWith(manufacturer))
				return model;
			else
				return manufacturer + " " + model;
		}

		/// <summary>
		/// Builds a string of fields joined by '#': Android release, a device UUID, device name,
		/// resolution and CPU ABI. An IMEI or SIM serial that is null or empty stays an empty
		/// string, so its hash still feeds the UUID. Any failure outside the resolution step
		/// returns the empty constant instead.
		/// </summary>
		private string BuildDeviceInfoString(Context context)
		{
			string imei = string.Empty, simNumber = string.Empty, resolution, opSystem, deviceInfo;
			try
			{
				TelephonyManager tm = (TelephonyManager)this.ApplicationContext.GetSystemService(Context.TelephonyService);
				if (tm != null)
				{
					if (!string.IsNullOrEmpty(tm.DeviceId))
						imei = tm.DeviceId;
					if (!string.IsNullOrEmpty(tm.SimSerialNumber))
						simNumber = tm.SimSerialNumber;
				}
				string androidId = Settings.Secure.GetString(
					this.ApplicationContext.ContentResolver, Settings.Secure.AndroidId);
				// The most significant 64 bits come from the Android ID hash, and the least
				// significant from the IMEI hash shifted into the upper half, ORed with the SIM
				// serial hash.
				var deviceUuid = new Java.Util.UUID(
					 androidId.GetHashCode(), ((long)imei.GetHashCode() << 32) | simNumber.GetHashCode());
				string androidUUID = deviceUuid.ToString();
				resolution = "Unknown";
				try
				{
					DisplayMetrics displaymetrics = context.Resources.DisplayMetrics;
					int width = displaymetrics.WidthPixels;
					int height = displaymetrics.HeightPixels;
					// For example, 1080 by 1920 at 480 dpi gives "1080x1920 -
					// 480dpi(density=480)".
					resolution = string.Format("{0}x{1} - {2}dpi(density={2})", width, height, (int)displaymetrics.DensityDpi);
				}
				catch (Exception ex)
				{
					System.Console.Error.WriteLine(ex.Message);
				}

				opSystem = string.Format("Android {0}#{1}#{2}#{3}#{4}",
				Build.VERSION.Release, androidUUID, getDeviceName(), resolution, Build.CpuAbi);
				deviceInfo = opSystem;
			}
			catch (Exception e)
			{
				System.Console.Error.WriteLine(e.Message);
				deviceInfo = Core.Constants.EmptyString;
			}
			return deviceInfo;
		}

		public string GetDeviceId(Context context)
		{
			string deviceInfo = Core.Constants.EmptyString;
			try
			{
				// Reading the IMEI and SIM serial needs the phone-state permission, so without it
				// the empty constant is returned.
				if (ContextCompat.CheckSelfPermission(context, Android.Manifest.Permission.ReadPhoneState) == Android.Content.PM.Permission.Granted)
				{
					deviceInfo = BuildDeviceInfoString(context);
				}
			}
			catch (Exception e1)
			{
				System.Console.Error.WriteLine(e1.Message);
			}
			return deviceInfo;
		}

		/// <summary>
		/// Handles exceptions raised on the Android side. Analytics runs only if writing the trace
		/// threw, and the crash mail only if analytics threw as well.
		/// </summary>
		private void OnUnhandledException(object sender, RaiseThrowableEventArgs args)
		{
			try
			{
				TraceWriter.WriteTrace(args.Exception);
			}
			catch (Exception e)
			{
				try
				{
					GAService.GetGASInstance().Track_App_Exception(args.Exception);
				}
				catch (Exception e1)
				{
					this.SendCrashMail(e, args.Exception);
				}
			}
			// Marks the exception handled even when every reporting stage has failed.
			args.Handled = true;
		}

		/// <summary>
		/// Same chain for exceptions that reach the app domain. ExceptionObject is cast with as, so
		/// an object that is not an Exception reaches the later stages as null.
		/// </summary>
		private void OnUnhandledException(object sender, UnhandledExceptionEventArgs args)
		{
			try
			{
				TraceWriter.WriteTrace(args.ExceptionObject);
			}
			catch (Exception e)
			{
				try
				{
					GAService.GetGASInstance().Track_App_Exception(args.ExceptionObject as System.Exception);
				}
				catch (Exception e1)
				{
					this.SendCrashMail(e, args.ExceptionObject as System.Exception);
				}
			}
		}

		/// <summary>
		/// Same chain for faulted tasks whose exceptions were never observed.
		/// </summary>
		private void OnUnhandledTaskException(object sender, UnobservedTaskExceptionEventArgs args)
		{
			try
			{
				TraceWriter.WriteTrace(args.Exception);
			}
			catch (Exception e)
			{
				try
				{
					GAService.GetGASInstance().Track_App_Exception(args.Exception);
				}
				catch (Exception e1)
				{
					this.SendCrashMail(e, args.Exception);
				}
			}
		}
	}

	public class CrashManagerListener : HockeyApp.CrashManagerListener
	{
		public CrashManagerListener()
			: base()
		{
		}

		/// <summary>
		/// Returning true makes the crash manager upload stored reports without asking the user.
		/// </summary>
		public override bool ShouldAutoUploadCrashes()
		{
			return true;
		}
	}
}
