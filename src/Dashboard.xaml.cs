using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace eyeofdrone
{
    /// <summary>
    /// Lists the recorded flight sessions, each with its start and end time.
    /// </summary>
    public sealed partial class Dashboard : Page
    {
        public Dashboard()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Loads the SessionItem table each time the page is shown.
        /// </summary>
        protected async override void OnNavigatedTo(NavigationEventArgs e)
        {
            this.sessionList.ItemsSource = await App.MobileService.GetTable<SessionItem>().ToCollectionAsync();
        }
    }
}
