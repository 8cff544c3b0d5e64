/*
 * Backs the ticket edit page. The view binds newSummary, and OnClickEditTicket sends the ticket
 * together with that text through TORRATRODataServices.UpdateEdit. An empty summary shows an alert
 * instead of calling the service. On a true result the home page becomes the new root, which drops
 * the edit and detail pages from the back stack; on false the page stays as it is. IsBusy stays
 * set for the whole command.
 */
using SeldeRa.Model.TicketTemplateIND;
using SeldeRa.Services;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using SeldeRa.Helpers;

namespace SeldeRa.ViewModel
{
    public class MyTicketUpdateViewModel : INotifyPropertyChanged
    {
        private INavigation _navigation;
        string CATEGORY;
        string oldsummery;

        public event PropertyChangedEventHandler PropertyChanged;
        Services.TORRATRODataServices dataServices = new Services.TORRATRODataServices();

        public Model.TicketTemplateIND.Ticket _MyTickets;
        public bool _IsBusy;
        public string _newSummary;

        public MyTicketUpdateViewModel(INavigation nav, Ticket ticketdetail)
        {
            _navigation = nav;
            // Keeps the ticket passed in by the caller; it is sent unchanged to UpdateEdit
            // together with the new summary text.
            _MyTickets = ticketdetail;
            oldsummery = ticketdetail.summary;
        }

        public Ticket MyTickets
        {
            get => _MyTickets;

            set
            {
                _MyTickets = value;
                OnPropertyChanged(nameof(MyTickets));
            }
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
        public string newSummary
        {
            get => _newSummary;
            set
            {
                _newSummary = value;
                OnPropertyChanged(nameof(newSummary));
            }
        }
        public ICommand OnClickEditTicket
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    // The check is IsNullOrEmpty, not IsNullOrWhiteSpace, so a summary made only
                    // of spaces is still sent.
                    if (!string.IsNullOrEmpty(newSummary)) {
                        // Passes the backing field, which the newSummary setter keeps equal to the
                        // bound property.
                        if (await dataServices.UpdateEdit(MyTickets, _newSummary).ConfigureAwait(true))
                        {
                            // The new root uses Settings.fullName, which a successful login
                            // stored.
                            App.Current.MainPage = new NavigationPage(new View.Torratro_Home_pg(_navigation, Settings.fullName));
                        }                    
                    }
                    else
                    {
                        await App.Current.MainPage.DisplayAlert("Alert!!", "Dear User,\nPlease fill Summary field and try again", "OK");
                    }                    
                    // Runs after every path, including the alert and a false result.
                    IsBusy = false;
                });
            }
        }
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
