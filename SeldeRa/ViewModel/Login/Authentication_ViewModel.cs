/*
 * Holds bindable state for a device-authentication view: a list of MyUser records and a busy flag,
 * each of which raises PropertyChanged through OnPropertyChanged when set. The IApp and IHardware
 * objects passed to the constructor are stored in properties that only this class can set.
 */
using Acr.DeviceInfo;
using SeldeRa.Database;
using SeldeRa.Helpers;
using SeldeRa.Model;
using SeldeRa.View.APILoginProcess;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace SeldeRa.ViewModel.Login
{
    public class Authentication_ViewModel : INotifyPropertyChanged
    {
        public List<MyUser> _deviceAuthentication;
        public bool _IsBusy;

        /// <summary>
        /// A change is raised only when the list reference is replaced; adding items to the
        /// existing list notifies no bindings.
        /// </summary>
        public List<MyUser> DeviceAuthenticationList
        {
            get => _deviceAuthentication;

            set
            {
                _deviceAuthentication = value;
                OnPropertyChanged(nameof(DeviceAuthenticationList));
            }
        }
        public bool IsBusy   // Activity is indicator
        {
            get => _IsBusy;
            set
            {
                _IsBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        public IHardware Hardware { get; private set; }
        /// <summary>
        /// Because this property is named App, a bare App inside this class refers to this IApp
        /// property, not to an App type.
        /// </summary>
        public IApp App { get; private set; }
        public Authentication_ViewModel(IApp app, IHardware hardware)
        {
            Hardware = hardware;
            App = app;
        }

        public void Alert()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
