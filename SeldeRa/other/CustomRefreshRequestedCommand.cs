/*
 * Handles a Telerik list view's pull-to-refresh request by reloading tickets through the owner's
 * ResolverMyTicketsViewModel and then ending the refresh indicator.
 */
using System.Threading.Tasks;
using SeldeRa.ViewModel;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Xamarin.Forms;

namespace SeldeRa.other
{
    public class CustomRefreshRequestedCommand : ListViewCommand
    {
        public CustomRefreshRequestedCommand()
        {
            this.Id = CommandId.RefreshRequested;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // perform refresh and then provide response
            Device.BeginInvokeOnMainThread(async () =>
            {
                // If the binding context is not that view model, the null-coalescing falls back to
                // Task.CompletedTask, so EndRefresh still runs.
                await ((this.Owner?.BindingContext as ResolverMyTicketsViewModel)?.OnCliked_MyTickets() ?? Task.CompletedTask);
                this.Owner?.EndRefresh(false);
            });
        }
    }
}
