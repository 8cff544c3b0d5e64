/*
 * Drives the API login screen. The view binds userName, password and IsBusy. LoginCommand checks
 * the fields, calls ApiServices.LoginApiAsync, and on success stores the account data in Settings
 * and makes the home page the root. The constructor that takes a string runs the same command at
 * once, using the credentials already saved in Settings. After a good login,
 * ValidateSubmitterBtnAsync asks the API how many tickets the user owns and stores whether the
 * submit button should show. On an error description, Settings is cleared and MainPage is reset to
 * a fresh login page.
 */
using SeldeRa.Services;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using SeldeRa.Helpers;
using System.Threading.Tasks;
using SeldeRa.View.APILoginProcess;
using SeldeRa.Database;
using SeldeRa.Model;

namespace SeldeRa.ViewModel.Login
{
    public class LoginViewModel : INotifyPropertyChanged
    {
        private readonly ApiServices _apiServices = new ApiServices();
        /// <summary>
        /// This is passed as it is to the home page built after a successful login.
        /// </summary>
        private INavigation nav;
        public bool _IsBusy;
        public bool _IsNotBusy;
        /// <summary>
        /// Read after a successful login: the home page is shown only while this is false. Both
        /// constructors set it to false.
        /// </summary>
        public bool LoginCallCheack = false;

        public string userName { get; set; }

        public string password { get; set; }

        public string domain { get; set; }
        public bool submitter_btn { get; set; }
        public ICommand NavigationList { get; set; }
        public bool IsBusy   // Activity is indicator
        {
            get => _IsBusy;
            set
            {
                _IsBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        public bool IsNotBusy
        {
            get => _IsNotBusy;
            set
            {
                _IsNotBusy = value;
                OnPropertyChanged(nameof(IsNotBusy));
            }
        }
        public bool loginCallCheack
        {
            get { return LoginCallCheack; }
            set
            {
                LoginCallCheack = value;
                OnPropertyChanged(nameof(loginCallCheack));
            }
        }
        public LoginViewModel()
        {
            userName = Settings.userName;
            password = Settings.password;
            // Every new instance fixes the domain to "corp", and a successful login copies it into
            // Settings.domain.
            domain = "corp";
            submitter_btn = false;
            LoginCallCheack = false;
        }
        /// <summary>
        /// The data argument is not read; picking this overload is what starts the automatic login.
        /// </summary>
        public LoginViewModel(string data)
        {
            userName = Settings.userName;
            password = Settings.password;
            domain = "corp";
            LoginCallCheack = false;
            submitter_btn = false;
            // Starts the login from the constructor. The constructor goes on once the command
            // reaches its first await.
            validation();
        }
        public async Task validation()
        {
            // Execute(null) runs the async lambda. The Task returned by validation completes
            // without waiting for the login to finish.
            LoginCommand.Execute(null);
        }
        public ICommand LoginCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(password))
                    {
                        await App.Current.MainPage.DisplayAlert("Blank is Not allow / કાઈ પણ જગ્યા ખાલી રાખવા ની મંજૂરી નથી - ", "Kindly Fill All The Entry/કૃપયા બધીજ એન્ટ્રી ભરો ", "Ok");
                    }
                    else
                    {
                        // The user name is trimmed, but the password is sent exactly as typed.
                        // ConfigureAwait(true) resumes on the captured context, where the alerts
                        // and MainPage changes below run.
                        var tkt = await _apiServices.LoginApiAsync(userName.Trim(), password).ConfigureAwait(true);

                        string myEmail = null;
                        string fullName = null;
                        string access_token = null;
                        string errorMessage = null;
                        int myid = 0;

                        // An error description takes priority over any account data; the account
                        // is read only when the description is blank.
                        if (!string.IsNullOrWhiteSpace(tkt.errorDescription))
                        {
                            int errorCode = tkt.errorCode;
                            string errorDescription = tkt.errorDescription;
                            errorMessage = errorDescription;
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(tkt.account.login))
                            {
                                // Takes the last entry in the emails list; with two addresses it
                                // reads index 1.
                                myEmail = tkt.account.emails[(tkt.account.emails.Count - 1)];
                                fullName = tkt.account.fullName;
                                // The account's login value, not a server token, is what gets
                                // stored as access_token and then as Settings.userName.
                                access_token = tkt.account.login;
                                myid = tkt.account.id;
                            }
                        }

                        // access_token is non-null only when tkt.account.login was non-blank, so
                        // this branch means the account was read.
                        if (access_token != null)
                        {
                            Settings.userName = access_token;
                            Settings.password = password;
                            Settings.fullName = fullName;
                            Settings.domain = domain;
                            Settings.MyEmail = myEmail;
                            Settings.myid = myid;

                            // Awaited before MainPage changes, so Settings.submit_btnVisibility is
                            // already set when the home page is built.
                            await ValidateSubmitterBtnAsync(access_token).ConfigureAwait(true);
                            if (!LoginCallCheack)
                            {
                                App.Current.MainPage = new NavigationPage(new View.Torratro_Home_pg(nav, fullName))
                                {
                                    BarTextColor = Color.White,
                                    BarBackgroundColor = Color.FromHex("7F072B")
                                };
                            }
                        }
                        else if (errorMessage != null)
                        {

                            // Saved credentials are cleared before the alert and the page reset,
                            // so nothing from the failed attempt stays stored.
                            Settings.ClearAllData();
                            await App.Current.MainPage.DisplayAlert("Login Failed", "Error: " + errorMessage, "OK");
                            App.Current.MainPage = new NavigationPage(new LoginPageAPI("There is issue in Login"));
                            IsBusy = false;
                        }
                        else
                        {
                            await App.Current.MainPage.DisplayAlert("Login Failed", "Error: " + errorMessage, "OK");
                            Settings.ClearAllData();
                            IsBusy = false;
                            await App.Current.MainPage.DisplayAlert("Login Failed", "Unknown Reason ", "OK");
                        }

                    }
                    // Clears the busy flag on every path, including the alert for empty fields.
                    IsBusy = false;
                });
            }
        }
        private async Task ValidateSubmitterBtnAsync(string userid)
        {
            //Cheak if user had submitter_btn
            var numberOfTickets = await _apiServices.CountOwnerTickets().ConfigureAwait(true);
            // A count of one or more shows the submit button; zero hides it.
            if (numberOfTickets >= 1)
            {
                Settings.submit_btnVisibility = true;
            }
            else
            {
                Settings.submit_btnVisibility = false;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
