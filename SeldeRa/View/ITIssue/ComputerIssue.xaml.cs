/*
 * Builds a Xamarin.Forms page titled Computer Issue, binding its XAML controls to a
 * ComputerIssueViewModel given this page's Navigation.
 */
using Xamarin.Forms;
using SeldeRa.ViewModel.ITIssue;

namespace SeldeRa.View.ITIssue
{
    public partial class ComputerIssue : ContentPage
    {
        public ComputerIssue()
        {
            Title = "Computer Issue";

            InitializeComponent();
            this.BindingContext = new ComputerIssueViewModel(Navigation);
        }
    }
}
