using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace BatteryStatus
{
    /// <summary>
    /// Shows or hides an indeterminate progress indicator in the system tray of the page on
    /// screen. One indicator is shared, so hiding it works even after the page has changed.
    /// </summary>
    public class GlobalLoading
    {
        private static GlobalLoading instance;
        private ProgressIndicator indicator;

        public static GlobalLoading Instance
        {
            get
            {
                if (instance == null)
                    instance = new GlobalLoading();
                return instance;
            }
        }

        public bool IsLoading
        {
            get
            {
                return indicator != null && indicator.IsVisible;
            }
            set
            {
                if (indicator == null)
                    indicator = new ProgressIndicator() { IsIndeterminate = true };
                indicator.IsVisible = value;

                PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
                if (frame != null && frame.Content is PhoneApplicationPage)
                    SystemTray.SetProgressIndicator((PhoneApplicationPage)frame.Content, indicator);
            }
        }
    }
}
