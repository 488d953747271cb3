/*
 * Defines the app's storage layout and shared state. Short file names are combined with folder
 * names into three kinds of path: relative isolated-storage paths joined with "/", absolute in-app
 * paths, and absolute system paths joined with backslashes. Init uses the relative paths to
 * prepare folders, and Utils pairs the absolute ones as copy sources and targets. The class also
 * holds the loaded contacts and recipients, and wraps PhoneApplicationService state and the root
 * frame for the pages.
 */
using System;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Controls;
using Microsoft.Phone.UserData;
using SMSBackup.Core;

namespace SMSBackup
{
    /// <summary>
    /// Global access
    /// </summary>
    public static class AppGlobals
    {
        /// <summary>
        /// Takes one isolated-store handle and passes it to both folder checks, so both use the
        /// same store.
        /// </summary>
        public static void Init()
        {
            using (var isoStore = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Passes the relative path "Backup/CommsBackup.xml", in the same "/" form that the
                // file checks in Utils use.
                IOUtils.CreateDirIfNotExist(CommsBackupXml_Relative, isoStore);
                IOUtils.CreateDirIfNotExist(StoreVol_Relative, isoStore);

            }


        }

        public static string Version = "0.6";

        public static readonly string IsoStoreDirectoryFullPath = @"\Applications\Data\09125ea9-95de-469a-aedc-22e35389ab0a\Data\IsolatedStore\";

        public static readonly string SystemVolDBDirectoryFullPath = @"\Application Data\Microsoft\Outlook\Stores\DeviceStore\";

        public static readonly string SystemBackupDirectoryFullPath = @"\Application Data\Microsoft\Outlook\BackupVols\";

        private static readonly string BackupFolder = "Backup";

        private static readonly string BackupVolDBFolder = "BackupVols";

        /// <summary>
        /// Builds the absolute location of the "Backup" folder inside the isolated store; the
        /// trailing backslash lets a file name be appended directly.
        /// </summary>
        public static readonly string BackupDirectoryFullPath = IsoStoreDirectoryFullPath + BackupFolder + @"\";

        public static readonly string VolDBDirectoryFullPath = IsoStoreDirectoryFullPath + BackupVolDBFolder + @"\";

        public static readonly string XmlDBFile = "sms.xml";

        public static readonly string StoreVol = "store.vol";

        public static readonly string CommsBackupXml = "CommsBackup.xml";

        public static readonly string PimIndexVol = "PimIndex.vol";

        /// <summary>
        /// Evaluates to "BackupVols/store.vol"; IOUtils and IsolatedStorageFile calls use this
        /// relative form.
        /// </summary>
        public static readonly string StoreVol_Relative = BackupVolDBFolder + "/" + StoreVol;

        /// <summary>
        /// This absolute form is paired with StoreVol_System as the source and target of copies in
        /// Utils.
        /// </summary>
        public static readonly string StoreVol_Full = VolDBDirectoryFullPath + @"\" + StoreVol;

        public static readonly string StoreVol_System = SystemVolDBDirectoryFullPath + @"\" + StoreVol;

        public static readonly string PimIndexVol_Relative = BackupVolDBFolder + "/" + PimIndexVol;

        public static readonly string PimIndexVol_Full = VolDBDirectoryFullPath + @"\" + PimIndexVol;

        public static readonly string PimIndexVol_System = SystemVolDBDirectoryFullPath + @"\" + PimIndexVol;

        public static readonly string CommsBackupXml_Relative = BackupFolder + "/" + CommsBackupXml;

        public static readonly string CommsBackupXml_Full = BackupDirectoryFullPath + @"\" + CommsBackupXml;

        public static readonly string CommsBackupXml_System = SystemBackupDirectoryFullPath + @"\" + CommsBackupXml;



        /// <summary>
        /// For example, "a.txt" gives "Backup/a.txt", the same form as CommsBackupXml_Relative.
        /// </summary>
        public static string PathFromBackupFolder(string fileName)
        {
            return BackupFolder + "/" + fileName;
        }

        public static string PathFromBackupVolDBFolder(string fileName)
        {
            return BackupVolDBFolder + "/" + fileName;
        }



        /// <summary>
        /// Shared static arrays that every page sees. Recipients must be assigned before
        /// ContactSelectPage is built, because its constructor filters this array.
        /// </summary>
        public static Contact[] Contacts;

        public static Recipient[] Recipients;

        #region State Helper Methods

        /// <summary>
        /// Returns default(T) when the key is absent. A stored value of another type makes the cast
        /// throw InvalidCastException.
        /// </summary>
        public static T GetState<T>(String key)
        {
            object state;

            if (PhoneApplicationService.Current.State.TryGetValue(key, out state))
            {
                return (T)state;
            }

            return default(T);
        }

        /// <summary>
        /// Overwrites any earlier value under the same key.
        /// </summary>
        public static void SetState(String key, object state)
        {
            PhoneApplicationService.Current.State[key] = state;
        }

        /// <summary>
        /// Returns null before the root visual exists, or when the frame's content is not a
        /// PhoneApplicationPage.
        /// </summary>
        public static PhoneApplicationPage CurrentPage
        {
            get
            {
                if (App.Current.RootVisual != null)
                {
                    return ((App.Current.RootVisual as PhoneApplicationFrame).Content) as PhoneApplicationPage;
                }

                return null;
            }
        }

        public static PageOrientation CurrentOrientation
        {
            get
            {
                return (App.Current.RootVisual as PhoneApplicationFrame).Orientation;
            }
        }

        #endregion
    }
}
