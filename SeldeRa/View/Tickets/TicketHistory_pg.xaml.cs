/*
 * Page for a ticket's change history; its bindings come from a view model built from the
 * navigation object and the ticket's id.
 */
using System.Collections.Generic;
using SeldeRa.Model;
using SeldeRa.Model.TicketTemplateIND;
using SeldeRa.other;
using SeldeRa.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldeRa.View.Tickets
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TicketHistory_pg : ContentPage
	{
		public TicketHistory_pg(INavigation nav, Ticket t)
		{
			InitializeComponent();

			Title = "List of the Changes";
			// Only the ticket's id is passed on, so a null ticket throws here.
			BindingContext = new TicketHistoryViewModel(nav, t.id);
		}

		public async void grid_SelectionChanged(object sender, Telerik.XamarinForms.DataGrid.DataGridSelectionChangedEventArgs e)
		{

		}
	}
}
