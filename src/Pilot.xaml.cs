using eyeofdrone.Common;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.ApplicationModel.Core;
using Windows.Devices.Geolocation;
using Windows.Foundation;
using Windows.Media.Effects;
using Windows.Storage;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;
using Windows.Media.Capture;
using Windows.Media.MediaProperties;
using Microsoft.WindowsAzure.MobileServices;
using Windows.Data.Json;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;

// The Blank Page item template is documented at http://go.microsoft.com/fwlink/?LinkId=234238

namespace eyeofdrone
{
    /// <summary>
    /// An empty page that can be used on its own or navigated to within a Frame.
    /// </summary>
    public sealed partial class Pilot : Page, System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private IMobileServiceTable<SessionItem> _SessionItemTable = App.MobileService.GetTable<SessionItem>();
        private MobileServiceCollection<SessionItem, SessionItem> _SessionItems;

        private IMobileServiceTable<LocationItem> _LocationItemTable = App.MobileService.GetTable<LocationItem>();
        private MobileServiceCollection<LocationItem, LocationItem> _LocationItems;

        private IMobileServiceTable<PictureItem> _PictureItemTable = App.MobileService.GetTable<PictureItem>();
        private MobileServiceCollection<PictureItem, PictureItem> _PictureItems;

        private IMobileServiceTable<TodoItem> todoTable = App.MobileService.GetTable<TodoItem>();
        private MobileServiceCollection<TodoItem, TodoItem> _TodoItems;


        private SessionItem _CurrentSession = null;
        public SessionItem CurrentSession
        {
            get
            {
                return _CurrentSession;
            }
            set
            {
                // A change notification is raised on every set, even when the same session is
                // assigned again.
                _CurrentSession = value;
                OnPropertyChanged("CurrentSession");
            }
        }

        private void OnPropertyChanged(string name)
        {
            // The null check means that nothing is raised when no handler is subscribed.
            if (PropertyChanged != null)
            {
                // Raise the PropertyChanged event, passing the name of the property whose value has changed.
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }



        private Common.NavigationHelper navigationHelper;
        private Common.ObservableDictionary defaultViewModel = new Common.ObservableDictionary();

        public MediaCapture mediaCapture;
        private Task previewTask;
        public Geolocator locator = new Geolocator();
        public ImageEncodingProperties imageProperties = ImageEncodingProperties.CreateJpeg();

        /// <summary>
        /// NavigationHelper is used on each page to aid in navigation and 
        /// process lifetime management
        /// </summary>
        public Common.NavigationHelper NavigationHelper
        {
            get { return this.navigationHelper; }
        }

        /// <summary>
        /// This can be changed to a strongly typed view model.
        /// </summary>
        public Common.ObservableDictionary DefaultViewModel
        {
            get { return this.defaultViewModel; }
        }

        /// <summary>
        /// Populates the page with content passed during navigation.  Any saved state is also
        /// provided when recreating a page from a prior session.
        /// </summary>
        /// <param name="sender">
        /// The source of the event; typically <see cref="Common.NavigationHelper"/>
        /// </param>
        /// <param name="e">Event data that provides both the navigation parameter passed to
        /// <see cref="Frame.Navigate(Type, Object)"/> when this page was initially requested and
        /// a dictionary of state preserved by this page during an earlier
        /// session.  The state will be null the first time a page is visited.</param>
        private void NavigationHelper_LoadState(object sender, Common.LoadStateEventArgs e)
        {
        }

        /// <summary>
        /// Preserves state associated with this page in case the application is suspended or the
        /// page is discarded from the navigation cache.  Values must conform to the serialization
        /// requirements of <see cref="SuspensionManager.SessionState"/>.
        /// </summary>
        /// <param name="sender">The source of the event; typically <see cref="Common.NavigationHelper"/></param>
        /// <param name="e">Event data that provides an empty dictionary to be populated with
        /// serializable state.</param>
        private void NavigationHelper_SaveState(object sender, Common.SaveStateEventArgs e)
        {
        }

        #region Camera preview

        public async Task InitPreview()
        {
            // A new MediaCapture replaces any earlier one held in mediaCapture.
            mediaCapture = new MediaCapture();

            await mediaCapture.InitializeAsync();


            // The preview element is given its source before StartPreviewAsync is called.
            capturePreview.Source = mediaCapture;
            await mediaCapture.StartPreviewAsync();
        }

        #endregion

        public Pilot()
        {
            this.InitializeComponent();

            this.navigationHelper = new Common.NavigationHelper(this);
            this.navigationHelper.LoadState += this.NavigationHelper_LoadState;
            this.navigationHelper.SaveState += this.NavigationHelper_SaveState;
            // Required caching keeps this page instance across navigations, so the constructor and
            // the camera setup in it run once for that instance.
            this.NavigationCacheMode = NavigationCacheMode.Required;

            this.mapControl.ZoomLevel = 15;

            // A constructor cannot await, so preview startup carries on after construction
            // returns. Until InitializeAsync has finished, mediaCapture exists but is not
            // initialised, so a capture awaits previewTask first.
            this.previewTask = InitPreview();
        }

        private async void startBtn_Click(object sender, RoutedEventArgs e)
        {
            this.statusTxt.Text = "Watching...";
            
            // The session is created with an end time two minutes after its start.
            this.CurrentSession = new SessionItem { StartTime = DateTime.Now, EndTime = DateTime.Now.AddMinutes(2), UserId = 0 };

            // The insert is awaited before the locator is configured and subscribed, so every
            // location row can reference a session that already exists.
            await _SessionItemTable.InsertAsync(this.CurrentSession);

            // ReportInterval is in milliseconds and MovementThreshold in metres. Both are set
            // before the PositionChanged subscription, which starts position tracking.
            locator.ReportInterval = 1;
            locator.MovementThreshold = 1;
            locator.DesiredAccuracy = PositionAccuracy.High;

            // The handler is removed before it is added, so however often Start is pressed one
            // handler writes each position, under the newest session.
            locator.PositionChanged -= locator_PositionChanged;
            locator.PositionChanged += locator_PositionChanged;
            
        }

        private async void locator_PositionChanged(Geolocator sender, PositionChangedEventArgs args)
        {
            var position = args.Position.Coordinate.Point.Position;
            var li = new LocationItem
            {
                Altitude = position.Altitude,
                Longitude = position.Longitude,
                Latitude = position.Latitude,
                Time = DateTime.Now,
                SessionId = this.CurrentSession.Id
            };
            await _LocationItemTable.InsertAsync(li);

            // PositionChanged is not raised on the UI thread, so the text and map updates are
            // marshalled onto the main view's dispatcher.
            await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal,() =>
            {
                gpsTxt.Text = string.Format("Altitude: {0}, Long: {1}, Lat: {2}", position.Altitude, position.Longitude, position.Latitude);
                // The map is re-centred on every reported position. The zoom level set in the
                // constructor stays as it is.
                mapControl.Center = args.Position.Coordinate.Point;
            });
        }

        private async void takePictureBtn_Click(object sender, RoutedEventArgs e)
        {
            // The capture waits for the preview startup, and shows why it failed instead of
            // using a camera that was never initialised.
            try
            {
                await this.previewTask;
            }
            catch (Exception ex)
            {
                this.statusTxt.Text = ex.Message;
                return;
            }

            // A new GUID gives each capture its own file name in the local folder.
            string pictureName = String.Format("{0}.jpg", System.Guid.NewGuid());
            StorageFile sFile = await ApplicationData.Current.LocalFolder.CreateFileAsync(pictureName, 
                CreationCollisionOption.GenerateUniqueName);

            // This uses the MediaCapture created by InitPreview and the JPEG encoding chosen in
            // imageProperties.
            await mediaCapture.CapturePhotoToStorageFileAsync(imageProperties, sFile);

            BitmapImage b = new BitmapImage();
            using Stream s = await sFile.OpenStreamForReadAsync();
            // The displayed image reads the stream s to its end; s is rewound before the upload
            // reads it again.
            b.SetSource(s.AsRandomAccessStream());
            capturePost.Source = b;

            //Upload the photo to our linked blob storage and update the item in the item table
            
            var p = new PictureItem
            {
                ContainerName = "eyeofdrone",
                ResourceName = pictureName
            };

            await _PictureItemTable.InsertAsync(p);
            
            // SasQueryString and ImageUri are read after the insert has been awaited, so any
            // values they hold came back from the server's reply to that insert. The upload is
            // attempted only when a query string was returned.
            if (!String.IsNullOrEmpty(p.SasQueryString))
            {
                StorageCredentials cred = new StorageCredentials(p.SasQueryString);
                Uri u = new Uri(p.ImageUri);
                CloudBlobContainer container = new CloudBlobContainer(new Uri(string.Format("https://{0}/{1}", u.Host, p.ContainerName)), cred);
                // The blob name is the item's ResourceName, which is the same string as
                // pictureName.
                CloudBlockBlob blob = container.GetBlockBlobReference(p.ResourceName);
                s.Position = 0;
                await blob.UploadFromStreamAsync(s);
            }
        }
        /// <summary>
        /// Invoked when this page is about to be displayed in a Frame.
        /// </summary>
        /// <param name="e">Event data that describes how this page was reached.  The Parameter
        /// property is typically used to configure the page.</param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            this.navigationHelper.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            this.navigationHelper.OnNavigatedFrom(e);
        }
    }
}
