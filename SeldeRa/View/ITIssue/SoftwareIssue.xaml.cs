namespace SeldeRa.View.ITIssue {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SoftwareIssue : global::Xamarin.Forms.ContentPage {
        
        public SoftwareIssue() {
            this.InitializeComponent();
            this.BindingContext = new SeldeRa.ViewModel.ITIssue.SoftwareIssueViewModel(this.Navigation);
            this.Title = "Issue in Installed Software";
        }
    }
}
