/*
 * Lets a user copy single files between this PC and a connected device, check or launch an
 * installed application by Guid, and pass that Guid to a listener that browses its isolated
 * storage. Each device handler wraps its call in a try block and writes either a short success
 * word or the mapped error text to labelState. textSource holds the device path and
 * textDestination the local path in both directions.
 */
using System;
using System.Windows.Forms;

using Microsoft.SmartDevice.Connectivity;

namespace wFormPowerTools
{
    public partial class debug : UserControl
    {

        public debug()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the device that every transfer and application handler reads; until it is set,
        /// those handlers fail inside their try blocks and only the error text appears.
        /// </summary>
        public void Init(Device device)
        {
            _device = device;
        }
        private void buttonDebugSaveAs_Click(object sender, EventArgs e)
        {
            // Seeds the dialog with the current local path; a cancelled dialog leaves the text
            // unchanged.
            saveFileDialog1.FileName = textDestination.Text;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                textDestination.Text = saveFileDialog1.FileName;
            }
        }

        Device _device = null;
        private void buttondownload_Click(object sender, EventArgs e)
        {
            // Cleared first so a stale result is not left showing if the transfer fails.
            labelState.Text = "";
            try
            {
                FileDeployer fd = _device.GetFileDeployer();
                // Copies the device file named in textSource to the local path in textDestination.
                fd.ReceiveFile(textSource.Text, textDestination.Text, true);
                labelState.Text = "downloaded";
            }
            catch (Exception ex)
            {
                labelState.Text = "Error: " + errorsDictionary.GetErrorDescription(ex.Message);
            }
        }
        public event wfProgram.ApplicationSelectedDelegate OnRequestIsolatedStorage;

        
        private void debug_Load(object sender, EventArgs e)
        {
            textAppId.Text = stdGuids.JalvoZa;
        }

        private void buttonIdRemoteApp_Click(object sender, EventArgs e)
        {
            try
            {
                // The returned application is not used; success only shows that the Guid parse and
                // lookup did not throw.
                RemoteApplication ra = _device.GetApplication(System.Guid.Parse(textAppId.Text));
                labelState.Text = "ok!!!";
            }
            catch (Exception ex)
            {
                labelState.Text = "Error: " + errorsDictionary.GetErrorDescription(ex.Message);
            }
        }

        private void buttonGOToDebugIsolatedStorage_Click(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing and leaves labelState untouched.
            if (OnRequestIsolatedStorage != null)
            {
                // The text must parse as a Guid; an error goes to the status line.
                try
                {
                    XapFile f = new XapFile(System.Guid.Parse(textAppId.Text));
                    OnRequestIsolatedStorage(f);
                }
                catch (Exception ex)
                {
                    labelState.Text = "Error: " + errorsDictionary.GetErrorDescription(ex.Message);
                }
            }
        }

        private void buttonAppLaunch_Click(object sender, EventArgs e)
        {
            try
            {
                RemoteApplication ra = _device.GetApplication(System.Guid.Parse(textAppId.Text));
                ra.Launch();
                labelState.Text = "ok!!!";
            }
            catch (Exception ex)
            {
                labelState.Text = "Error: " + errorsDictionary.GetErrorDescription(ex.Message);
            }
        }

        private void buttonupload_Click(object sender, EventArgs e)
        {
            labelState.Text = "";
            try
            {
                FileDeployer fd = _device.GetFileDeployer();
                // Reverses the download: sends the local file in textDestination to the device
                // path in textSource.
                fd.SendFile( textDestination.Text, textSource.Text,  true, false);
                labelState.Text = "uploaded";
            }
            catch (Exception ex)
            {
                labelState.Text = "Error: " + errorsDictionary.GetErrorDescription(ex.Message);
            }
        }
    }
}
