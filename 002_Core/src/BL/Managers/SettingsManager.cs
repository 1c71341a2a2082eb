using System;
using Core.DAL;
using Core.DL;
using fastJSON;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.BL.Managers
{
  public static class SettingsManager
  {

    public delegate void UserSettingsChangedEventHandler(GeneralSettings UserSettings);

    public static event UserSettingsChangedEventHandler GeneralSettingsChangedEvent;

    public static LocalSettings localSettings = new LocalSettings();

    /// <summary>
    /// The setting that turns real-time updates (the WebSocket channels) on: the server's use_websocket.
    /// </summary>
    public const string RT_UPDATING_ENABLED = "use_websocket";

    /// <summary>
    /// How the live event's markets are sorted: 0 by kick-off, 1 by order.
    /// </summary>
    public static int LanleZaSortMode { get; set; }

    static GeneralSettings currentUserSettings;

    public static GeneralSettings CurrentUserSettings
    {
      get { return currentUserSettings; }
    }

    public static void UpdateGeneralSettings(GeneralSettings NewSettings)
    {
      currentUserSettings = NewSettings;
      if (GeneralSettingsChangedEvent != null)
        GeneralSettingsChangedEvent(CurrentUserSettings);
    }

    #region UpdateSettingsManager
    static long updateSettingsInterval = 300 * 1000;

    public static long UpdateSettingsInterval
    {
      get { return updateSettingsInterval; }
      private set { updateSettingsInterval = value; }
    }
    #endregion

    #region UpdateAccountInfoInterval
    static long updateAccountInfoInterval = 300 * 1000;

    public static long UpdateAccountInfoInterval
    {
      get { if (CurrentUserSettings.CurrentAppSettings.ContainsKey("AutoUpdateAccountInfo"))
        return Convert.ToInt64(CurrentUserSettings.CurrentAppSettings["AutoUpdateAccountInfo"])*1000;
        else
        return updateAccountInfoInterval; }
      private set {
        updateAccountInfoInterval = value;
        if (!CurrentUserSettings.CurrentAppSettings.ContainsKey("AutoUpdateAccountInfo"))
          CurrentUserSettings.CurrentAppSettings.Add("AutoUpdateAccountInfo", value/1000);
        else
          CurrentUserSettings.CurrentAppSettings["AutoUpdateAccountInfo"] = value / 1000;
        }
    }
    #endregion

    #region Init

    static SettingsManager()
    {
      GeneralSettingsChangedEvent+=(set)=>{};
      currentUserSettings = new GeneralSettings();
      SegmentsManager.ActiveSegmentChangedEvent += async (a) => { await InitManager(); };
      InitManager();
    }

    public static async Task InitManager()
    {
      if (GeneralSettingsChangedEvent != null)
        GeneralSettingsChangedEvent(CurrentUserSettings);
    }
    #endregion

    /// <summary>
    /// Keys of settings that Core asks IsSettingEnabled about; each is its own name.
    /// </summary>
    public static class DefaultsSettings
    {
      public const string IsCartAutoRecoveryOn = "IsCartAutoRecoveryOn";
    }

    #region IsSettingsEnabled
    public static bool IsSettingEnabled(string SettingKey)
    {
      if (CurrentUserSettings != null && CurrentUserSettings.CurrentAppSettings.ContainsKey(SettingKey) && CurrentUserSettings.CurrentAppSettings[SettingKey] is bool)
        return (bool)CurrentUserSettings.CurrentAppSettings[SettingKey];

      return false;
    }
    #endregion

    #region UpdateUserSettingsTaskAsync
    public class UpdateUserSettingEventArgs : BaseApiCallCompletedEventArgs
    {
      public enum UpdateStatus { Ok, Error }
      UpdateStatus status;

      public UpdateStatus Status
      {
        get { return status; }
        set { status = value; }
      }

      string message;

      public string Message
      {
        get { return message; }
        set { message = value; }
      }

      public UpdateUserSettingEventArgs(UpdateStatus Status, string Message, CallError error)
        : base(error)
      {
        this.Status = Status;
        this.Message = Message;
      }
    }

    public static async Task<UpdateUserSettingEventArgs> UpdateUserSettingsTaskAsync(System.Threading.CancellationToken token)
    {
      if (!AuthorizationManager.IsAuthorized)
        return new UpdateUserSettingEventArgs(UpdateUserSettingEventArgs.UpdateStatus.Error, null, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));

      if (CurrentUserSettings == null || CurrentUserSettings.IsSaved)
        return new UpdateUserSettingEventArgs(UpdateUserSettingEventArgs.UpdateStatus.Error, null, null);

      UpdateUserSettingEventArgs result = await DAL.SettingsManager.UpdateUserSettingsTaskAsync(token, AuthorizationManager.AuthorizationToken, CurrentUserSettings.ToString());

      if (result.Error != null)
        AuthorizationManager.CheckAuthorizationError(result.Error);
      else if (result.Status == UpdateUserSettingEventArgs.UpdateStatus.Ok)
        CurrentUserSettings.IsSaved = true;

      return result;
    }
    #endregion

    #region Classes
    public class GeneralSettings
    {
      public string HostHelpdesk;
      public string HostMain;
      public Dictionary<string,object> CurrentAppSettings { get; set; }
      public long ModifyDate;

      public const double DefaultFavoritesSum1 = 100d;

      public double? favoritesSum1;
      public double? FavoritesSum1
      {
        get 
        {
          if (favoritesSum1 == DefaultFavoritesSum1 && SegmentsManager.ActiveSegment.Id == 2)
            return favoritesSum1 * 100;
          return favoritesSum1;
        }
        set
        {
          if (favoritesSum1 != value)
          {
            favoritesSum1 = value;

            IsSaved = false;
          }
        }
      }
      public const double DefaultFavoritesSum2 = 500d;

      public double? favoritesSum2;
      public double? FavoritesSum2
      {
        get
        {
          if (favoritesSum2 == DefaultFavoritesSum2 && SegmentsManager.ActiveSegment.Id == 2)
            return favoritesSum2 * 100;
          return favoritesSum2;
        }
        set
        {
          if (favoritesSum2 != value)
          {
            favoritesSum2 = value;

            IsSaved = false;
          }
        }
      }
      public const double DefaultFavoritesSum3 = 1000d;
      public double? favoritesSum3;
      public double? FavoritesSum3
      {
        get
        {
          if (favoritesSum3 == DefaultFavoritesSum3 && SegmentsManager.ActiveSegment.Id == 2)
            return favoritesSum3 * 100;
          return favoritesSum3;
        }
        set
        {
          if (favoritesSum3 != value)
          {
            favoritesSum3 = value;

            IsSaved = false;
          }
        }
      }

      public bool IsSaved = true;
              
      public GeneralSettings()
      {
        FavoritesSum1 = DefaultFavoritesSum1;
        FavoritesSum2 = DefaultFavoritesSum2;
        FavoritesSum3 = DefaultFavoritesSum3;
        CurrentAppSettings = new Dictionary<string, object>();
        CurrentAppSettings.Add("CartAutoClear", true);
        CurrentAppSettings.Add("UseImageCache", false);
        CurrentAppSettings.Add("AutoUpdateAccountInfo",300);
        CurrentAppSettings.Add("AutoUpdateUpdateSettingsInterval", 300);
        CurrentAppSettings.Add("CartAutoUpdateInterval", 300);
        CurrentAppSettings.Add("CouponsTotoPromo", false);
        CurrentAppSettings.Add("AutoUpdateGameDataFactor", 600);
        CurrentAppSettings.Add("GamesAutoUpdateInterval", 60);
        CurrentAppSettings.Add("CartItemsLimit", 10);
        CurrentAppSettings.Add("AutoUpdateCartFactor", 600);
        CurrentAppSettings.Add("GeoAutoDetermination", true);
        CurrentAppSettings.Add("GeoAutoUpdate", false);
        CurrentAppSettings.Add("CurrentGeoId", 20);
        CurrentAppSettings.Add("GeoAutoUpdateInterval", 300);
        CurrentAppSettings.Add("ShowTotoRepresentation", false);
        CurrentAppSettings.Add("AutoUpdateMainDocsUri", true);
        CurrentAppSettings.Add("MainDocsUriAutoUpdateInterval", 600);
        CurrentAppSettings.Add("AutoUpdateCouponInfo", 2);
        CurrentAppSettings.Add("FavoritesAutoUpdateFactor", 600);
        CurrentAppSettings.Add("InlineHtmlLinks",false);
        #if ANDROID
        CurrentAppSettings.Add("UpdateAccountInfoOfflineActivation", true);
        #endif
      }

      public override string ToString()
      {
        return JSON.ToJSON(new Dictionary<string, object> {
        { "FavoritesSum1", FavoritesSum1 },
        { "FavoritesSum2", FavoritesSum2 },
        { "FavoritesSum3", FavoritesSum3 },
        });
      }
    }

    #endregion

    #region GetUserSettingsTaskAsync
    public static async Task<GeneralSettings> GetUserSettingsTaskAsync(System.Threading.CancellationToken token, long md)
    {
      return await DAL.SettingsManager.GetUserSettingsTaskAsync(token,md, AuthorizationManager.IsAuthorized? AuthorizationManager.authToken.Value:null);
    }
    #endregion

  }
}
