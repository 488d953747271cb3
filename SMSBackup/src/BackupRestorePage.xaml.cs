/*
 * Runs the export, backup and restore actions behind the page's buttons. Each button asks for
 * confirmation first. Export writes the message list synchronously, while backups and restores
 * each run on their own lazily created BackgroundWorker. While a worker runs, a loading panel
 * covers the page, and one shared completion handler per kind hides the panel and reports the
 * outcome. Backups copy a system volume into isolated storage and then poll until the copy can be
 * opened. Restores copy the stored file back to the system path.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using SMSBackup.Core;
using SMSBackup.Controls;

namespace SMSBackup
{
    public partial class BackupRestorePage : PhoneApplicationPage,IDialogable
    {
        public BackupRestorePage()
        {
            InitializeComponent();
            PageTransitionService.AddSlideTransition(this);
            
            // Button captions combine a localized verb with the file name, for example Text_Backup
            // followed by " store.vol".
            BTBackupStoreVol.Content = AppResources.Text_Backup + " " + AppGlobals.StoreVol;
            BTBackupPimIndexVol.Content = AppResources.Text_Backup + " " + AppGlobals.PimIndexVol;

            BTRestoreStoreVol.Content = AppResources.Text_Restore+ " " + AppGlobals.StoreVol;
            BTRestorePimIndexVol.Content = AppResources.Text_Restore + " " + AppGlobals.PimIndexVol;


            BTExport.Click += (o, e) =>
            {
                if (MessageBox.Show(AppResources.Confirm_Export, AppResources.Confirm_Export_Caption, MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                {
                    try
                    {
                        // Casts the picker's position straight to SMSExportType, so the picker's
                        // item order must match the enum's order.
                        var exportType = (SMSExportType)this.LPExportType.SelectedIndex;

                        IEnumerable<SMS> src;
                        // When the setting is on, the filtered Messages list is exported.
                        // Otherwise OriginMessages is used.
                        if (SMSSetting.Instance.ApplyFilterWhenExport)
                        {
                            src = MainViewModel.Instance.Messages;
                        }
                        else
                        {
                            src = MainViewModel.Instance.OriginMessages;
                        }

                        // TXT writes sms_export.txt; any other type falls through to XML and
                        // sms_export.xml. The success message repeats the same choice.
                        if (exportType == SMSExportType.TXT)
                        {
                            SMSWriter.WriteSMSListToTxt(src, "sms_export.txt");
                        }
                        else
                        {
                            SMSWriter.WriteSMSListToXml(src, "sms_export.xml");
                        }

                        MessageBox.Show(string.Format(AppResources.Info_ExportSuccess, exportType == SMSExportType.TXT ? "sms_export.txt" : "sms_export.xml"));
                        
                    }
                    catch (Exception exp)
                    {
                        MessageBox.Show(AppResources.Error_Export + ", " + exp.Message);
                    }
                }
                
                
                

            };


            BTBackupStoreVol.Click += (o, e) =>
            {

                if (MessageBox.Show(string.Format(AppResources.Confirm_Backup, AppGlobals.StoreVol), AppResources.Confirm_Backup_Caption, MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                {
                    // The panel is shown before the busy check, so when a backup is already
                    // running it stays up until that run completes.
                    ShowLoading();

                    // Creates the worker and attaches its handlers only on the first click; later
                    // clicks reuse the same instance.
                    InitBackupStoreVolWorker();

                    // IsBusy guards against calling RunWorkerAsync again while the earlier run has
                    // not finished.
                    if (!this.worker_Backup_StoreVol.IsBusy)
                    {
                        this.worker_Backup_StoreVol.RunWorkerAsync();
                    }
                    else
                    {
                        MessageBox.Show(AppResources.Info_BackupBusy);
                    }
                }

            };


            BTBackupPimIndexVol.Click += (o, e) =>
            {

                if (MessageBox.Show(string.Format(AppResources.Confirm_Backup, AppGlobals.PimIndexVol), AppResources.Confirm_Backup_Caption, MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                {
                    ShowLoading();


                    InitBackupPimIndexVolWorker();

                    if (!this.worker_Backup_PimIndexVol.IsBusy)
                    {
                        this.worker_Backup_PimIndexVol.RunWorkerAsync();
                    }
                    else
                    {
                        MessageBox.Show(AppResources.Info_BackupBusy);
                    }

                }
            };

            BTRestoreStoreVol.Click += (o, e) =>
            {

                // Refuses to restore when no backed-up copy exists under BackupVols in isolated
                // storage.
                if (!IOUtils.FileExist(AppGlobals.StoreVol_Relative))
                {
                    MessageBox.Show(string.Format(AppResources.Error_NoRestoreFile, AppGlobals.StoreVol));
                    return;
                }

                if (MessageBox.Show(string.Format(AppResources.Confirm_Restore, AppGlobals.StoreVol), AppResources.Confirm_Restore_Caption, MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                {
                    ShowLoading();

                    InitRestoreStoreVolWorker();

                    if (!this.worker_Restore_StoreVol.IsBusy)
                    {
                        this.worker_Restore_StoreVol.RunWorkerAsync();
                    }
                    else
                    {
                        MessageBox.Show(AppResources.Info_RestoreProgress);
                    }
                }

            };


            BTRestorePimIndexVol.Click += (o, e) =>
            {

                if (!IOUtils.FileExist(AppGlobals.PimIndexVol_Relative))
                {
                    MessageBox.Show(string.Format(AppResources.Error_NoRestoreFile, AppGlobals.PimIndexVol));
                    return;
                }

                if (MessageBox.Show(string.Format(AppResources.Confirm_Restore, AppGlobals.PimIndexVol), AppResources.Confirm_Restore_Caption, MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                {
                    ShowLoading();

                    InitRestorePimIndexVolWorker();

                    if (!this.worker_Restore_PimIndexVol.IsBusy)
                    {
                        this.worker_Restore_PimIndexVol.RunWorkerAsync();
                    }
                    else
                    {
                        MessageBox.Show(AppResources.Info_RestoreProgress);
                    }

                }
            };

            BTSkyDrive.Click += (o, e) =>
            {
                this.NavigationService.Navigate(new Uri("/SkyDrivePage.xaml", UriKind.Relative));
            };
        }


        #region Loading
        private void ShowLoading()
        {
            this.PanelLoading.Visibility = Visibility.Visible;
        }

        private void HideLoading()
        {
            this.PanelLoading.Visibility = Visibility.Collapsed;
        }
        #endregion


        #region Backup
        /// <summary>
        /// Stays null until the first StoreVol backup click and is then kept for the page's
        /// lifetime.
        /// </summary>
        private System.ComponentModel.BackgroundWorker worker_Backup_StoreVol;
        private void InitBackupStoreVolWorker()
        {
            // The early return keeps DoWork and RunWorkerCompleted from being attached more than
            // once, which would repeat the work and the messages.
            if (this.worker_Backup_StoreVol != null)
            {
                return;
            }

            this.worker_Backup_StoreVol = new System.ComponentModel.BackgroundWorker();
            // Runs on a background thread. An exception thrown here, including the one raised
            // after a failed check, surfaces as e.Error in Backup_Finish.
            this.worker_Backup_StoreVol.DoWork += (o, e) =>
            {
                Utils.CopyStoreVol();

                // Polls for up to fifteen seconds until the copied file can be opened for
                // exclusive write.
                bool success = Utils.CheckFileOperation(AppGlobals.StoreVol_Relative);


                if (!success)
                {
                    throw new Exception("Can't copy store.vol");
                }else
                {
                    // The relative path becomes e.Result, and Backup_Finish shows it in the
                    // success message.
                    e.Result = AppGlobals.StoreVol_Relative;
                }
            };
            this.worker_Backup_StoreVol.RunWorkerCompleted += Backup_Finish;
        }


        private System.ComponentModel.BackgroundWorker worker_Backup_PimIndexVol;
        private void InitBackupPimIndexVolWorker()
        {
            if (this.worker_Backup_PimIndexVol != null)
            {
                return;
            }

            this.worker_Backup_PimIndexVol = new System.ComponentModel.BackgroundWorker();
            this.worker_Backup_PimIndexVol.DoWork += (o, e) =>
            {
                Utils.CopyPimIndexVol();
                bool success = Utils.CheckFileOperation(AppGlobals.PimIndexVol_Relative);
                if (!success)
                {
                    throw new Exception("Can't copy PimIndex.vol");
                }
                else
                {
                    e.Result = AppGlobals.PimIndexVol_Relative;
                }
            };
            this.worker_Backup_PimIndexVol.RunWorkerCompleted += Backup_Finish;
        }

        /// <summary>
        /// Shared by both backup workers. It hides the panel and reports either the error message
        /// or the saved path taken from e.Result.
        /// </summary>
        private void Backup_Finish(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            HideLoading();
            if (e.Error != null)
            {
                MessageBox.Show(AppResources.Error_Backup + ", " + e.Error.Message);
            }
            else
            {
                var path = e.Result as string;

                MessageBox.Show(string.Format(AppResources.Info_BackupSuccess, path));
            }
        }
        #endregion

        #region Restore



        private System.ComponentModel.BackgroundWorker worker_Restore_StoreVol;
        private void InitRestoreStoreVolWorker()
        {
            if (this.worker_Restore_StoreVol != null)
            {
                return;
            }

            this.worker_Restore_StoreVol = new System.ComponentModel.BackgroundWorker();
            this.worker_Restore_StoreVol.DoWork += (o, e) =>
            {
                // Copies the backed-up file over the system path without waiting for the file
                // afterwards; the fixed five-second sleep then delays the completion message.
                Utils.CopyStoreVolInverse();
                System.Threading.Thread.Sleep(5000);
            };
            this.worker_Restore_StoreVol.RunWorkerCompleted += Restore_Finish;
        }


        private System.ComponentModel.BackgroundWorker worker_Restore_PimIndexVol;
        private void InitRestorePimIndexVolWorker()
        {
            if (this.worker_Restore_PimIndexVol != null)
            {
                return;
            }

            this.worker_Restore_PimIndexVol = new System.ComponentModel.BackgroundWorker();
            this.worker_Restore_PimIndexVol.DoWork += (o, e) =>
            {
                Utils.CopyPimIndexVolInverse();
                System.Threading.Thread.Sleep(5000);
            };
            this.worker_Restore_PimIndexVol.RunWorkerCompleted += Restore_Finish;
        }

        /// <summary>
        /// Shared by both restore workers. Unlike Backup_Finish it reports no path, because the
        /// restore DoWork sets no result.
        /// </summary>
        private void Restore_Finish(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            HideLoading();
            if (e.Error != null)
            {
                MessageBox.Show(AppResources.Error_Restore + ", " + e.Error.Message);
            }
            else
            {
                MessageBox.Show(AppResources.Info_RestoreSuccess);
            }
        }

        #endregion



        /// <summary>
        /// Gives the page's layout root to IDialogable callers.
        /// </summary>
        public Panel RootPanel
        {
            get
            {
                return LayoutRoot;
            }
        }
    }
}
