/*
 * A ticket-closing page that loads its compiled layout, sets its title, and binds to a view model
 * given the navigation stack and ticket.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SeldeRa.ViewModel.Tickets;
using SeldeRa.Model.TicketTemplateIND;

namespace SeldeRa.View.Tickets
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTicketClose_pg : ContentPage
    {
        public MyTicketClose_pg(INavigation nav, Ticket t)
        {
            InitializeComponent();
            Title = "Close Ticket";

            // Bindings declared in the XAML resolve against this view model once it becomes the
            // context.
            BindingContext = new MyTicketCloseViewModel(nav,t);
        }
    }
}
