/*
 * Exposes typed static properties over the Plugin.Settings key/value store from
 * CrossSettings.Current. Each getter returns the value stored under its key, or a fixed default
 * when none is saved, and each setter adds or overwrites that value. Database_TorratroUsers reads
 * the stored userName to find the current user's row. ClearAllData erases every key, so all
 * getters fall back to their defaults.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace SeldeRa.Helpers
{
  /// <summary>
  /// This is the Settings static class that can be used in your Core solution or in any
  /// of your client applications. All settings are laid out the same exact way with getters
  /// and setters. 
  /// </summary>
  public static class Settings
  {
    private const string SettingsKey = "settings_key";
    private static readonly string SettingsDefault = string.Empty;

    #region Setting Constants

    /// <summary>
    /// Fetched from CrossSettings.Current on every access rather than cached.
    /// </summary>
    private static ISettings AppSettings
    {
      get
      {
        return CrossSettings.Current;
      }
    }


    #endregion

    /// <summary>
    /// Saving login information to the device
    /// </summary>
    public static string userName
    {
      get { return AppSettings.GetValueOrDefault("userName", ""); }
      set { AppSettings.AddOrUpdateValue("userName", value); }
    }

    public static int myid
    {
      // Reads 0 until a value has been saved.
      get { return AppSettings.GetValueOrDefault("myid", 0); }
      set { AppSettings.AddOrUpdateValue("myid", value); }
    }

    public static string password
    {
      get { return AppSettings.GetValueOrDefault("password", ""); }
      set { AppSettings.AddOrUpdateValue("password", value); }
    }

    public static string fullName
    {
      get { return AppSettings.GetValueOrDefault("fullName", ""); }
      set { AppSettings.AddOrUpdateValue("fullName", value); }
    }

    public static string domain
    {
      get { return AppSettings.GetValueOrDefault("domain", ""); }
      set { AppSettings.AddOrUpdateValue("domain", value); }
    }

    public static string MyEmail
    {
      get { return AppSettings.GetValueOrDefault("MyEmail", ""); }
      set { AppSettings.AddOrUpdateValue("MyEmail", value); }
    }

    public static bool submit_btnVisibility
    {
      get { return AppSettings.GetValueOrDefault("submit_btnVisibility", false); }
      set { AppSettings.AddOrUpdateValue("submit_btnVisibility", value); }
    }

    public static string csrf_token
    {
      get { return AppSettings.GetValueOrDefault("csrf_token", ""); }
      set { AppSettings.AddOrUpdateValue("csrf_token", value); }
    }

    public static System.DateTime AccessTokenExpirationDate
    {
      // When nothing is saved, the default is the current UTC time at the moment of reading, so
      // the value changes on each read until a date is stored.
      get { return AppSettings.GetValueOrDefault("AccessTokenExpirationDate", System.DateTime.UtcNow); }
      set { AppSettings.AddOrUpdateValue("AccessTokenExpirationDate", value); }
    }

    public static string PushTitle
    {
      get { return AppSettings.GetValueOrDefault("PushTitle", ""); }
      set { AppSettings.AddOrUpdateValue("PushTitle", value); }

    }
    public static string PushMessage
    {
      get { return AppSettings.GetValueOrDefault("PushMessage", ""); }
      set { AppSettings.AddOrUpdateValue("PushMessage", value); }
    }



    public static string GeneralSettings
    {
      get
      {
        // Uses the SettingsKey constant as its key, where the other properties use string
        // literals.
        return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SettingsKey, value);
      }
    }

    public static void ClearAllData()
    {
      // Removes every stored key at once, after which each property returns its default.
      AppSettings.Clear();
    }

  }
}
