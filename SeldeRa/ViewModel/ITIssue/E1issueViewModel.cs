/*
 * Raises a fixed "Poor Performance of E1" ticket, with a hard-coded category and priority, through
 * a TORRATRODataServices instance held by the view model. No user input or confirmation is needed,
 * and a true result replaces the main page with a new Torratro_Home_pg. IsBusy is raised around
 * the send so the view can show progress. GetmesageresponceAsync turns a JSON error body into
 * display text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using SeldeRa.Model;
using SeldeRa.Services;
using SeldeRa.View;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Windows.Input;
using SeldeRa.Helpers;

namespace SeldeRa.ViewModel.ITIssue
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to this assembly.
    /// </summary>
    class E1issueViewModel : INotifyPropertyChanged
    {
        #region variable
        INavigation nav;

        #region Binding
        public bool _IsBusy;

        #endregion

        /// <summary>
        /// Created once per view model and reused by every press of the command.
        /// </summary>
        TORRATRODataServices dataServices = new TORRATRODataServices();

        #endregion

        #region Contructor

        public E1issueViewModel(INavigation _nav)
        {
            nav = _nav;
        }
        #endregion

        #region INotifyPropertyChanged implementazione
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Property
        /// <summary>
        /// IsBusy.
        /// </summary>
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
        #endregion

        #region Command

        public ICommand SendMailcommand
        {
            get
            {
                // The lambda is async, so Execute returns at the first await while the send
                // continues in the background.
                return new Command(async () =>
                {
                    IsBusy = true;
                        IssueCategory issueCategory = new IssueCategory { ID = 2603, Issue_Category = "Troubleshooting::E1" };
                        IssuePriority issuePriority = new IssuePriority { ID = 255, Issue_Priority = "Medium" };
                        // The ticket text is always the same fixed sentence; nothing from the view
                        // is included.
                        var ticket = await dataServices.SendMail(issueCategory, "Poor Performance of E1", issuePriority);
                        // On false the page stays where it is, and IsBusy is still cleared below.
                        if (ticket)
                        {
                            Application.Current.MainPage = new NavigationPage(new Torratro_Home_pg(nav, Settings.fullName));
                        }
                    IsBusy = false;
                });
            }
        }
        #endregion

        /// <summary>
        /// With a ModelState member, each entry's messages are joined with ". " and prepended, so
        /// the last entry appears first; without it, the body is read as a flat string map and each
        /// pair becomes a "Key: ...Value: ..." line.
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
        #region INotifyPropertyChanged implementazione

        /// <summary>
        /// CallerMemberName fills in the name when it is omitted; the null check skips raising when
        /// nobody has subscribed.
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
