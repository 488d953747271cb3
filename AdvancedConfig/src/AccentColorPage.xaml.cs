/*
 * Lets the user edit one accent colour's display name and ARGB value and save it, either the view
 * model's selected colour or a new custom one. OnNavigatedTo chooses the starting colour from the
 * "action" query value and passes it to SetAccentColor. Edits in the name box, the hex code box,
 * the colour chooser or the preset list then flow through the SetAccentColor overloads into the
 * single accentColor field, which keeps the preview and the other controls in step. OK saves that
 * object, adds it to ThemeAccentColors when it is new, and goes back.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;

namespace AdvancedConfig
{
    public partial class AccentColorPage : PhoneApplicationPage
    {
        #region Private Variables
        /// <summary>
        /// The colour being edited. It is null until the first SetAccentColor(AccentColor) call,
        /// and after that it is only updated in place, never replaced.
        /// </summary>
        private AccentColor accentColor;
        #endregion

        public AccentColorPage()
        {
            InitializeComponent();
            DataContext = App.ViewModel;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // With "change", the view model's selected colour object itself is edited, because
            // SetAccentColor adopts the instance when none is held. With "new", editing starts
            // from a white colour named by the CustomColor resource. Any other value leaves
            // accentColor unchanged.
            switch (NavigationContext.QueryString["action"])
            {
                case "change":
                    SetAccentColor(App.ViewModel.SelectedAccentColor);
                    break;
                case "new":
                    SetAccentColor(new AccentColor(AdvancedConfig.Resources.Resources.CustomColor, Colors.White));
                    break;
            }
        }

        private void ColorDisplayName_GotFocus(object sender, RoutedEventArgs e)
        {
            // Select all text.
            ColorDisplayName.SelectAll();
        }

        private void ColorDisplayName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A non-empty name is stored on accentColor at once. OK is enabled only if the hex
            // code is also valid.
            if (ColorDisplayName.Text.Length > 0)
            {
                accentColor.DisplayName = ColorDisplayName.Text;
                ButtonOK.IsEnabled = IsValidColorCode();
            }
            else
            {
                ButtonOK.IsEnabled = false;
            }
        }

        private void ColorCode_GotFocus(object sender, RoutedEventArgs e)
        {
            // Select text between '#' symbol and the end of the input.
            if (ColorCode.Text.Length > 1)
            {
                // Skips the '#' at index 0, so for "#FFFFFFFF" the eight digits are selected and
                // typing replaces only the hex value.
                ColorCode.Select(1, ColorCode.Text.Length - 1);
            }
        }

        private void ColorCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only a complete, valid code is applied. While the user is still typing, OK stays
            // disabled and the colour keeps its last value.
            if (IsValidColorCode())
            {
                SetAccentColor(ColorCode.Text);
                ButtonOK.IsEnabled = ColorDisplayName.Text.Length > 0;
            }
            else
            {
                ButtonOK.IsEnabled = false;
            }
        }

        private void ColorChooser_SelectedColorChanging(object sender, TouchXperience.Controls.SelectedColorEventArgs e)
        {
            // accentColor is null until OnNavigatedTo sets it, so chooser events raised before
            // then are ignored.
            if (accentColor != null)
            {
                SetAccentColor(ColorChooser.SelectedColor);
            }
        }

        private void ColorChooser_SelectedColorChanged(object sender, TouchXperience.Controls.SelectedColorEventArgs e)
        {
            if (accentColor != null)
            {
                SetAccentColor(ColorChooser.SelectedColor);
            }
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            App.Vibrate();
            // Index -1 marks a colour not yet in ThemeAccentColors. It is read before Save, so the
            // add below depends on the state on entry.
            bool isNew = accentColor.Index == -1;
            if (accentColor.Save())
            {
                if (isNew)
                {
                    App.ViewModel.ThemeAccentColors.Add(accentColor);
                }
            }
            else
            {
                MessageBox.Show(AdvancedConfig.Resources.Resources.UnableToApplyChanges);
            }
            // Navigates back whether or not the save succeeded.
            NavigationService.GoBack();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            App.Vibrate();
            NavigationService.GoBack();
        }

        private void AccentColorsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A preset's name and value are copied into the colour being edited rather than
            // replacing it. The pivot then switches back to the editor.
            AccentColor selectedAccentColor = AccentColorsListBox.SelectedItem as AccentColor;
            if (selectedAccentColor != null)
            {
                App.Vibrate();
                SetAccentColor(selectedAccentColor);
                Pivot.SelectedIndex = 0;
                // Clearing the selection lets the same preset be picked again. The
                // SelectionChanged event this raises has a null SelectedItem, which the check
                // above skips.
                AccentColorsListBox.SelectedIndex = -1;
            }
        }

        private bool IsValidColorCode()
        {
            // Accepts "#" followed by eight characters, each passing Char.IsNumber or being A–F or
            // a–f. For example "#FF1BA1E2" passes, while "#1BA1E2" fails the length test.
            if (ColorCode.Text.Length != 9 || ColorCode.Text[0] != '#')
            {
                return false;
            }
            for (int i = 1; i < 9; i++)
            {
                if (!Char.IsNumber(ColorCode.Text[i]) && ((ColorCode.Text[i] < 'A' || ColorCode.Text[i] > 'F') && (ColorCode.Text[i] < 'a' || ColorCode.Text[i] > 'f')))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each setter returns early when the value is unchanged. This matters because writing
        /// ColorCode.Text or ColorChooser.SelectedColor can raise the handlers above, and those
        /// call back into these setters.
        /// </summary>
        private void SetAccentColor(Color color)
        {
            if (accentColor.Color != color)
            {
                accentColor.Color = color;
                ColorCode.Text = accentColor.ColorCode;
                ColorPreview.Fill = new SolidColorBrush(accentColor.Color);
                ColorChooser.SelectedColor = accentColor.Color;
            }
        }

        private void SetAccentColor(string colorCode)
        {
            if (accentColor.ColorCode != colorCode)
            {
                accentColor.ColorCode = colorCode;
                ColorCode.Text = accentColor.ColorCode;
                ColorPreview.Fill = new SolidColorBrush(accentColor.Color);
                ColorChooser.SelectedColor = accentColor.Color;
            }
        }

        /// <summary>
        /// The first call adopts newAccentColor as the edited object. Later calls copy only
        /// DisplayName and ColorValue into it, so the held instance stays the one OK saves. This is
        /// the only setter that also refreshes the name box.
        /// </summary>
        private void SetAccentColor(AccentColor newAccentColor)
        {
            if ((accentColor == null) || (accentColor != newAccentColor))
            {
                if (accentColor == null)
                {
                    accentColor = newAccentColor;
                }
                else
                {
                    accentColor.DisplayName = newAccentColor.DisplayName;
                    accentColor.ColorValue = newAccentColor.ColorValue;
                }
                ColorDisplayName.Text = accentColor.DisplayName;
                ColorCode.Text = accentColor.ColorCode;
                ColorPreview.Fill = new SolidColorBrush(accentColor.Color);
                ColorChooser.SelectedColor = accentColor.Color;
            }
        }
    }
}
