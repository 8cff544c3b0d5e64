/*
 * Sets up a Xamarin.Forms page from compiled XAML, binds it to a software-issue view model built
 * with the page's navigation, and titles it.
 */
using SeldeRa.ViewModel.ITIssue;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldeRa.View.ITIssue {
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoftwareIssue : ContentPage {
        
        public SoftwareIssue() {
            InitializeComponent();
            // Set after InitializeComponent, so the XAML-created elements exist when the bindings
            // resolve against this context.
            BindingContext = new SoftwareIssueViewModel(Navigation);
            Title = "Issue in Installed Software";
        }
    }
}
