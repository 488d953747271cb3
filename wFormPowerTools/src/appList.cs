/*
 * A user control that lists either the applications installed on a connected device or every
 * folder in the xap cache. It builds one XapFile per product GUID and groups the rows by
 * marketplace or homebrew origin. Selecting a single row loads its XapFile into the detail panel,
 * raises OnApplicationSelected, and then tries to add the device-side details. Isolated-storage
 * requests from the detail panel are forwarded through OnRequestIsolatedStorage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Microsoft.SmartDevice.Connectivity;
using System.Xml.XPath;
using ICSharpCode.SharpZipLib.Zip;
using Vestris.ResourceLib;
using wfFormElements.Properties;
using System.Xml.Serialization;

namespace wFormPowerTools
{
    public partial class appList : System.Windows.Forms.UserControl
    {

        Device _device;
        public event wfProgram.ApplicationSelectedDelegate OnApplicationSelected;
        public event wfProgram.ApplicationSelectedDelegate OnRequestIsolatedStorage;
        /// <summary>
        /// Caches the device's installed applications. Init queries the device only when this is
        /// null, and both refresh buttons clear it so the next device load queries again.
        /// </summary>
        List<RemoteApplication> _AppList;
        XapFile _selectedApp;
        public appList()
        {
            InitializeComponent();
        }

        private void appList_Load(object sender, EventArgs e)
        {

        }
        public void Init(Device device)
        {
            _device = device;

            // The rows are rebuilt on each call. Image 0 is the default icon that NewItem falls
            // back to, and a null device leaves the list empty and clears the detail panel.
            listView1.Items.Clear();
            imageList1.Images.Clear();
            imageList1.Images.Add(Resources.wp_ico);

            if (device == null)
            {
                xapData1.Init(null, null);
                return;
            }

            if (_AppList == null)
            {
                _AppList = _device.GetInstalledApplications().ToList();
            }

            foreach(RemoteApplication app in _AppList)
            {
                listView1.Items.Add(NewItem(app));
            }

            // Removing the handler before adding it keeps exactly one subscription, however often
            // Init runs.
            xapData1.OnRequestIsolatedStorage -= xapData1_OnRequestIsolatedStorage;
            xapData1.OnRequestIsolatedStorage += xapData1_OnRequestIsolatedStorage;
        }

        public void InitFromCache(Device device)
        {
            _device = device;

            listView1.Items.Clear();
            imageList1.Images.Clear();
            imageList1.Images.Add(Resources.wp_ico);

            if (device == null)
            {
                xapData1.Init(null, null);
                return;
            }
            
            string[] dirs = Directory.GetDirectories(wFormPowerTools.wfProgram.DIR_XAP_CACHE);

            foreach (string dir in dirs)
            {
                // NewItem parses each cache subfolder name as a GUID, so a folder not named after
                // a GUID makes Guid.Parse throw.
                listView1.Items.Add(NewItem(Path.GetFileName(dir)));
            }
                xapData1.OnRequestIsolatedStorage -= xapData1_OnRequestIsolatedStorage;
                xapData1.OnRequestIsolatedStorage += xapData1_OnRequestIsolatedStorage;
        }

        void xapData1_OnRequestIsolatedStorage(XapFile app)
        {
            if (OnRequestIsolatedStorage != null)
                OnRequestIsolatedStorage(app);
        }

        System.Windows.Forms.ListViewItem NewItem(RemoteApplication app)
        {
            return NewItem(app.ProductID.ToString());
        }
        System.Windows.Forms.ListViewItem NewItem(string AppId)
        {
            // Building the XapFile may call MarketplaceAccess when the cache folder lacks
            // metadata.
            XapFile _app = new XapFile(Guid.Parse(AppId));

            // The columns follow the designer order: an icon placeholder, the GUID text in a
            // zero-width column that selection reads back, and the display name. The name falls
            // back to the GUID when it is empty.
            var item = new System.Windows.Forms.ListViewItem(new string[] { "",
                                                                    AppId,
                                                                    (_app.Name==null||_app.Name=="")?_app.Guid.ToString():_app.Name,
            });

            try
            {
                // A null or missing Icon makes Path.Combine or FromFile throw, which lands on the
                // default icon. The list gets a copy, so the file is closed again.
                using (Image icon = Image.FromFile(Path.Combine(_app.FilePath, _app.Icon )))
                    imageList1.Images.Add(new Bitmap(icon));
                // The bitmap just added is the last image, so its index is Count - 1.
                item.ImageIndex = imageList1.Images.Count - 1;
            }
            catch
            {
                item.ImageIndex = 0;
            }

            // Groups[0] is the marketplace group and Groups[1] the homebrew group, in the order
            // the designer adds them.
            if (_app.IsFromMarketPlace)
                item.Group = listView1.Groups[0];
            else
                item.Group = listView1.Groups[1];

            return item;
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only on a single selection; when the selection is cleared, the event fires with
            // no items and nothing happens.
            if (listView1.SelectedItems != null && listView1.SelectedItems.Count ==1)
            {
                var appId = listView1.SelectedItems[0].SubItems[1].Text;
                Guid productId = Guid.Parse(appId);
                XapFile  _app = new XapFile(productId);
                xapData1.Init(_device, _app);
                xapData1.Visible = true;
                _selectedApp = _app;

                if (OnApplicationSelected != null)
                    OnApplicationSelected(_app);

                    // Any failure to get the application from the device is ignored, and the panel
                    // keeps the cached data only.
                    try
                    {
                        xapData1.InitAdvanced(_device.GetApplication(productId));
                    }
                    catch (Exception){}
            }
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            _AppList = null;
            Init(_device);
        }

        private void buttonRefreshFromCache_Click(object sender, EventArgs e)
        {
            _AppList = null;
            InitFromCache(_device);
        }

    }

    [Serializable]
    internal class KnownApplication
    {
        public string Name { get; set; }
        public string Icon { get; set; }

        public KnownApplication() { }
    }

}
