/*
 * Lists the phone's accent colours and sound events and sends the user to the pages that edit
 * them. The constructor binds the page to the shared App.ViewModel, so changes made on other pages
 * appear here, and fills the sound event list with key and title pairs. Add and edit open
 * AccentColorPage with an action query. Edit first stores the chosen colour in
 * App.ViewModel.SelectedAccentColor, which that page reads. Delete drops a colour from the list
 * only after its own Remove succeeds, and choosing a sound event opens SoundPage with the event's
 * key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace AdvancedConfig
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
            // The first access to App.ViewModel creates and loads the model, so building this page
            // may read the accent registry keys and the \Windows sound file list.
            DataContext = App.ViewModel;

            // Each sound event: the key SoundPage reads (also its registry key under
            // HKCU\ControlPanel\Sounds) and the title shown.
            SoundEventsListBox.ItemsSource = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("RingTone0", AdvancedConfig.Resources.Resources.Ringtone),
                new KeyValuePair<string, string>("SMS", AdvancedConfig.Resources.Resources.NewSMS),
                new KeyValuePair<string, string>("SMSNudge", AdvancedConfig.Resources.Resources.SMSNudge),
                new KeyValuePair<string, string>("VoiceMail", AdvancedConfig.Resources.Resources.NewVoicemail),
                new KeyValuePair<string, string>("E-mail", AdvancedConfig.Resources.Resources.NewEmail),
                new KeyValuePair<string, string>("NotificationToast", AdvancedConfig.Resources.Resources.Notification),
                new KeyValuePair<string, string>("PhoneLocked", AdvancedConfig.Resources.Resources.PhoneLocked),
                new KeyValuePair<string, string>("PhoneUnlocked", AdvancedConfig.Resources.Resources.PhoneUnlocked),
                new KeyValuePair<string, string>("BatteryCharging", AdvancedConfig.Resources.Resources.BatteryCharging),
                new KeyValuePair<string, string>("Lowbattery", AdvancedConfig.Resources.Resources.LowBattery),
                new KeyValuePair<string, string>("Reminder", AdvancedConfig.Resources.Resources.Reminder),
                new KeyValuePair<string, string>("SystemAsterisk", AdvancedConfig.Resources.Resources.Asterisk),
                new KeyValuePair<string, string>("SystemExclamation", AdvancedConfig.Resources.Resources.Exclamation),
                new KeyValuePair<string, string>("SystemQuestion", AdvancedConfig.Resources.Resources.Question),
                new KeyValuePair<string, string>("SystemHand", AdvancedConfig.Resources.Resources.Hand),
                new KeyValuePair<string, string>("SystemDefault", AdvancedConfig.Resources.Resources.Default),
                new KeyValuePair<string, string>("Achievement", AdvancedConfig.Resources.Resources.Achievement)
            };
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            App.Vibrate();
            NavigationService.Navigate(new Uri("/AccentColorPage.xaml?action=new", UriKind.Relative));
        }

        // Edit and delete are enabled, and act, only where AllowChange: the current accent is
        // never changed or removed.
        private void ButtonEdit_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the AccentColor of the list row it sits in. Any other
            // context gives null here and the tap is ignored.
            AccentColor accentColor = (sender as FrameworkElement).DataContext as AccentColor;
            if (accentColor != null && accentColor.AllowChange)
            {
                App.Vibrate();
                // This must be set before navigating, because AccentColorPage opened with
                // action=change edits whatever SelectedAccentColor holds.
                App.ViewModel.SelectedAccentColor = accentColor;
                NavigationService.Navigate(new Uri("/AccentColorPage.xaml?action=change", UriKind.Relative));
            }
        }

        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            AccentColor accentColor = (sender as FrameworkElement).DataContext as AccentColor;
            if (accentColor != null && accentColor.AllowChange)
            {
                App.Vibrate();
                // The colour leaves ThemeAccentColors, and so the bound list, only when Remove
                // returns true. On false the row stays and a message is shown, so the list keeps
                // matching what is stored.
                if (accentColor.Remove())
                {
                    App.ViewModel.ThemeAccentColors.Remove(accentColor);
                }
                else
                {
                    MessageBox.Show(AdvancedConfig.Resources.Resources.UnableToApplyChanges);
                }
            }
        }

        private void SoundEventsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex to -1 below raises this handler again with a null
            // SelectedItem, and this check makes that second call do nothing.
            if (SoundEventsListBox.SelectedItem != null)
            {
                App.Vibrate();
                // Items are the KeyValuePairs built in the constructor. Choosing the New SMS row,
                // for example, gives Key "SMS" and navigates to /SoundPage.xaml?soundEvent=SMS.
                string soundEvent = ((KeyValuePair<string, string>)SoundEventsListBox.SelectedItem).Key;
                // Clearing the selection lets the same event be picked again on return.
                SoundEventsListBox.SelectedIndex = -1;
                NavigationService.Navigate(new Uri("/SoundPage.xaml?soundEvent=" + soundEvent, UriKind.Relative));
            }
        }
    }
}
