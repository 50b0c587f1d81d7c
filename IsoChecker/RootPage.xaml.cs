/*
 * Hosts the menu and detail pages; Split shows the menu beside the detail page.
 */
namespace IsoChecker
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPage : MasterDetailPage
    {
        public RootPage()
        {
            InitializeComponent();
            MasterBehavior = MasterBehavior.Split;
        }
    }
}
