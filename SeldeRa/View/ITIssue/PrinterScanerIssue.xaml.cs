/*
 * Page for reporting a printer or scanner problem: it sets its title, builds its XAML layout, then
 * binds its view model.
 */
using SeldeRa.ViewModel.ITIssue;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldeRa.View.ITIssue
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PrinterScanerIssue : ContentPage
	{
		public PrinterScanerIssue ()
		{
            Title = "Printer/Scanner Issue";
			InitializeComponent ();
            // The view model gets this page's navigation stack.
            BindingContext = new PrinterScanerViewModel(this.Navigation);
        }
	}
}
