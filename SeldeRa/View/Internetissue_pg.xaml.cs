/*
 * Page shown at startup when the connection check reports "NoConnection"; it only loads its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldeRa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Internetissue_pg : ContentPage
    {
        public Internetissue_pg()
        {
            InitializeComponent();
        }
    }
}
