/*
 * Signs users in to the app's mobile service and moves to other pages in the same frame. The
 * constructor fills the provider list from the authentication provider enum, and the login handler
 * sends the chosen provider with an e-mail and password token, then writes the outcome to a status
 * text.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;
using Microsoft.WindowsAzure.MobileServices;
using eyeofdrone;
using Newtonsoft.Json.Linq;


namespace eyeofdrone
{ 
    //////////////////////Mainpage////////////////
    public sealed partial class MainPage : Page
    {
        private IMobileServiceTable<UserProfile> _UserProfileTable = App.MobileService.GetTable<UserProfile>();
        public MainPage()
        {
            InitializeComponent();

            // The items are the enum values themselves, so the login handler can cast SelectedItem
            // straight back; selecting index 0 keeps that cast from meeting null.
            this.cbProvider.ItemsSource = Enum.GetValues(typeof(MobileServiceAuthenticationProvider));
            this.cbProvider.SelectedIndex = 0;
        }

        /// <summary>
        /// Signs in with the selected provider, the e-mail and the password, and shows the user's
        /// id, or the service's reason when it refuses.
        /// </summary>
        private async void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // The token is a JSON object with "email" and "password" keys.
            var token = new JObject();
            token.Add("email", this.txtUserName.Text);
            token.Add("password", this.txtUserPassword.Password);
            try
            {
                MobileServiceUser user = await App.MobileService.LoginAsync((MobileServiceAuthenticationProvider)this.cbProvider.SelectedItem, token);
                this.tbLoginStatus.Text = string.Format("Logged in as {0}", user.UserId);
            }
            catch (InvalidOperationException ex)
            {
                // Only InvalidOperationException is caught here; any other exception leaves this
                // handler.
                this.tbLoginStatus.Text = ex.Message;
            }
        }

        private void dashboardBtn_Click(object sender, RoutedEventArgs e)
        {
            // Each button pushes its page onto this page's Frame, so back navigation returns here.
            Frame.Navigate(typeof(Dashboard));
        }
        private void pilotBtn_Click(object sender, RoutedEventArgs e)
        {
            Frame.Navigate(typeof(Pilot));
        }


        private void universalDashboardBtn_Click(object sender, RoutedEventArgs e)
        {
          this.Frame.Navigate(typeof(DroneDashboard));
        }
    

        protected async override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }

}
