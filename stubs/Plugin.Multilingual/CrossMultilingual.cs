// Stand-in for the Plugin.Multilingual package, which no registry here serves: the current culture
// is the app's current culture and UI culture, the device culture is the machine's.
using System.Globalization;

namespace Plugin.Multilingual
{
    public static class CrossMultilingual
    {
        public static Multilingual Current { get; } = new Multilingual();
    }

    public class Multilingual
    {
        public CultureInfo CurrentCultureInfo
        {
            get => CultureInfo.CurrentUICulture;
            set
            {
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = value;
                CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = value;
            }
        }

        public CultureInfo DeviceCultureInfo => CultureInfo.InstalledUICulture;

        public CultureInfo GetCultureInfo(string name) => new CultureInfo(name);
    }
}
