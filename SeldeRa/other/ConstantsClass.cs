/*
 * Exposes static helpers for the API base address and for device identity and OS details. One
 * Authentication_ViewModel, built once at type initialization from DeviceInfo.App and
 * DeviceInfo.Hardware, backs the Android ID and OS queries. The iOS ID comes from an
 * IUserPreferences implementation resolved through DependencyService.
 */
using Acr.DeviceInfo;
using SeldeRa.ViewModel.Login;
using System;
using Xamarin.Forms;

namespace SeldeRa.other
{
	public static class ConstantsClass
	{

		private static readonly Authentication_ViewModel viewModel = new Authentication_ViewModel(DeviceInfo.App, DeviceInfo.Hardware);

		public static string BaseApiAddress
		{
			get
			{
				return "https://192.168.137.1/FMILCSD/";
			}
		}

		public static string GetUniqueID()
		{
			// Returned only when the platform is neither iOS nor Android.
			var UniqueID = "No Unique ID Get From Device";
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

		public static string GetUniqueID_Android_tbl()
		{
			return viewModel.Hardware.DeviceId;
		}

		public static string GetUniqueID_iOS_tbl()
		{
			return DependencyService.Get<Interfaces.IUserPreferences>().GetUniqueID();

		}

		public static string GetOSDetialInfo()
		{
			return viewModel.Hardware.OperatingSystem;

		}

		public static OperatingSystemType GetOSName()
		{
			return viewModel.Hardware.OS;

		}

	}
}
