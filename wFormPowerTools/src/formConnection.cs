/*
 * Fills the list with the devices from the manager's platforms and connects the selected one,
 * whether from the button, Enter or a double-click on the list, since all three reach the same
 * handler. The caller reads _currentDevice once the form closes.
 */
using System;
using System.Windows.Forms;
using Microsoft.SmartDevice.Connectivity;

namespace wFormPowerTools
{
    /// <summary>
    /// Lists the devices of every platform; a successful connect sets _currentDevice and closes
    /// the form, a failed one is reported on it.
    /// </summary>
    public partial class formConnection : Form
    {
        /// <summary>
        /// Stays null if the user closes the form without a successful connect.
        /// </summary>
        public Device _currentDevice = null;

        public formConnection(DatastoreManager manager)
        {
            InitializeComponent();

            foreach (Platform platform in manager.GetPlatforms())
            {
                foreach (Device device in platform.GetDevices())
                {
                    listDevices.Items.Add(device);
                }
            }

            // Preselecting the first device lets Enter connect at once.
            if (listDevices.Items.Count > 0)
                listDevices.SelectedIndex = 0;
            else
                labelState.Text = "No device found";
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            Device device = listDevices.SelectedItem as Device;
            if (device == null)
                return;

            labelState.Text = "Connecting to " + device.Name + "...";
            // Forces a repaint now, because Connect blocks the UI thread and the text would
            // otherwise not show.
            labelState.Refresh();
            try
            {
                device.Connect();
                // Assigned only after Connect returns, so a failed attempt leaves the field
                // unchanged.
                _currentDevice = device;
                Close();
            }
            catch (Exception ex)
            {
                labelState.Text = "Error: " + errorsDictionary.GetErrorDescription(ex.Message);
            }
        }
    }
}
