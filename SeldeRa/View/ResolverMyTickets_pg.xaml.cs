/*
 * Code-behind for a page listing tickets: the constructor hands the page's navigation to its view
 * model, logout wipes the stored user and settings before replacing the app root with a login
 * page, and a selection change opens a detail page for the picked ticket.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SeldeRa.Database;
using SeldeRa.ViewModel;
using SeldeRa.Model.TicketTemplateIND;
using Telerik.XamarinForms.DataControls.ListView;

namespace SeldeRa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResolverMyTickets_pg : ContentPage
    {
        public ResolverMyTickets_pg()
        {
            InitializeComponent();
            this.Title = "Tickets Need to be Closed";
            // The view model gets this page's Navigation so it can push pages itself.
            BindingContext = new ResolverMyTicketsViewModel(this.Navigation); //sends this.Navigation
        }

        void LogoutMenuItem_Clicked(object sender, EventArgs e)
        {
            Database_MyUser db = new Database_MyUser();
            db.DeleteAll_MyUsersList();

            Helpers.Settings.userName = String.Empty;
            Helpers.Settings.password = String.Empty;
            Helpers.Settings.MyEmail = String.Empty;
            Helpers.Settings.fullName = String.Empty;
            Helpers.Settings.ClearAllData();

            // Replacing MainPage instead of pushing discards the whole navigation stack, so Back
            // cannot return here after logout.
            Application.Current.MainPage = new NavigationPage(new APILoginProcess.LoginPageAPI("Logout Successfully")) //Go to login page.
            {
                BarTextColor = Color.White,
                BarBackgroundColor = Color.FromHex("7F072B")
            };
        }

        async void ListViewSelectionChanged(System.Object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // NewItems is null when items are only removed, so deselection opens nothing.
            if (e.NewItems != null)
            {
                // Only the first newly added item is used.
                Ticket t0 = (Ticket)e.NewItems[0];

                //Send the Ticket to another page.
                Navigation.PushAsync(new MyTicketSub_pg(Navigation, t0));
            }
        }
    }
}
