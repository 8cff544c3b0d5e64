/*
 * Shows the signed-in user's tickets and handles two actions: logging out, which wipes the stored
 * user and settings and swaps the root to a login page, and tapping a ticket, which opens its
 * detail page on this page's navigation stack.
 */
using System.Collections.Generic;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SeldeRa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTickets : ContentPage
    {
        public MyTickets()
        {
            InitializeComponent();
            Title = "List of All Tickets";
            // The view model gets this page's Navigation so it can push pages itself.
            BindingContext = new SeldeRa.ViewModel.MyTicketsViewModel(Navigation); // binding view model with xaml.cs of view.
        }



        private void LogoutMenuItem_Clicked(object sender, System.EventArgs e)
        {
            SeldeRa.Database.Database_MyUser dbMyUser = new Database.Database_MyUser();
            // Stored user rows and settings are cleared before the login page becomes the root.
            dbMyUser.DeleteAll_MyUsersList();
            Helpers.Settings.userName = string.Empty;
            Helpers.Settings.password = string.Empty;
            Helpers.Settings.MyEmail = string.Empty;
            Helpers.Settings.fullName = string.Empty;
            Helpers.Settings.ClearAllData();

            Application.Current.MainPage = new NavigationPage(new SeldeRa.View.APILoginProcess.LoginPageAPI("Logout Successfully"))
            {
                BarTextColor = Color.White,
                BarBackgroundColor = Color.FromHex("7F072B")
            };
        }


        async public void onItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            // Setting SelectedItem to null below fires this handler again, so that null call ends
            // here.
            if (e.SelectedItem == null)
            {
                return;
            }
            ((ListView)sender).SelectedItem = null; //to not select item on list.


            // Every item in the list must be a Ticket, or this cast throws.
            Model.TicketTemplateIND.Ticket item = (Model.TicketTemplateIND.Ticket)e.SelectedItem;
            Navigation.PushAsync(new MyTicketSub_pg(Navigation, item));

        }


    }
}
