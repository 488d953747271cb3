/*
 * Shows one local application package (icon, name, author, publisher, description) with actions on
 * it against a connected device: install or update, reinstall from scratch, launch, terminate,
 * uninstall and browse isolated storage. Init must run first with a device and a package. It fills
 * the labels and calls InitAdvanced, which looks the application up on the device, toggles the
 * on-device panel and starts a timer that repeats the lookup every ten seconds on the UI thread.
 * Installs run on their own thread and report through StatusMessage and IsBusy, both of which
 * marshal to the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Microsoft.SmartDevice.Connectivity;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

namespace wFormPowerTools
{
    public class xapData : UserControl
    {
        private IContainer components;
        private PictureBox pictureBox1;
        private Label labelAppName;
        private Label labelPublisher;
        private Label labelDescription;
        private Panel panelInstalls;
        private Label labelState;
        private Button buttonCleanInstall;
        private Button buttonInstallXap;
        private busyIndicator busyIndicator1;
        private Panel panelOnDevice;
        private Button buttonUninstall;
        private Button buttonKill;
        private Button buttonLaunch;
        private Label label1;
        private Button buttonExplore;
        private Label labelErrorStart;
        private System.Threading.Timer refreshTimer;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Disposing the timer stops further ten-second refresh callbacks from queuing work on
            // this control.
            if (disposing && refreshTimer != null)
            {
                refreshTimer.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// label1 lies inside panelInstalls' area and, being added last, is lowest in z-order, so
        /// it is seen only when Init hides that panel. busyIndicator1 starts hidden over the
        /// install buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelAppName = new System.Windows.Forms.Label();
            this.labelPublisher = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.panelInstalls = new System.Windows.Forms.Panel();
            this.labelState = new System.Windows.Forms.Label();
            this.buttonCleanInstall = new System.Windows.Forms.Button();
            this.buttonInstallXap = new System.Windows.Forms.Button();
            this.busyIndicator1 = new busyIndicator();
            this.panelOnDevice = new System.Windows.Forms.Panel();
            this.labelErrorStart = new System.Windows.Forms.Label();
            this.buttonExplore = new System.Windows.Forms.Button();
            this.buttonUninstall = new System.Windows.Forms.Button();
            this.buttonKill = new System.Windows.Forms.Button();
            this.buttonLaunch = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelInstalls.SuspendLayout();
            this.panelOnDevice.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pictureBox1.Location = new System.Drawing.Point(22, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(85, 85);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // labelAppName
            // 
            this.labelAppName.AutoSize = true;
            this.labelAppName.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAppName.Location = new System.Drawing.Point(122, 14);
            this.labelAppName.Name = "labelAppName";
            this.labelAppName.Size = new System.Drawing.Size(57, 21);
            this.labelAppName.TabIndex = 1;
            this.labelAppName.Text = "label1";
            // 
            // labelPublisher
            // 
            this.labelPublisher.AutoSize = true;
            this.labelPublisher.Location = new System.Drawing.Point(123, 44);
            this.labelPublisher.Name = "labelPublisher";
            this.labelPublisher.Size = new System.Drawing.Size(38, 13);
            this.labelPublisher.TabIndex = 2;
            this.labelPublisher.Text = "label1";
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(123, 67);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(320, 50);
            this.labelDescription.TabIndex = 3;
            this.labelDescription.Text = "label1";
            // 
            // panelInstalls
            // 
            this.panelInstalls.Controls.Add(this.labelState);
            this.panelInstalls.Controls.Add(this.buttonCleanInstall);
            this.panelInstalls.Controls.Add(this.buttonInstallXap);
            this.panelInstalls.Controls.Add(this.busyIndicator1);
            this.panelInstalls.Location = new System.Drawing.Point(79, 105);
            this.panelInstalls.Name = "panelInstalls";
            this.panelInstalls.Size = new System.Drawing.Size(423, 83);
            this.panelInstalls.TabIndex = 9;
            // 
            // labelState
            // 
            this.labelState.AutoSize = true;
            this.labelState.Location = new System.Drawing.Point(42, 67);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(0, 13);
            this.labelState.TabIndex = 12;
            // 
            // buttonCleanInstall
            // 
            this.buttonCleanInstall.Location = new System.Drawing.Point(47, 28);
            this.buttonCleanInstall.Name = "buttonCleanInstall";
            this.buttonCleanInstall.Size = new System.Drawing.Size(136, 26);
            this.buttonCleanInstall.TabIndex = 10;
            this.buttonCleanInstall.Text = "install clearing data";
            this.buttonCleanInstall.UseVisualStyleBackColor = true;
            this.buttonCleanInstall.Click += new System.EventHandler(this.buttonCleanInstall_Click);
            // 
            // buttonInstallXap
            // 
            this.buttonInstallXap.Location = new System.Drawing.Point(189, 28);
            this.buttonInstallXap.Name = "buttonInstallXap";
            this.buttonInstallXap.Size = new System.Drawing.Size(229, 26);
            this.buttonInstallXap.TabIndex = 9;
            this.buttonInstallXap.Text = "install or update application";
            this.buttonInstallXap.UseVisualStyleBackColor = true;
            this.buttonInstallXap.Click += new System.EventHandler(this.buttonInstallXap_Click);
            // 
            // busyIndicator1
            // 
            this.busyIndicator1.Busy = true;
            this.busyIndicator1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.busyIndicator1.Location = new System.Drawing.Point(31, 8);
            this.busyIndicator1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.busyIndicator1.Message = "Wait for operation completion...";
            this.busyIndicator1.Name = "busyIndicator1";
            this.busyIndicator1.Size = new System.Drawing.Size(390, 60);
            this.busyIndicator1.TabIndex = 11;
            this.busyIndicator1.Visible = false;
            // 
            // panelOnDevice
            // 
            this.panelOnDevice.Controls.Add(this.labelErrorStart);
            this.panelOnDevice.Controls.Add(this.buttonExplore);
            this.panelOnDevice.Controls.Add(this.buttonUninstall);
            this.panelOnDevice.Controls.Add(this.buttonKill);
            this.panelOnDevice.Controls.Add(this.buttonLaunch);
            this.panelOnDevice.Location = new System.Drawing.Point(79, 188);
            this.panelOnDevice.Name = "panelOnDevice";
            this.panelOnDevice.Size = new System.Drawing.Size(423, 90);
            this.panelOnDevice.TabIndex = 10;
            // 
            // labelErrorStart
            // 
            this.labelErrorStart.AutoSize = true;
            this.labelErrorStart.Location = new System.Drawing.Point(46, 9);
            this.labelErrorStart.Name = "labelErrorStart";
            this.labelErrorStart.Size = new System.Drawing.Size(0, 13);
            this.labelErrorStart.TabIndex = 4;
            // 
            // buttonExplore
            // 
            this.buttonExplore.Location = new System.Drawing.Point(47, 61);
            this.buttonExplore.Name = "buttonExplore";
            this.buttonExplore.Size = new System.Drawing.Size(371, 26);
            this.buttonExplore.TabIndex = 3;
            this.buttonExplore.Text = "explore isolated storage";
            this.buttonExplore.UseVisualStyleBackColor = true;
            this.buttonExplore.Click += new System.EventHandler(this.buttonExplore_Click);
            // 
            // buttonUninstall
            // 
            this.buttonUninstall.Location = new System.Drawing.Point(318, 29);
            this.buttonUninstall.Name = "buttonUninstall";
            this.buttonUninstall.Size = new System.Drawing.Size(100, 26);
            this.buttonUninstall.TabIndex = 2;
            this.buttonUninstall.Text = "uninstall";
            this.buttonUninstall.UseVisualStyleBackColor = true;
            this.buttonUninstall.Click += new System.EventHandler(this.buttonUninstall_Click);
            // 
            // buttonKill
            // 
            this.buttonKill.Location = new System.Drawing.Point(180, 29);
            this.buttonKill.Name = "buttonKill";
            this.buttonKill.Size = new System.Drawing.Size(131, 26);
            this.buttonKill.TabIndex = 1;
            this.buttonKill.Text = "kill";
            this.buttonKill.UseVisualStyleBackColor = true;
            this.buttonKill.Click += new System.EventHandler(this.buttonKill_Click);
            // 
            // buttonLaunch
            // 
            this.buttonLaunch.Location = new System.Drawing.Point(47, 29);
            this.buttonLaunch.Name = "buttonLaunch";
            this.buttonLaunch.Size = new System.Drawing.Size(131, 26);
            this.buttonLaunch.TabIndex = 0;
            this.buttonLaunch.Text = "launch";
            this.buttonLaunch.UseVisualStyleBackColor = true;
            this.buttonLaunch.Click += new System.EventHandler(this.buttonLaunch_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(160, 140);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(237, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "xap from marketplace coming in future versions...";
            // 
            // xapData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelOnDevice);
            this.Controls.Add(this.panelInstalls);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.labelPublisher);
            this.Controls.Add(this.labelAppName);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "xapData";
            this.Size = new System.Drawing.Size(502, 281);
            this.Load += new System.EventHandler(this.xapData_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelInstalls.ResumeLayout(false);
            this.panelInstalls.PerformLayout();
            this.panelOnDevice.ResumeLayout(false);
            this.panelOnDevice.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        public xapData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The busy state is read from the indicator's visibility; setting it goes through SetBusy
        /// so worker threads can use it.
        /// </summary>
        private bool IsBusy
        {
            get
            {
                return busyIndicator1.Visible;
            }
            set
            {
                SetBusy(value);
            }
        }
        private void SetBusy(object value)
        {
            // Worker threads call this too. Invoke blocks the worker until the UI thread re-enters
            // this method, where InvokeRequired is false.
            if (this.InvokeRequired)
            {
                wfProgram.oDelegate oDel = new wfProgram.oDelegate(SetBusy);
                this.Invoke(oDel, new object[] { value });
                return;
            }

            if ((bool)value)
            {
                labelState.Visible = false;
                busyIndicator1.Visible = true;
            }
            else
            {
                // Hiding the indicator reveals labelState, which SetMessage keeps in step with the
                // last status text.
                labelState.Visible = true;
                busyIndicator1.Visible = false;
            }
        }
        private void SetMessage(object value)
        {
            if (this.InvokeRequired)
            {
                wfProgram.oDelegate oDel = new wfProgram.oDelegate(SetMessage);
                this.Invoke(oDel, new object[] { value });
                return;
            }

            // Both targets get the text, so the last message stays readable after the indicator
            // hides.
            labelState.Text = (string)value;
            busyIndicator1.Message = (string)value;
        }
        private string StatusMessage
        {
            get
            {
                return busyIndicator1.Message;
            }
            set
            {
                SetMessage(value);
            }
        }

        /// <summary>
        /// _appOnDevice is replaced on every InitAdvanced call and is null while the application is
        /// not on the device.
        /// </summary>
        public Device _device { get; private set; }
        public XapFile _data { get; private set; }
        public RemoteApplication _appOnDevice { get; private set; }

        public event wfProgram.ApplicationSelectedDelegate OnRequestIsolatedStorage;

        public void Init(Device device, XapFile data)
        {
            _device = device;
            _data = data;

            if (_device != null && _data != null)
            {
                labelAppName.Text = data.Name;
                try
                {
                    // The image is copied into a new Bitmap and the original disposed, so the icon
                    // file is not kept open. Any load failure falls back to a built-in image.
                    using (Image icon = Image.FromFile(Path.Combine(data.FilePath, data.Icon)))
                        pictureBox1.Image = new Bitmap(icon);
                }
                catch
                {
                    pictureBox1.Image = wfFormElements.Properties.Resources.wp;
                }

                labelPublisher.Text = data.Author + " (" + data.Publisher + ")";
                labelDescription.Text = data.Description;
                labelState.Text = "";

                // Install actions are offered only when the package folder holds Application.xap.
                panelInstalls.Visible = File.Exists(Path.Combine(data.FilePath, "Application.xap"));

                //show data from the device
                InitAdvanced(_data.Guid);
            }
        }

        private void xapData_Load(object sender, EventArgs e)
        {
            // Keeps the indicator above the install buttons it overlaps whenever it is shown.
            busyIndicator1.BringToFront();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
        }

        private void buttonInstallXap_Click(object sender, EventArgs e)
        {
            // Busy is set on the UI thread before the worker starts, so the indicator appears at
            // once; the worker clears it when it finishes.
            IsBusy = true;
            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(UpdateApp));
            t.Start();
        }

        private void buttonCleanInstall_Click(object sender, EventArgs e)
        {
            IsBusy = true;
            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(InstallApp));
            t.Start();
        }

        private void UpdateApp()
        {
            RemoteApplication oldApp = null;

            try
            {
                // A lookup that throws is treated like null, so the application counts as not
                // installed and the install path is taken.
                oldApp = _device.GetApplication(_data.Guid);
            }
            catch
            {

            }

            if (oldApp == null)
            {
                StatusMessage = "Installing application...";
                try
                {
                    oldApp = _device.InstallApplication(_data.Guid, Guid.Empty, _data.Genre, "ApplicationIcon.png", Path.Combine(_data.FilePath, "Application.xap"));
                    StatusMessage = "Application installed correctly!";
                }
                catch (Exception ex)
                {
                    StatusMessage = "Error installing application: " + errorsDictionary.GetErrorDescription(ex.Message);
                }
            }
            else
            {
                StatusMessage = "Updating application...";
                try
                {
                    oldApp.UpdateApplication(_data.Genre, "ApplicationIcon.png", Path.Combine(_data.FilePath, "Application.xap"));
                    StatusMessage = "Application updated correctly!";
                }
                catch (Exception ex)
                {
                    StatusMessage = "Error updating application: " + errorsDictionary.GetErrorDescription(ex.Message);
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Same call as the install branch of UpdateApp, after an installed copy is removed with
        /// its data. Errors go to the status line, and the busy state is always cleared.
        /// </summary>
        private void InstallApp()
        {
            try
            {
                // Removing the installed copy first makes this a fresh install, which is what the
                // "install clearing data" button offers.
                if (_device.IsApplicationInstalled(_data.Guid))
                    _device.GetApplication(_data.Guid).Uninstall();
                _device.InstallApplication(_data.Guid, Guid.Empty, _data.Genre, "ApplicationIcon.png", Path.Combine(_data.FilePath, "Application.xap"));
                StatusMessage = "Application installed correctly!";
            }
            catch (Exception ex)
            {
                StatusMessage = "Error installing application: " + errorsDictionary.GetErrorDescription(ex.Message);
            }
            IsBusy = false;
        }

        private void busyIndicator1_Load(object sender, EventArgs e)
        {

        }

    
        /// <summary>
        /// Lookup errors are swallowed: a failed lookup, like a null result, counts as not on the
        /// device and hides the panel.
        /// </summary>
        internal void InitAdvanced(Guid prodId)
        {
            RemoteApplication application = null;
            try
            {
                application = _device.GetApplication(prodId);
            }
            catch
            {
            }
            InitAdvanced(application);
        }

        internal void InitAdvanced(RemoteApplication oAppData)
        {
            // Runs on the UI thread, both from Init and from the timer via BeginInvoke, since it
            // touches controls.
            _appOnDevice = oAppData;

            if (oAppData!=null)
            {
                panelOnDevice.Visible = true;

                // Exactly one of launch and kill is enabled, chosen by whether the application was
                // running at this refresh.
                if (oAppData.IsRunning())
                {
                    buttonKill.Enabled = true;
                    buttonLaunch.Enabled = false;
                }
                else
                {
                    buttonKill.Enabled = false;
                    buttonLaunch.Enabled = true;
                }
            }
            else
            {
                panelOnDevice.Visible = false;
            }

            if (refreshTimer == null)
            {
                // Created only once. It first fires after 10,000 ms and then every 10,000 ms, and
                // later calls leave it as is.
                refreshTimer = new System.Threading.Timer(new System.Threading.TimerCallback(InitAdvancedTimer), 1, 10 * 1000, 10 * 1000);
            }
        }

        /// <summary>
        /// Re-queries the device by product guid and does nothing before Init has set the data.
        /// The timer fires on a pool thread, so the work is passed to the UI thread.
        /// </summary>
        internal void InitAdvancedTimer(object state)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the call without making the pool thread wait for the UI
                // thread.
                this.BeginInvoke(new wfProgram.oDelegate(InitAdvancedTimer), state);
                return;
            }

            if (_data != null)
            {
                InitAdvanced(_data.Guid);
            }
        }

        private void buttonLaunch_Click(object sender, EventArgs e)
        {
            try
            {
                // _appOnDevice is from the latest refresh, up to ten seconds old. This button is
                // reachable only while panelOnDevice is visible, which requires it to be non-null.
                _appOnDevice.Launch();
                ShowResult("Operation completed");
            }
            catch (Exception ex)
            {
                ShowResult(errorsDictionary.GetErrorDescription(ex.Message));
            }
        }

        private void ShowResult(string message)
        {
            // Sets the label directly; its callers are click handlers already on the UI thread.
            labelErrorStart.Text = message;
        }

        private void buttonKill_Click(object sender, EventArgs e)
        {
            try
            {
                _appOnDevice.TerminateRunningInstances();
                ShowResult("Operation completed");
            }
            catch (Exception ex)
            {
                ShowResult(errorsDictionary.GetErrorDescription(ex.Message));
            }
        }

        private void buttonUninstall_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to uninstall the application '" + _data.Name + "' from the device?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    _appOnDevice.Uninstall();
                    // panelOnDevice stays visible until the next refresh finds the application
                    // gone.
                    ShowResult("Operation completed");
                }
                catch (Exception ex)
                {
                    ShowResult(errorsDictionary.GetErrorDescription(ex.Message));
                }
            }
        }

        private void buttonExplore_Click(object sender, EventArgs e)
        {
            // Does nothing without subscribers. Handlers receive the package data, not the
            // device-side application.
            if (OnRequestIsolatedStorage != null)
            {
                OnRequestIsolatedStorage(_data);
            }
        }
    }
}
