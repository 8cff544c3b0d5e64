/*
 * Shows an error page whose title and message are picked by a code string given to the
 * constructor. Known codes set fixed text, and the notification code shows the push title and
 * message stored in Settings.
 */
using SeldeRa.Helpers;
using Xamarin.Forms;

namespace SeldeRa.View.APILoginProcess {
    
    
    public partial class DisplayError : ContentPage {
        
        public DisplayError(string error) {
            // Must run before the checks, since it creates info1 and info2. Codes that match no
            // branch leave both labels as it set them.
            InitializeComponent();
            if (error == "permission_issue_pg") {
                info1.Text = "Security Error";
                info2.Text = "Please Grant All Permissions then Kindly Reopen application";
            }
            else if (error == "sms_issue_pg") {
                info1.Text = "SMS sending issue";
                info2.Text = "Issue to send SMS, Kindly contact Admin";
            }
            else if (error == "tokenexp_pg") {
                info1.Text = "Security Verification";
                info2.Text = "Plase Wait, We will Send OTP to your registerd Mobile Number";
            }
            else if (error == "notification_pg") {
                info1.Text = " " + Settings.PushTitle;
                info2.Text = " " + Settings.PushMessage;
            }
        }
    }
}
