/*
 * Picks the app's first page at startup from network status, saved login and a permission flag.
 * The constructor blocks on SetMainPageAsync, which asks ConnectionCheck_Service for a status
 * string and stores it in call_flag. When the status is "Connected", call_flag is replaced by a
 * page key based on Settings.userName and permission_flag. RedirectPage then turns call_flag into
 * a NavigationPage, all with the same bar colours. The lifecycle hooks are empty.
 */
using SeldeRa.Helpers;
using SeldeRa.Services;
using SeldeRa.View;

using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SeldeRa.View.APILoginProcess;

namespace SeldeRa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        string Email;
        /// <summary>
        /// Written by SetMainPageAsync and read by RedirectPage; it holds either the raw connection
        /// status or one of the page keys.
        /// </summary>
        string call_flag = "";
        readonly ApiServices _apiServices = new ApiServices();

        public App(bool permission_flag = true)
        {
            InitializeComponent();
            // Waiting synchronously means MainPage is assigned, when a key matches, before the
            // constructor returns.
            SetMainPageAsync(permission_flag).GetAwaiter().GetResult();
        }

        /// <summary>
        /// A call_flag matching none of the four keys leaves MainPage as it was.
        /// </summary>
        private void RedirectPage()
        {


            if (call_flag == "NoConnection")
            {
                MainPage = new NavigationPage(new Internetissue_pg())
                {
                    BarTextColor = Color.White,
                    BarBackgroundColor = Color.FromHex("7F072B"),
                };
            }
            else if (call_flag == "permission_issue_pg")
            {
                MainPage = new NavigationPage(new DisplayError("permission_issue_pg"))
                {
                    BarTextColor = Color.White,
                    BarBackgroundColor = Color.FromHex("7F072B"),
                };
            }
            else if (call_flag == "login_pg")
            {
                MainPage = new NavigationPage(new LoginPageAPI(""))
                {
                    BarTextColor = Color.White,
                    BarBackgroundColor = Color.FromHex("7F072B"),
                };
            }


            else if (call_flag == "home_pg")
            {
                // The logged-in key still opens LoginPageAPI, here with the stored full name and a
                // second string argument instead of an empty name.
                MainPage = new NavigationPage(new LoginPageAPI(Settings.fullName, "Catch Avalible"))
                {
                    BarTextColor = Color.White,
                    BarBackgroundColor = Color.FromHex("7F072B"),
                };
            }

        }

        public async Task SetMainPageAsync(bool permission_flag)
        {
            ConnectionCheck_Service connectionCheck_Service = new ConnectionCheck_Service();

            // With ConfigureAwait(false), the code after this await, including RedirectPage, need
            // not resume on the calling context.
            string Receiveflag = await connectionCheck_Service.ConectionCheck().ConfigureAwait(false);

            call_flag = Receiveflag;
            if (call_flag == "Connected")
            {

                // A null or empty userName counts as logged out. For example, userName "abc" with
                // permission_flag false gives "permission_issue_pg".
                if (Settings.userName != "" && Settings.userName != null)
                {
                    if (permission_flag == true)
                    {
                        call_flag = "home_pg";
                    }
                    else if (permission_flag == false)
                    {
                        call_flag = "permission_issue_pg";
                    }
                }
                else
                {
                    call_flag = "login_pg";
                }
            }



            // This runs for every status, so a non-connected value such as "NoConnection" reaches
            // RedirectPage unchanged.
            RedirectPage();

        }


        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
