/*
 * Builds the ticket-update page: it loads its XAML, sets the title, and binds the page to a view
 * model built from the navigation and ticket.
 */
using SeldeRa.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.Primitives;
using SeldeRa.Model.TicketTemplateIND;

namespace SeldeRa.View {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class MyTicketUpdate_pg : ContentPage {
		public MyTicketUpdate_pg (INavigation nav, Ticket t) {
			InitializeComponent ();
			Title = "Update Ticket";
			// Bindings declared in the XAML resolve against this view model.
			BindingContext = new MyTicketUpdateViewModel (nav, t);
		}
	}
}
