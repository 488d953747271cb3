using System;
using System.Windows.Forms;
using Microsoft.SmartDevice.Connectivity;

namespace wFormPowerTools
{
    /// <summary>
    /// Joins the controls for the connected device: the application list, the isolated-storage
    /// explorer it opens, the pdf files of the reader app, the debug tab, and loading a XAP file.
    /// </summary>
    public partial class mainForm : Form
    {
        Device _device;

        public mainForm(Device device)
        {
            _device = device;
            InitializeComponent();
            Text = "Power tools - " + device.Name;

            appList1.OnRequestIsolatedStorage += ShowIsolatedStorage;
            debug1.OnRequestIsolatedStorage += ShowIsolatedStorage;
        }

        private void mainForm_Load(object sender, EventArgs e)
        {
            appList1.Init(_device);
            debug1.Init(_device);
            isoStorageExplorer1.Init(_device, null);
            try
            {
                isoStorageExplorerPdf.InitForAcrobat(_device, new XapFile(Guid.Parse(stdGuids.JalvoZa)));
            }
            catch (DeviceNotConnectedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The reader app is not on the device: the tab keeps its title, and its refresh
                // button tries again.
                labelState.Text = "pdf files: " + errorsDictionary.GetErrorDescription(ex.Message);
            }
        }

        void ShowIsolatedStorage(XapFile app)
        {
            isoStorageExplorer1.Init(_device, app);
            tabControl1.SelectedTab = tabPageIsoStorage;
        }

        private void buttonLoadXap_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                LoadXap(openFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Extracts the package into the cache and lists the cache, where it now shows.
        /// </summary>
        private void LoadXap(string path)
        {
            try
            {
                XapFile xap = new XapFile(path);
                labelState.Text = "loaded " + xap.Name + " (" + xap.Guid + ")";
            }
            catch (Exception ex)
            {
                labelState.Text = "Error loading " + path + ": " + ex.Message;
                return;
            }
            tabControl1.SelectedTab = tabPageApps;
            appList1.InitFromCache(_device);
        }
    }
}
