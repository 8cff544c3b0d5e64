/*
 * Tests of the ticket pages: the user's open list, the owner's to-work list, selection into
 * details, history, update and close. Tickets are created through Report as whichever user SignIn
 * signed in last, and are read back from the appliance through TORRATRODataServices. The appliance
 * keeps tickets from earlier tests, so the assertions check positions and membership, not exact
 * lists. Several tests end by setting a stale CSRF token to see a refused request give null or
 * empty results instead of an exception.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using SeldeRa.Helpers;
using SeldeRa.Services;
using SeldeRa.View;
using SeldeRa.View.Tickets;
using SeldeRa.ViewModel;
using SeldeRa.ViewModel.Tickets;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Xamarin.Forms;
using Xunit;

namespace SeldeRa.Tests
{
    public class TicketTests : AppTest
    {
        /// <summary>
        /// One instance serves each whole test, and the stale-token steps show that it picks up the
        /// token in Settings at call time.
        /// </summary>
        readonly TORRATRODataServices services = new TORRATRODataServices();

        [Fact]
        public async Task MyOpenTicketsListsMineNotClosedNewestFirst()
        {
            await SignIn("xyz5678", "xyz-pass");
            // A ticket from another user, which abc1234's list has to leave out.
            var others = await Report("Someone else's");
            await SignIn("abc1234", "abc-pass");
            var older = await Report("Older");
            var closed = await Report("Closed");
            closed.resolution = "Done";
            await services.CloseTicket(closed);
            var newer = await Report("Newer");

            Call(Shown, "OnCliked_MyTickets", null, EventArgs.Empty);
            var page = Shown;
            var list = (MyTicketsViewModel)page.BindingContext;
            // The list loads in the background after the page opens, and MyTickets stays null
            // until then.
            await WaitFor(() => list.MyTickets != null);
            var ids = list.MyTickets.Select(t => t.id).ToList();
            // newer was reported last, so it heads the list; older follows somewhere after it,
            // with tickets from earlier tests possibly in between.
            Assert.True(ids.IndexOf(newer.id) == 0 && ids.IndexOf(older.id) > 0);
            Assert.DoesNotContain(closed.id, ids);
            Assert.DoesNotContain(others.id, ids);
            Assert.All(list.MyTickets, t => Assert.Equal("abc1234", t.submitter.user_name));
            // Newest-first is checked on the created strings with an ordinal descending sort.
            Assert.Equal(list.MyTickets.Select(t => t.created).OrderByDescending(c => c, StringComparer.Ordinal), list.MyTickets.Select(t => t.created));

            var latest = await Report("Latest");
            list.RefreshCommand.Execute(null);
            // IsRefreshing is already true right after Execute, so the reload runs in the
            // background; the wait then needs it to be false again.
            Assert.True(list.IsRefreshing);
            await WaitFor(() => list.MyTickets.First().id == latest.id && !list.IsRefreshing);

            var chosen = list.MyTickets.First();
            var listView = new ListView { SelectedItem = chosen };
            Call(page, "onItemSelected", listView, new SelectedItemChangedEventArgs(chosen));
            // onItemSelected clears the sender's selection and opens MyTicketSub_pg bound to the
            // very ticket object that was chosen.
            Assert.Null(listView.SelectedItem);
            Assert.Same(chosen, ((MyTicketSubViewModel)Assert.IsType<MyTicketSub_pg>(Shown).BindingContext).MyTickets);

            Settings.csrf_token = "stale";
            // A refused request gives null for the open list rather than throwing.
            Assert.Null(await services.ListofAllMyOpenTickets());
        }

        [Fact]
        public async Task TicketsToWorkListsTheOwnersOpenTicketsAndRefreshes()
        {
            await SignIn("abc1234", "abc-pass");
            var open = await Report("To work on");
            var closed = await Report("Already done");
            closed.resolution = "Done";
            await services.CloseTicket(closed);
            // The open ticket abc1234 reported is expected among support_owner's to-work list, and
            // the closed one is not.
            await SignIn("support_owner", "owner-pass");

            Call(Shown, "OnCliked_Resolver", null, EventArgs.Empty);
            var page = Shown;
            var list = (ResolverMyTicketsViewModel)page.BindingContext;
            await WaitFor(() => list.MyTickets != null);
            Assert.Contains(open.id, list.MyTickets.Select(t => t.id));
            Assert.DoesNotContain(closed.id, list.MyTickets.Select(t => t.id));
            Assert.All(list.MyTickets, t => Assert.Equal("support_owner", t.owner.user_name));

            var latest = await Report("Pulled in");
            // The page registers a RefreshRequested command on its RadListView, and running it
            // reloads the list so the ticket just reported comes first.
            Field<RadListView>(page, "listView").Commands.Single(c => c.Id == CommandId.RefreshRequested).Execute(null);
            await WaitFor(() => list.MyTickets.First().id == latest.id);

            var chosen = list.MyTickets.First();
            // Here the selection arrives as a collection change whose added item is the chosen
            // ticket.
            Call(page, "ListViewSelectionChanged", null, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, chosen));
            Assert.Same(chosen, ((MyTicketSubViewModel)Assert.IsType<MyTicketSub_pg>(Shown).BindingContext).MyTickets);

            Settings.csrf_token = "stale";
            Assert.Null(await services.ListofAllMyOpenTickets_Resolver());
        }

        [Fact]
        public async Task TicketDetailsOpenHistoryUpdateAndClose()
        {
            await SignIn("abc1234", "abc-pass");
            var ticket = await Report("Details");
            Call(Shown, "OnCliked_MyTickets", null, EventArgs.Empty);
            var list = (MyTicketsViewModel)Shown.BindingContext;
            await WaitFor(() => list.MyTickets != null);
            var chosen = list.MyTickets.Single(t => t.id == ticket.id);
            // A fresh ListView serves as the sender, since the handler clears the sender's
            // selection.
            Call(Shown, "onItemSelected", new ListView(), new SelectedItemChangedEventArgs(chosen));
            var details = (MyTicketSubViewModel)Shown.BindingContext;

            // History is given the ticket's id, while update and close are given the same ticket
            // object the list holds.
            details.OnClickHistoryTicket.Execute(null);
            Assert.Equal(ticket.id, ((TicketHistoryViewModel)Assert.IsType<TicketHistory_pg>(Shown).BindingContext).TicketID);
            details.OnClickEditTickets.Execute(null);
            Assert.Same(chosen, ((MyTicketUpdateViewModel)Assert.IsType<MyTicketUpdate_pg>(Shown).BindingContext).MyTickets);
            details.OnClickCloseTickets.Execute(null);
            Assert.Same(chosen, ((MyTicketCloseViewModel)Assert.IsType<MyTicketClose_pg>(Shown).BindingContext).MyTickets);
        }

        [Fact]
        public async Task HistoryShowsTheChangesNewestFirstWithTheirComments()
        {
            await SignIn("abc1234", "abc-pass");
            var ticket = await Report("History", "Screen is blank");
            // Each summary update adds a change to the ticket's history.
            await services.UpdateEdit(ticket, "Now it flickers");
            var history = (TicketHistoryViewModel)new TicketHistory_pg(Shown.Navigation, ticket).BindingContext;
            await WaitFor(() => history.changes != null);
            // Changes are listed newest first, and only the creation entry, whose comment is the
            // first description, has CommentVisibility true.
            Assert.Equal(new[] { "Changed ticket Summary.", "Ticket Created" }, history.changes.Select(c => c.description));
            Assert.Equal(new[] { false, true }, history.changes.Select(c => c.CommentVisibility));
            Assert.Equal("Screen is blank", history.changes[1].comment);
            await services.UpdateEdit(ticket, "Now it is dark");
            history.RefreshCommand.Execute(null);
            Assert.True(history.IsRefreshing);
            // A second update gives three changes once the refresh ends.
            await WaitFor(() => history.changes.Count == 3 && !history.IsRefreshing);

            Settings.csrf_token = "stale";
            var refused = (TicketHistoryViewModel)new TicketHistory_pg(Shown.Navigation, ticket).BindingContext;
            await WaitFor(() => !refused.IsBusy);
            // With a stale token the history stops being busy and holds an empty list, not null.
            Assert.Empty(refused.changes);
        }

        [Fact]
        public async Task UpdateNeedsASummaryAndSavesItAboveTheOldOne()
        {
            await SignIn("abc1234", "abc-pass");
            var ticket = await Report("Update", "Old words");
            var update = (MyTicketUpdateViewModel)new MyTicketUpdate_pg(Shown.Navigation, ticket).BindingContext;
            update.OnClickEditTicket.Execute(null);
            // An empty new summary is refused with an alert.
            Assert.Contains("Please fill Summary field", output.ToString());

            var home = Application.Current.MainPage;
            update.newSummary = "New words";
            // The command runs under a UI context, and the test checks that the last IsBusy
            // change, made after the awaited save, comes back to that context.
            Assert.True(await EndsOnUiThread(update, update.OnClickEditTicket));
            // After saving, the app replaces MainPage and ends on the home page.
            await WaitFor(() => Application.Current.MainPage != home && Shown is Torratro_Home_pg);
            Assert.Contains("Ticket Summary has been Updated", output.ToString());
            var summary = (await services.MydetailofTicket(ticket.id)).summary;
            // The new text goes first, then a line naming the user and "From Mobile", then the old
            // summary last, separated by CRLF.
            Assert.StartsWith("New words\r\n", summary);
            Assert.Contains(" By Anita Bose From Mobile", summary);
            Assert.EndsWith("\r\nOld words", summary);
        }

        [Fact]
        public async Task CloseNeedsAResolutionAndTakesTheTicketOffTheOpenList()
        {
            await SignIn("abc1234", "abc-pass");
            var ticket = await Report("Close");
            var close = (MyTicketCloseViewModel)new MyTicketClose_pg(Shown.Navigation, ticket).BindingContext;
            close.OnClickCloseTicket.Execute(null);
            // A blank resolution is refused with an alert.
            Assert.Contains("Please fill Resolution field", output.ToString());

            var home = Application.Current.MainPage;
            // The resolution is typed onto the view model's ticket, the same object the page was
            // given.
            close.MyTickets.resolution = "Replaced the cable";
            Assert.True(await EndsOnUiThread(close, close.OnClickCloseTicket));
            await WaitFor(() => Application.Current.MainPage != home && Shown is Torratro_Home_pg);
            Assert.Contains("Ticket has been Closed", output.ToString());
            var saved = await services.MydetailofTicket(ticket.id);
            Assert.Equal("closed", saved.status.state);
            // Contains rather than Equal: the saved resolution holds the typed text but need not
            // equal it.
            Assert.Contains("Replaced the cable", saved.resolution);
            // Once closed, the ticket drops out of the user's open list.
            Assert.DoesNotContain(ticket.id, (await services.ListofAllMyOpenTickets()).Select(t => t.id));
        }
    }
}
