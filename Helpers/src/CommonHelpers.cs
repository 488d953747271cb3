/*
 * Small utilities: opening a donation page in the phone browser, and snapshots of running
 * processes, physical memory and uptime taken through the CSharp___DllImport native wrappers.
 * LittleWatson adds a two-step crash report built on one file in isolated storage. ReportException
 * replaces that file with the latest exception. A later call to CheckForPreviousException reads
 * the file, deletes it, and offers to email its text together with the manifest version and the
 * device name. Task is a plain holder for the per-process values that getProcesses produces.
 */
using System;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using System.IO;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Info;
using System.Windows;
using Localization;

namespace Helpers
{
    public static class Common
    {
        /// <summary>
        /// Opens a fixed donation page in the phone's web browser.
        /// </summary>
        public static void Donate()
        {
            WebBrowserTask webBrowserTask = new WebBrowserTask();

            webBrowserTask.Uri = new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_donations&business=developer%40mail%2eexample&lc=US&item_name=developer&currency_code=EUR&bn=PP%2dDonationsBF%3abtn_donateCC_LG%2egif%3aNonHosted");
            webBrowserTask.Show();
        }
    }

    public static class ProcessHelper
    {
        /// <summary>
        /// Builds one Task per process, in the order the native list returns them: the executable
        /// name, kernel time as text, and thread count.
        /// </summary>
        public static System.Collections.Generic.List<Task> getProcesses()
        {
            var procs = CSharp___DllImport.Phone.TaskManager.AllProcesses();
            System.Collections.Generic.List<Task> tasks = new System.Collections.Generic.List<Task>();

            foreach (var p in procs)
            {
                tasks.Add(new Task(p.RAW.szExeFile.ToString(), p.KernelTime.ToString(), (int)p.RAW.cntThreads));
            }

            return tasks;
        }
        public static Memory getMemory()
        {

            // GetMemoryStatus is called twice, so the available and total values come from two
            // separate snapshots. Memory then converts both from bytes to mebibytes.
            return new Memory((int)CSharp___DllImport.Phone.OS.Memory.GetMemoryStatus().dwAvailPhys, (int)CSharp___DllImport.Phone.OS.Memory.GetMemoryStatus().dwTotalPhys);
        }

        /// <summary>
        /// If reading the uptime throws, the exception text is shown in a message box and a zero
        /// TimeSpan is returned instead.
        /// </summary>
        public static TimeSpan getUptime()
        {
            TimeSpan ts = new TimeSpan();
            try
            {
                ts = CSharp___DllImport.Phone.OS.Uptime;
            }
            catch (Exception err)
            {
                MessageBox.Show("e" + err);


            }
            return ts;
        }
    }
    /// <summary>
    /// Plain holder for one process row; each property just wraps its backing field.
    /// </summary>
    public class Task
    {
        private string exe;
        private string cpuTime;
        private int threads;
        public Task(string name, string cpuTime, int threads)
        {
            this.Exe = name;
            this.CpuTime = cpuTime;
            this.Threads = threads;
        }

        public string Exe
        {
            get
            {
                return exe;
            }
            set
            {
                exe = value;
            }
        }

        public string CpuTime
        {
            get
            {
                return cpuTime;
            }
            set
            {
                cpuTime = value;
            }
        }

        public int Threads
        {
            get
            {
                return threads;
            }
            set
            {
                threads = value;
            }
        }

    }

    public class LittleWatson
    {
        /// <summary>
        /// A single fixed file name means each new report overwrites the previous one, so at most
        /// one is kept.
        /// </summary>
        private const string filename = "LittleWatson.txt";

        /// <summary>
        /// Writes the exception log to isolated storage.
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <param name="extra">Extra information</param>
        public static void ReportException(Exception ex, string extra)
        {
            try
            {
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // The old file is deleted before CreateFile, so only the latest exception
                    // survives. The text is written in this order: extra, then message, then stack
                    // trace.
                    SafeDeleteFile(store);

                    using (TextWriter output = new StreamWriter(store.CreateFile(filename)))
                    {
                        output.WriteLine(extra);

                        output.WriteLine(ex.Message);
                        output.WriteLine(ex.StackTrace);
                    }
                }
            }
            catch (Exception)
            {
                // something went so wrong that even our bottom of barrel
                // exception handler failed. Hope this never happens.
            }
        }

        /// <summary>
        /// Checks if an exception was written and queries the user to see if
        /// they want to send it.
        /// </summary>
        public static void CheckForPreviousException()
        {
            try
            {
                string content = null;

                // Check if the exception was recorded
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // Reads the report only if one exists. FileShare.None stops other opens while
                    // it is being read.
                    if (store.FileExists(filename))
                    {
                        using (TextReader reader = new StreamReader(store.OpenFile(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None)))
                        {
                            content = reader.ReadToEnd();
                        }

                        // The report is deleted right after reading, so it is offered only once
                        // even if the user cancels.
                        SafeDeleteFile(store);
                    }
                }

                if (content != null)
                {
                    // Only the OK button leads to an email; Cancel simply drops the report.
                    if (MessageBox.Show(AppResources.problemReportMessage, AppResources.problemReportTitle, System.Windows.MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        var email = new Microsoft.Phone.Tasks.EmailComposeTask();
                        email.To = "developer@mail.example";
                        email.Subject = "Battery Status auto-generated problem report";
                        // The body adds the Version attribute of the App element in
                        // WMAppManifest.xml and the device name. Any failure while loading the
                        // manifest lands in the catch below.
                        email.Body = content + Environment.NewLine + "Battery Status Version: " + XDocument.Load("WMAppManifest.xml").Root.Element("App").Attribute("Version").Value + Environment.NewLine + "Phone: " + DeviceStatus.DeviceName;
                        using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication()) SafeDeleteFile(store);
                        email.Show();
                    }
                }
            }
            catch (Exception)
            {
                // something went so wrong that even our bottom of barrel
                // exception handler failed. Hope this never happens.
            }
            finally
            {
                // Runs on every path. SafeDeleteFile tolerates a missing file, so these repeated
                // deletions are harmless.
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication()) SafeDeleteFile(store);
            }
        }

        /// <summary>
        /// Delete the file if it exists.  Just a guard, since calling DeleteFile throws an
        /// exception if the file does not exist.
        /// </summary>
        /// <param name="store">Store.</param>
        private static void SafeDeleteFile(IsolatedStorageFile store)
        {
            // Every exception from DeleteFile is swallowed, not just the one for a missing file.
            try
            {
                store.DeleteFile(filename);
            }
            catch (Exception)
            {
            }
        }
    }
}
