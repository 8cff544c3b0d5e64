// Stand-in for Acr.DeviceInfo (not served by any registry here): the device facts are read from this
// machine; the operating-system type is Android, as the Xamarin.Forms stand-in plays the Android head.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Acr.DeviceInfo
{
    public enum OperatingSystemType { Android, iOS }

    public interface IApp { }

    public interface IHardware
    {
        string DeviceId { get; }
        string OperatingSystem { get; }
        string Manufacturer { get; }
        OperatingSystemType OS { get; }
    }

    public static class DeviceInfo
    {
        public static IApp App { get; } = new MachineApp();
        public static IHardware Hardware { get; } = new MachineHardware();

        class MachineApp : IApp { }

        class MachineHardware : IHardware
        {
            static string Read(string path, string otherwise)
            {
                return File.Exists(path) ? File.ReadAllText(path).Trim() : otherwise;
            }

            public string DeviceId { get { return Read("/etc/machine-id", Environment.MachineName); } }
            public string OperatingSystem { get { return RuntimeInformation.OSDescription; } }
            public string Manufacturer { get { return Read("/sys/class/dmi/id/sys_vendor", "Unknown"); } }
            public OperatingSystemType OS { get { return OperatingSystemType.Android; } }
        }
    }
}
