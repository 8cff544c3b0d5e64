/*
 * Reads and writes the MyUser table through one SQLite connection, which the constructor gets from
 * DependencyService's ISQLite implementation before creating the table. Read methods return whole
 * lists sorted by FirstName, some filtered by UserRole. Write methods insert, update or delete
 * rows on the same connection.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using SeldeRa.Model;
using SeldeRa.Helpers;
using SeldeRa.Interfaces;

namespace SeldeRa.Database
{
  public class Database_MyUser
  {
    private SQLite.SQLiteConnection _connection;

    public Database_MyUser()
    {
      try
      {
        _connection = DependencyService.Get<ISQLite>().GetConnection();
      }
      catch (System.Exception)
      {
        throw;
      }
      // Runs only after a connection is obtained, so a failure to get one reaches the caller
      // before the table is touched.
      _connection.CreateTable<MyUser>();
    }

    public List<MyUser> GetMyUsersLists()
    {
      return (from t in _connection.Table<MyUser>()
              select t).OrderBy(MyUser => MyUser.FirstName).ToList();
    }

    public List<MyUser> GetFirstRecord_MyUserLineIncharge_tbl()
    {
      // Returns all rows whose UserRole is LINE or ADMIN, not only the first one.
      return _connection.Table<MyUser>().Where(t => (t.UserRole == "LINE" || t.UserRole == "ADMIN")).OrderBy(MyUser => MyUser.FirstName).ToList();
    }

    public List<MyUser> GetFirstRecord_MyUsersAdmin_tbl()
    {
      return _connection.Table<MyUser>().Where(t => (t.UserRole == "ADMIN")).OrderBy(MyUser => MyUser.FirstName).ToList();
    }

    public List<MyUser> GetFirstRecord_MyUsersGUEST_tbl()
    {
      return (from t in _connection.Table<MyUser>()
              select t).OrderBy(MyUser => MyUser.FirstName).ToList();
    }

    public void AddSingleMyUser(MyUser item)
    {
      _connection.Insert(item);
    }

    public void AddAllMyUsers_lists(List<MyUser> items)
    {
      // Each item is inserted on its own, so a failure partway through leaves the earlier items
      // stored.
      foreach (var item in items)
      {
        _connection.Insert(item);
      }
    }

    public void EditMyUserList(List<MyUser> item)
    {
      _connection.UpdateAll(item);
    }

    public void DeleteAll_MyUsersList()
    {
      _connection.DeleteAll<MyUser>();
    }

    public void AddBraleria_ErrorCode_CheckLists(List<MyUser> items)
    {
      foreach (var item in items)
      {
        _connection.Insert(item);
      }
    }
  }
}
