/*
 * Lets the user pick the sound, and optionally a starting volume, for the system sound event named
 * by the "soundEvent" query value, and writes the choice under
 * HKEY_CURRENT_USER\ControlPanel\Sounds\<event>. On load, the page shows a localized event label,
 * reads the current Sound and InitVol values, and preselects the matching entry in
 * App.ViewModel.Sounds. Tapping an entry's play image previews it through the XNA MediaPlayer at
 * the slider's volume, and leaving the page stops playback. OK writes Sound, then writes or
 * deletes InitVol according to the checkbox, and goes back.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Resources;
using Microsoft.Devices;
using NativeAccess.Registry;
using System.Threading;
using Microsoft.Xna.Framework.Media;

namespace AdvancedConfig
{
    public partial class SoundPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        #region Private variables
        /// <summary>
        /// Event name from the query string. OnNavigatedTo stores it, and ButtonOK_Click uses it to
        /// build the registry path.
        /// </summary>
        string soundEvent;
        #endregion

        public SoundPage()
        {
            InitializeComponent();

            DataContext = App.ViewModel;
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Setup the page.
            string soundEvent = NavigationContext.QueryString["soundEvent"];
            // Known event names map to localized labels. An unlisted name leaves SoundEvent.Text
            // unchanged.
            switch (soundEvent)
            {
                case "RingTone0":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.Ringtone;
                    break;
                case "SMS":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.NewSMS;
                    break;
                case "SMSNudge":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.SMSNudge;
                    break;
                case "VoiceMail":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.NewVoicemail;
                    break;
                case "E-mail":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.NewEmail;
                    break;
                case "NotificationToast":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.Notification;
                    break;
                case "PhoneLocked":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.PhoneLocked;
                    break;
                case "PhoneUnlocked":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.PhoneUnlocked;
                    break;
                case "BatteryCharging":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.BatteryCharging;
                    break;
                case "Lowbattery":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.LowBattery;
                    break;
                case "Reminder":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.Reminder;
                    break;
                case "SystemAsterisk":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.Asterisk;
                    break;
                case "SystemExclamation":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.Exclamation;
                    break;
                case "SystemQuestion":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.Question;
                    break;
                case "SystemHand":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.Hand;
                    break;
                case "SystemDefault":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.Default;
                    break;
                case "Achievement":
                    SoundEvent.Text = AdvancedConfig.Resources.Resources.Achievement;
                    break;
            }

            // Get the selected sound.
            RegistryKey soundEventKey = NativeAccess.Registry.Registry.CurrentUser.OpenSubKey("ControlPanel\\Sounds\\" + soundEvent);
            // Defaults used when the key is missing: the "*none*" pseudo file name and full
            // volume.
            string selectedSoundFileName = "*none*";
            int initialVolume = 100;
            if (soundEventKey != null)
            {
                selectedSoundFileName = soundEventKey.GetStringValue("Sound", selectedSoundFileName);
                initialVolume = soundEventKey.GetIntegerValue("InitVol", initialVolume);
                // Reading InitVol again with -1 as the default shows whether the value exists at
                // all, so the checkbox is ticked only when a starting volume is stored.
                CheckBoxSoundVolume.IsChecked = soundEventKey.GetIntegerValue("InitVol", -1) != -1;
                soundEventKey.Close();
            }
            if (selectedSoundFileName == string.Empty)
            {
                selectedSoundFileName = "*none*";
            }
            // A stored volume outside 0–100 is ignored, and the slider keeps its current value.
            if (initialVolume >= 0 && initialVolume <= 100)
            {
                SliderSoundVolume.Value = initialVolume;
            }
            // Selects the first sound whose FileName equals the stored value. If none matches,
            // nothing is selected, and OK writes nothing unless the user picks a sound.
            foreach (Sound sound in App.ViewModel.Sounds)
            {
                if (sound.FileName == selectedSoundFileName)
                {
                    SoundsListBox.SelectedItem = sound;
                    break;
                }
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            soundEvent = NavigationContext.QueryString["soundEvent"];
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // Stops any preview still playing when the page is left.
            MediaPlayer.Stop();
        }

        private void PlayImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The tapped image's DataContext is the Sound of its list row. If it is not a Sound,
            // nothing happens.
            Sound sound = (sender as FrameworkElement).DataContext as Sound;
            if (sound != null)
            {
                // "*vibrate*" and "*none*" are pseudo file names: the first gives a 100 ms
                // vibration and the second plays nothing.
                if (sound.FileName == "*vibrate*")
                {
                    VibrateController.Default.Start(TimeSpan.FromMilliseconds(100));
                }
                else if (sound.FileName != "*none*")
                {
                    MediaPlayer.Stop();
                    // The device path, e.g. "\Windows\x.wma", is not a URI: pass it as a file URI.
                    MediaPlayer.Play(Song.FromUri(sound.Name, new Uri("file:///" + sound.FileName.TrimStart('\\').Replace('\\', '/'))));
                }
            }
        }

        private void SliderSoundVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Dividing by 100 maps the percentage to MediaPlayer's 0–1 volume, so 75 becomes 0.75.
            // This affects only the preview; the value reaches the registry only through OK.
            SoundVolume.Text = string.Format(AdvancedConfig.Resources.Resources.SoundVolume, (int)SliderSoundVolume.Value);
            MediaPlayer.Volume = (float)SliderSoundVolume.Value / 100.0f;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            App.Vibrate();
            Sound sound = SoundsListBox.SelectedItem as Sound;
            // If no sound is selected or no event name is stored, nothing is written and the page
            // just goes back.
            if (soundEvent != null && sound != null)
            {
                // Apply for sound toast events.
                NativeAccess.Registry.Registry.SetStringValue("HKEY_CURRENT_USER\\ControlPanel\\Sounds\\" + soundEvent, "Sound", sound.FileName);
                // Each Sleep blocks the UI thread for 200 ms after a registry write, before the
                // next step runs.
                Thread.Sleep(200);
                // When ticked, the slider value, truncated to an int, is stored as InitVol. When
                // unticked, InitVol is deleted, so the event has no stored starting volume.
                if (CheckBoxSoundVolume.IsChecked == true)
                {
                    NativeAccess.Registry.Registry.SetIntegerValue("HKEY_CURRENT_USER\\ControlPanel\\Sounds\\" + soundEvent, "InitVol", (int)SliderSoundVolume.Value);
                }
                else
                {
                    NativeAccess.Registry.Registry.DeleteValue("HKEY_CURRENT_USER\\ControlPanel\\Sounds\\" + soundEvent, "InitVol");
                }
                Thread.Sleep(200);
            }
            NavigationService.GoBack();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            App.Vibrate();
            // Returns without touching the registry.
            NavigationService.GoBack();
        }
    }
}
