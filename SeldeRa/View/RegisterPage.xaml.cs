/*
 * Shows a page titled "Registration Page" whose button click pushes a new LoginPageAPI, built with
 * "Test", onto this page's navigation stack.
 */
using System;
using SeldeRa.View.APILoginProcess;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldeRa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        public RegisterPage()
        {
            Title = "Registration Page";
            InitializeComponent();
        }

        /// <summary>
        /// This is async void because it is an event handler, so no caller can await it or catch an
        /// exception thrown by PushAsync.
        /// </summary>
        async void Button_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LoginPageAPI("Test"));
        }
    }
}
