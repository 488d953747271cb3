/*
 * Runs the program's connection form, startup and unhandled-error handling against the phone
 * fixture. The startup test runs Program.Main on its own STA thread while a second thread acts as
 * the user. That thread finds forms through Application.OpenForms and touches them only through
 * Invoke, so every control is used on the thread that created it. An exception on the program
 * thread is rethrown on the test thread once that thread ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.SmartDevice.Connectivity;
using wFormPowerTools;
using Xunit;

namespace PhoneTools.Tests
{
    public class ProgramTests : IDisposable
    {
        public void Dispose()
        {
            UI.CloseShown();
        }

        static void OnOwnThread(ThreadStart test)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try { test(); }
                catch (Exception ex) { failure = ex; }
            });
            // Windows Forms needs an STA thread. Join blocks until the body returns, and a failure
            // is rethrown wrapped, with the original kept as the inner exception.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception("failed on its thread", failure);
        }

        static Form WaitForForm(string type)
        {
            // Polls up to 600 times at 50 ms, about thirty seconds, for a visible form of that
            // type whose handle exists. OpenForms can change while another thread enumerates it;
            // the resulting InvalidOperationException is swallowed and the poll retried.
            for (int i = 0; i < 600; i++)
            {
                try
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == type && f.IsHandleCreated && f.Visible);
                    if (form != null)
                        return form;
                }
                catch (InvalidOperationException) { }
                Thread.Sleep(50);
            }
            throw new TimeoutException(type);
        }

        [Fact]
        public void ConnectReportsALockedPhoneAndConnectsAnother()
        {
            var phone = new Phone();
            // A second device folder named Locked, holding a locked marker file, is listed before
            // Phone and refuses to connect.
            Directory.CreateDirectory(Path.Combine(phone.Root, "Locked"));
            File.WriteAllText(Path.Combine(phone.Root, "Locked", "locked"), "");
            var form = new formConnection(wfProgram.manager);
            var list = UI.Get<ListBox>(form, "listDevices");
            Assert.Equal(new[] { "Locked", "Phone" }, list.Items.Cast<Device>().Select(d => d.Name));

            list.SelectedIndex = 0;
            UI.Click(form, "buttonConnect_Click");
            // A failed connect leaves no current device and puts the translated error text on the
            // state label.
            Assert.Null(form._currentDevice);
            Assert.Equal("Error: Unlock your phone and make sure it is paired with Zune (0x89731812)", UI.Get<Label>(form, "labelState").Text);

            list.SelectedIndex = 1;
            UI.Click(form, "buttonConnect_Click");
            Assert.Equal("Phone", form._currentDevice.Name);
            Assert.True(form._currentDevice.IsConnected());
        }

        [Fact]
        public void StartConnectsAndShowsTheDevicesApps()
        {
            var phone = new Phone();
            Guid id = Guid.NewGuid();
            phone.Install(id);
            Catalog.Add(id, "Catalog app", null);
            var listed = new List<string>();

            var user = new Thread(() =>
            {
                Form connect = WaitForForm("formConnection");
                // The click runs on the form's own thread through Invoke.
                connect.Invoke((Action)(() => UI.Click(connect, "buttonConnect_Click")));
                Form main = WaitForForm("mainForm");
                // Reads the app list every 50 ms, up to 200 times, until it has rows. It then
                // hides and closes the main form, so Main returns and the program thread ends.
                for (int i = 0; i < 200 && listed.Count == 0; i++)
                {
                    Thread.Sleep(50);
                    main.Invoke((Action)(() =>
                    {
                        var apps = UI.Get<appList>(main, "appList1");
                        listed.AddRange(UI.Get<ListView>(apps, "listView1").Items.Cast<ListViewItem>().Select(item => item.SubItems[2].Text));
                    }));
                }
                main.Invoke((Action)(() => { main.Hide(); main.Close(); }));
            });
            user.Start();
            OnOwnThread(() => UI.Call(typeof(Program), "Main"));
            user.Join();

            // The app has no package, so its only row shows the catalog title.
            Assert.Equal(new[] { "Catalog app" }, listed);
        }

        [Fact]
        public void UnhandledErrorsShowTheirDialogs()
        {
            List<string> error = null, notConnected = null;
            OnOwnThread(() =>
            {
                // Each Answer is armed before the call that opens its dialog. The recorded list
                // starts with the dialog's type name, followed by its control texts.
                error = UI.Answer(DialogResult.OK);
                Program.Application_ThreadException(null, new ThreadExceptionEventArgs(new Exception("0x89731811")));
                notConnected = UI.Answer(DialogResult.OK);
                Program.Application_ThreadException(null, new ThreadExceptionEventArgs(new DeviceNotConnectedException()));
            });

            Assert.Equal("errorForm", error[0]);
            Assert.Contains("Zune is either not running or not connected to the device (0x89731811)", error);
            Assert.Equal("deviceNotConnected", notConnected[0]);
        }

        [Fact]
        public void CreateEnvMovesAnOldCacheIntoTheUsersFolder()
        {
            string id = Guid.NewGuid().ToString();
            string old = Path.Combine(Application.StartupPath, "xapcache");
            Directory.CreateDirectory(Path.Combine(old, id));
            File.WriteAllText(Path.Combine(old, id, "marketplace.xml"), "<entry/>");

            // Expects the xapcache folder next to the program to be moved into local application
            // data, with the cache pointing there and the old folder gone.
            wfProgram.CreateEnv();

            string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "xapcache", "xapcache");
            Assert.Equal(cache, wfProgram.DIR_XAP_CACHE);
            Assert.Equal("<entry/>", File.ReadAllText(Path.Combine(cache, id, "marketplace.xml")));
            Assert.False(Directory.Exists(old));
        }
    }
}
