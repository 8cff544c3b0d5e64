/*
 * Tests of device-side pieces that need no ticket: registration checks and storage, the entry
 * length behavior, the error page texts, the two local SQLite user tables and the formatting of a
 * server's error JSON. Each test starts signed out through AppTest, so alerts are written to
 * output, and that is where refusals are looked for. The tables share one database file across the
 * run, so the table test empties them before adding rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.DeviceInfo;
using SeldeRa.Database;
using SeldeRa.Helpers;
using SeldeRa.Model;
using SeldeRa.other;
using SeldeRa.Services;
using SeldeRa.View;
using SeldeRa.View.APILoginProcess;
using SeldeRa.ViewModel.Login;
using Xamarin.Forms;
using Xunit;

namespace SeldeRa.Tests
{
    public class DeviceTests : AppTest
    {
        [Fact]
        public async Task RegisterChecksTheEntriesAndStoresTheUserOnThisDevice()
        {
            new App();
            var page = new RegisterPage();
            await Shown.Navigation.PushAsync(page);
            var register = (RegisterViewModel)page.BindingContext;
            // The view model fills OSName and UniqueID from DeviceInfo.Hardware before any entry
            // is typed.
            Assert.Equal(("Android", DeviceInfo.Hardware.DeviceId), (register.OSName, register.UniqueID));

            // Each row breaks one rule while the other fields stay valid: a blank phone, a
            // three-character user ID, a three-letter first name and a five-digit phone. The
            // expected alert text is matched against everything written to output so far.
            foreach (var (userName, firstName, phone, refusal) in new[]
            {
                ("abc1234", "Anita", "  ", "Kindly Fill all Entry"),
                ("abc", "Anita", "9876543210", "User Id not Valid"),
                ("abc1234", "Ani", "9876543210", "Kindly Enter valid first name and last name"),
                ("abc1234", "Anita", "98765", "Mobile Number must be 10 Digit"),
            })
            {
                (register.userName, register.FirstName, register.LastName, register.PhoneNumber) = (userName, firstName, "Bose", phone);
                register.RegisterCommand.Execute(null);
                Assert.Contains(refusal, output.ToString());
                // A refused entry must leave the register page on top.
                Assert.Same(page, Shown);
            }

            // The last row left only the phone invalid, so fixing it makes every entry valid.
            register.PhoneNumber = "9876543210";
            register.password = "abc-pass";
            register.RegisterCommand.Execute(null);
            // Success lands on the login page with its result label set, and exactly one MyUser
            // row is stored, with Department "IT", which no entry supplied.
            Assert.Equal("You are Registered Successfully", Field<Label>(Assert.IsType<LoginPageAPI>(Shown), "login_result").Text);
            var stored = Assert.Single(new Database_MyUser().GetMyUsersLists());
            Assert.Equal(("abc1234", "Anita", "Bose", "9876543210", "Android", DeviceInfo.Hardware.DeviceId, "IT"),
                (stored.userName, stored.FirstName, stored.LastName, stored.PhoneNumber, stored.OSName, stored.UniqueID, stored.Department));
            // Registration also saves the user ID and password as the login settings.
            Assert.Equal(("abc1234", "abc-pass"), (Settings.userName, Settings.password));
        }

        [Fact]
        public void TheLengthValidatorKeepsAnEntryToItsLength()
        {
            var entry = new Entry();
            // With MaxLength 8, the nine-letter "Alexandra" is cut to its first eight characters,
            // and shorter text is kept as it is.
            entry.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 8 });
            entry.Text = "Alexandra";
            Assert.Equal("Alexandr", entry.Text);
            entry.Text = "Anita";
            Assert.Equal("Anita", entry.Text);
            // Null text has to pass through the behavior without an exception.
            entry.Text = null;
        }

        [Fact]
        public void DisplayErrorShowsTheTextOfEachCode()
        {
            // The notification page shows these two settings, each with a leading space in front,
            // as the expected values show.
            Settings.PushTitle = "Maintenance";
            Settings.PushMessage = "Tonight at nine";
            foreach (var (code, title, message) in new[]
            {
                ("permission_issue_pg", "Security Error", "Please Grant All Permissions then Kindly Reopen application"),
                ("sms_issue_pg", "SMS sending issue", "Issue to send SMS, Kindly contact Admin"),
                ("tokenexp_pg", "Security Verification", "Plase Wait, We will Send OTP to your registerd Mobile Number"),
                ("notification_pg", " Maintenance", " Tonight at nine"),
            })
            {
                var page = new DisplayError(code);
                Assert.Equal((title, message), (Field<Label>(page, "info1").Text, Field<Label>(page, "info2").Text));
            }
        }

        [Fact]
        public void TheLocalUserTablesKeepTheirRowsInTheDeviceDatabase()
        {
            // Rows left by earlier tests in the same database file would otherwise be counted.
            var users = new Database_MyUser();
            users.DeleteAll_MyUsersList();
            users.AddAllMyUsers_lists(new List<MyUser>
            {
                new MyUser { userName = "a1", FirstName = "Zed", UserRole = "ADMIN" },
                new MyUser { userName = "b2", FirstName = "Amy", UserRole = "LINE" },
                new MyUser { userName = "c3", FirstName = "Bob", UserRole = "GUEST" },
            });
            // Rows come back ordered by first name, not by insertion: Zed, Amy, Bob go in, and
            // Amy, Bob, Zed come out.
            Assert.Equal(new[] { "Amy", "Bob", "Zed" }, users.GetMyUsersLists().Select(u => u.FirstName));
            // The line-in-charge query is expected to return the ADMIN and LINE rows and leave out
            // GUEST.
            Assert.Equal(new[] { "Amy", "Zed" }, users.GetFirstRecord_MyUserLineIncharge_tbl().Select(u => u.FirstName));
            // Editing the row with key c3 makes Bob an ADMIN, so the admin query then returns Bob
            // and Zed.
            users.EditMyUserList(new List<MyUser> { new MyUser { userName = "c3", FirstName = "Bob", UserRole = "ADMIN" } });
            Assert.Equal(new[] { "Bob", "Zed" }, users.GetFirstRecord_MyUsersAdmin_tbl().Select(u => u.FirstName));
            // The file lands in the test folder because AppTest points XDG_DATA_HOME there, and
            // that is where LocalApplicationData resolves on Linux.
            Assert.True(File.Exists(Path.Combine(DataFolder, "SeldeRa.db3")));

            var torratro = new Database_TorratroUsers();
            torratro.DeleteAll_TorratroUsersList();
            torratro.AddSingleMyUser(new TorratroUsers { UserID = "abc1234", UserName = "Anita Bose" });
            // GetTORRATROUser looks the row up by the saved user name, so setting it selects
            // abc1234.
            Settings.userName = "abc1234";
            Assert.Equal("Anita Bose", torratro.GetTORRATROUser().UserName);
            Assert.False(torratro.Cheack_TorratroUsersByUserEmail_tbl("nobody"));
            torratro.EditMyUserList(new List<TorratroUsers> { new TorratroUsers { UserID = "abc1234", UserName = "Anita B." } });
            // Editing by the same UserID replaces the row's fields and leaves a single row under
            // that key.
            Assert.Equal("Anita B.", Assert.Single(torratro.GetRecord_TorratroUsersByUserEmail_tbl("abc1234")).UserName);
        }

        [Fact]
        public async Task AServersErrorJsonBecomesTheMessageLines()
        {
            var services = new TORRATRODataServices();
            var n = Environment.NewLine;
            // Each ModelState key becomes one line, with its messages joined by ". ", which gives
            // the double dot. Id comes out before Name, the reverse of their order in the JSON.
            Assert.Equal("Id is required." + n + "Name is too long.. Name has digits." + n,
                await services.GetmesageresponceAsync("{\"title\":\"Invalid\",\"ModelState\":{\"Name\":[\"Name is too long.\",\"Name has digits.\"],\"Id\":[\"Id is required.\"]}}"));
            // Without ModelState, each top-level pair becomes a "Key: …Value: …" line with no
            // space before Value, again with the last key first.
            Assert.Equal("Key: errorDescriptionValue: Denied" + n + "Key: errorCodeValue: 401" + n,
                await services.GetmesageresponceAsync("{\"errorCode\":\"401\",\"errorDescription\":\"Denied\"}"));
        }
    }
}
