/*
 * A user as stored in the device's SQLite database through SQLite-net; every field is a string,
 * and userName is the row's key.
 */
using SQLite;

namespace SeldeRa.Model
{
    public class MyUser
    {
        [PrimaryKey]
        public string userName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string OSName { get; set; }
        public string UniqueID { get; set; }
        public string PhoneNumber { get; set; }
        public string Department { get; set; }
        public string UserRole { get; set; }
    }
}
