/*
 * Backs the detail page for one ticket. The constructor keeps the given Ticket and the navigation.
 * Three commands push the history, edit or close page, each built from the current MyTickets.
 * Every command sets IsBusy before the push and clears it after the push is awaited, so the bound
 * activity indicator shows meanwhile. MyTickets can be replaced through its setter, which raises
 * PropertyChanged.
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
    public class MyTicketSubViewModel : INotifyPropertyChanged
    {
        private INavigation _navigation;
        string CATEGORY;

        public event PropertyChangedEventHandler PropertyChanged;
        Services.TORRATRODataServices dataServices = new Services.TORRATRODataServices();

        public Model.TicketTemplateIND.Ticket _MyTickets;
        public bool _IsBusy;

        public MyTicketSubViewModel(INavigation nav, Ticket ticketdetail)
        {
            _navigation = nav;
            // This sets the field directly, so no change is raised for the first ticket; the view
            // picks it up when it binds.
            _MyTickets = ticketdetail;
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
        public ICommand OnClickHistoryTicket
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    // Each press builds a new page from whatever MyTickets holds at that moment,
                    // so a ticket replaced through the setter is the one passed on.
                    await _navigation.PushAsync(new View.Tickets.TicketHistory_pg(_navigation, MyTickets));
                    IsBusy = false;
                });
            }
        }
        public ICommand OnClickEditTickets
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    // The edit page gets the same navigation object, which it can use to push
                    // further pages.
                    await _navigation.PushAsync(new View.MyTicketUpdate_pg(_navigation, MyTickets));
                    IsBusy = false;
                });
            }
        }
        public ICommand OnClickCloseTickets
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    // The close page gets the same ticket object that the detail page shows.
                    await _navigation.PushAsync(new View.Tickets.MyTicketClose_pg(_navigation, MyTickets));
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
