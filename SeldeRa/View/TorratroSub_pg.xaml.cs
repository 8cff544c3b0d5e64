/*
 * Lets the user report an IT issue by choosing a category, each of which pushes its own page onto
 * the navigation stack, with data binding handled by an issue view model. Logout clears the
 * locally stored user records and saved credentials, then swaps the app's root page for a login
 * page.
 */
using SeldeRa.Database;
using SeldeRa.Helpers;
using SeldeRa.ViewModel.ITIssue;
using Xamarin.Forms;

namespace SeldeRa.View
{
    public partial class TorratroSub_pg : ContentPage
    {
        public TorratroSub_pg()
        {
            Title = "Report an IT Issue";
            InitializeComponent();
            // The view model gets this page's Navigation so it can push pages itself.
            this.BindingContext = new E1issueViewModel(Navigation);
        }

        private void LogoutMenuItem_Clicked(object sender, System.EventArgs e)
        {
            Database_MyUser objDatabase_MyUser = new Database_MyUser();
            objDatabase_MyUser.DeleteAll_MyUsersList();
            Settings.userName = string.Empty;
            Settings.password = string.Empty;
            Settings.MyEmail = string.Empty;
            Settings.fullName = string.Empty;
            // Replacing MainPage rather than pushing drops the whole back stack, so Back cannot
            // return to signed-in pages.
            Application.Current.MainPage = new NavigationPage(new SeldeRa.View.APILoginProcess.LoginPageAPI("Logout Successfully"))
            {
                BarTextColor = Color.White,
                BarBackgroundColor = Color.FromHex("7F072B")
            };
        }

        public void OnCliked_Computerissue(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new ITIssue.ComputerIssue());
        }
        public void OnCliked_NeworkIssue(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new ITIssue.NeworkIssue());
        }
        public void OnCliked_EmailIssue(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new ITIssue.EmailIssue());
        }
        public void OnCliked_PrinterIssue(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new ITIssue.PrinterScanerIssue());
        }
        public void OnCliked_SoftwareIssue(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new ITIssue.SoftwareIssue());
        }
    }
}
