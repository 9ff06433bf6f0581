using System;
using System.Collections.Generic;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace eyeofdrone.Common
{
    public delegate void LoadStateEventHandler(object sender, LoadStateEventArgs e);

    public delegate void SaveStateEventHandler(object sender, SaveStateEventArgs e);

    /// <summary>
    /// Raises LoadState when its page is navigated to and SaveState when the page is left, so the
    /// page can fill itself from the navigation parameter and preserve its state.
    /// </summary>
    public class NavigationHelper
    {
        private Page page;

        public event LoadStateEventHandler LoadState;

        public event SaveStateEventHandler SaveState;

        public NavigationHelper(Page page)
        {
            this.page = page;
        }

        /// <summary>
        /// Called from the page's OnNavigatedTo: raises LoadState with the navigation parameter.
        /// No state is kept between sessions, so PageState is null.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            this.LoadState?.Invoke(this, new LoadStateEventArgs(e.Parameter, null));
        }

        /// <summary>
        /// Called from the page's OnNavigatedFrom: raises SaveState with an empty dictionary for
        /// the page to fill.
        /// </summary>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            this.SaveState?.Invoke(this, new SaveStateEventArgs(new Dictionary<string, object>()));
        }
    }

    public class LoadStateEventArgs : EventArgs
    {
        public object NavigationParameter { get; private set; }

        public Dictionary<string, object> PageState { get; private set; }

        public LoadStateEventArgs(object navigationParameter, Dictionary<string, object> pageState)
        {
            this.NavigationParameter = navigationParameter;
            this.PageState = pageState;
        }
    }

    public class SaveStateEventArgs : EventArgs
    {
        public Dictionary<string, object> PageState { get; private set; }

        public SaveStateEventArgs(Dictionary<string, object> pageState)
        {
            this.PageState = pageState;
        }
    }
}
