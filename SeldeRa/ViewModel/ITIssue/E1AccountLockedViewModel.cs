/*
 * Backs a form that raises a ticket for a locked E1 account. The user types a description, and
 * SendMailcommand sends it to TORRATRODataServices.SendMail with a fixed category and a fixed
 * priority. When that call returns true, the main page is replaced with a new Torratro_Home_pg
 * inside a NavigationPage; otherwise the form stays as it is. IsBusy is raised for the duration of
 * the send. GetmesageresponceAsync formats a JSON error body in the same way as the computer and
 * email issue view models.
 */
using SeldeRa.Helpers;
using SeldeRa.Model;
using SeldeRa.Services;
using SeldeRa.View;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace SeldeRa.ViewModel.ITIssue
{
    public class E1AccountLockedViewModel : INotifyPropertyChanged
    {
        INavigation _navigation;

        #region Property

        int _TypeofIssueIndex;
        string _IssueDescription;
        public bool _IsBusy;
        IEnumerable<TypeofIssue> _TypeofIssuePiker;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor

        public E1AccountLockedViewModel(INavigation navigation)
        {
            _navigation = navigation;
            // Starts at -1, meaning nothing picked; SendMail here validates only the description,
            // not this index.
            _TypeofIssueIndex = -1;
        }

        #endregion 

        public string IssueDescription
        {
            set
            {
                _IssueDescription = value;
                OnPropertyChanged(nameof(IssueDescription));
            }
            get
            {
                return _IssueDescription;
            }
        }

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

        #region Method

        void GetDataonScreen()
        {
            TORRATRODataServices obj = new TORRATRODataServices();
            _TypeofIssuePiker = obj.GetE1LockedList();
            OnPropertyChanged(nameof(_TypeofIssuePiker));
        }

        #endregion

        #region Command

        public ICommand SendMailcommand
        {
            get { return new Command(() => SendMail()); }
        }

        #endregion

        #region Method

        public async void SendMail()
        {
            IsBusy = true;
            // Only a null or empty description blocks sending, and no confirmation dialog is shown
            // before the ticket goes out.
            if (string.IsNullOrEmpty(_IssueDescription))
            {
                await Application.Current.MainPage.DisplayAlert("Data Entry Issue", "You Must Fill all mandatory field before Click on 'Create Ticket' Button", "Ok");
            }
            else
            {
                TORRATRODataServices obj = new TORRATRODataServices();
                // The category and priority are fixed in code, not chosen by the user.
                IssueCategory issueCategory = new IssueCategory { ID = 3926, Issue_Category = "Service::Password / Account locked" };
                IssuePriority issuePriority = new IssuePriority { ID = 254, Issue_Priority = "High" };
                IsBusy = true;
                // The description follows a fixed prefix, so typing "abc" sends "E1 Account has
                // been locked for Other User : abc".
                var ticket = await obj.SendMail(issueCategory, "E1 Account has been locked for Other User : " + _IssueDescription, issuePriority);
                // On false, this method shows no message and the form keeps its text, so the user
                // can try again.
                if (ticket)
                {

                    // Assigning MainPage drops the current navigation stack in favour of a new one
                    // rooted at the home page.
                    Application.Current.MainPage = new NavigationPage(new Torratro_Home_pg(_navigation, Settings.fullName));
                }
                IsBusy = false;
            }
            // Also clears the flag on the validation-failure path, which never reaches the inner
            // reset.
            IsBusy = false;
        }

        /// <summary>
        /// ModelState messages are joined with ". " per entry and each entry is prepended, so the
        /// output lists entries in reverse order; a body without ModelState is read as a flat
        /// string map and shown as "Key: ...Value: ..." lines.
        /// </summary>
        public async Task<string> GetmesageresponceAsync(string myresponse)
        {
            string Invalidmessage = "";

            #region Getting error and displaying on Screen

            var definition = new { Message = "", ModelState = new Dictionary<string, string[]>() };
            var errormessageobj = JsonConvert.DeserializeAnonymousType(myresponse, definition);
            if (errormessageobj.ModelState != null)
            {
                foreach (var item in errormessageobj.ModelState.Select(kvp => string.Join(". ", kvp.Value)))
                {
                    Invalidmessage = item + System.Environment.NewLine + Invalidmessage;
                }
                return Invalidmessage;
            }

            var rep = JsonConvert.DeserializeObject<Dictionary<string, string>>(myresponse);

            foreach (var item in rep)
            {
                Invalidmessage = "Key: " + item.Key + "Value: " + item.Value + System.Environment.NewLine + Invalidmessage;
            }

            return Invalidmessage;
            #endregion
        }

        #endregion

        #region INotifyPropertyChanged implementazione

        /// <summary>
        /// CallerMemberName supplies the property name when none is passed; nothing is raised while
        /// there are no subscribers.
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
