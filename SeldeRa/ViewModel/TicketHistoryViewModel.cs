/*
 * Loads one ticket by ID and shows its change history newest first. The constructor stores the ID
 * and starts OnCliked_MyTickets; RefreshCommand repeats the load with the stored TicketID. Each
 * load fetches the ticket through MydetailofTicket, sorts its changes by timestamp, newest first,
 * into changes, and sets CommentVisibility on every change so the view can hide empty comment
 * areas. TicketID is the public field behind the _TicketID property, so writing the field directly
 * raises no change.
 */
using SeldeRa.Model.TicketTemplateIND;
using SeldeRa.Services;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using SeldeRa.Helpers;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SeldeRa.ViewModel
{
    class TicketHistoryViewModel : INotifyPropertyChanged
    {
        private INavigation _navigation;
        string CATEGORY;
        public int TicketID;

        public event PropertyChangedEventHandler PropertyChanged;
        Services.TORRATRODataServices dataServices = new Services.TORRATRODataServices();

        public Model.TicketTemplateIND.Ticket _MyTickets;
        public List<Change> _changes;
        public bool _IsBusy;
        bool _isRefreshing;

        public TicketHistoryViewModel(INavigation nav, int ticketID)
        {
            _navigation = nav;
            TicketID = ticketID;
            // Not awaited, so MyTickets and changes stay null until the fetch completes.
            OnCliked_MyTickets(ticketID);
        }
        public int _TicketID
        {
            get => TicketID;

            set
            {
                TicketID = value;
                OnPropertyChanged(nameof(_TicketID));
            }
        }
        public Model.TicketTemplateIND.Ticket MyTickets
        {
            get => _MyTickets;

            set
            {
                _MyTickets = value;
                OnPropertyChanged(nameof(MyTickets));
            }
        }
        public List<Change> changes
        {
            get => _changes;

            set
            {
                _changes = value;
                OnPropertyChanged(nameof(changes));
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
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }
        public System.Windows.Input.ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsRefreshing = true;
                    // Reloads with the ID from the constructor, or from a later write to TicketID
                    // or _TicketID.
                    await OnCliked_MyTickets(TicketID);
                    IsRefreshing = false;
                });
            }
        }
        public async Task OnCliked_MyTickets(int ticketnumber)
        {
            var ser = new Services.TORRATRODataServices();
            IsBusy = true;
            // There is no ConfigureAwait here, so the method resumes on the captured context by
            // default.
            var myOpenTickets = await ser.MydetailofTicket(ticketnumber);
            MyTickets = myOpenTickets;
            // A null ticket or a null changes list gives an empty list, and the loop below then
            // does nothing. Timestamps 5, 9 and 7 come out in the order 9, 7, 5.
            changes = (MyTickets?.changes ?? new List<Change>()).OrderByDescending(x => x.timestamp).ToList();
            int i = 0;
            // c and changes[i] refer to the same element, because i counts up alongside the
            // foreach.
            foreach (Change c in changes)
            {
                // A null or empty comment hides the comment area; a comment made of spaces stays
                // visible.
                if (string.IsNullOrEmpty(changes[i].comment))
                {
                    changes[i].CommentVisibility = false;
                }
                else
                {
                    changes[i].CommentVisibility = true;
                }
                i++;
            }
            IsBusy = false;
        }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
