/*
 * Holds shared delegate types and static paths, sets up the xap cache folder at startup, and maps
 * device isolated-storage paths to local ones. DIR_XAP_CACHE stays empty until CreateEnv runs, so
 * CreateEnv must run before any XapFile is built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Microsoft.SmartDevice.Connectivity;
using System.Globalization;

namespace wFormPowerTools
{
    public class wfProgram
    {
        public delegate void ApplicationSelectedDelegate(XapFile app);

        public delegate void oDelegate(Object value);
        public delegate void ooDelegate(Object o, Object value);


        public static DatastoreManager manager = new DatastoreManager(System.Globalization.CultureInfo.InvariantCulture.LCID);

        // this path is the Application_startpath + xapcache
        public static string DIR_XAP_CACHE = "";

        public static string APPLICATION_STARTPATH = "";

        public static string CalculateLocalPathForFile(Device _device, XapFile _app, RemoteFileInfo _info)
        {
            // The app's device prefix is cut off the remote name and the rest is placed under the
            // GUID folder's IsolatedStorage. For example,
            // \Applications\Data\<GUID>\Data\IsolatedStore\dir\f.txt becomes
            // <cache>\<GUID>\IsolatedStorage\dir\f.txt. A name shorter than the prefix makes
            // Remove throw.
            string localPath = System.IO.Path.Combine(wFormPowerTools.wfProgram.DIR_XAP_CACHE, _app.Guid + "\\IsolatedStorage\\");

            string devicePath = @"\Applications\Data\" + _app.Guid + @"\Data\IsolatedStore";
            localPath = System.IO.Path.Combine(localPath, _info.Name.Remove(0, devicePath.Length).Trim("\\".ToCharArray()));

            return localPath;
        }


        public static string CalculateIsoStorePartialFolder(XapFile _app, RemoteFileInfo _info)
        {
            string devicePath = @"\Applications\Data\" + _app.Guid + @"\Data\IsolatedStore";
            // Uses the same prefix removal as above but returns only the relative part, such as
            // dir\f.txt.
            return _info.Name.Remove(0, devicePath.Length).Trim("\\".ToCharArray());
        }

        public static void CreateEnv()
        {
            //which was the previous default?
            string oldPath = System.IO.Path.Combine(Application.StartupPath, "xapcache");

            //set the new default one...
            APPLICATION_STARTPATH = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "xapcache");

            if (APPLICATION_STARTPATH == "")
                APPLICATION_STARTPATH = Application.StartupPath;

            // APPLICATION_STARTPATH already ends in xapcache, so the cache sits at
            // LocalApplicationData\xapcache\xapcache.
            DIR_XAP_CACHE = System.IO.Path.Combine(APPLICATION_STARTPATH, "xapcache");

            // A cache left beside the executable is copied into the new location and then deleted.
            if (System.IO.Directory.Exists(oldPath))
            {
                CopyAll(new DirectoryInfo(oldPath), new DirectoryInfo(DIR_XAP_CACHE));
                try
                {
                    // A failed delete is ignored; the old folder then stays and is copied again,
                    // with overwrites, on the next start.
                    System.IO.Directory.Delete(oldPath, true);
                }
                catch
                {
                }
            }

            if (!System.IO.Directory.Exists(DIR_XAP_CACHE))
            {
                System.IO.Directory.CreateDirectory(DIR_XAP_CACHE);
            }
        }

        /// <summary>
        /// Recursively copies every file, overwriting existing ones, and creates any missing target
        /// folders; files that exist only in the target are kept.
        /// </summary>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            if (!System.IO.Directory.Exists(target.FullName))
            {
                System.IO.Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(System.IO.Path.Combine(target.ToString(), fi.Name), true);
            }
            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }

        }
    }
}
