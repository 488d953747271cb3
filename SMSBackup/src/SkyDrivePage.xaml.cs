/*
 * Signing in builds the client that uploading then uses. Each click fills a queue with the listed
 * files that exist, and UploadNext starts one upload. Each completion closes that file's stream
 * and starts the next, so only one upload runs at a time. An error ends the chain.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using Microsoft.Live;
using Microsoft.Live.Controls;
using Microsoft.Phone.Controls;
using SMSBackup.Core;

namespace SMSBackup
{
    /// <summary>
    /// Signs in to the Live service and uploads the files the app keeps, one after the other,
    /// to the SkyDrive root, replacing files of the same name.
    /// </summary>
    public partial class SkyDrivePage : PhoneApplicationPage
    {
        /// <summary>
        /// The backups and exports, relative to isolated storage; those present are uploaded.
        /// </summary>
        private static readonly string[] Files =
        {
            AppGlobals.StoreVol_Relative,
            AppGlobals.PimIndexVol_Relative,
            AppGlobals.XmlDBFile,
            "sms_export.txt",
            "sms_export.xml",
        };

        /// <summary>
        /// Set while the session is connected and null otherwise; BTUpload is enabled only while it
        /// is set.
        /// </summary>
        private LiveConnectClient client;

        /// <summary>
        /// Rebuilt on each click, so a queue left by a failed run is dropped.
        /// </summary>
        private Queue<string> pending;

        /// <summary>
        /// The single open stream, closed in Client_UploadCompleted.
        /// </summary>
        private Stream uploading;

        public SkyDrivePage()
        {
            InitializeComponent();
            PageTransitionService.AddSlideTransition(this);
        }

        private void BTSignIn_SessionChanged(object sender, LiveConnectSessionChangedEventArgs e)
        {
            if (e.Status == LiveConnectSessionStatus.Connected)
            {
                client = new LiveConnectClient(e.Session);
                client.UploadCompleted += Client_UploadCompleted;
                TBStatus.Text = "Signed in.";
                BTUpload.IsEnabled = true;
            }
            else
            {
                client = null;
                TBStatus.Text = "Not signed in.";
                BTUpload.IsEnabled = false;
            }
        }

        private void BTUpload_Click(object sender, RoutedEventArgs e)
        {
            // Kept disabled until the chain ends, so a second click cannot start a parallel chain.
            BTUpload.IsEnabled = false;
            // Keeps the order of Files: if only the XML database and sms_export.txt exist, those
            // two are sent in that order.
            pending = new Queue<string>(Files.Where(f => IOUtils.FileExist(f)));
            UploadNext();
        }

        private void UploadNext()
        {
            // With no files present, this reports finished on the first call.
            if (pending.Count == 0)
            {
                TBStatus.Text = "Upload finished.";
                BTUpload.IsEnabled = true;
                return;
            }

            var path = pending.Dequeue();
            TBStatus.Text = "Uploading " + path + "...";
            // Kept open until the upload completes.
            uploading = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(path, FileMode.Open, FileAccess.Read);
            // Path.GetFileName drops any folder part, so the file lands in the SkyDrive root under
            // its bare name.
            client.UploadAsync("me/skydrive", Path.GetFileName(path), uploading, OverwriteOption.Overwrite);
        }

        private void Client_UploadCompleted(object sender, LiveOperationCompletedEventArgs e)
        {
            // Closed before the error check, so a failed upload still releases the file.
            uploading.Close();
            if (e.Error != null)
            {
                TBStatus.Text = "Upload failed: " + e.Error.Message;
                BTUpload.IsEnabled = true;
                return;
            }
            UploadNext();
        }
    }
}
