/*
 * Collects registration fields, checks their lengths, and stores a single MyUser record locally
 * through Database_MyUser, then pushes the login page. The constructor fills OSName and UniqueID
 * from ConstantsClass so they go into that record. The new record replaces any earlier one, and
 * userName and password are also written to Settings. GetmesageresponceAsync turns a JSON error
 * response into lines of text. checkUserInTorratroDB looks up a user in the local Torratro users
 * table.
 */
using SeldeRa.Model;
using SeldeRa.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Plugin.Connectivity;
using Newtonsoft.Json;
using SeldeRa.View.APILoginProcess;
using SeldeRa.Database;

namespace SeldeRa.ViewModel.Login
{
    public class RegisterViewModel
    {
        public string _message;
        public RegisterViewModel()
        {
            OSName = other.ConstantsClass.GetOSName().ToString();
            UniqueID = other.ConstantsClass.GetUniqueID();
            fun1();
        }
        public async void fun1()
        {
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event is copied to a local before the null check, so a handler removed in between
        /// cannot lead to a call on null.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string userName { get; set; }

        public string password { get; set; }
        public string myregisterstatus { get; set; }

        public string ConfirmPassword { get; set; }
        public string PhoneNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string OSName { get; set; }
        public string UniqueID { get; set; }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        public ICommand RegisterCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Password and ConfirmPassword are not part of this check, so they may still
                    // be empty when the record is saved.
                    if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(FirstName) ||
                        string.IsNullOrWhiteSpace(LastName) || string.IsNullOrWhiteSpace(PhoneNumber))
                    {
                        await App.Current.MainPage.DisplayAlert("Blank is Not allow / કાઈ પણ જગ્યા ખાલી રાખવા ની મંજૂરી નથી - ", "Kindly Fill all Entry/કૃપયા બધીજ એન્ટ્રી ભરો ", "Ok");
                        return;
                    }

                    // The limits are strict: a user name needs at least 4 characters, so "abc" (3)
                    // fails and "abcd" passes. First and last names also need 4 or more.
                    if (userName.Length <= 3)
                    {
                        await App.Current.MainPage.DisplayAlert("Data is not valid / ડેટા માન્ય નથી", "User Id not Valid", "Ok");
                    }
                    else if (FirstName.Length <= 3 || LastName.Length <= 3)
                    {
                        await App.Current.MainPage.DisplayAlert("Data is not valid / ડેટા માન્ય નથી", "Kindly Enter valid first name and last name /કૃપા કરી માન્ય પ્રથમ નામ અને છેલ્લું નામ દાખલ કરો", "Ok");
                    }
                    else if (PhoneNumber.Length == 10)
                    {
                        Database_MyUser obj = new Database_MyUser();
                        MyUser myuser = new MyUser();
                        myuser.userName = userName;
                        myuser.FirstName = FirstName;
                        myuser.LastName = LastName;
                        myuser.OSName = OSName;
                        myuser.UniqueID = UniqueID;
                        myuser.PhoneNumber = PhoneNumber;
                        myuser.Department = "IT";
                        // All stored users are deleted before the add, so the table holds only
                        // this one registration.
                        obj.DeleteAll_MyUsersList();
                        obj.AddSingleMyUser(myuser);
                        Helpers.Settings.userName = userName;
                        Helpers.Settings.password = password;
                        Message = "Success";
                        // Pushes onto the current MainPage's navigation, so the register page
                        // stays on the back stack under the login page.
                        await Application.Current.MainPage.Navigation.PushAsync(new LoginPageAPI("You are Registered Successfully"));
                    }
                    else
                    {
                        await App.Current.MainPage.DisplayAlert("Data is not valid / ડેટા માન્ય નથી", "Mobile Number must be 10 Digit /મોબાઇલ નંબર 10 આંકડા નો હોવો આવશ્યક છે", "Ok");
                    }

                });
            }
        }
        private bool checkUserInTorratroDB(string userid)
        {
            Database_TorratroUsers obj = new Database_TorratroUsers();
            return obj.Cheack_TorratroUsersByUserEmail_tbl(userid);
        }
        /// <summary>
        /// First parses the response as a Message and ModelState shape. When ModelState is present,
        /// each key's messages are joined with ". " and each line is put in front of the earlier
        /// ones, so keys A then B give "B", a newline, "A", a newline.
        /// </summary>
        public async System.Threading.Tasks.Task<string> GetmesageresponceAsync(string myresponse)
        {
            string returnmessage = "";
            var defaultvalue = new { Message = "", ModelState = new System.Collections.Generic.Dictionary<string, string[]>() };
            var result = JsonConvert.DeserializeAnonymousType(myresponse, defaultvalue);

            if (result.ModelState != null)
            {
                var errors = result.ModelState.Select(kvp => string.Join(". ", kvp.Value));
                foreach (var x in errors)
                {
                    returnmessage = x + System.Environment.NewLine + returnmessage;
                }

                return returnmessage;
            }

            // When ModelState comes back null, the whole response is read as a flat string
            // dictionary instead.
            var deserializedObjects = JsonConvert.DeserializeObject<Dictionary<string, string>>(myresponse);
            foreach (var obj in deserializedObjects)
            {
                // Each pair becomes "Key: k" directly followed by "Value: v" and is also
                // prepended, so the last pair comes first.
                returnmessage = "Key: " + obj.Key + "Value: " + obj.Value + System.Environment.NewLine + returnmessage;
            }
            return returnmessage;
        }
    }
}
