/*
 * Compiled XAML page titled "Network Issue" that loads its markup, then binds to a view model
 * given this page's Navigation.
 */
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldeRa.View.ITIssue
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NeworkIssue : ContentPage
    {
        public NeworkIssue()
        {
            Title = "Network Issue";
            InitializeComponent();
            // Assigned after InitializeComponent, so the bindings declared in the XAML resolve
            // against this view model.
            BindingContext = new ViewModel.ITIssue.NeworkIssueViewModel(Navigation);
        }
    }
}
