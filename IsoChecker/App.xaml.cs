/*
 * Builds the app's shell: the constructor fixes the UI culture for resource lookups, and
 * CreateRoot then makes a master-detail root page with a menu and a navigation stack. The root and
 * navigation pages are kept in static fields so other code can reach them through App. OnStart
 * starts App Center analytics and crash reporting.
 */
using System.Globalization;
using IsoChecker.Translations;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IsoChecker
{
    public partial class App : Application
    {
        /// <summary>
        /// Assigned only in CreateRoot, so MenuIsPresented throws a NullReferenceException if used
        /// before the first CreateRoot call.
        /// </summary>
        private static RootPage RootPage;
        public static NavigationPage NavigationPage { get; private set; }

        private readonly CultureInfo _culture;

        public static bool MenuIsPresented
        {
            get => RootPage.IsPresented;
            set => RootPage.IsPresented = value;
        }

        public App(CultureInfo culture)
        {
            InitializeComponent();


            // A null culture falls back to the device culture.
            _culture = culture ?? CrossMultilingual.Current.DeviceCultureInfo;
            // Set before CreateRoot so the pages it builds read strings in this culture.
            IsoResources.Culture = _culture;

            MainPage = CreateRoot();
        }

        /// <summary>
        /// Static and public, so calling it again builds new pages and replaces both static fields.
        /// </summary>
        public static Page CreateRoot()
        {
            var menu = new MenuPage();

            NavigationPage = new NavigationPage(new MainPage());
            RootPage = new RootPage {Master = menu, Detail = NavigationPage};


            return RootPage;
        }
        
        protected override void OnStart()
        {
            AppCenter.Start("android=<android-app-secret>;" +
                            "ios=<ios-app-secret>",
                typeof(Analytics), typeof(Crashes));
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
