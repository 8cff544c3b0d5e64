using System;
using System.IO;
using SeldeRa.Database;
using SeldeRa.Interfaces;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(DeviceSQLite))]
namespace SeldeRa.Database
{
  /// <summary>
  /// The device's SQLite database, a file in the user's data folder.
  /// </summary>
  public class DeviceSQLite : ISQLite
  {
    /// <summary>
    /// Each call opens a new connection to the same SeldeRa.db3 file. The folder is created first
    /// so a missing directory does not stop the open.
    /// </summary>
    public SQLiteConnection GetConnection()
    {
      var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
      Directory.CreateDirectory(folder);
      return new SQLiteConnection(Path.Combine(folder, "SeldeRa.db3"));
    }
  }
}
