/*
 * Shows a snapshot of memory, uptime, battery, network state and, if enabled, running processes.
 * All of it is read once in the constructor and is not refreshed while the page stays open. The
 * two buttons open the system Wi-Fi or cellular settings.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Tasks;
using Localization;
using Helpers;

namespace BatteryStatus
{
    public partial class PhoneInfo : PhoneApplicationPage
    {
        /// <summary>
        /// Read through the indexer, so the "processes" key must already exist. It is written by
        /// MainPage's first run.
        /// </summary>
        IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

        public PhoneInfo()
        {
            InitializeComponent();

            // Memory, in MB
            try
            {
                Memory memory = ProcessHelper.getMemory();
                textBlockTotal.Text = AppResources.total + ": " + memory.TotalMemory + " " + AppResources.MB;
                textBlockAvailable.Text = AppResources.available + ": " + memory.AvailMemory + " " + AppResources.MB;
                // The in-use figure is derived. For example, 512 MB total with 200 MB available
                // shows 312 MB.
                textBlockInUse.Text = AppResources.inUse + ": " + (memory.TotalMemory - memory.AvailMemory) + " " + AppResources.MB;
            }
            catch (Exception)
            {
                // Only the total line shows the failure; the available and in-use lines keep
                // whatever text the page markup gives them.
                textBlockTotal.Text = AppResources.notAvailable;
            }

            // getUptime reports its own failure and then gives zero
            TimeSpan uptime = ProcessHelper.getUptime();
            // Days are shown separately because Hours runs from 0 to 23. For example, 1 day, 3
            // hours and 7 minutes shows as "1d 3:07".
            textBlockUptime.Text = uptime.Days + "d " + uptime.Hours + ":" + uptime.Minutes.ToString("00");

            // Battery
            textBlockPercent.Text = BatteryStatusHelper.getCharge() + "%";
            textBlockVoltage.Text = AppResources.voltage + ": " + BatteryStatusHelper.getVoltage() + AppResources.mV;
            textBlockCharging.Text = AppResources.charging + ": " + (BatteryStatusHelper.getACLine() ? AppResources.yes : AppResources.no);

            // Network
            textBlockWifi.Text = AppResources.wifi + ": " + onOff(DeviceNetworkInformation.IsWiFiEnabled);
            textBlockCellular.Text = AppResources.cellular + ": " + onOff(DeviceNetworkInformation.IsCellularDataEnabled);
            textBlockData.Text = AppResources.data + ": " + onOff(DeviceNetworkInformation.IsNetworkAvailable);

            // Processes, only when the "processes" setting is on
            if (Convert.ToBoolean(settings["processes"]))
            {
                try
                {
                    processList.ItemsSource = ProcessHelper.getProcesses();
                }
                catch (Exception)
                {
                    // When listing processes fails, the panel stays visible and shows this error
                    // text instead of the list.
                    textBlockProcessesError.Text = AppResources.taskViewerError;
                }
            }
            else
                processesPanel.Visibility = Visibility.Collapsed;
        }

        private static string onOff(bool value)
        {
            return value ? AppResources.on : AppResources.off;
        }

        private void WifiSettings_Click(object sender, RoutedEventArgs e)
        {
            ConnectionSettingsTask task = new ConnectionSettingsTask();
            // The task opens the phone's own settings page of the chosen type, and the app goes to
            // the background.
            task.ConnectionSettingsType = ConnectionSettingsType.WiFi;
            task.Show();
        }

        private void CellularSettings_Click(object sender, RoutedEventArgs e)
        {
            ConnectionSettingsTask task = new ConnectionSettingsTask();
            task.ConnectionSettingsType = ConnectionSettingsType.Cellular;
            task.Show();
        }
    }
}
