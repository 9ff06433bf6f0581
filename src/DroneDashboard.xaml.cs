using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace eyeofdrone
{
    /// <summary>
    /// Lists the drone's recorded positions: time, latitude, longitude and altitude.
    /// </summary>
    public sealed partial class DroneDashboard : Page
    {
        public DroneDashboard()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Loads the LocationItem table each time the page is shown.
        /// </summary>
        protected async override void OnNavigatedTo(NavigationEventArgs e)
        {
            this.locationList.ItemsSource = await App.MobileService.GetTable<LocationItem>().ToCollectionAsync();
        }
    }
}
