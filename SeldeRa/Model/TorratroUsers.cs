/*
 * An account record kept in the device's SQLite database with UserID as the primary key, so each
 * ID has at most one row; the rest are profile strings.
 */
using SQLite;

namespace SeldeRa.Model
{
    public class TorratroUsers
    {
        [PrimaryKey]
        public string UserID { get; set; }
        public string Domain { get; set; }
        public string EmailID { get; set; }
        public string Password { get; set; }
        public string UserName { get; set; }
        public string UserTitle { get; set; }
        public string City { get; set; }
        public string CompanyName { get; set; }
        public string Country { get; set; }
        public string Department { get; set; }
        public string Location { get; set; }
        public string OrgAccountId { get; set; }
        public string AccountStatus { get; set; }
    }
}
