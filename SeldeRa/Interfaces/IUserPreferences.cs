/*
 * Contract with a single method, GetUniqueID, which implementers supply to return a string.
 */
namespace SeldeRa.Interfaces
{
  public interface IUserPreferences
  {
    string GetUniqueID();
  }

}
