namespace SeldeRa.View.APILoginProcess {
    
    
    public partial class DisplayError : global::Xamarin.Forms.ContentPage {
        
        public DisplayError(string error) {
            this.InitializeComponent();
            if ((error == "permission_issue_pg")) {
                this.info1.Text = "Security Error";
                this.info2.Text = "Please Grant All Permissions then Kindly Reopen application";
            }
            else if ((error == "sms_issue_pg")) {
                this.info1.Text = "SMS sending issue";
                this.info2.Text = "Issue to send SMS, Kindly contact Admin";
            }
            else if ((error == "tokenexp_pg")) {
                this.info1.Text = "Security Verification";
                this.info2.Text = "Plase Wait, We will Send OTP to your registerd Mobile Number";
            }
            else if ((error == "notification_pg")) {
                this.info1.Text = " " + SeldeRa.Helpers.Settings.PushTitle;
                this.info2.Text = " " + SeldeRa.Helpers.Settings.PushMessage;
            }
        }
    }
}
