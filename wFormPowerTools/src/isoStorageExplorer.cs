/*
 * Shows one device application's isolated storage as a tree and hands the chosen entry to the
 * fileInfo1 detail panel. Init stores the device and app data, resets the view, gets the app's
 * isolated store and fills the tree through recursive updateTree calls. Each entry added gets a
 * running integer key, kept in _allFiles and written into its tree node's Name; selecting a node
 * looks that key up. The refresh button and the panel's update request both re-run Init with the
 * stored device and data. Acrobat mode changes the title, leaves the base path label empty and
 * gives the panel the store before the tree is built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SmartDevice.Connectivity;
using System.IO;

namespace wFormPowerTools
{
    public partial class isoStorageExplorer : UserControl
    {
        Device _device;
        XapFile _data;
        RemoteIsolatedStorageFile _FileManager;
        /// <summary>
        /// Maps each tree node's integer Name to its remote entry; rebuilt on every Init and left
        /// null when no application store is found.
        /// </summary>
        Dictionary<int, RemoteFileInfo> _allFiles;
        
        /// <summary>
        /// When true, Init uses the PDF title and passes the store to fileInfo1 at once, and
        /// updateTree never sets labelBasePath.
        /// </summary>
        public bool IsAcrobat = false;
        
        public isoStorageExplorer()
        {
            this.InitializeComponent();
        }

        private void isoStorageExplorer_Load(object sender, EventArgs e)
        {

        }

        internal void InitForAcrobat(Microsoft.SmartDevice.Connectivity.Device device, XapFile xapFile)
        {
            IsAcrobat = true;
            // The flag is set before Init so that this very first Init already takes the acrobat
            // branches.
            this.Init(device, xapFile);
        }

        public void Init(Device device, XapFile appData)
        {
            _device = device;
            _data = appData;

            labelTitle.Text = "Select application to enable this window";
            _FileManager = null;
            _allFiles = null;
            treeView1.Nodes.Clear();
            labelBasePath.Text = "";
            
            // Outside acrobat mode the panel is cleared here; in acrobat mode it is initialized
            // below, once the store is known.
            if (!IsAcrobat) fileInfo1.Init(null, null, null, null);

            // Removing and then adding keeps exactly one handler attached, even though Init runs
            // again on every refresh.
            fileInfo1.OnRequestUpdateList -= new wfProgram.oDelegate(fileInfo1_OnRequestUpdateList);
            fileInfo1.OnRequestUpdateList += new wfProgram.oDelegate(fileInfo1_OnRequestUpdateList);

            // With null appData the view stays reset and keeps the "Select application" title.
            if (_data != null)
            {
                if (IsAcrobat)
                {
                    labelTitle.Text = "Manage pdf files on your device";
                }
                else
                {
                    labelTitle.Text = "Isolated storage explorer for application " + appData.Name;
                }
                RemoteApplication myapp = device.GetApplication(appData.Guid);
                // If the device has no such application, _FileManager and _allFiles stay null, so
                // updateTree and node selection do nothing.
                if (myapp != null)
                {
                    _FileManager = myapp.GetIsolatedStore();

                    if (IsAcrobat)
                    {
                        fileInfo1.Init(_FileManager, device, appData, null);
                    }
                    
                    _allFiles = new Dictionary<int, RemoteFileInfo>();

                    treeView1.Visible = false;
                    busyIndicator1.Visible = true;
                    updateTree(treeView1.Nodes, "", true);
                    treeView1.Visible = true;
                    busyIndicator1.Visible = false;
                }
            }
        }

        void fileInfo1_OnRequestUpdateList(object value)
        {
            Init(_device, _data);
        }

        /// <summary>
        /// For each level, lists basePath (with outer backslashes trimmed), then adds directories
        /// first, recursing into each, and then files. A FileNotFoundException leaves mydir null,
        /// so that level adds nothing.
        /// </summary>
        private void updateTree(TreeNodeCollection baseNode, string basePath, bool firstReq)
        {
            if (_FileManager != null)
            {
                List<RemoteFileInfo> mydir = null;
                try
                {
                    mydir = _FileManager.GetDirectoryListing(basePath.Trim("\\".ToCharArray()));
                }
                catch (FileNotFoundException)
                {
                }

                if (mydir != null)
                {
                    // Only the top-level call sets the prefix. For example, a first entry named
                    // A\\B (doubled backslash) becomes A\B, and the label becomes A.
                    if (firstReq && !IsAcrobat && mydir.Count > 0) labelBasePath.Text = Path.GetDirectoryName(mydir[0].Name.Replace("\\\\", "\\"));

                    for (int i = 0; i < mydir.Count; i++)
                    {
                        if (mydir[i].IsDirectory())
                        {
                            TreeNode curNode = AddFile(baseNode, mydir[i], 0);
                            try
                            {
                                // Builds the child path by collapsing doubled backslashes and
                                // stripping the label prefix: with label A, entry A\B\C gives
                                // \B\C, which the next call trims to B\C. In acrobat mode the
                                // label is empty, so the full name is passed. On failure a key -1
                                // node is added, which is never in _allFiles.
                                updateTree(curNode.Nodes, mydir[i].Name.Replace("\\\\", "\\").Remove(0, labelBasePath.Text.Length), false);
                            }
                            catch (DirectoryNotFoundException)
                            {
                                AddFile(baseNode, -1, "Dir not found", 2);
                            }
                        }
                    }

                    for (int i = 0; i < mydir.Count; i++)
                    {
                        if (!mydir[i].IsDirectory())
                        {
                            AddFile(baseNode, mydir[i], 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The key is the current count, so keys run 0, 1, 2 in insertion order and stay unique
        /// while _allFiles only grows. type is the image index: 0 for folder, 1 for document.
        /// </summary>
        private TreeNode AddFile(TreeNodeCollection baseNode, RemoteFileInfo f, short type)
        {
            string fName = (Path.GetFileName(f.Name));
            int key = _allFiles.Count;
            _allFiles.Add(key, f);
            return AddFile(baseNode, key, fName, type);
        }

        private TreeNode AddFile(TreeNodeCollection baseNode, int key, string name, short type)
        {
            // The key string becomes the node Name that treeView1_AfterSelect parses back. type
            // sets both the normal and the selected image.
            return baseNode.Add(key.ToString(), name, type, type);
        }

        private void labelTitle_Click(object sender, EventArgs e)
        {

        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only mouse or keyboard selections load details; selections made in code are ignored.
            if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
            {
                int key = Convert.ToInt32(treeView1.SelectedNode.Name);
                if (_allFiles != null && _allFiles.ContainsKey(key))
                    fileInfo1.Init(_FileManager, _device, _data, _allFiles[key]);
            }
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            Init(_device, _data);
        }

        private void buttonReselect_Click(object sender, EventArgs e)
        {
            // Resets the panel to no selected entry while keeping the current store, device and
            // app data.
            fileInfo1.Init(_FileManager, _device, _data, null);
        }
    }
}
