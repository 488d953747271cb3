/*
 * Shows the app version and offers contact, support and donate actions. The version is read once,
 * when the page is built, and each button hands off to a phone task or a shared helper.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using Localization;
using Helpers;

namespace BatteryStatus
{
    public partial class About : PhoneApplicationPage
    {
        public About()
        {
            InitializeComponent();

            // The version is read from the manifest, as MainPage does for the update check
            textBlockVersion.Text = AppResources.version + " " + XDocument.Load("WMAppManifest.xml").Root.Element("App").Attribute("Version").Value;
        }

        private void Email_Click(object sender, RoutedEventArgs e)
        {
            EmailComposeTask email = new EmailComposeTask();
            email.To = "developer@mail.example";
            email.Subject = "Battery Status";
            // Show opens the phone's mail composer with the recipient and subject already filled
            // in, and the user sends the message from there.
            email.Show();
        }

        private void Support_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask webBrowserTask = new WebBrowserTask();
            webBrowserTask.Uri = new Uri("http://forum.xda-developers.com/showthread.php?t=1328730");
            webBrowserTask.Show();
        }

        private void Donate_Click(object sender, RoutedEventArgs e)
        {
            // Donating is handled by the shared Common helper rather than by this page.
            Common.Donate();
        }
    }
}
