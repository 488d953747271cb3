/*
 * Tests for the isolated-storage explorer, the fileInfo details panel and the debug tab, each
 * driven against a simulated Phone. WithNotes installs an app with a few files plus an empty
 * folder and opens an explorer on it. Select then walks the tree by path and fires the selection
 * handler, which fills the fileInfo panel. Private handlers are invoked through UI.Click and
 * UI.Call, and message boxes are answered in advance with UI.Answer. Results are checked both in
 * the rendered tree and in the phone's store folder on disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using wFormPowerTools;
using Xunit;

namespace PhoneTools.Tests
{
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// Closes every form the test showed, so controls from one test do not stay open into the
        /// next.
        /// </summary>
        public void Dispose()
        {
            UI.CloseShown();
        }

        /// <summary>
        /// Renders a tree as comma-joined node texts, with children in parentheses after their
        /// parent, for example "notes(deep(b.txt),a.txt),zeta". Nodes without children get no
        /// parentheses.
        /// </summary>
        static string Tree(TreeNodeCollection nodes)
        {
            return string.Join(",", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "(" + Tree(n.Nodes) + ")" : "")));
        }

        /// <summary>
        /// The path is split on '/' and each part must match exactly one node at its level,
        /// otherwise Single throws. The handler is then called directly with a ByMouse action so
        /// the details panel updates as it would on a user click.
        /// </summary>
        static void Select(isoStorageExplorer explorer, string path)
        {
            var tree = UI.Get<TreeView>(explorer, "treeView1");
            TreeNodeCollection nodes = tree.Nodes;
            TreeNode node = null;
            foreach (string part in path.Split('/'))
            {
                node = nodes.Cast<TreeNode>().Single(n => n.Text == part);
                nodes = node.Nodes;
            }
            tree.SelectedNode = node;
            UI.Call(explorer, "treeView1_AfterSelect", tree, new TreeViewEventArgs(node, TreeViewAction.ByMouse));
        }

        static Phone WithNotes(out Guid id, out isoStorageExplorer explorer)
        {
            var phone = new Phone();
            id = Guid.NewGuid();
            // The XapFile made here is discarded. The title assertion later expects the name
            // "Notes" given to Xap.Make.
            new XapFile(Xap.Make(Temp.Dir(), "notes.xap", id, "Notes"));
            phone.Install(id, "settings.xml", "notes/a.txt", "notes/deep/b.txt");
            // zeta is created straight on disk and stays empty, to check that empty folders are
            // listed too.
            Directory.CreateDirectory(Path.Combine(phone.Store(id), "zeta"));
            explorer = UI.Show(new isoStorageExplorer());
            explorer.Init(phone.Device, new XapFile(id));
            return phone;
        }

        [Fact]
        public void ExplorerListsFoldersFirstAndShowsTheSelection()
        {
            Guid id;
            isoStorageExplorer explorer;
            var phone = WithNotes(out id, out explorer);

            var tree = UI.Get<TreeView>(explorer, "treeView1");
            // Folders come before files at each level (notes and zeta before settings.xml, deep
            // before a.txt).
            Assert.Equal("notes(deep(b.txt),a.txt),zeta,settings.xml", Tree(tree.Nodes));
            Assert.Equal("Isolated storage explorer for application Notes", UI.Get<Label>(explorer, "labelTitle").Text);

            File.WriteAllText(Path.Combine(phone.Store(id), "zeta", "new.txt"), "");
            // A file written on disk after Init only shows up once refresh is clicked.
            UI.Click(explorer, "buttonRefresh_Click");
            Assert.Equal("notes(deep(b.txt),a.txt),zeta(new.txt),settings.xml", Tree(tree.Nodes));

            Select(explorer, "notes/a.txt");
            var details = UI.Get<fileInfo>(explorer, "fileInfo1");
            Assert.Equal("a.txt", UI.Get<Label>(details, "labelName").Text);
            // Installed files contain "content of " plus their path, so "content of notes/a.txt"
            // is 11 + 11 = 22 bytes.
            Assert.StartsWith("22 bytes", UI.Get<Label>(details, "labelDetails").Text);
        }

        [Fact]
        public void FileDetailsDownloadUploadAndDelete()
        {
            Guid id;
            isoStorageExplorer explorer;
            var phone = WithNotes(out id, out explorer);
            var details = UI.Get<fileInfo>(explorer, "fileInfo1");
            var tree = UI.Get<TreeView>(explorer, "treeView1");

            Select(explorer, "notes/deep/b.txt");
            // The open links stay hidden until a download has succeeded.
            Assert.False(details.labelOpenFileVisible);
            UI.Click(details, "buttonDownload_Click");
            // The download lands under the local cache, in a folder named after the app id
            // followed by IsolatedStorage and the entry's own folders.
            string local = Path.Combine(wfProgram.DIR_XAP_CACHE, id.ToString(), "IsolatedStorage", "notes", "deep", "b.txt");
            Assert.Equal("content of notes/deep/b.txt", File.ReadAllText(local));
            Assert.True(details.labelOpenFileVisible && details.labelOpenFolderVisible);

            Select(explorer, "notes/deep");
            string upload = Path.Combine(Temp.Dir(), "upload.txt");
            File.WriteAllText(upload, "sent");
            UI.Call(details, "UploadFile", upload);
            Assert.Equal("sent", File.ReadAllText(Path.Combine(phone.Store(id), "notes", "deep", "upload.txt")));
            // The state text shows the remote path with backslashes, and the tree is refreshed
            // without a click.
            Assert.Equal(@"uploaded notes\deep\upload.txt", details.labelStateText);
            Assert.Equal("notes(deep(b.txt,upload.txt),a.txt),zeta,settings.xml", Tree(tree.Nodes));

            Select(explorer, "settings.xml");
            // The file is removed on disk first, so the confirmed delete fails and the panel
            // reports an error instead of throwing.
            File.Delete(Path.Combine(phone.Store(id), "settings.xml"));
            UI.Answer(DialogResult.Yes);
            UI.Click(details, "buttonDelete_Click");
            Assert.StartsWith("Error: ", details.labelStateText);

            Select(explorer, "notes");
            UI.Answer(DialogResult.Yes);
            UI.Click(details, "buttonDelete_Click");
            Assert.Equal("deleted notes", details.labelStateText);
            Assert.False(Directory.Exists(Path.Combine(phone.Store(id), "notes")));
            // Deleting notes takes its subfolders with it. settings.xml is also gone because it
            // was removed on disk above.
            Assert.Equal("zeta", Tree(tree.Nodes));
        }

        [Fact]
        public void SelectRootUploadsIntoTheStoreRoot()
        {
            Guid id;
            isoStorageExplorer explorer;
            var phone = WithNotes(out id, out explorer);
            var details = UI.Get<fileInfo>(explorer, "fileInfo1");
            Select(explorer, "notes/a.txt");

            // Reselect shows the store root, so the following upload has no folder and goes to the
            // top of the store.
            UI.Click(explorer, "buttonReselect_Click");
            Assert.Equal("isolated storage root", UI.Get<Label>(details, "labelDetails").Text);
            string upload = Path.Combine(Temp.Dir(), "top.txt");
            File.WriteAllText(upload, "top");
            UI.Call(details, "UploadFile", upload);
            Assert.Equal("top", File.ReadAllText(Path.Combine(phone.Store(id), "top.txt")));
        }

        [Fact]
        public void PdfTabManagesTheReadersFiles()
        {
            var phone = new Phone();
            // The PDF tab is expected to show this app's store, so it is installed and registered
            // in the catalog before mainForm is built.
            Guid reader = Guid.Parse(stdGuids.JalvoZa);
            Catalog.Add(reader, "Reader", null);
            phone.Install(reader, "manual.pdf", "books/novel.pdf");
            var main = UI.Show(new mainForm(phone.Device));
            var pdf = UI.Get<isoStorageExplorer>(main, "isoStorageExplorerPdf");
            var tree = UI.Get<TreeView>(pdf, "treeView1");
            Assert.Equal("Manage pdf files on your device", UI.Get<Label>(pdf, "labelTitle").Text);
            Assert.Equal("books(novel.pdf),manual.pdf", Tree(tree.Nodes));

            string upload = Path.Combine(Temp.Dir(), "guide.pdf");
            File.WriteAllText(upload, "%PDF");
            // Nothing is selected here, so the file goes to the store root and the tree places it
            // among the top-level files in name order.
            UI.Call(UI.Get<fileInfo>(pdf, "fileInfo1"), "UploadFile", upload);
            Assert.Equal("books(novel.pdf),guide.pdf,manual.pdf", Tree(tree.Nodes));

            Select(pdf, "manual.pdf");
            UI.Answer(DialogResult.Yes);
            UI.Click(UI.Get<fileInfo>(pdf, "fileInfo1"), "buttonDelete_Click");
            // GetFiles lists only top-level files, so books/novel.pdf is not counted.
            Assert.Equal(new[] { "guide.pdf" }, Directory.GetFiles(phone.Store(reader)).Select(Path.GetFileName));
            Assert.Equal("books(novel.pdf),guide.pdf", Tree(tree.Nodes));
        }

        [Fact]
        public void DebugTabMovesFilesAndChecksApps()
        {
            var phone = new Phone();
            Guid id = Guid.NewGuid();
            phone.Install(id, @"Backup/CommsBackup.xml");
            var tab = UI.Show(new debug());
            tab.Init(phone.Device);
            var state = UI.Get<Label>(tab, "labelState");
            string local = Path.Combine(Temp.Dir(), "backup.xml");
            // The source is given as a device path to the app's isolated store, and the
            // destination as a local file.
            UI.Get<TextBox>(tab, "textSource").Text = @"\Applications\Data\" + id + @"\Data\IsolatedStore\Backup\CommsBackup.xml";
            UI.Get<TextBox>(tab, "textDestination").Text = local;

            UI.Click(tab, "buttondownload_Click");
            Assert.Equal("downloaded", state.Text);
            Assert.Equal("content of Backup/CommsBackup.xml", File.ReadAllText(local));

            File.WriteAllText(local, "edited");
            UI.Click(tab, "buttonupload_Click");
            Assert.Equal("uploaded", state.Text);
            Assert.Equal("edited", File.ReadAllText(Path.Combine(phone.Store(id), "Backup", "CommsBackup.xml")));

            UI.Click(tab, "buttonIdRemoteApp_Click");
            // With the app id box left at its initial value the check fails, and the message
            // begins with that id.
            Assert.StartsWith("Error: Application bc4f319a", state.Text);
            UI.Get<TextBox>(tab, "textAppId").Text = id.ToString();
            UI.Click(tab, "buttonIdRemoteApp_Click");
            Assert.Equal("ok!!!", state.Text);
            UI.Click(tab, "buttonAppLaunch_Click");
            Assert.True(phone.IsRunning(id));

            XapFile requested = null;
            // The handler records the XapFile the tab asks to open, so its Guid can be checked
            // against the typed id.
            tab.OnRequestIsolatedStorage += app => requested = app;
            UI.Click(tab, "buttonGOToDebugIsolatedStorage_Click");
            Assert.Equal(id, requested.Guid);
            UI.Get<TextBox>(tab, "textAppId").Text = "";
            UI.Click(tab, "buttonGOToDebugIsolatedStorage_Click");
            Assert.StartsWith("Error: ", state.Text);
        }
    }
}
