/*
 * Tests of the app's start and of signing in and out against the appliance that AppTest starts.
 * They build App directly, read the page on top of the navigation stack, wait wherever sign-in
 * finishes in the background, and read private labels and buttons through reflection. Because
 * connectivity follows this machine's network interfaces, the no-network case runs the example
 * program as a child process in a network namespace of its own.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using SeldeRa.Database;
using SeldeRa.Helpers;
using SeldeRa.Model;
using SeldeRa.View;
using SeldeRa.View.APILoginProcess;
using SeldeRa.View.ITIssue;
using SeldeRa.ViewModel.Login;
using Xamarin.Forms;
using Xunit;

namespace SeldeRa.Tests
{
    public class StartAndSignInTests : AppTest
    {
        [Fact]
        public void WithoutASavedLoginTheLoginPageOpens()
        {
            new App();
            Assert.Equal("Welcome To IT Help Desk", Assert.IsType<LoginPageAPI>(Shown).Title);
        }

        [Fact]
        public async Task ASavedLoginSignsInByItself()
        {
            await SignIn("abc1234", "abc-pass");
            new App();
            // A saved login still opens on the login page first; the home page replaces it only
            // once the background sign-in finishes.
            Assert.IsType<LoginPageAPI>(Shown);
            await WaitFor(() => Shown is Torratro_Home_pg);
            Assert.Equal("Welcome Anita Bose", Field<Label>(Shown, "nameofuser").Text);
        }

        [Fact]
        public async Task WithoutPermissionASavedLoginGetsTheSecurityErrorPage()
        {
            await SignIn("abc1234", "abc-pass");
            // With the false argument and a saved login, the app shows the Security Error page
            // instead of signing in.
            new App(false);
            Assert.Equal("Security Error", Field<Label>(Assert.IsType<DisplayError>(Shown), "info1").Text);
        }

        [Fact]
        public void WithoutANetworkTheInternetConnectionFailedPageOpens()
        {
            // The example build is found by swapping the test project's folder for the example
            // folder in this test's own output path.
            var example = AppContext.BaseDirectory.Replace(Path.Combine("tests", "SeldeRa.Tests"), "example");
            // unshare -n starts the child in a new network namespace, where no interface other
            // than loopback is up.
            var start = new ProcessStartInfo("unshare", "-n dotnet \"" + Path.Combine(example, "Example.dll") + "\"") { RedirectStandardOutput = true };
            using var process = Process.Start(start);
            // Program prints the title, or the type name when the title is null, so the type name
            // shows the failure page has no title. The settings were cleared, and the child
            // inherits their folder, so no second line follows.
            Assert.Equal(nameof(Internetissue_pg), process.StandardOutput.ReadToEnd().Trim());
        }

        [Fact]
        public async Task SignInSavesTheLoginAndWelcomesTheUser()
        {
            await SignIn("abc1234", "abc-pass");
            // Sign-in also copies the full name, email and numeric ID from the appliance into the
            // settings.
            Assert.Equal(("abc1234", "abc-pass", "Anita Bose", "anita.bose@seldera.example", 1201),
                (Settings.userName, Settings.password, Settings.fullName, Settings.MyEmail, Settings.myid));
            Assert.Equal("Welcome Anita Bose", Field<Label>(Shown, "nameofuser").Text);
            // A user who owns no open ticket doesn't see the Resolver button.
            Assert.False(Field<Button>(Shown, "Resolver").IsVisible);
        }

        [Fact]
        public async Task TicketsToWorkIsShownToTheOwnerOfOpenTickets()
        {
            // A ticket reported by another user gives support_owner an open ticket to own, and
            // that owner then sees Resolver.
            await SignIn("xyz5678", "xyz-pass");
            await Report("Poor Performance of E1");
            await SignIn("support_owner", "owner-pass");
            Assert.True(Field<Button>(Shown, "Resolver").IsVisible);

            // With a stale CSRF token the request is refused, and the count comes back as 0
            // instead of throwing.
            Settings.csrf_token = "stale";
            Assert.Equal(0, await new Services.ApiServices().CountOwnerTickets());
        }

        [Fact]
        public async Task SignInRefusesABlankFieldAndAWrongPassword()
        {
            new App();
            var login = (LoginViewModel)Shown.BindingContext;
            login.userName = "abc1234";
            // A password of a single space counts as blank, and the refusal shows in output as an
            // alert.
            login.password = " ";
            login.LoginCommand.Execute(null);
            Assert.Contains("Kindly Fill All The Entry", output.ToString());

            login.password = "wrong";
            login.LoginCommand.Execute(null);
            // A wrong password keeps the login page, sets its result label, prints the server's
            // error under "Login Failed" and saves no user name.
            await WaitFor(() => Shown is LoginPageAPI page && Field<Label>(page, "login_result").Text == "There is issue in Login");
            Assert.Contains("Login Failed" + Environment.NewLine + "Error: Invalid user name or password.", output.ToString());
            Assert.Equal("", Settings.userName);
        }

        [Fact]
        public async Task TheHomePageButtonsOpenTheirPages()
        {
            await SignIn("abc1234", "abc-pass");
            var home = Shown;
            // The click handlers are private, so they are invoked by reflection with a null
            // sender, and each one pushes its page.
            Call(home, "OnCliked_IssueReport", null, EventArgs.Empty);
            Assert.IsType<TorratroSub_pg>(Shown);
            Call(home, "OnCliked_AccountIssue", null, EventArgs.Empty);
            Assert.IsType<Account_Issue_pg>(Shown);
            Call(home, "OnCliked_MyTickets", null, EventArgs.Empty);
            Assert.IsType<MyTickets>(Shown);
            Call(home, "OnCliked_Resolver", null, EventArgs.Empty);
            // The Resolver handler opens its page even for this user, whose button is hidden.
            Assert.IsType<ResolverMyTickets_pg>(Shown);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("OnCliked_IssueReport")]
        [InlineData("OnCliked_AccountIssue")]
        [InlineData("OnCliked_MyTickets")]
        [InlineData("OnCliked_Resolver")]
        public async Task LogoutClearsTheLoginAndTheLocalUsers(string opened)
        {
            await SignIn("abc1234", "abc-pass");
            var users = new Database_MyUser();
            // A local user row is added so the test can see logout empty the MyUser table.
            users.AddSingleMyUser(new MyUser { userName = "abc1234", FirstName = "Anita" });
            if (opened != null) Call(Shown, opened, null, EventArgs.Empty);
            var signedIn = Application.Current.MainPage;
            Call(Shown, "LogoutMenuItem_Clicked", null, EventArgs.Empty);
            // Logout replaces MainPage with a new navigation root rather than popping back to the
            // login page.
            Assert.NotSame(signedIn, Application.Current.MainPage);
            Assert.Equal("Logout Successfully", Field<Label>(Assert.IsType<LoginPageAPI>(Shown), "login_result").Text);
            Assert.Equal(("", "", ""), (Settings.userName, Settings.password, Settings.fullName));
            Assert.Empty(users.GetMyUsersLists());
        }
    }
}
