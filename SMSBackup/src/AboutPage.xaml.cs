/*
 * Builds the about page: it loads its components, adds a slide transition, fills pIntro with the
 * version, the introduction text and line breaks, and shows the last import time from the shared
 * settings instance. Tapped hyperlinks open their address in the web browser.
 */
using System;
using System.Windows.Documents;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace SMSBackup
{
    public partial class AboutPage : PhoneApplicationPage
    {
        public AboutPage()
        {
            InitializeComponent();

            PageTransitionService.AddSlideTransition(this);

            pIntro.Inlines.Add(new Run { Text = string.Format("Version {0}", AppGlobals.Version) });
            pIntro.Inlines.Add(new LineBreak());
            pIntro.Inlines.Add(new Run { Text = AppResources.Text_Introduction });
            pIntro.Inlines.Add(new LineBreak());

            TBLastImportTime.Text = string.Format("{0}: {1:yyyy-MM-dd HH:mm:ss}", AppResources.Text_LastUpdateTime, SMSBackup.Core.SMSSetting.Instance.LastImportTime);
        }
        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var task = new WebBrowserTask();
            // The sender must be a Hyperlink, or the as cast yields null.
            task.Uri = (sender as Hyperlink).NavigateUri;
            task.Show();
        }
    }
}
