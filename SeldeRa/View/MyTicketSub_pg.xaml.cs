/*
 * Shows the details of one ticket: the constructor loads the XAML layout, sets a fixed page title,
 * then binds a view model built from the navigation and the ticket.
 */
using SeldeRa.Model.TicketTemplateIND;
using SeldeRa.ViewModel;


using Telerik.XamarinForms.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldeRa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyTicketSub_pg : ContentPage
	{
		public MyTicketSub_pg (INavigation nav, Ticket t)
		{
			InitializeComponent ();
            this.Title = "Details of Ticket";
            BindingContext = new MyTicketSubViewModel(nav, t);
        }
    }
}
