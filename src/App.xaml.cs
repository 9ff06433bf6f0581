using Microsoft.WindowsAzure.MobileServices;
using Windows.ApplicationModel.Activation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace eyeofdrone
{
    /// <summary>
    /// Starts the app: creates the root Frame, shows MainPage and handles the system back button.
    /// </summary>
    sealed partial class App : Application
    {
        /// <summary>
        /// The mobile service's address: the backend stand-in in stubs/MobileServiceBackend on this
        /// machine.
        /// </summary>
        private const string MobileServiceUrl = "http://localhost:5000/";

        public static MobileServiceClient MobileService = new MobileServiceClient(MobileServiceUrl);

        public App()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Invoked when the app is launched: navigates a new root Frame to MainPage unless the
        /// window already has one, then activates the window.
        /// </summary>
        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            Frame rootFrame = Window.Current.Content as Frame;
            if (rootFrame == null)
            {
                rootFrame = new Frame();
                rootFrame.Navigated += this.RootFrame_Navigated;
                SystemNavigationManager.GetForCurrentView().BackRequested += this.App_BackRequested;
                Window.Current.Content = rootFrame;
                rootFrame.Navigate(typeof(MainPage), e.Arguments);
            }
            Window.Current.Activate();
        }

        /// <summary>
        /// Shows the system back button whenever there is a page to go back to.
        /// </summary>
        private void RootFrame_Navigated(object sender, NavigationEventArgs e)
        {
            SystemNavigationManager.GetForCurrentView().AppViewBackButtonVisibility = ((Frame)sender).CanGoBack
                ? AppViewBackButtonVisibility.Visible
                : AppViewBackButtonVisibility.Collapsed;
        }

        private void App_BackRequested(object sender, BackRequestedEventArgs e)
        {
            Frame rootFrame = Window.Current.Content as Frame;
            if (rootFrame != null && rootFrame.CanGoBack)
            {
                e.Handled = true;
                rootFrame.GoBack();
            }
        }
    }
}
