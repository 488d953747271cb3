using System;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace SMSBackup
{
    /// <summary>
    /// The first page: the loaded messages a page at a time, with paging, refresh, the filter and
    /// the way to the other pages.
    /// </summary>
    public partial class MainPage : PhoneApplicationPage
    {
        private readonly ProgressIndicator progress = new ProgressIndicator { IsIndeterminate = true };

        private bool gettingContacts;

        private bool gettingMessages;

        private bool applyingFilter;

        public MainPage()
        {
            InitializeComponent();
            PageTransitionService.AddSlideTransition(this);

            var model = MainViewModel.Instance;
            DataContext = model;
            SystemTray.SetProgressIndicator(this, progress);

            // The busy indicator shows while any of the view model's three jobs runs.
            model.BeginGetContacts += (o, e) => { gettingContacts = true; UpdateBusy(); };
            model.EndGetContacts += (o, e) => { gettingContacts = false; UpdateBusy(); };
            model.BeginGetMessages += (o, e) => { gettingMessages = true; UpdateBusy(); };
            model.EndGetMessages += (o, e) => { gettingMessages = false; UpdateBusy(); };
            model.BeginApplyFilter += (o, e) => { applyingFilter = true; UpdateBusy(); };
            model.EndApplyFilter += (o, e) => { applyingFilter = false; UpdateBusy(); };

            // Once: contacts, then messages. The page is made once per run of the app.
            model.Init();
        }

        private void UpdateBusy()
        {
            progress.IsVisible = gettingContacts || gettingMessages || applyingFilter;
        }

        /// <summary>
        /// Paging waits for the first list: PageCount reads Messages, null until then.
        /// </summary>
        private void Previous_Click(object sender, EventArgs e)
        {
            var model = MainViewModel.Instance;
            if (model.Messages != null)
            {
                model.PageIndex = model.PageIndex - 1;
            }
        }

        private void Next_Click(object sender, EventArgs e)
        {
            var model = MainViewModel.Instance;
            if (model.Messages != null)
            {
                model.PageIndex = model.PageIndex + 1;
            }
        }

        private void Refresh_Click(object sender, EventArgs e)
        {
            MainViewModel.Instance.BeginImportSMS(true);
        }

        private void Filter_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/FilterPage.xaml", UriKind.Relative));
        }

        private void BackupRestore_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/BackupRestorePage.xaml", UriKind.Relative));
        }

        private void Settings_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/SettingPage.xaml", UriKind.Relative));
        }

        private void About_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/AboutPage.xaml", UriKind.Relative));
        }
    }
}
