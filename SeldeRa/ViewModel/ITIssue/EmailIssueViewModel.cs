/*
 * Backs a form for reporting an email or network problem. The constructor fixes the main category
 * and loads the email issue types and the priorities from TORRATRODataServices for the pickers.
 * SendMailcommand requires both picks and a description, asks for confirmation, builds an
 * IT_IssueModel with the user's Settings values, and submits it through ApiServices. A "Success"
 * result shows the first returned ticket number and resets the main page to a new
 * Torratro_Home_pg; any other result shows errorDescription. IsBusy is raised for the duration of
 * SendMail.
 */
using SeldeRa.Helpers;
using SeldeRa.Model;
using SeldeRa.Services;
using SeldeRa.View;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace SeldeRa.ViewModel.ITIssue
{
    public class EmailIssueViewModel : INotifyPropertyChanged
    {
        INavigation _navigation;

        #region Property

        public bool _IsBusy;
        int _TypeofIssueIndex;
        int _IssuePriorityIndex;
        string _IssueDescription;
        IEnumerable<TypeofIssue> _TypeofIssuePiker;
        IEnumerable<IssuePriority> _IssuePriorityPiker;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts as an empty category and is replaced in the constructor; every ticket from this
        /// form uses that replacement.
        /// </summary>
        IssueCategory issueCategory = new IssueCategory();

        #endregion

        #region Constructor

        public EmailIssueViewModel(INavigation navigation)
        {
            issueCategory = new IssueCategory { ID = 2595, Issue_Category = "Troubleshooting::Network" };
            // No view can have subscribed to PropertyChanged during construction, so filling the
            // backing fields here is enough for the first binding read.
            GetDataonScreen();
            _navigation = navigation;
            // A -1 means nothing is picked yet; SendMail rejects the form while either index is
            // still -1.
            _IssuePriorityIndex = -1;
            _TypeofIssueIndex = -1;
        }

        #endregion 

        public bool IsBusy
        {
            set
            {
                _IsBusy = value;
                OnPropertyChanged("IsBusy");
            }
            get
            {
                return _IsBusy;
            }
        }
        public int TypeofIssueIndex
        {
            set
            {
                // The equality check keeps a repeated selection of the same index from raising
                // another notification.
                if (_TypeofIssueIndex != value)
                {
                    _TypeofIssueIndex = value;
                    OnPropertyChanged(nameof(TypeofIssueIndex));
                }
            }

            get
            {
                return _TypeofIssueIndex;
            }
        }
        public int IssuePriorityIndex
        {
            set
            {
                if (_IssuePriorityIndex != value)
                {
                    _IssuePriorityIndex = value;
                    OnPropertyChanged(nameof(IssuePriorityIndex));
                }
            }

            get
            {
                return _IssuePriorityIndex;
            }
        }
        public IEnumerable<TypeofIssue> TypeofIssuePiker
        {
            set
            {
                _TypeofIssuePiker = value;
                OnPropertyChanged(nameof(TypeofIssuePiker));
            }
            get
            {
                return _TypeofIssuePiker;
            }
        }
        public IEnumerable<IssuePriority> IssuePriorityPiker
        {
            set
            {
                _IssuePriorityPiker = value;
                OnPropertyChanged(nameof(IssuePriorityPiker));
            }
            get
            {
                return _IssuePriorityPiker;
            }
        }
        public string IssueDescription
        {
            set
            {
                _IssueDescription = value;
                OnPropertyChanged(nameof(IssuePriorityPiker));
                OnPropertyChanged(nameof(IssueDescription));
            }
            get
            {
                return _IssueDescription;
            }
        }

        #region Method

        /// <summary>
        /// Loads both picker sources into the backing fields; SendMail indexes these same sequences
        /// with the chosen positions.
        /// </summary>
        void GetDataonScreen()
        {
            TORRATRODataServices obj = new TORRATRODataServices();
            _TypeofIssuePiker = obj.GetTypeofEmailIssue();
            _IssuePriorityPiker = obj.GetIssuePriority();
            OnPropertyChanged(nameof(_TypeofIssuePiker));
            OnPropertyChanged(nameof(_IssuePriorityPiker));
        }

        #endregion

        #region Command

        public ICommand SendMailcommand
        {
            // Each read builds a new Command around SendMail, which is async void, so the command
            // returns at the first await.
            get { return new Command(() => SendMail()); }
        }

        #endregion

        #region Method

        public async void SendMail()
        {
            IsBusy = true;
            // A -1 on either picker or a null or empty description counts as missing; a
            // description of only spaces passes.
            if (TypeofIssueIndex == -1 || IssuePriorityIndex == -1 || string.IsNullOrEmpty(_IssueDescription))
            {
                await Application.Current.MainPage.DisplayAlert("Data Entry Issue", "You Must Fill all mandatory field before Click on 'Create Ticket' Button", "Ok");
            }
            else
            {
                {
                    // DisplayAlert returns true for Ok; Cancel leaves everything unsent and drops
                    // to clearing IsBusy.
                    bool result = await Application.Current.MainPage.DisplayAlert("Confirmation!! / સંદેશો મોકલતા પેહલાનું પુષ્ટિકરણ",
                       "Dear User/પ્રિય વપરાશકર્તા,\nDo you really want to create ticket?\nશું તમે ખરેખર ટિકિટ બનાવવા માંગો છો? \n",
                       "Ok",
                       "Cancel");
                    if (result == true)
                    {
                        IT_IssueModel modelIssue = new IT_IssueModel();
                        modelIssue.issueMainCategory = issueCategory;
                        // ToList fixes the order so the picker position maps to the same item; for
                        // example, index 0 selects the first email issue type.
                        modelIssue.issueSubCategory = _TypeofIssuePiker.ToList()[_TypeofIssueIndex];
                        modelIssue.issuePriority = _IssuePriorityPiker.ToList()[_IssuePriorityIndex];
                        modelIssue.AdditionalDetails = "";
                        modelIssue.issueSmallDescription = _IssueDescription;
                        // Identity fields come from Settings; the remaining descriptive fields are
                        // sent as empty strings.
                        TorratroUsers TorratroUser = new TorratroUsers();
                        TorratroUser.UserID = Settings.userName;
                        TorratroUser.Domain = Settings.domain;
                        TorratroUser.EmailID = Settings.MyEmail;
                        TorratroUser.Password = Settings.password;
                        TorratroUser.UserName = Settings.fullName;
                        TorratroUser.UserTitle = "";
                        TorratroUser.City = "";
                        TorratroUser.CompanyName = "";
                        TorratroUser.Country = "";
                        TorratroUser.Department = "";
                        TorratroUser.Location = "";
                        TorratroUser.OrgAccountId = "";
                        TorratroUser.AccountStatus = "";
                        modelIssue.User = TorratroUser;
                        ApiServices obj = new ApiServices();
                        TORRATROResponce responce = await obj.SendInfoByUserTORRATRO(modelIssue);
                        // Only an exact "Success" counts; any other value, including different
                        // casing, shows the error dialog instead.
                        if (responce.Result == "Success")
                        {
                            // The number shown is the first entry of IDs.
                            await Application.Current.MainPage.DisplayAlert("Alert", "Ticket has been created,\nYou can check your all open tickets in 'My Open Tickets' tab,\n\nYour Ticket Number is: " + responce.IDs[0],
                                                                             "OK");
                            // Assigning MainPage discards the current navigation stack and starts
                            // a new one at the home page.
                            Application.Current.MainPage = new NavigationPage(new Torratro_Home_pg(_navigation, Settings.fullName));
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Problem in Creating Ticket", " " + responce.errorDescription,
                                 "OK");
                        }
                    }
                }
            }
            // Runs after validation failure, cancel, success or server error, unless an exception
            // is thrown earlier.
            IsBusy = false;
        }


        /// <summary>
        /// If the body has a ModelState member, each entry's messages are joined with ". " and
        /// prepended, so the output lists entries from last to first. Otherwise the body is read as
        /// a flat string-to-string map.
        /// </summary>
        public async Task<string> GetmesageresponceAsync(string myresponse)
        {

            string Invalidmessage = "";

            #region Getting error and displaying on Screen

            // DeserializeAnonymousType only borrows this object's shape; a body without ModelState
            // leaves that member null, which leads to the flat-map branch.
            var definition = new { Message = "", ModelState = new Dictionary<string, string[]>() };
            var errormessageobj = JsonConvert.DeserializeAnonymousType(myresponse, definition);
            if (errormessageobj.ModelState != null)
            {
                foreach (var item in errormessageobj.ModelState.Select(kvp => string.Join(". ", kvp.Value)))
                {
                    Invalidmessage = item + Environment.NewLine + Invalidmessage;
                }
                return Invalidmessage;
            }

            var rep = JsonConvert.DeserializeObject<Dictionary<string, string>>(myresponse);

            foreach (var item in rep)
            {
                // No separator is added between key and value, so {"a":"b"} becomes "Key: aValue:
                // b" followed by a newline.
                Invalidmessage = "Key: " + item.Key + "Value: " + item.Value + Environment.NewLine + Invalidmessage;
            }

            return Invalidmessage;
            #endregion
        }

        #endregion

        #region INotifyPropertyChanged implementazione

        /// <summary>
        /// CallerMemberName supplies the name when none is passed, and the event is raised only
        /// when it has subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
