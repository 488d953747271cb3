/*
 * Copies files between system paths and the app's isolated storage and confirms that a copy has
 * landed. Each copy goes through a FileOperation, and a failure is rethrown as an exception. The
 * backup copies first delete any previous copy in isolated storage; the restore copies write back
 * to the system path without deleting. CheckFileOperation polls IsFileOK with growing delays until
 * the target file can be opened exclusively.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using SMSBackup.Core;

namespace SMSBackup
{
    public static class Utils
    {


        public static void CopyFile(string pathOrigin, string pathDestination)
        {
            // Failures reported by TryExecute are rethrown with the operation's exception as
            // InnerException, so background callers see them in e.Error.
            FileOperation operation = new FileOperation(pathOrigin, pathDestination, FileOperationType.Copy);
            Exception threadEx;
            if (!operation.TryExecute(out threadEx))
            {
                throw new Exception("Failed to provision xml", threadEx);
            }
        }

        public static void CopyCommsBackupXml()
        {
            // Removes the old copy first, so a leftover file from an earlier backup is not
            // mistaken for a new one by the later check.
            if (IOUtils.FileExist(AppGlobals.CommsBackupXml_Relative))
            {
                IOUtils.DeleteFile(AppGlobals.CommsBackupXml_Relative);
            }

            CopyFile(AppGlobals.CommsBackupXml_System, AppGlobals.CommsBackupXml_Full);
        }

        public static void CopyStoreVol()
        {
            if (IOUtils.FileExist(AppGlobals.StoreVol_Relative))
            {
                IOUtils.DeleteFile(AppGlobals.StoreVol_Relative);
            }

            CopyFile(AppGlobals.StoreVol_System, AppGlobals.StoreVol_Full);
        }

        internal static void CopyStoreVolInverse()
        {
            // Copies from the isolated-store location back to the system location; the destination
            // is not deleted first.
            CopyFile(AppGlobals.StoreVol_Full, AppGlobals.StoreVol_System);
        }

        public static void CopyPimIndexVol()
        {
            if (IOUtils.FileExist(AppGlobals.PimIndexVol_Relative))
            {
                IOUtils.DeleteFile(AppGlobals.PimIndexVol_Relative);
            }

            CopyFile(AppGlobals.PimIndexVol_System, AppGlobals.PimIndexVol_Full);

        }

        internal static void CopyPimIndexVolInverse()
        {
            CopyFile(AppGlobals.PimIndexVol_Full, AppGlobals.PimIndexVol_System);
        }



        /// <summary>
        /// Waits 1, 2, 3, 4 and 5 seconds, checking after each wait. It returns true at the first
        /// success and false after about 15 seconds in total. This blocks the calling thread, so it
        /// should be called only from a worker.
        /// </summary>
        public static bool CheckFileOperation(string relativePath)
        {
            System.Threading.Thread.Sleep(1000);
            if (!IsFileOK(relativePath))
            {
                System.Threading.Thread.Sleep(2000);
                if (!IsFileOK(relativePath))
                {
                    System.Threading.Thread.Sleep(3000);
                    if (!IsFileOK(relativePath))
                    {
                        System.Threading.Thread.Sleep(4000);
                        if (!IsFileOK(relativePath))
                        {
                            System.Threading.Thread.Sleep(5000);
                            if (!IsFileOK(relativePath))
                            {
                                return false;
                            }
                        }
                    }
                }

            }
            return true;
        }


        public static bool IsFileOK(string relativePath)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                Stream stream = null;
                try
                {
                    // FileMode.Open fails when the file is missing, and exclusive write access
                    // fails while another handle holds it. Either failure lands in the catch and
                    // returns false.
                    stream = store.OpenFile(relativePath, FileMode.Open, FileAccess.Write, FileShare.None);
                    return true;
                }
                catch
                {
                    return false;
                }
                finally
                {
                    // The stream is closed even when the method returns true, so the check leaves
                    // no handle open on the file.
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }

            }

        }
    }

}
