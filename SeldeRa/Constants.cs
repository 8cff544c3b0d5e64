/*
 * Static accessors for the API base address, the user fields saved in Settings, and device
 * details. One Authentication_ViewModel, built once from the Acr.DeviceInfo app and hardware
 * objects, supplies the Android ID and OS details. The iOS ID comes from the platform's
 * IUserPreferences through DependencyService.
 */
using SeldeRa.Services;
using SeldeRa.ViewModel.Login;

using System;

using Xamarin.Forms;
using SeldeRa.Helpers;

namespace SeldeRa
{
    public static class Constants
    {
        /// <summary>
        /// The environment variable wins when set, otherwise the literal address is used; both are
        /// read again on each access.
        /// </summary>
        public static string BaseApiAddress { get { return Environment.GetEnvironmentVariable("SELDERA_API_ADDRESS") ?? "https://appliance.example/"; } }
        /// <summary>
        /// These read Settings on every access, so they reflect later changes to the stored values.
        /// </summary>
        public static string userid_cs { get { return Settings.userName; } }
        public static string fullname_cs { get { return Settings.fullName; } }
        public static string emialid_cs { get { return Settings.MyEmail; } }

        private static readonly Authentication_ViewModel viewModel = new Authentication_ViewModel(Acr.DeviceInfo.DeviceInfo.App, Acr.DeviceInfo.DeviceInfo.Hardware);
        /// <summary>
        /// Platforms other than iOS and Android get the placeholder text.
        /// </summary>
        public static String GetUniqueID()
        {
            string UniqueID = "No Unique ID Get From Device";
            if (Device.OS == TargetPlatform.iOS)
            {
                return GetUniqueID_iOS_tbl();
            }
            else if (Device.OS == TargetPlatform.Android)
            {
                return GetUniqueID_Android_tbl();
            }
            return UniqueID;
        }

        public static String GetUniqueID_Android_tbl()
        {
            return viewModel.Hardware.DeviceId;
        }

        public static String GetUniqueID_iOS_tbl()
        {
            return DependencyService.Get<Interfaces.IUserPreferences>().GetUniqueID();
        }

        public static String GetOSDetialInfo()
        {
            string device_os = viewModel.Hardware.OperatingSystem;
            // A manufacturer "M" and OS "V" give "M, V".
            return viewModel.Hardware.Manufacturer + ", " + device_os;
        }

        public static Acr.DeviceInfo.OperatingSystemType GetOSName()
        {
            return viewModel.Hardware.OS;
        }
    }
}
