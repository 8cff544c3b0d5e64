/*
 * Greets the user, shows the Resolver control only when a stored setting allows it, and opens one
 * of four pages when a button is clicked. Logging out clears the stored user data and replaces the
 * app's root page with a new login page, which drops the old navigation stack.
 */
namespace SeldeRa.View
{
	using System;
    using SeldeRa.View.APILoginProcess;
    using Telerik.XamarinForms.Primitives;
    using SeldeRa.Database;
    using SeldeRa.Helpers;
    using Xamarin.Forms;

	public partial class Torratro_Home_pg : ContentPage
	{
        private string mutitle = "";
        public Torratro_Home_pg (INavigation nav, string nameuser)
        {
            this.Title = "Home Page";
            InitializeComponent ();
            // The setting is read once, when the page is built, so a later change shows only on a
            // newly created page.
            Resolver.IsVisible = SeldeRa.Helpers.Settings.submit_btnVisibility;
            nameofuser.Text = "Welcome " + nameuser ;
        }

        private void LogoutMenuItem_Clicked(object sender, EventArgs e)
        {       
            Database_MyUser myusertable = new Database_MyUser();
            myusertable.DeleteAll_MyUsersList();            

            SeldeRa.Helpers.Settings.userName = string.Empty;
            SeldeRa.Helpers.Settings.password = string.Empty;
            SeldeRa.Helpers.Settings.MyEmail = string.Empty;
            SeldeRa.Helpers.Settings.fullName = string.Empty;
            // The NavigationPage wrapper gives the login page its own navigation bar.
            Application.Current.MainPage = new NavigationPage(new LoginPageAPI("Logout Successfully"))
            {
                BarTextColor = Color.White,
                BarBackgroundColor = Color.FromHex("7F072B")
            };
        }
        public void OnCliked_IssueReport(object sender, EventArgs e)
        {
            // Each handler pushes onto this page's stack, so Back returns here.
            Navigation.PushAsync(new TorratroSub_pg());
        }

        public void OnCliked_AccountIssue(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SeldeRa.View.ITIssue.Account_Issue_pg());
        }

        public void OnCliked_MyTickets(object sender, EventArgs e)
        {
            Navigation.PushAsync(new MyTickets());
        }

        public void OnCliked_Resolver(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ResolverMyTickets_pg());
        }
    }
}
