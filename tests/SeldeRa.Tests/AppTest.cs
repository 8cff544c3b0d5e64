using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using SeldeRa.Helpers;
using SeldeRa.Model;
using SeldeRa.Model.TicketTemplateIND;
using SeldeRa.Services;
using SeldeRa.View;
using SeldeRa.ViewModel.Login;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SeldeRa.Tests
{
    // Starts the appliance stand-in once, on a free loopback port, and points the app at it; settings
    // and the SQLite file go to a folder of their own. Each test starts signed out, with alerts written
    // to `output` and answered from the lines given to Answer.
    public abstract class AppTest
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Static, so it is set once per test run and shared by every derived class: the appliance
        /// starts once and all tests use the same tickets.
        /// </summary>
        protected static readonly string DataFolder = Start();
        protected static StringWriter output;

        static string Start()
        {
            var data = Directory.CreateTempSubdirectory("seldera-").FullName;
            // Both XDG folders point at the temporary folder, so settings and SeldeRa.db3 are
            // written there; DeviceTests checks the database file in it.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", data);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            // Port 0 lets the OS pick a free port; the address actually bound is read back from
            // Urls once started.
            var appliance = Appliance.Create(new[] { "--urls", "http://127.0.0.1:0" });
            appliance.StartAsync().GetAwaiter().GetResult();
            // The trailing slash is needed: relative paths such as "api/service_desk/tickets/"
            // resolve against this base, and without it the last segment of the base would be
            // dropped.
            Environment.SetEnvironmentVariable("SELDERA_API_ADDRESS", appliance.Urls.First() + "/");
            return data;
        }

        protected AppTest()
        {
            // Removes any saved login, so the test starts signed out.
            Settings.ClearAllData();
            output = new StringWriter();
            Console.SetOut(output);
            // Drops answers left over from an earlier test so none of them is read by this one.
            Answer();
        }

        /// <summary>
        /// Each prompt reads the next line, in order.
        /// </summary>
        protected static void Answer(params string[] lines) => Console.SetIn(new StringReader(string.Join("\n", lines)));

        protected static Page Shown => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        protected static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, All).Invoke(target, args);

        protected static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, All).GetValue(target);

        protected static async Task WaitFor(Func<bool> done)
        {
            // Polls every 50 ms, at most 300 times (about 15 s); on failure the assert message is
            // the console output, so the alerts shown are in the report.
            for (var i = 0; i < 300 && !done(); i++) await Task.Delay(50);
            Assert.True(done(), output.ToString());
        }

        // Runs a command from the UI thread's context, as the device does; true when the view model's
        // closing IsBusy change (made after the page change) came back to that context.
        protected static async Task<bool> EndsOnUiThread(INotifyPropertyChanged viewModel, ICommand command)
        {
            var ui = new UiContext();
            var busyChanges = new List<bool>();
            // Records, for each IsBusy change, whether it was raised while UiContext was current.
            viewModel.PropertyChanged += (s, e) => { if (e.PropertyName == "IsBusy") busyChanges.Add(SynchronizationContext.Current == ui); };
            var old = SynchronizationContext.Current;
            // UiContext is current only while Execute starts, so awaits inside the command capture
            // it and their continuations go through its Post.
            SynchronizationContext.SetSynchronizationContext(ui);
            command.Execute(null);
            SynchronizationContext.SetSynchronizationContext(old);
            // Two IsBusy changes are expected, set then cleared; index 1 is the clearing one.
            await WaitFor(() => busyChanges.Count == 2);
            return busyChanges[1];
        }

        sealed class UiContext : SynchronizationContext
        {
            /// <summary>
            /// Runs the callback on the thread pool but makes this context current during it, so a
            /// continuation that came back through Post can be told apart from one that did not.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) =>
                base.Post(_ => { SetSynchronizationContext(this); try { d(state); } finally { SetSynchronizationContext(null); } }, null);
        }

        /// <summary>
        /// Last match, so after several ticket alerts this is the most recent ticket.
        /// </summary>
        protected int TicketNumber() => int.Parse(Regex.Matches(output.ToString(), @"Your Ticket Number is: (\d+)").Last().Groups[1].Value);

        protected static async Task SignIn(string user, string password)
        {
            Settings.ClearAllData();
            // With the login cleared, the new App opens on the login page, whose view model is
            // filled in below.
            new App();
            var login = (LoginViewModel)Shown.BindingContext;
            login.userName = user;
            login.password = password;
            login.LoginCommand.Execute(null);
            await WaitFor(() => Shown is Torratro_Home_pg);
        }

        // A ticket of the signed-in user, sent as the app sends every ticket.
        protected static async Task<Ticket> Report(string type, string description = "")
        {
            var created = await new ApiServices().SendInfoByUserTORRATRO(new IT_IssueModel
            {
                issueMainCategory = new IssueCategory { ID = 2603, Issue_Category = "Troubleshooting::E1" },
                issueSubCategory = new TypeofIssue { ID = 2, IssueName = type },
                issuePriority = new IssuePriority { ID = 255, Issue_Priority = "Medium" },
                issueSmallDescription = description,
            });
            // Read back through the app's own service; IDs[0] is the id of the new ticket.
            return await new TORRATRODataServices().MydetailofTicket(created.IDs[0]);
        }

        // The ticket as the appliance keeps it, with the fields that the app's model leaves out.
        protected static async Task<JsonNode> ApplianceTicket(int id)
        {
            var client = new HttpClient { BaseAddress = new Uri(Constants.BaseApiAddress) };
            var login = await client.PostAsJsonAsync("ams/shared/api/security/login", new { userName = "support_owner", password = "owner-pass" });
            // Requests after login must carry the CSRF token that login returned in this response
            // header.
            client.DefaultRequestHeaders.Add("x-dell-csrf-token", login.Headers.GetValues("x-dell-csrf-token").First());
            return JsonNode.Parse(await client.GetStringAsync("api/service_desk/tickets/" + id))["Tickets"][0];
        }
    }
}
