/*
 * Wraps isolated-storage calls for callers that hold only a path. FileExist, DeleteFile and
 * GetLastWriteTime each open the app's user store and dispose it before returning, while
 * CreateDirIfNotExist works on a store the caller already has open.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace SMSBackup.Core
{
    /// <summary>
    /// File helpers on paths relative to the app's isolated storage.
    /// </summary>
    public static class IOUtils
    {
        /// <summary>
        /// Creates the folder that holds filePath, e.g. "Backup" for "Backup/CommsBackup.xml".
        /// </summary>
        public static void CreateDirIfNotExist(string filePath, IsolatedStorageFile store)
        {
            var dir = Path.GetDirectoryName(filePath);
            // A file at the root, such as "CommsBackup.xml", gives an empty folder name, so
            // nothing is created.
            if (!string.IsNullOrEmpty(dir) && !store.DirectoryExists(dir))
            {
                store.CreateDirectory(dir);
            }
        }

        public static bool FileExist(string path)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                return store.FileExists(path);
            }
        }

        public static void DeleteFile(string path)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.DeleteFile(path);
            }
        }

        public static DateTime GetLastWriteTime(string path)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Converts the stored DateTimeOffset to a local DateTime and drops the offset.
                return store.GetLastWriteTime(path).LocalDateTime;
            }
        }
    }
}
