using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using NativeAccess.FileSystem;
using NativeAccess.Registry;

namespace AdvancedConfig
{
    public class MainViewModel
    {
        public MainViewModel()
        {
            ThemeAccentColors = new ObservableCollection<AccentColor>();
            Sounds = new List<Sound>();
        }

        /// <summary>
        /// The accent colours the registry holds, in AccentColor.CompareTo order.
        /// </summary>
        public ObservableCollection<AccentColor> ThemeAccentColors { get; private set; }

        /// <summary>
        /// The colour that AccentColorPage edits when it is opened with action=change.
        /// </summary>
        public AccentColor SelectedAccentColor { get; set; }

        public List<Sound> Sounds { get; private set; }

        public void LoadData()
        {
            LoadThemeAccentColors();
            LoadSounds();
        }

        private void LoadThemeAccentColors()
        {
            // Read what AccentColor.Save writes: the slot number is the value name, the name is
            // under AccentsDisplayName and the colour under Themes\0\Accents.
            RegistryKey displayNameKey = Registry.LocalMachine.OpenSubKey(@"ControlPanel\Themes\AccentsDisplayName");
            RegistryKey accentsKey = Registry.LocalMachine.OpenSubKey(@"ControlPanel\Themes\0\Accents");
            List<AccentColor> accentColors = new List<AccentColor>();

            if (displayNameKey != null && accentsKey != null)
            {
                // The accent equal to the phone's current PhoneAccentColor is the selected one.
                Color phoneAccentColor = (Color)Application.Current.Resources["PhoneAccentColor"];
                int phoneAccentValue = (phoneAccentColor.A << 24) | (phoneAccentColor.R << 16) | (phoneAccentColor.G << 8) | phoneAccentColor.B;

                foreach (string valueName in displayNameKey.GetValueNames())
                {
                    int value = accentsKey.GetIntegerValue(valueName, 0);
                    accentColors.Add(new AccentColor(displayNameKey.GetStringValue(valueName, valueName), (uint)value,
                        int.Parse(valueName), value == phoneAccentValue));
                }
            }

            if (displayNameKey != null)
            {
                displayNameKey.Close();
            }

            if (accentsKey != null)
            {
                accentsKey.Close();
            }

            accentColors.Sort();
            foreach (AccentColor accentColor in accentColors)
            {
                ThemeAccentColors.Add(accentColor);
            }
        }

        private void LoadSounds()
        {
            Sounds.Add(new Sound(AdvancedConfig.Resources.Resources.SoundNone, "*none*"));
            Sounds.Add(new Sound(AdvancedConfig.Resources.Resources.SoundVibrate, "*vibrate*"));

            // The phone's own sounds, named by the file name without its extension.
            foreach (string pattern in new string[] { "*.wma", "*.wav" })
            {
                foreach (string fileName in FileSystem.GetFileNames(@"\Windows\", pattern))
                {
                    Sounds.Add(new Sound(System.IO.Path.GetFileNameWithoutExtension(fileName), @"\Windows\" + fileName));
                }
            }
        }
    }
}
