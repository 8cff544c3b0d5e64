/*
 * Wraps the TorratroUsers table on the SQLite connection returned by the ISQLite service, and
 * creates the table at construction. Lookups compare UserID with a given value or with the stored
 * Settings.userName, and results are sorted by UserName. The other methods insert, update or
 * delete rows.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using SeldeRa.Model;
using SeldeRa.Helpers;
using SeldeRa.Interfaces;

namespace SeldeRa.Database
{
  public class Database_TorratroUsers
  {
    private SQLite.SQLiteConnection _connection;

    public Database_TorratroUsers()
    {
      try
      {
        _connection = DependencyService.Get<ISQLite>().GetConnection();
      }
      catch (System.Exception)
      {
        throw;
      }
      _connection.CreateTable<TorratroUsers>();
    }

    public List<TorratroUsers> GetTorratroUsersLists()
    {
      return (from t in _connection.Table<TorratroUsers>()
              select t).OrderBy(TorratroUsers => TorratroUsers.UserName).ToList();
    }

    public List<TorratroUsers> GetRecord_TorratroUsersByUserEmail_tbl(string email)
    {
      // The email argument is matched against the UserID column.
      return _connection.Table<TorratroUsers>().Where(t => t.UserID == email).OrderBy(TorratroUsers => TorratroUsers.UserName).ToList();
    }

    public bool Cheack_TorratroUsersByUserEmail_tbl(string userid)
    {
      bool is_exist = false;

      // True when at least one row has this UserID; the matching rows are loaded into a list only
      // to count them.
      if (_connection.Table<TorratroUsers>().Where(t => t.UserID == userid).OrderBy(TorratroUsers => TorratroUsers.UserName).ToList().Count >= 1)
      {
        is_exist = true;
      }
      return is_exist;
    }

    public TorratroUsers GetTORRATROUser()
    {
      // Returns null when no row's UserID equals the saved userName.
      return _connection.Table<TorratroUsers>().Where(t => t.UserID == Settings.userName).OrderBy(TorratroUsers => TorratroUsers.UserName).ToList().FirstOrDefault();
    }

    public void AddSingleMyUser(TorratroUsers item)
    {
      _connection.Insert(item);
    }

    public void AddAllTorratroUsers_lists(List<TorratroUsers> items)
    {
      foreach (var item in items)
      {
        _connection.Insert(item);
      }
    }

    public void EditMyUserList(List<TorratroUsers> item)
    {
      _connection.UpdateAll(item);
    }

    public void DeleteAll_TorratroUsersList()
    {
      _connection.DeleteAll<TorratroUsers>();
    }
  }
}
