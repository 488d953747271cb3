using System;
using System.IO.IsolatedStorage;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Localization;
using Helpers;

namespace BatteryStatus
{
    public partial class Settings : PhoneApplicationPage
    {
        IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

        public Settings()
        {
            InitializeComponent();

            // Every key was written by MainPage's first run, with the same types written back here.
            checkBoxVoltage.IsChecked = Convert.ToBoolean(settings["voltage"]);
            checkBoxCharging.IsChecked = Convert.ToBoolean(settings["charging"]);
            checkBoxPhoneInfo.IsChecked = Convert.ToBoolean(settings["phoneInfo"]);
            checkBoxProcesses.IsChecked = Convert.ToBoolean(settings["processes"]);
            checkBoxHistory.IsChecked = Convert.ToBoolean(settings["keepHistory"]);
            checkBoxUpdateCheck.IsChecked = Convert.ToBoolean(settings["updateCheck"]);
            checkBoxAgent.IsChecked = Convert.ToBoolean(settings["agent"]);

            // "icons" names the tile image folder: Images/0, Images/1 or Images/2
            int icons = Convert.ToInt32(settings["icons"]);
            radioDefault.IsChecked = icons == 0;
            radioColorful.IsChecked = icons == 1;
            radioColoredTile.IsChecked = icons == 2;

            radioTenMin.IsChecked = settings["update"].ToString() == "10";
            radioThirtyMin.IsChecked = settings["update"].ToString() != "10";
        }

        private void TenMin_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(AppResources.tenMinMessage);
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            settings["voltage"] = checkBoxVoltage.IsChecked == true;
            settings["charging"] = checkBoxCharging.IsChecked == true;
            settings["phoneInfo"] = checkBoxPhoneInfo.IsChecked == true;
            settings["processes"] = checkBoxProcesses.IsChecked == true;
            settings["keepHistory"] = checkBoxHistory.IsChecked == true;
            settings["updateCheck"] = checkBoxUpdateCheck.IsChecked == true;
            settings["agent"] = checkBoxAgent.IsChecked == true;

            if (radioColorful.IsChecked == true)
                settings["icons"] = 1;
            else if (radioColoredTile.IsChecked == true)
                settings["icons"] = 2;
            else
                settings["icons"] = 0;

            // Stored as a string, as MainPage's first run does
            settings["update"] = radioTenMin.IsChecked == true ? "10" : "30";

            // Saved now so that the background agent, which runs in its own process, reads them
            settings.Save();

            registerAgent();

            BatteryStatusHelper.updateTile();

            NavigationService.GoBack();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.GoBack();
        }

        // Registers the agent again with a new 14-day expiry, as MainPage's first run does, or
        // removes it when it is turned off.
        private void registerAgent()
        {
            try
            {
                if (ScheduledActionService.Find("Battery Status") != null)
                    ScheduledActionService.Remove("Battery Status");

                if (Convert.ToBoolean(settings["agent"]))
                {
                    PeriodicTask batteryStatus = new PeriodicTask("Battery Status") { Description = AppResources.agentText };
                    batteryStatus.ExpirationTime = DateTime.Now.AddDays(14);
                    ScheduledActionService.Add(batteryStatus);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(AppResources.sorry);
            }
        }
    }
}
