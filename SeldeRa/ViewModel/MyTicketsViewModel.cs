/*
 * Loads the signed-in user's open tickets from TORRATRODataServices.ListofAllMyOpenTickets into
 * MyTickets, which the list view binds to. The constructor starts the first load. RefreshCommand
 * repeats it while IsRefreshing is true, so a pull-to-refresh control can show its spinner. Each
 * load replaces the whole sequence and raises PropertyChanged for it.
 */
using SeldeRa.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using SeldeRa.Helpers;
using System.Threading.Tasks;

namespace SeldeRa.ViewModel
{
    class MyTicketsViewModel : INotifyPropertyChanged
    {
        private INavigation _navigation;
        string CATEGORY;

        public event PropertyChangedEventHandler PropertyChanged;
        Services.TORRATRODataServices dataServices = new Services.TORRATRODataServices();

        public IEnumerable<Model.TicketTemplateIND.Ticket> _MyTickets;
        public bool _IsBusy;
        bool _isRefreshing;

        public MyTicketsViewModel(INavigation nav)
        {
            _navigation = nav;
            // Not awaited: the constructor returns at the service call's first await, and
            // MyTickets stays null until the result arrives.
            OnCliked_MyTickets();
        }

        public IEnumerable<Model.TicketTemplateIND.Ticket> MyTickets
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
                    // During a refresh both IsRefreshing and IsBusy are true: this command sets
                    // one and the load sets the other.
                    IsRefreshing = true;
                    await OnCliked_MyTickets();
                    IsRefreshing = false;
                });
            }
        }
        public async Task OnCliked_MyTickets()
        {
            // Each load uses a new service instance; the dataServices field is not used here.
            var ser = new Services.TORRATRODataServices();
            IsBusy = true;
            // ConfigureAwait(true) resumes on the captured context, so the property updates below
            // raise their events there.
            var myOpenTickets = await ser.ListofAllMyOpenTickets().ConfigureAwait(true);
            MyTickets = myOpenTickets;
            IsBusy = false;
        }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
