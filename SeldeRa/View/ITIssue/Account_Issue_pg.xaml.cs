/*
 * Shows the account-locked-out issue page, fills its fields from the saved user settings and binds
 * it to AccountLockedViewModel. The logout handler wipes the stored user before showing the login
 * page, and the two popup handlers open and close the same popup.
 */
using SeldeRa.Database;
using SeldeRa.Helpers;
using SeldeRa.View.APILoginProcess;
using SeldeRa.ViewModel.ITIssue;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldeRa.View.ITIssue
{
    public partial class Account_Issue_pg : ContentPage
    {
        string myuser;

        string CATEGORY;
        string CUSTOM_12;
        string PRIORITY;
        public Account_Issue_pg()
        {
            Title = "Account locked out";
            InitializeComponent();

            // Read once at construction, so a later change to Settings.fullName does not reach
            // this page.
            myuser = Settings.fullName;
            CUSTOM_12 = "1";

            PRIORITY = "High";
            BindingContext = new AccountLockedViewModel(Navigation);


        }
        void LogoutMenuItem_Clicked(object sender, EventArgs e)
        {
            Database_MyUser myUser = new Database_MyUser();

            // Stored users and saved credentials are cleared before the page swap, so the login
            // page starts empty.
            myUser.DeleteAll_MyUsersList();

            Settings.userName = string.Empty;
            Settings.password = string.Empty;
            Settings.MyEmail = string.Empty;
            Settings.fullName = string.Empty;

            // Replacing MainPage drops the whole navigation stack, so Back cannot return here.
            Application.Current.MainPage = new NavigationPage(new LoginPageAPI("Logout Successfully"))
            {
                BarTextColor = Color.White,
                BarBackgroundColor = Color.FromHex("7F072B")
            };
        }
        private void ClosePopup(object sender, EventArgs e)
        {
            popup.IsOpen = false;
        }

        private void ShowPopup(object sender, EventArgs e)
        {
            popup.IsOpen = true;
        }
    }
}
