using System;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using SMSBackup.Core;

namespace SMSBackup
{
    /// <summary>
    /// Sets or clears MainViewModel's filter: contact (chosen on ContactSelectPage), dates and
    /// keywords. Unset dates stay DateTime.MinValue.
    /// </summary>
    public partial class FilterPage : PhoneApplicationPage
    {
        private Recipient recipient = Recipient.All;

        /// <summary>
        /// Starts from the filter in use, if any.
        /// </summary>
        public FilterPage()
        {
            InitializeComponent();
            PageTransitionService.AddSlideTransition(this);

            DPBegin.Value = null;
            DPEnd.Value = null;

            var filter = MainViewModel.Instance.Filter;
            if (filter != null)
            {
                recipient = filter.Recipient;
                if (filter.BeginTime > DateTime.MinValue)
                {
                    DPBegin.Value = filter.BeginTime;
                }
                if (filter.EndTime > DateTime.MinValue)
                {
                    DPEnd.Value = filter.EndTime;
                }
                TBKeyWords.Text = filter.KeyWords;
            }

            BTContact.Content = recipient.DisplayName;
        }

        /// <summary>
        /// Back from ContactSelectPage, its choice is in the "recipient" state key; null keeps the
        /// previous one. The key is removed at once, as State is saved on deactivation and a
        /// Recipient holds a Contact.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            var chosen = AppGlobals.GetState<Recipient>("recipient");
            PhoneApplicationService.Current.State.Remove("recipient");
            if (chosen != null)
            {
                recipient = chosen;
                BTContact.Content = recipient.DisplayName;
            }
        }

        /// <summary>
        /// ContactSelectPage lists AppGlobals.Recipients, there once messages are loaded.
        /// </summary>
        private void BTContact_Click(object sender, RoutedEventArgs e)
        {
            if (AppGlobals.Recipients != null)
            {
                NavigationService.Navigate(new Uri("/ContactSelectPage.xaml", UriKind.Relative));
            }
        }

        private void Apply_Click(object sender, EventArgs e)
        {
            MainViewModel.Instance.Filter = new SMSFilter
            {
                Recipient = recipient,
                BeginTime = DPBegin.Value ?? DateTime.MinValue,
                EndTime = DPEnd.Value ?? DateTime.MinValue,
                KeyWords = TBKeyWords.Text ?? string.Empty
            };
            NavigationService.GoBack();
        }

        private void Clear_Click(object sender, EventArgs e)
        {
            MainViewModel.Instance.Filter = null;
            NavigationService.GoBack();
        }
    }
}
