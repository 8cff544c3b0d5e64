/*
 * Sends IT requests for account problems. Each command sets IsBusy and then either passes a fixed
 * IssueCategory and IssuePriority with a subject line to TORRATRODataServices.SendMail, or pushes
 * a further page. MyAccountLocked reports the signed-in user's own lock using Settings.userName;
 * if the mail call returns true, it replaces the whole page stack with the home page.
 * OtherAccountLocked instead pushes the E1AccountLocked page with its flag set to true. Both end
 * by setting popupVisibility to false so the bound popup closes. The INavigation given to the
 * constructor is used for pushes and is also handed on to the home page.
 */
using SeldeRa.Services;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using SeldeRa.Helpers;
using SeldeRa.Model;

namespace SeldeRa.ViewModel.ITIssue
{
    class AccountLockedViewModel : INotifyPropertyChanged
    {
        private INavigation _navigation;
        string CATEGORY;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only the VPN command uses this shared service instance; MyAccountLocked creates its own.
        /// </summary>
        Services.TORRATRODataServices dataServices = new Services.TORRATRODataServices();

        public bool _IsBusy;
        /// <summary>
        /// Backing field for popupVisibility. The two account-locked paths set it to false when
        /// they finish.
        /// </summary>
        public bool _popupVisibility;

        public AccountLockedViewModel(INavigation nav)
        {
            _navigation = nav;
        }
        public bool IsBusy   // Activity is indicator
        {
            get => _IsBusy;
            set
            {
                _IsBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        public bool popupVisibility
        {
            get => _popupVisibility;
            set
            {
                _popupVisibility = value;
                OnPropertyChanged(nameof(popupVisibility));
            }
        }
        /// <summary>
        /// Each read of the property returns a new Command. The SendMail result is not checked, so
        /// the page stays where it is whether the mail succeeds or fails.
        /// </summary>
        public System.Windows.Input.ICommand VPNIssuecommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    IssueCategory _issueCategory = new IssueCategory
                    {
                        ID = 4144,
                        Issue_Category = "Service::VPN"
                    };

                    IssuePriority _issuePriority = new IssuePriority
                    {
                        ID = 256,
                        Issue_Priority = "Medium",
                    };
                    await dataServices.SendMail(_issueCategory, "VPN Account Issue/Disable", _issuePriority);
                    IsBusy = false;
                });
            }
        }

        public ICommand MyAccountLockedcommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    await MyAccountLocked();
                    IsBusy = false;
                });
            }
        }
        public ICommand OtherAccountLockedcommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    OtherAccountLocked();
                    IsBusy = false;
                });
            }
        }
        public async Task MyAccountLocked()
        {
            var ser = new Services.TORRATRODataServices();
            IssueCategory _issueCategory = new IssueCategory
            {
                ID = 3926,
                Issue_Category = "Service::Password / Account locked"
            };

            IssuePriority _issuePriority = new IssuePriority
            {
                ID = 254,
                Issue_Priority = "High",
            };
            IsBusy = true;
            // The subject ends with the stored user name; for user "abc" it reads "E1 Account has
            // been locked for User : abc". MainPage is replaced with a fresh NavigationPage only
            // on a true result, which drops the current back stack.
            if (await ser.SendMail(_issueCategory, "E1 Account has been locked for User : " + Settings.userName, _issuePriority))
            {
                App.Current.MainPage = new NavigationPage(new View.Torratro_Home_pg(_navigation, Settings.fullName));
            }

            IsBusy = false;
            // This runs whether or not the mail succeeded, so the popup also closes after a failed
            // send.
            popupVisibility = false;
        }

        public async void OtherAccountLocked()
        {
            // This pushes onto the stored navigation instead of replacing MainPage, so the user
            // can return to this screen with Back.
            await _navigation.PushAsync(new View.ITIssue.E1AccountLocked(_navigation, true));
            popupVisibility = false;
        }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
