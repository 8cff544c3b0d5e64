using System;
using System.Linq;
using System.Threading.Tasks;
using SeldeRa.Helpers;
using SeldeRa.Model;
using SeldeRa.Services;
using SeldeRa.View;
using SeldeRa.ViewModel.ITIssue;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xunit;

namespace SeldeRa.Tests
{
    public class ReportIssueTests : AppTest
    {
        /// <summary>
        /// Each form, with the category and the issue type that its first type entry creates.
        /// </summary>
        [Theory]
        [InlineData("OnCliked_Computerissue", "Troubleshooting::Computer / Laptop", "Computer slow")]
        [InlineData("OnCliked_NeworkIssue", "Troubleshooting::Network", "Folder Access Issue")]
        [InlineData("OnCliked_EmailIssue", "Troubleshooting::Network", "Mailbox full – can’t send e-mail")]
        [InlineData("OnCliked_PrinterIssue", "Troubleshooting::Printing / Scanning / Fax", "Toner is Empty in Printer")]
        [InlineData("OnCliked_SoftwareIssue", "AutoCAD Troubleshooting", "AutoCAD Troubleshooting")]
        public async Task AFormChecksItsFieldsAsksAndCreatesTheTicket(string form, string category, string type)
        {
            await SignIn("abc1234", "abc-pass");
            Call(Shown, "OnCliked_IssueReport", null, EventArgs.Empty);
            Call(Shown, form, null, EventArgs.Empty);
            dynamic issue = Shown.BindingContext;
            // A second view model, made outside the page: typing into it must not reach the bound
            // one, so the first send below is still refused.
            dynamic unbound = Activator.CreateInstance(((object)issue).GetType(), Shown.Navigation);
            unbound.IssueDescription = "Typed before any binding";
            // Priority index 2 is saved as "High", checked at the end.
            issue.TypeofIssueIndex = 0;
            issue.IssuePriorityIndex = 2;
            // The printer form also needs location and model, so it is refused even with a
            // description typed.
            if (form == "OnCliked_PrinterIssue")
            {
                issue.IssueDescription = "Blank pages";
                issue.SendMailcommand.Execute(null);
                Assert.Contains("Data Entry Issue", output.ToString());
                issue.PrinterLocation = "Bay 4";
                issue.PrinterModel = "LaserJet 400";
            }
            else
            {
                issue.SendMailcommand.Execute(null);
                Assert.Contains("Data Entry Issue", output.ToString());
                issue.IssueDescription = "Blank pages";
            }
            var before = (await new TORRATRODataServices().ListofAllMyOpenTickets()).Count();
            // Cancel at the confirmation sends nothing, so the open count stays the same.
            Answer("Cancel");
            issue.SendMailcommand.Execute(null);
            Assert.Equal(before, (await new TORRATRODataServices().ListofAllMyOpenTickets()).Count());

            Answer("Ok");
            issue.SendMailcommand.Execute(null);
            await WaitFor(() => Shown is Torratro_Home_pg);
            var ticket = await new TORRATRODataServices().MydetailofTicket(TicketNumber());
            Assert.Equal((category, "Issue type : " + type), (ticket.category.name, ticket.title));
            Assert.StartsWith("Blank pages", ticket.summary);
            if (form == "OnCliked_PrinterIssue")
                Assert.EndsWith("Printer Location: Bay 4\r\nPrinter Name and Model: LaserJet 400", ticket.summary);
            // Priority is read from the appliance because the app's ticket model does not carry
            // it.
            Assert.Equal("High", (string)(await ApplianceTicket(ticket.id))["priority"]["name"]);
        }

        [Fact]
        public async Task ARefusedRequestIsReported()
        {
            await SignIn("abc1234", "abc-pass");
            Call(Shown, "OnCliked_IssueReport", null, EventArgs.Empty);
            Call(Shown, "OnCliked_Computerissue", null, EventArgs.Empty);
            var issue = (ComputerIssueViewModel)Shown.BindingContext;
            issue.TypeofIssueIndex = 1;
            issue.IssuePriorityIndex = 0;
            issue.IssueDescription = "No power";
            // A stale CSRF token makes the request fail; the server's message is shown and the
            // form stays open.
            Settings.csrf_token = "stale";
            Answer("Ok");
            issue.SendMailcommand.Execute(null);
            await WaitFor(() => output.ToString().Contains("Problem in Creating Ticket" + Environment.NewLine + " Authentication required"));
            Assert.IsType<View.ITIssue.ComputerIssue>(Shown);
        }

        [Fact]
        public async Task OneTapTicketsAreSentThroughSendMail()
        {
            await SignIn("abc1234", "abc-pass");
            Call(Shown, "OnCliked_IssueReport", null, EventArgs.Empty);
            Answer("Ok");
            ((E1issueViewModel)Shown.BindingContext).SendMailcommand.Execute(null);
            await WaitFor(() => Shown is Torratro_Home_pg);

            Call(Shown, "OnCliked_AccountIssue", null, EventArgs.Empty);
            var account = Shown;
            Call(account, "ShowPopup", null, EventArgs.Empty);
            Assert.True(Field<RadPopup>(account, "popup").IsOpen);
            var locked = (AccountLockedViewModel)account.BindingContext;
            Answer("Ok");
            locked.VPNIssuecommand.Execute(null);
            // Three parts once two ticket alerts are printed: the one from the first tap and the
            // VPN one.
            await WaitFor(() => output.ToString().Split("Your Ticket Number is").Length == 3);

            locked.OtherAccountLockedcommand.Execute(null);
            var other = (E1AccountLockedViewModel)Assert.IsType<View.ITIssue.E1AccountLocked>(Shown).BindingContext;
            // The other-user form needs that user's id in the description.
            other.SendMailcommand.Execute(null);
            Assert.Contains("Data Entry Issue", output.ToString());
            other.IssueDescription = "pqr4321";
            Answer("Ok");
            other.SendMailcommand.Execute(null);
            await WaitFor(() => Shown is Torratro_Home_pg);

            Call(Shown, "OnCliked_AccountIssue", null, EventArgs.Empty);
            var home = Application.Current.MainPage;
            Answer("Ok");
            locked = (AccountLockedViewModel)Shown.BindingContext;
            locked.MyAccountLockedcommand.Execute(null);
            // IsBusy is already set when Execute returns; it is cleared only after MainPage is
            // replaced.
            Assert.True(locked.IsBusy);
            await WaitFor(() => Application.Current.MainPage != home && !locked.IsBusy);

            // Newest first: this test's four tickets, in reverse order of sending.
            Assert.Equal(new[]
            {
                "Issue type : E1 Account has been locked for User : abc1234",
                "Issue type : E1 Account has been locked for Other User : pqr4321",
                "Issue type : VPN Account Issue/Disable",
                "Issue type : Poor Performance of E1",
            }, (await new TORRATRODataServices().ListofAllMyOpenTickets()).Take(4).Select(t => t.title));

            Answer("Ok");
            Assert.True(await new TORRATRODataServices().SendMailTORRATRO(new IssueCategory { ID = 2603, Issue_Category = "Troubleshooting::E1" }, "E1 issue", "Medium"));
        }
    }
}
