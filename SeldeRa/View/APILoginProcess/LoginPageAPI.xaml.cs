/*
 * Login page whose two constructors load the XAML layout, set the title and status label, and bind
 * a fresh LoginViewModel.
 */
using SeldeRa.ViewModel.Login;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;

namespace SeldeRa.View.APILoginProcess
{
    public partial class LoginPageAPI : ContentPage
    {
        /// <summary>
        /// A one-argument call resolves to this constructor, which shows the given status under the
        /// form.
        /// </summary>
        public LoginPageAPI(string loginstatus = " ")
        {
            InitializeComponent();
            Title = "Welcome To IT Help Desk";
            login_result.Text = loginstatus;
            BindingContext = new LoginViewModel();   

        }

        /// <summary>
        /// Reached only when a second argument is passed; it clears the status label and builds the
        /// view model with a fixed message.
        /// </summary>
        public LoginPageAPI(string loginstatus = " ", string temp = "")
        {
            InitializeComponent();
            Title = "Welcome To IT Help Desk";
            login_result.Text = "";
            BindingContext = new LoginViewModel("Data Avalible Catch");

        }
    }
}
