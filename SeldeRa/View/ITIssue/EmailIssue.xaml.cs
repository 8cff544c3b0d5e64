/*
 * Page code-behind that builds its XAML, sets a title, and binds a view model given this page's
 * Navigation.
 */
using SeldeRa.other;
using SeldeRa.ViewModel.ITIssue;
using Xamarin.Forms;

namespace SeldeRa.View.ITIssue
{
	public partial class EmailIssue : ContentPage
	{
		public EmailIssue()
		{
            InitializeComponent();

			this.Title = "Email Related Issue";

			// Set after InitializeComponent, so the XAML bindings resolve against this view model.
			this.BindingContext = new EmailIssueViewModel(Navigation);
		}

	}
}
