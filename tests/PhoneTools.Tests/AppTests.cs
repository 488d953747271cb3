/*
 * Exercises the program's application list, details panel and main form through their own
 * handlers, using the fresh phone folder and cache that each test's Phone builds. Each test first
 * writes packages or catalog entries, then shows the control on a form. It then calls Init or a
 * private handler by name and checks the ListView rows, labels and button states that result.
 * Dispose closes every form the test showed, so the next test starts with none open. A row string
 * joins the title, the group name and whether an icon was chosen, so one assertion covers all
 * three.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using wFormPowerTools;
using Xunit;

namespace PhoneTools.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so Dispose runs after every test in this class.
    /// </summary>
    public class AppTests : IDisposable
    {
        public void Dispose()
        {
            UI.CloseShown();
        }

        static string Row(ListViewItem item)
        {
            // Sub-item 2 holds the shown name, and sub-item 1 holds the product id that the tests
            // match on. Any image index above zero counts as an icon, and zero or below counts as
            // the default. For example, a cached package with a PNG gives
            // "Notes|groupHomeBrew|icon".
            return item.SubItems[2].Text + "|" + item.Group.Name + "|" + (item.ImageIndex > 0 ? "icon" : "default");
        }

        static string[] Rows(appList list)
        {
            // Reads the private listView1 field by reflection, so renaming that field breaks every
            // test that uses this helper.
            return UI.Get<ListView>(list, "listView1").Items.Cast<ListViewItem>().Select(Row).ToArray();
        }

        [Fact]
        public void DeviceListNamesAppsFromCacheOrCatalog()
        {
            var phone = new Phone();
            // The market id is known only to the catalog, and the unknown id has neither a package
            // nor a catalog entry.
            Guid homebrew = Guid.NewGuid(), market = Guid.NewGuid(), unknown = Guid.NewGuid();
            // The XapFile instance is discarded. The test relies on construction having stored the
            // package, so that later lookups by id find its title and icon.
            new XapFile(Xap.Make(Temp.Dir(), "notes.xap", homebrew, "Notes"));
            Catalog.Add(market, "Catalog app", "img" + market.ToString("N"));
            phone.Install(homebrew);
            phone.Install(market);
            var list = UI.Show(new appList());

            // Init lists what is installed at that moment, so the third app, installed afterwards,
            // appears only after the refresh handler runs.
            list.Init(phone.Device);
            Assert.Equal(2, Rows(list).Length);
            phone.Install(unknown);
            UI.Click(list, "buttonRefresh_Click");

            var rows = UI.Get<ListView>(list, "listView1").Items.Cast<ListViewItem>();
            // Rows are matched by product id, not by position, so the list's order does not
            // matter. An id with no package and no catalog entry falls back to the not-found text,
            // in the home-brew group, with the default icon.
            Assert.Equal(new[] { "Notes|groupHomeBrew|icon", "Catalog app|groupMarketPlace|icon", "Application data not found|groupHomeBrew|default" },
                new[] { homebrew, market, unknown }.Select(id => Row(rows.Single(r => r.SubItems[1].Text == id.ToString()))));
        }

        [Fact]
        public void CacheListShowsLoadedPackages()
        {
            var phone = new Phone();
            new XapFile(Xap.Make(Temp.Dir(), "notes.xap", Guid.NewGuid(), "Notes"));
            new XapFile(Xap.Make(Temp.Dir(), "game.xap", Guid.NewGuid(), "Game"));
            var list = UI.Show(new appList());
            list.Init(phone.Device);
            // With nothing installed, Init lists no rows, so the two rows that appear after the
            // click come only from the cache.
            Assert.Empty(Rows(list));

            UI.Click(list, "buttonRefreshFromCache_Click");

            // Sorted before comparing, because the order of the cache listing is not asserted.
            Assert.Equal(new[] { "Game|groupHomeBrew|icon", "Notes|groupHomeBrew|icon" }, Rows(list).OrderBy(r => r));
        }

        [Fact]
        public void CatalogEntryAndIconAreCached()
        {
            var phone = new Phone();
            Guid id = Guid.NewGuid();
            Catalog.Add(id, "Catalog app", "img" + id.ToString("N"));

            // Returns true when the catalog has an entry for the id and false for an id it does
            // not know.
            Assert.True(new MarketplaceAccess().saveApplicationData(id));
            Assert.False(new MarketplaceAccess().saveApplicationData(Guid.NewGuid()));
            Guid busy = Guid.NewGuid();
            // A catalog reply that is not the expected XML must not break XapFile; its name falls
            // back to the not-found text.
            File.WriteAllText(Path.Combine(Catalog.Folder, busy + ".xml"), "<html>try later");
            Assert.Equal("Application data not found", new XapFile(busy).Name);

            // The first saveApplicationData call stored the catalog icon in the id's cache folder,
            // and its bytes must equal the PNG the catalog served.
            string cache = Path.Combine(wfProgram.DIR_XAP_CACHE, id.ToString());
            Assert.Equal(Xap.Png(), File.ReadAllBytes(Path.Combine(cache, "ApplicationIcon.png")));
            var app = new XapFile(id);
            Assert.True(app.IsFromMarketPlace);
            // An app known only from the catalog takes its name, description, author and publisher
            // from the catalog entry. Its icon is the file name written into the cache folder.
            Assert.Equal(new[] { "Catalog app", "From the catalog", "Bob", "Bob Inc", "ApplicationIcon.png" }, new[] { app.Name, app.Description, app.Author, app.Publisher, app.Icon });
        }

        [Fact]
        public void LoadedXapIsExtractedUnderItsProductId()
        {
            var phone = new Phone();
            Guid id = Guid.NewGuid();
            // A leftover file in the id's cache folder shows whether loading replaces the folder
            // or merges into it.
            string stale = Path.Combine(wfProgram.DIR_XAP_CACHE, id.ToString(), "stale.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(stale));
            File.WriteAllText(stale, "");
            // One entry name climbs out of the package folder. The expected listing below holds
            // neither that entry, nor the code dll, nor the stale file. It does keep the nested
            // manifest entry and a copy of the package named Application.xap.
            string xap = Xap.Make(Temp.Dir(), "notes.xap", id, "Notes", new Dictionary<string, byte[]>
            {
                { "../outside/AppResLib.dll", new byte[] { 1 } },
                { "Content/AppManifest.xaml", new byte[] { 2 } },
            });
            var main = UI.Show(new mainForm(phone.Device));

            // LoadXap is private and is invoked on the test thread, and the assertions run
            // straight after it with no message pumping.
            UI.Call(main, "LoadXap", xap);

            Assert.Equal("loaded Notes (" + id + ")", UI.Get<Label>(main, "labelState").Text);
            string folder = Path.Combine(wfProgram.DIR_XAP_CACHE, id.ToString());
            var files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(f => f.Substring(folder.Length + 1).Replace('\\', '/')).OrderBy(f => f);
            Assert.Equal(new[] { "Application.xap", "ApplicationIcon.png", "Content/AppManifest.xaml", "WMAppManifest.xml" }, files);
            // No entry named notes_ may be left in the cache root once the load has finished.
            Assert.DoesNotContain("notes_", Directory.GetFileSystemEntries(wfProgram.DIR_XAP_CACHE).Select(Path.GetFileName));
            var rows = UI.Get<ListView>(UI.Get<appList>(main, "appList1"), "listView1").Items.Cast<ListViewItem>();
            Assert.Contains("Notes", rows.Select(r => r.SubItems[2].Text));
        }

        [Fact]
        public void FailedXapLoadLeavesNoFolderInTheCache()
        {
            var phone = new Phone();
            // One file is not a zip at all, and the other is a zip with no manifest, so two
            // different failure paths are covered.
            string folder = Temp.Dir(), broken = Path.Combine(folder, "broken.xap"), bare = Path.Combine(folder, "bare.xap");
            File.WriteAllText(broken, "not a zip");
            using (var zip = System.IO.Compression.ZipFile.Open(bare, System.IO.Compression.ZipArchiveMode.Create))
                zip.CreateEntry("Notes.dll");
            var main = UI.Show(new mainForm(phone.Device));

            foreach (string xap in new[] { broken, bare })
            {
                UI.Call(main, "LoadXap", xap);
                Assert.StartsWith("Error loading " + xap + ": ", UI.Get<Label>(main, "labelState").Text);
            }

            var names = Directory.GetFileSystemEntries(wfProgram.DIR_XAP_CACHE).Select(Path.GetFileName);
            // Neither failure may leave a cache entry whose name ends in an underscore or equals
            // Guid.Empty.
            Assert.DoesNotContain(names, n => n.EndsWith("_") || n == Guid.Empty.ToString());
        }

        [Fact]
        public void DetailsResolveTheLocalizedTitleAndFollowTheDevice()
        {
            var phone = new Phone();
            Guid id = Guid.NewGuid();
            // The title is a reference to string 100 in the package's AppResLib.dll, and the
            // details label must show the resolved text rather than the reference.
            byte[] dll = Xap.StringTableDll(new Dictionary<ushort, string> { { 100, "Localized notes" }, { 101, "Other" } });
            new XapFile(Xap.Make(Temp.Dir(), "notes.xap", id, "@AppResLib.dll,-100", new Dictionary<string, byte[]> { { "AppResLib.dll", dll } }));
            phone.Install(id);
            var details = UI.Show(new xapData());

            details.Init(phone.Device, new XapFile(id));

            Assert.Equal("Localized notes", UI.Get<Label>(details, "labelAppName").Text);
            Assert.Equal("Ann (Ann Ltd)", UI.Get<Label>(details, "labelPublisher").Text);
            // The app is installed but not running, so launch is enabled and kill is not.
            Assert.True(UI.Get<Button>(details, "buttonLaunch").Enabled);
            Assert.False(UI.Get<Button>(details, "buttonKill").Enabled);

            phone.Device.GetApplication(id).Launch();
            int changedOn = 0;
            // Records the thread that changes the kill button, to prove that timer work started
            // from a pool thread still updates controls on the UI thread.
            UI.Get<Button>(details, "buttonKill").EnabledChanged += (s, e) => changedOn = Thread.CurrentThread.ManagedThreadId;
            // InitAdvancedTimer is called from a pool thread with argument 1. Pump keeps this
            // thread's message loop running until the button change arrives, or fails after ten
            // seconds.
            ThreadPool.QueueUserWorkItem(s => UI.Call(details, "InitAdvancedTimer", 1));
            UI.Pump(() => changedOn != 0);
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, changedOn);
            Assert.False(UI.Get<Button>(details, "buttonLaunch").Enabled);
            Assert.True(UI.Get<Button>(details, "buttonKill").Enabled);
        }

        [Fact]
        public void InstallUpdateAndCleanInstallChangeThePhone()
        {
            var phone = new Phone();
            Guid id = Guid.NewGuid();
            string xap = Xap.Make(Temp.Dir(), "notes.xap", id, "Notes");
            var details = UI.Show(new xapData());
            details.Init(phone.Device, new XapFile(xap));
            var state = UI.Get<Label>(details, "labelState");
            var busy = UI.Get<busyIndicator>(details, "busyIndicator1");
            // The store path is computed here, but the file is written only after the first
            // install has created the store.
            string saved = Path.Combine(phone.Store(id), "saved.txt");

            // Each install runs while the busy indicator is visible, so the test pumps messages
            // until the indicator hides before reading the state label.
            UI.Click(details, "buttonInstallXap_Click");
            UI.Pump(() => !busy.Visible);
            Assert.Equal("Application installed correctly!", state.Text);
            // The first install copies the package bytes unchanged into the app's Install folder.
            Assert.Equal(File.ReadAllBytes(xap), File.ReadAllBytes(Path.Combine(phone.InstallFolder(id), "Install", "Application.xap")));

            File.WriteAllText(saved, "data");
            UI.Click(details, "buttonInstallXap_Click");
            UI.Pump(() => !busy.Visible);
            // A second install of the same id counts as an update and keeps the isolated store's
            // files. The clean install below removes them but leaves the store folder in place.
            Assert.Equal("Application updated correctly!", state.Text);
            Assert.True(File.Exists(saved));

            UI.Click(details, "buttonCleanInstall_Click");
            UI.Pump(() => !busy.Visible);
            Assert.Equal("Application installed correctly!", state.Text);
            Assert.False(File.Exists(saved));
            Assert.True(Directory.Exists(phone.Store(id)));

            // With the device disconnected, the install fails and the handler reports the error on
            // the state label instead of throwing.
            phone.Device.Disconnect();
            UI.Click(details, "buttonCleanInstall_Click");
            UI.Pump(() => !busy.Visible);
            Assert.StartsWith("Error installing application: ", state.Text);
        }

        [Fact]
        public void SelectingAnAppNotOnTheDeviceHidesItsDeviceButtons()
        {
            var phone = new Phone();
            Guid installed = Guid.NewGuid(), cached = Guid.NewGuid();
            new XapFile(Xap.Make(Temp.Dir(), "notes.xap", installed, "Notes"));
            new XapFile(Xap.Make(Temp.Dir(), "game.xap", cached, "Game"));
            phone.Install(installed);
            var list = UI.Show(new appList());
            // InitFromCache lists both cached packages, although only one of them is installed.
            list.InitFromCache(phone.Device);
            var rows = UI.Get<ListView>(list, "listView1").Items.Cast<ListViewItem>().ToList();
            var panel = UI.Get<Panel>(UI.Get<xapData>(list, "xapData1"), "panelOnDevice");

            // Selecting a row updates the embedded details panel at once, and the device panel is
            // shown only for the id that is on the device.
            rows.Single(r => r.SubItems[1].Text == installed.ToString()).Selected = true;
            Assert.True(panel.Visible);
            rows.ForEach(r => r.Selected = r.SubItems[1].Text == cached.ToString());
            Assert.False(panel.Visible);
        }

        [Fact]
        public void LaunchKillAndUninstallAfterYes()
        {
            var phone = new Phone();
            Guid id = Guid.NewGuid();
            new XapFile(Xap.Make(Temp.Dir(), "notes.xap", id, "Notes"));
            phone.Install(id);
            var details = UI.Show(new xapData());
            details.Init(phone.Device, new XapFile(id));
            var result = UI.Get<Label>(details, "labelErrorStart");

            // Launch and kill are checked against the phone folder itself, through the running
            // marker file.
            UI.Click(details, "buttonLaunch_Click");
            Assert.True(phone.IsRunning(id));
            UI.Click(details, "buttonKill_Click");
            Assert.False(phone.IsRunning(id));
            Assert.Equal("Operation completed", result.Text);

            // Answer must be armed before the click that opens the confirmation. With No, nothing
            // is removed.
            UI.Answer(DialogResult.No);
            UI.Click(details, "buttonUninstall_Click");
            Assert.True(Directory.Exists(phone.InstallFolder(id)));
            UI.Answer(DialogResult.Yes);
            UI.Click(details, "buttonUninstall_Click");
            // After Yes, both the install folder and the isolated store are gone, and launching
            // again reports the id as not installed.
            Assert.False(Directory.Exists(phone.InstallFolder(id)));
            Assert.False(Directory.Exists(phone.Store(id)));

            UI.Click(details, "buttonLaunch_Click");
            Assert.Equal("Application " + id + " is not installed", result.Text);
        }
    }
}
