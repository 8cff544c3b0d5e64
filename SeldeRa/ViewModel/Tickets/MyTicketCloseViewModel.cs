/*
 * Backs the close-ticket page. The constructor keeps the given Ticket and blanks its summary, the
 * view fills in the resolution, and OnClickCloseTicket sends the ticket to
 * TORRATRODataServices.CloseTicket. With no resolution the command shows an alert and sends
 * nothing. On a true result the home page becomes the new root; on false the page stays and only
 * IsBusy is cleared.
 */
using SeldeRa.Model.TicketTemplateIND;
using SeldeRa.Services;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using SeldeRa.Helpers;

namespace SeldeRa.ViewModel.Tickets
{
    public class MyTicketCloseViewModel : INotifyPropertyChanged
    {
        private INavigation _navigation;
        string CATEGORY;
        string oldsummery;

        public event PropertyChangedEventHandler PropertyChanged;
        Services.TORRATRODataServices dataServices = new Services.TORRATRODataServices();

        public Model.TicketTemplateIND.Ticket _MyTickets;
        public bool _IsBusy;

        public MyTicketCloseViewModel(INavigation nav, Ticket ticketdetail)
        {
            _navigation = nav;
            _MyTickets = ticketdetail;
            oldsummery = ticketdetail.summary;
            // This writes to the Ticket object that was passed in, so anything else holding that
            // object sees an empty summary. The earlier text is kept in oldsummery.
            _MyTickets.summary = "";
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

        public ICommand OnClickCloseTicket
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    // Only the resolution is checked, and IsNullOrEmpty lets a resolution made of
                    // spaces through.
                    if (!string.IsNullOrEmpty(MyTickets.resolution))
                    {
                        // The ticket is sent as it is, with the blanked summary unless the view
                        // bound to it and changed it.
                        if (await dataServices.CloseTicket(MyTickets).ConfigureAwait(true))
                        {
                            App.Current.MainPage = new NavigationPage(new View.Torratro_Home_pg(_navigation, Settings.fullName));
                        }
                    }
                    else
                    {
                        await App.Current.MainPage.DisplayAlert("Alert!!", "Dear User,\nPlease fill Resolution field and try again", "OK");
                    }
                    // Cleared on every path, including the alert and a false result from
                    // CloseTicket.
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
