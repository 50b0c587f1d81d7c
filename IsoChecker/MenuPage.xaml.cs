/*
 * Switches the app's language from a menu of commands. MenuPage binds to a MenuPageViewModel,
 * whose five commands each do the same three steps with a different culture code. Each sets the
 * plugin's current culture and copies it to IsoResources, then replaces the main page with a
 * freshly created root and sets App.MenuIsPresented to false. The root is rebuilt only after both
 * cultures are set, so the new pages are built while that culture is current.
 */
namespace IsoChecker
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using System.Windows.Input;
    using IsoChecker.Translations;
    using Plugin.Multilingual;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            // The view model is assigned before InitializeComponent, so the bindings set up while
            // the XAML loads already have it as their source.
            BindingContext = new MenuPageViewModel();
            InitializeComponent();
        }
    }

    /// <summary>
    /// Each command has its own handler, but the handlers differ only in the culture code passed to
    /// GetCultureInfo.
    /// </summary>
    public class MenuPageViewModel
    {
        public ICommand GoEnglishCommand { get; set; }
        public ICommand GoGermanCommand { get; set; }
        public ICommand GoRomanaCommand { get; set; }
        public ICommand GoFrancaisCommand { get; set; }
        public ICommand GoPolishCommand { get; set; }

        public MenuPageViewModel()
        {
            GoEnglishCommand = new Command(GoEnglish);
            GoGermanCommand = new Command(GoGerman);
            GoRomanaCommand = new Command(GoRomana);
            GoFrancaisCommand = new Command(GoFrancais);
            GoPolishCommand = new Command(GoPolish);
        }

        void GoEnglish(object obj)
        {
            CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.GetCultureInfo("en");
            IsoResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;

            // Replacing MainPage drops the old page tree, so pages built under the previous
            // culture are not reused.
            App.Current.MainPage = App.CreateRoot();

            // The new root comes up with App.MenuIsPresented set to false.
            App.MenuIsPresented = false;
        }

        void GoGerman(object obj)
        {
            CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.GetCultureInfo("de");
            IsoResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;

            App.Current.MainPage = App.CreateRoot();

            App.MenuIsPresented = false;
        }

        void GoRomana(object obj)
        {
            CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.GetCultureInfo("ro");

            IsoResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;


            App.Current.MainPage = App.CreateRoot();

            App.MenuIsPresented = false;
        }

        void GoFrancais(object obj)
        {
            CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.GetCultureInfo("fr");

            IsoResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;


            App.Current.MainPage = App.CreateRoot();

            App.MenuIsPresented = false;
        }

        void GoPolish(object obj)
        {
            CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.GetCultureInfo("pl");
            IsoResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;


            App.Current.MainPage = App.CreateRoot();

            App.MenuIsPresented = false;
        }
    }
}
