/*
 * Init stores the store, device, app and entry in fields that the button handlers read later. An
 * entry is mapped to its remote path by wfProgram.CalculateIsoStorePartialFolder and to its local
 * cache path by wfProgram.CalculateLocalPathForFile. Device errors are caught in each handler and
 * written to the state label, passed through errorsDictionary, instead of being thrown. The
 * explorer is asked to relist only after an upload or delete succeeds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.SmartDevice.Connectivity;

namespace wFormPowerTools
{
    /// <summary>
    /// Details of one isolated-storage entry: download it to the local cache and open it, put a
    /// local file into the selected folder (the store root when no entry is given), delete it.
    /// After a change OnRequestUpdateList asks the explorer to list the store again.
    /// </summary>
    public partial class fileInfo : UserControl
    {
        /// <summary>
        /// Remote store of the selected app. When it is null, Init hides the whole panel.
        /// </summary>
        RemoteIsolatedStorageFile _FileManager;
        Device _device;
        XapFile _data;
        /// <summary>
        /// Selected entry. Null means the store root, where only upload is offered.
        /// </summary>
        RemoteFileInfo _info;

        /// <summary>
        /// Raised with the changed entry, or null at the root, once an upload or delete has
        /// succeeded.
        /// </summary>
        public event wfProgram.oDelegate OnRequestUpdateList;

        public fileInfo()
        {
            InitializeComponent();
        }

        public bool labelOpenFileVisible
        {
            get { return labelOpenFile.Visible; }
            set { labelOpenFile.Visible = value; }
        }

        public bool labelOpenFolderVisible
        {
            get { return labelOpenFolder.Visible; }
            set { labelOpenFolder.Visible = value; }
        }

        public string labelStateText
        {
            get { return labelState.Text; }
            set { labelState.Text = value; }
        }

        /// <summary>
        /// With no file manager the panel is hidden; with no entry only the upload to the store
        /// root is offered. The state text is kept until another entry is shown, so the result of
        /// a change stays readable after the list is refreshed.
        /// </summary>
        public void Init(RemoteIsolatedStorageFile fileManager, Device device, XapFile data, RemoteFileInfo info)
        {
            _FileManager = fileManager;
            _device = device;
            _data = data;
            _info = info;

            // The open links belong to a download of the current entry, so every new selection
            // hides them.
            labelOpenFileVisible = false;
            labelOpenFolderVisible = false;
            bool ready = _FileManager != null && _data != null;
            Visible = ready;
            if (!ready)
                return;

            // The root branch returns before the state text is cleared, so the result of an upload
            // to the root stays shown when the list is rebuilt.
            if (_info == null)
            {
                labelName.Text = "\\";
                labelDetails.Text = "isolated storage root";
                buttonDownload.Visible = false;
                buttonUpload.Visible = true;
                buttonDelete.Visible = false;
                return;
            }

            labelStateText = "";
            bool isDirectory = _info.IsDirectory();
            labelName.Text = Path.GetFileName(_info.Name);
            // For a folder the panel shows only "folder". For a file it shows size and last write,
            // for example "22 bytes, " followed by the time.
            labelDetails.Text = isDirectory ? "folder" : _info.Length + " bytes, " + _info.LastWriteTime;
            buttonDownload.Visible = !isDirectory;
            // Upload is offered only on folders, and download only on files.
            buttonUpload.Visible = isDirectory;
            buttonDelete.Visible = true;
        }

        /// <summary>
        /// Worked out again on each use from the current fields, so download and both open links
        /// share one path.
        /// </summary>
        private string LocalPath
        {
            get { return wfProgram.CalculateLocalPathForFile(_device, _data, _info); }
        }

        private void buttonDownload_Click(object sender, EventArgs e)
        {
            try
            {
                string localPath = LocalPath;
                // Creates the nested local folders (for example notes\deep) before ReceiveFile
                // writes into them.
                Directory.CreateDirectory(Path.GetDirectoryName(localPath));
                _FileManager.ReceiveFile(wfProgram.CalculateIsoStorePartialFolder(_data, _info), localPath);
                labelStateText = "downloaded to " + localPath;
                labelOpenFileVisible = true;
                labelOpenFolderVisible = true;
            }
            catch (Exception ex)
            {
                labelStateText = "Error: " + errorsDictionary.GetErrorDescription(ex.Message);
            }
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                UploadFile(openFileDialog1.FileName);
            }
        }

        private void UploadFile(string localFile)
        {
            try
            {
                // At the root the folder is empty, so the remote path is just the file name, such
                // as "top.txt".
                string folder = _info == null ? "" : wfProgram.CalculateIsoStorePartialFolder(_data, _info);
                string remote = Path.Combine(folder, Path.GetFileName(localFile)).Replace('/', '\\');
                _FileManager.SendFile(localFile, remote);
                labelStateText = "uploaded " + remote;
            }
            catch (Exception ex)
            {
                labelStateText = "Error: " + errorsDictionary.GetErrorDescription(ex.Message);
                // Returns on failure, so the list is not refreshed and the error text stays
                // visible.
                return;
            }
            RequestUpdateList();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Nothing is deleted unless the user answers Yes.
            if (MessageBox.Show("Are you sure you want to delete '" + _info.Name + "' from the device?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            try
            {
                string remote = wfProgram.CalculateIsoStorePartialFolder(_data, _info);
                // A folder and its contents are removed as a whole, while a file is removed on its
                // own.
                if (_info.IsDirectory())
                    _FileManager.DeleteDirectory(remote);
                else
                    _FileManager.DeleteFile(remote);
                labelStateText = "deleted " + remote;
            }
            catch (Exception ex)
            {
                labelStateText = "Error: " + errorsDictionary.GetErrorDescription(ex.Message);
                return;
            }
            RequestUpdateList();
        }

        private void RequestUpdateList()
        {
            if (OnRequestUpdateList != null)
                OnRequestUpdateList(_info);
        }

        private void labelOpenFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Open(LocalPath);
        }

        private void labelOpenFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Open(Path.GetDirectoryName(LocalPath));
        }

        private void Open(string path)
        {
            try
            {
                // The path is handed to the shell, which opens the file with its associated
                // program or opens the folder in a window.
                Process.Start(path);
            }
            catch (Exception ex)
            {
                // Unlike the device handlers, this shows the raw exception message without a
                // lookup in errorsDictionary.
                labelStateText = "Error: " + ex.Message;
            }
        }
    }
}
