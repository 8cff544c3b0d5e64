/*
 * Builds a compiled XAML page for a locked E1 account and binds it to a view model given the
 * page's own navigation.
 */
using SeldeRa.ViewModel.ITIssue;
using Xamarin.Forms;
using Xamarin.Forms.Xaml; 
 
namespace SeldeRa.View.ITIssue
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class E1AccountLocked : ContentPage
    { 
        public E1AccountLocked(INavigation nav, bool b)
        {
            // Loads the XAML-defined elements before the title and binding context are applied.
            InitializeComponent();
            Title = "E1 Account Locked"; 
            BindingContext = new E1AccountLockedViewModel(Navigation);
        }
    }
} 
