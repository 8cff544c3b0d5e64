/*
 * Backs the form for raising a network troubleshooting ticket. The constructor fixes the main
 * category and loads the sub-type and priority lists. The view binds the two picker indexes and
 * the description, and SendMailcommand runs SendMail. SendMail checks the input, asks for
 * confirmation, then builds an IT_IssueModel from the selected list entries and a TorratroUsers
 * record filled from Settings, and posts it through ApiServices. A "Success" result shows the
 * first returned ID and replaces the main page with a new home page; any other result shows the
 * returned error text.
 */
using SeldeRa.Model;
using SeldeRa.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.ComponentModel;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using SeldeRa.View;
using SeldeRa.Helpers;


namespace SeldeRa.ViewModel.ITIssue
{
    public class NeworkIssueViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds only the fixed category added in the constructor; SendMail sends its first entry
        /// as issueMainCategory.
        /// </summary>
        List<IssueCategory> issueCategory = new List<IssueCategory>();

        private INavigation _navigation;

        /// <summary>
        /// Backing field for IsBusy; writing it directly skips the change notification.
        /// </summary>
        public bool _IsBusy;

        /// <summary>
        /// Positions chosen in the two pickers; -1 means nothing is chosen, which is what SendMail
        /// checks for.
        /// </summary>
        int _TypeofIssueIndex;
        int _IssuePriorityIndex;

        /// <summary>
        /// Filled once by GetDataonScreen; SendMail reads the selected entry by position with the
        /// matching index field.
        /// </summary>
        IEnumerable<TypeofIssue> _TypeofIssuePiker;
        IEnumerable<IssuePriority> _IssuePriorityPiker;

        string _IssueDescription;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An int field starts at 0, so both indexes are set to -1 here to make SendMail reject the
        /// form until the user picks from each picker.
        /// </summary>
        public NeworkIssueViewModel(INavigation navigation)
        {
            issueCategory.Add(new IssueCategory
            {
                ID = 2595,
                Issue_Category = "Troubleshooting::Network",
            });
            GetDataonScreen();
            _navigation = navigation;
            _IssuePriorityIndex = -1;
            _TypeofIssueIndex = -1;
        }

        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                _IsBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public int TypeofIssueIndex
        {
            get { return _TypeofIssueIndex; }
            set
            {
                // Raises PropertyChanged only on a real change, so picking the same item again
                // sends no update.
                if (_TypeofIssueIndex != value)
                {
                    _TypeofIssueIndex = value;
                    OnPropertyChanged("TypeofIssueIndex");
                }
            }
        }
        public int IssuePriorityIndex
        {
            get { return _IssuePriorityIndex; }
            set
            {
                if (_IssuePriorityIndex != value)
                {
                    _IssuePriorityIndex = value;
                    OnPropertyChanged("IssuePriorityIndex");
                }
            }
        }

        public IEnumerable<TypeofIssue> TypeofIssuePiker
        {
            get
            {
                return _TypeofIssuePiker;
            }
            set
            {
                _TypeofIssuePiker = value;
                OnPropertyChanged("TypeofIssuePiker");
            }
        }
        public IEnumerable<IssuePriority> IssuePriorityPiker
        {
            get
            {
                return _IssuePriorityPiker;
            }
            set
            {
                _IssuePriorityPiker = value;
                OnPropertyChanged("IssuePriorityPiker");
            }
        }

        public string IssueDescription
        {
            get
            {
                return _IssueDescription;
            }
            set
            {
                _IssueDescription = value;
                OnPropertyChanged("IssuePriorityPiker");
                OnPropertyChanged("IssueDescription");
            }
        }

        /// <summary>
        /// Reads both lists synchronously into the backing fields, bypassing the setters; the view
        /// gets them through the getters when it binds.
        /// </summary>
        private void GetDataonScreen()
        {
            TORRATRODataServices dserver = new TORRATRODataServices();
            _TypeofIssuePiker = dserver.GetNeworkIssueList();
            _IssuePriorityPiker = dserver.GetIssuePriority();

            OnPropertyChanged("_TypeofIssuePiker");
            OnPropertyChanged("_IssuePriorityPiker");
        }

        /// <summary>
        /// Each read of this property builds a new Command; because SendMail is async void, the
        /// command returns before the ticket is sent.
        /// </summary>
        public ICommand SendMailcommand
        {
            get
            {
                return new Command(() => {
                    SendMail();
                });
            }
        }
        public async void SendMail()
        {
            IsBusy = true;

            // Rejects the form when either picker is still at -1 or the description is null or
            // empty; no other input is checked.
            if (TypeofIssueIndex == -1 || IssuePriorityIndex == -1 || string.IsNullOrEmpty(_IssueDescription))
            {
                await Application.Current.MainPage.DisplayAlert("Data Entry Issue", "You Must Fill all mandatory field before Click on 'Create Ticket' Button", "Ok");
            }
            else
            {
                // With both accept and cancel buttons, DisplayAlert returns true only for "Ok";
                // Cancel ends SendMail without sending.
                var confirmed = await Application.Current.MainPage.DisplayAlert("Confirmation!! / સંદેશો મોકલતા પેહલાનું પુષ્ટિકરણ", "Dear User/પ્રિય વપરાશકર્તા,\nDo you really want to create ticket?\nશું તમે ખરેખર ટિકિટ બનાવવા માંગો છો? \n", "Ok", "Cancel");
                if (confirmed == true)
                {

                    IT_IssueModel _inputData = new IT_IssueModel();
                    _inputData.issueMainCategory = issueCategory.FirstOrDefault();
                    // ToList lets the picker position address the sequence, e.g. index 2 takes the
                    // third entry returned by GetNeworkIssueList.
                    _inputData.issueSubCategory = _TypeofIssuePiker.ToList()[_TypeofIssueIndex];
                    _inputData.issuePriority = _IssuePriorityPiker.ToList()[_IssuePriorityIndex];
                    _inputData.AdditionalDetails = "";
                    _inputData.issueSmallDescription = _IssueDescription;


                    // Identity comes from the values stored in Settings; the other profile fields
                    // are sent as empty strings.
                    TorratroUsers user = new TorratroUsers();

                    user.UserID = Settings.userName;
                    user.Domain = Settings.domain;
                    user.EmailID = Settings.MyEmail;
                    user.Password = Settings.password;
                    user.UserName = Settings.fullName;

                    user.UserTitle = "";
                    user.City = "";
                    user.CompanyName = "";
                    user.Country = "";
                    user.Department = "";
                    user.Location = "";
                    user.OrgAccountId = "";
                    user.AccountStatus = "";

                    _inputData.User = user;

                    ApiServices dserver = new ApiServices();

                    TORRATROResponce data = await dserver.SendInfoByUserTORRATRO(_inputData);
                    // Success is decided only by an exact match on the string "Success".
                    if (data.Result == "Success")
                    {
                        // Shows IDs[0] as the ticket number, then swaps the whole main page for a
                        // new NavigationPage on the home page, which drops the current navigation
                        // stack.
                        await Application.Current.MainPage.DisplayAlert("Alert", "Ticket has been created,\nYou can check your all open tickets in 'My Open Tickets' tab,\n\nYour Ticket Number is: " + data.IDs[0], "OK");
                        Application.Current.MainPage = new NavigationPage(new Torratro_Home_pg(_navigation, Settings.fullName));
                    }
                    else
                    {
                        // On failure the form stays filled in, so the user can read
                        // errorDescription and submit again.
                        await Application.Current.MainPage.DisplayAlert("Problem in Creating Ticket", " " + data.errorDescription, "OK");
                    }
                }
            }
            // Reached after validation failure, cancel, success and error alike, so the busy flag
            // is cleared on each normal exit.
            IsBusy = false;
        }

        /// <summary>
        /// Turns a JSON error body into display text and contains no await, so it runs
        /// synchronously. If a ModelState object is present, each entry's messages are joined with
        /// ". " and the text is built up from there. Otherwise the body is read as a flat string
        /// dictionary.
        /// </summary>
        public async Task<string> GetmesageresponceAsync(string myresponse)
        {
            var data1 = "";
            var exampleErrorResponse =
            new { Type = "", ModelState = new Dictionary<string, string[]>() };
            var errors = JsonConvert.DeserializeAnonymousType(myresponse, exampleErrorResponse);
            if (errors.ModelState != null)
            {
                foreach (var error in errors.ModelState.Select(kvp => string.Join(". ", kvp.Value)))
                {
                    // Each line is prepended, so the order is reversed:
                    // {"ModelState":{"a":["x","y"],"b":["z"]}} gives "z", newline, "x. y",
                    // newline.
                    data1 = error + System.Environment.NewLine + data1;
                }
                return data1;
            }

            // Reached only without ModelState; each value must then be a string, and each pair
            // renders as "Key: kValue: v".
            foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, string>>(myresponse))
            {
                data1 = "Key: " + kv.Key + "Value: " + kv.Value + System.Environment.NewLine + data1;
            }
            return data1;
        }


        /// <summary>
        /// CallerMemberName would supply the name when called with no argument, but every call here
        /// passes it explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
