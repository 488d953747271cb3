namespace wFormPowerTools
{
    partial class mainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageApps = new System.Windows.Forms.TabPage();
            this.appList1 = new wFormPowerTools.appList();
            this.tabPageIsoStorage = new System.Windows.Forms.TabPage();
            this.isoStorageExplorer1 = new wFormPowerTools.isoStorageExplorer();
            this.tabPagePdf = new System.Windows.Forms.TabPage();
            this.isoStorageExplorerPdf = new wFormPowerTools.isoStorageExplorer();
            this.tabPageDebug = new System.Windows.Forms.TabPage();
            this.debug1 = new wFormPowerTools.debug();
            this.buttonLoadXap = new System.Windows.Forms.Button();
            this.labelState = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.tabControl1.SuspendLayout();
            this.tabPageApps.SuspendLayout();
            this.tabPageIsoStorage.SuspendLayout();
            this.tabPagePdf.SuspendLayout();
            this.tabPageDebug.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageApps);
            this.tabControl1.Controls.Add(this.tabPageIsoStorage);
            this.tabControl1.Controls.Add(this.tabPagePdf);
            this.tabControl1.Controls.Add(this.tabPageDebug);
            this.tabControl1.Location = new System.Drawing.Point(12, 44);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(984, 466);
            this.tabControl1.TabIndex = 2;
            // 
            // tabPageApps
            // 
            this.tabPageApps.Controls.Add(this.appList1);
            this.tabPageApps.Location = new System.Drawing.Point(4, 22);
            this.tabPageApps.Name = "tabPageApps";
            this.tabPageApps.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageApps.Size = new System.Drawing.Size(976, 440);
            this.tabPageApps.TabIndex = 0;
            this.tabPageApps.Text = "applications";
            this.tabPageApps.UseVisualStyleBackColor = true;
            // 
            // appList1
            // 
            this.appList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.appList1.Location = new System.Drawing.Point(3, 3);
            this.appList1.Name = "appList1";
            this.appList1.Size = new System.Drawing.Size(970, 434);
            this.appList1.TabIndex = 0;
            // 
            // tabPageIsoStorage
            // 
            this.tabPageIsoStorage.Controls.Add(this.isoStorageExplorer1);
            this.tabPageIsoStorage.Location = new System.Drawing.Point(4, 22);
            this.tabPageIsoStorage.Name = "tabPageIsoStorage";
            this.tabPageIsoStorage.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageIsoStorage.Size = new System.Drawing.Size(976, 440);
            this.tabPageIsoStorage.TabIndex = 1;
            this.tabPageIsoStorage.Text = "isolated storage";
            this.tabPageIsoStorage.UseVisualStyleBackColor = true;
            // 
            // isoStorageExplorer1
            // 
            this.isoStorageExplorer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.isoStorageExplorer1.Location = new System.Drawing.Point(3, 3);
            this.isoStorageExplorer1.Name = "isoStorageExplorer1";
            this.isoStorageExplorer1.Size = new System.Drawing.Size(970, 434);
            this.isoStorageExplorer1.TabIndex = 0;
            // 
            // tabPagePdf
            // 
            this.tabPagePdf.Controls.Add(this.isoStorageExplorerPdf);
            this.tabPagePdf.Location = new System.Drawing.Point(4, 22);
            this.tabPagePdf.Name = "tabPagePdf";
            this.tabPagePdf.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePdf.Size = new System.Drawing.Size(976, 440);
            this.tabPagePdf.TabIndex = 2;
            this.tabPagePdf.Text = "pdf files";
            this.tabPagePdf.UseVisualStyleBackColor = true;
            // 
            // isoStorageExplorerPdf
            // 
            this.isoStorageExplorerPdf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.isoStorageExplorerPdf.Location = new System.Drawing.Point(3, 3);
            this.isoStorageExplorerPdf.Name = "isoStorageExplorerPdf";
            this.isoStorageExplorerPdf.Size = new System.Drawing.Size(970, 434);
            this.isoStorageExplorerPdf.TabIndex = 0;
            // 
            // tabPageDebug
            // 
            this.tabPageDebug.Controls.Add(this.debug1);
            this.tabPageDebug.Location = new System.Drawing.Point(4, 22);
            this.tabPageDebug.Name = "tabPageDebug";
            this.tabPageDebug.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDebug.Size = new System.Drawing.Size(976, 440);
            this.tabPageDebug.TabIndex = 3;
            this.tabPageDebug.Text = "debug";
            this.tabPageDebug.UseVisualStyleBackColor = true;
            // 
            // debug1
            // 
            this.debug1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.debug1.Location = new System.Drawing.Point(3, 3);
            this.debug1.Name = "debug1";
            this.debug1.Size = new System.Drawing.Size(970, 434);
            this.debug1.TabIndex = 0;
            // 
            // buttonLoadXap
            // 
            this.buttonLoadXap.Location = new System.Drawing.Point(12, 12);
            this.buttonLoadXap.Name = "buttonLoadXap";
            this.buttonLoadXap.Size = new System.Drawing.Size(161, 26);
            this.buttonLoadXap.TabIndex = 0;
            this.buttonLoadXap.Text = "load xap file...";
            this.buttonLoadXap.UseVisualStyleBackColor = true;
            this.buttonLoadXap.Click += new System.EventHandler(this.buttonLoadXap_Click);
            // 
            // labelState
            // 
            this.labelState.AutoSize = true;
            this.labelState.Location = new System.Drawing.Point(185, 18);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(0, 13);
            this.labelState.TabIndex = 1;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "XAP files (*.xap)|*.xap|All files (*.*)|*.*";
            // 
            // mainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 522);
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.buttonLoadXap);
            this.Controls.Add(this.tabControl1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "mainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Power tools";
            this.Load += new System.EventHandler(this.mainForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageApps.ResumeLayout(false);
            this.tabPageIsoStorage.ResumeLayout(false);
            this.tabPagePdf.ResumeLayout(false);
            this.tabPageDebug.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageApps;
        private appList appList1;
        private System.Windows.Forms.TabPage tabPageIsoStorage;
        private isoStorageExplorer isoStorageExplorer1;
        private System.Windows.Forms.TabPage tabPagePdf;
        private isoStorageExplorer isoStorageExplorerPdf;
        private System.Windows.Forms.TabPage tabPageDebug;
        private debug debug1;
        private System.Windows.Forms.Button buttonLoadXap;
        private System.Windows.Forms.Label labelState;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
