/*
 * Supplies the SQLiteConnection that the database classes resolve through DependencyService.
 */
using SQLite;

namespace SeldeRa.Interfaces
{
  public interface ISQLite
  {
    SQLiteConnection GetConnection();
  }
}
