/*
 * Supplies the fixtures the tests share: temporary folders, a phone folder that the connectivity
 * library lists as a device, and XAP packages. It also writes a resource dll byte by byte, runs a
 * local catalog server reached through the default web proxy, and offers reflection helpers that
 * show forms, call private handlers and answer dialogs. A test builds a Phone first, because its
 * constructor starts the catalog, points the device library and the program's cache at fresh
 * folders and connects the device. Packages and catalog entries are written after that. Catalog
 * and the UI list of shown forms are static, so they carry over between tests in one process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.SmartDevice.Connectivity;
using wFormPowerTools;
using Xunit;

namespace PhoneTools.Tests
{
    static class Temp
    {
        public static string Dir()
        {
            // Each call makes a new, uniquely named folder under the system temp path.
            string dir = Path.Combine(Path.GetTempPath(), "phonetools-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>
    /// A stand-in phone folder holding one connected device, a fresh program cache, and the
    /// catalog stand-in as the program's proxy.
    /// </summary>
    class Phone
    {
        public readonly string Root = Temp.Dir();
        public readonly string DeviceFolder;
        public readonly Device Device;

        public Phone()
        {
            // Order matters here. The root variable must be set and the Phone folder created
            // before DatastoreManager enumerates devices. Replacing the program's cache folder
            // gives every Phone an empty cache.
            Catalog.Start();
            Environment.SetEnvironmentVariable("SMARTDEVICE_ROOT", Root);
            DeviceFolder = Path.Combine(Root, "Phone");
            Directory.CreateDirectory(DeviceFolder);
            wfProgram.DIR_XAP_CACHE = Temp.Dir();
            // Takes the first device of the first platform; under a fresh root holding only the
            // Phone folder, that is this phone.
            Device = new DatastoreManager(0).GetPlatforms()[0].GetDevices()[0];
            Device.Connect();
        }

        public string Store(Guid app)
        {
            // Mirrors the device layout Applications/Data/<id>/Data/IsolatedStore, where tests
            // check files after install and uninstall.
            return Path.Combine(DeviceFolder, "Applications", "Data", app.ToString(), "Data", "IsolatedStore");
        }

        public string InstallFolder(Guid app)
        {
            return Path.Combine(DeviceFolder, "Applications", "Install", app.ToString());
        }

        /// <summary>
        /// Installs the app as the phone would have it, with the given files in its store.
        /// </summary>
        public void Install(Guid app, params string[] storeFiles)
        {
            // Only the empty Install folder and the store are created, and no package is placed
            // there; the tests list such apps as installed. A store file may name subfolders,
            // which are created first, and each file gets the text "content of" plus its relative
            // path.
            Directory.CreateDirectory(Path.Combine(InstallFolder(app), "Install"));
            Directory.CreateDirectory(Store(app));
            foreach (string file in storeFiles)
            {
                string path = Path.Combine(Store(app), file);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, "content of " + file);
            }
        }

        public bool IsRunning(Guid app)
        {
            // A running app is marked by a file named running in its install folder. The tests
            // expect launch to create it and kill to remove it.
            return File.Exists(Path.Combine(InstallFolder(app), "running"));
        }
    }

    /// <summary>
    /// XAP packages and their parts, written as a phone SDK would.
    /// </summary>
    static class Xap
    {
        public static string Manifest(Guid id, string title)
        {
            // Author, publisher and description are fixed, and only the id and title vary. The
            // title may be a resource reference, as in the details test.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<Deployment xmlns=\"http://schemas.microsoft.com/windowsphone/2009/deployment\" AppPlatformVersion=\"7.1\">\n" +
                "  <App xmlns=\"\" ProductID=\"{" + id + "}\" Title=\"" + title + "\" RuntimeType=\"Silverlight\" Version=\"1.2.0.0\" Genre=\"apps.normal\" Author=\"Ann\" Description=\"Takes notes\" Publisher=\"Ann Ltd\">\n" +
                "    <IconPath IsRelative=\"true\" IsResource=\"false\">ApplicationIcon.png</IconPath>\n" +
                "  </App>\n</Deployment>";
        }

        public static byte[] Png()
        {
            // A blank 4 by 4 PNG. Tests compare cached icons with a fresh call, which relies on
            // the encoder producing the same bytes each time.
            using (var bitmap = new Bitmap(4, 4))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes a package with a manifest, an icon, a code dll and the given extra entries.
        /// </summary>
        public static string Make(string folder, string fileName, Guid id, string title, Dictionary<string, byte[]> extra = null)
        {
            // Every package gets the manifest, an icon and a three-byte code dll. An extra entry
            // with the same name replaces the default, and any other extra entry is added.
            var entries = new Dictionary<string, byte[]>
            {
                { "WMAppManifest.xml", Encoding.UTF8.GetBytes(Manifest(id, title)) },
                { "ApplicationIcon.png", Png() },
                { "Notes.dll", new byte[] { 1, 2, 3 } },
            };
            foreach (var entry in extra ?? new Dictionary<string, byte[]>())
                entries[entry.Key] = entry.Value;

            string path = Path.Combine(folder, fileName);
            // ZipArchiveMode.Create refuses an existing file, so each package needs a fresh folder
            // or a new file name.
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                foreach (var entry in entries)
                {
                    using (Stream stream = zip.CreateEntry(entry.Key).Open())
                        stream.Write(entry.Value, 0, entry.Value.Length);
                }
            }
            return path;
        }

        /// <summary>
        /// A minimal PE32 dll whose only resource is the RT_STRING block holding the given ids.
        /// </summary>
        public static byte[] StringTableDll(Dictionary<ushort, string> strings)
        {
            // The block is derived from the first key. For id 100, 100 / 16 + 1 = 7, and block 7
            // covers ids 96 to 111, so 100 sits in slot 4 and 101 in slot 5. Keys outside the
            // first key's block are not written.
            ushort block = (ushort)(strings.Keys.First() / 16 + 1);
            var table = new MemoryStream();
            var tw = new BinaryWriter(table);
            // Every block has 16 slots, each a UTF-16 length followed by the text; an id that is
            // not in the dictionary is written as length zero.
            for (int i = 0; i < 16; i++)
            {
                string s;
                strings.TryGetValue((ushort)((block - 1) * 16 + i), out s);
                tw.Write((ushort)(s ?? "").Length);
                tw.Write(Encoding.Unicode.GetBytes(s ?? ""));
            }
            byte[] data = table.ToArray();

            const int sectionRva = 0x1000, fileOffset = 0x200;
            var rsrc = new MemoryStream();
            var rw = new BinaryWriter(rsrc);
            // three directory levels (type, name, language), each with one id entry, then the data entry
            int[] ids = { 6, block, 1033 };
            // Each level writes a 16-byte header and one 8-byte entry, 24 bytes in all. The entry
            // holds the offset of the next level, with the high bit set on the first two levels
            // only, so the last one points at the data entry at offset 72.
            for (int level = 0; level < 3; level++)
            {
                rw.Write(new byte[12]);
                rw.Write((ushort)0);
                rw.Write((ushort)1);
                rw.Write(ids[level]);
                int next = (level + 1) * 24;
                rw.Write(level < 2 ? (int)(next | 0x80000000) : next);
            }
            // The string block's address is the section start, plus three 24-byte levels, plus
            // this 16-byte data entry, so the block begins 88 bytes into the section.
            rw.Write(sectionRva + 3 * 24 + 16);
            rw.Write(data.Length);
            rw.Write(0);
            rw.Write(0);
            rw.Write(data);
            byte[] section = rsrc.ToArray();

            var pe = new MemoryStream();
            var w = new BinaryWriter(pe);
            // Headers are written in file order. The single section's raw data goes at file offset
            // 0x200 and is mapped at address 0x1000.
            w.Write((ushort)0x5A4D);
            w.Write(new byte[0x3A]);
            w.Write(0x40);
            w.Write(0x4550);
            w.Write((ushort)0x14C);
            w.Write((ushort)1);
            w.Write(new byte[12]);
            w.Write((ushort)224);
            w.Write((ushort)0x2102);
            w.Write((ushort)0x10B);
            w.Write(new byte[90]);
            w.Write(16);
            for (int i = 0; i < 16; i++)
            {
                // Of the 16 data-directory slots, only the third is filled, and it covers the
                // whole section.
                w.Write(i == 2 ? sectionRva : 0);
                w.Write(i == 2 ? section.Length : 0);
            }
            w.Write(Encoding.ASCII.GetBytes(".rsrc\0\0\0"));
            w.Write(section.Length);
            w.Write(sectionRva);
            w.Write(section.Length);
            w.Write(fileOffset);
            w.Write(new byte[16]);
            // Pads with zeros up to the section's file offset. The headers must stay shorter than
            // 0x200 bytes, or this length goes negative and the write throws.
            w.Write(new byte[fileOffset - (int)pe.Length]);
            w.Write(section);
            return pe.ToArray();
        }
    }

    /// <summary>
    /// The catalog stand-in, started once and set as the program's proxy.
    /// </summary>
    static class Catalog
    {
        /// <summary>
        /// Created once per process, so entries from every test collect here; tests use fresh Guids
        /// to keep them apart.
        /// </summary>
        public static readonly string Folder = Temp.Dir();
        static bool _started;

        public static void Start()
        {
            // The server and the proxy are set up only once, and later Phones reuse them. The
            // proxy port is the one that Start returns.
            if (_started)
                return;
            int port = MarketplaceServer.CatalogServer.Start(0, Folder);
            // Every WebRequest that uses the default proxy goes to the local server, so catalog
            // lookups need no outside network.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            _started = true;
        }

        public static void Add(Guid id, string title, string imageId)
        {
            // Written as <id>.xml in the served folder. With a null image id, the entry has no
            // image element and no PNG is written.
            File.WriteAllText(Path.Combine(Folder, id + ".xml"),
                "<a:entry xmlns:a=\"http://www.w3.org/2005/Atom\" xmlns=\"http://schemas.zune.net/catalog/apps/2008/02\">" +
                "<a:title type=\"text\">" + title + "</a:title><a:content type=\"html\">From the catalog</a:content>" +
                "<a:author><a:name>Bob</a:name></a:author><publisher>Bob Inc</publisher>" +
                (imageId == null ? "" : "<image><id>urn:uuid:" + imageId + "</id></image>") + "</a:entry>");
            if (imageId != null)
                File.WriteAllBytes(Path.Combine(Folder, imageId + ".png"), Xap.Png());
        }
    }

    /// <summary>
    /// Drives the program's controls as a user would, through their own handlers.
    /// </summary>
    static class UI
    {
        /// <summary>
        /// Reaches private and static members, so tests can read designer fields and call handlers
        /// by name. A wrong name returns null and then throws NullReferenceException.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object control, string field)
        {
            return (T)control.GetType().GetField(field, All).GetValue(control);
        }

        public static object Call(object target, string method, params object[] args)
        {
            // A Type target calls a static method, and anything else calls an instance method on
            // the object.
            Type type = target as Type ?? target.GetType();
            return type.GetMethod(method, All).Invoke(target is Type ? null : target, args);
        }

        public static void Click(object control, string handler)
        {
            // Handlers are called with a null sender and EventArgs.Empty.
            Call(control, handler, null, EventArgs.Empty);
        }

        static readonly List<Form> _shown = new List<Form>();

        /// <summary>
        /// Puts the control on a shown form, as the main window does (a form is shown itself).
        /// </summary>
        public static T Show<T>(T control) where T : Control
        {
            // A form is shown as it is, and any other control goes onto a new 1100 by 600 form.
            // DoEvents lets the form's load and layout run before the test touches the control.
            var form = control as Form ?? new Form { Width = 1100, Height = 600 };
            if (form != control)
                form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            _shown.Add(form);
            return control;
        }

        /// <summary>
        /// Closes what the test showed, on the test's own thread.
        /// </summary>
        public static void CloseShown()
        {
            // Forms are closed on the test thread that created them.
            foreach (Form form in _shown)
                form.Close();
            _shown.Clear();
            Application.DoEvents();
        }

        public static void Pump(Func<bool> done, int milliseconds = 10000)
        {
            // Pumps messages and sleeps 10 ms between checks until the condition holds or the
            // limit passes (ten seconds by default). It then asserts the condition once more, so a
            // timeout fails the test.
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done(), "timed out");
        }

        /// <summary>
        /// Answers the next modal dialog of this thread with the given result; the returned list
        /// gets the dialog's type name and the texts of its labels.
        /// </summary>
        public static List<string> Answer(DialogResult result)
        {
            // The timer runs on this thread's message loop, so it fires only while a dialog's
            // modal loop or Pump is running. The returned list fills only once a dialog is found,
            // and setting DialogResult on the modal form closes it.
            var seen = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Takes the last open modal form; ticks that come before any dialog opens just
                // return and keep the timer running.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                timer.Stop();
                seen.Add(dialog.GetType().Name);
                seen.AddRange(Texts(dialog));
                dialog.DialogResult = result;
            };
            timer.Start();
            return seen;
        }

        static IEnumerable<string> Texts(Control control)
        {
            // Depth-first: each child's text comes before the texts of its own children.
            foreach (Control child in control.Controls)
            {
                yield return child.Text;
                foreach (string text in Texts(child))
                    yield return text;
            }
        }
    }
}
