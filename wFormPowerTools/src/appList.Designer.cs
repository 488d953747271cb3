namespace wFormPowerTools
{
    partial class appList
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("from Marketplace", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Homebrew apps", System.Windows.Forms.HorizontalAlignment.Left);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(appList));
            this.listView1 = new System.Windows.Forms.ListView();
            this.colIcon = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colAppId = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colAppName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonRefreshFromDevice = new System.Windows.Forms.Button();
            this.xapData1 = new wFormPowerTools.xapData();
            this.buttonRefreshFromCache = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colIcon,
            this.colAppId,
            this.colAppName});
            this.listView1.FullRowSelect = true;
            listViewGroup1.Header = "from Marketplace";
            listViewGroup1.Name = "groupMarketPlace";
            listViewGroup2.Header = "Homebrew apps";
            listViewGroup2.Name = "groupHomeBrew";
            this.listView1.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.LargeImageList = this.imageList1;
            this.listView1.Location = new System.Drawing.Point(3, 3);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(341, 393);
            this.listView1.SmallImageList = this.imageList1;
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // colIcon
            // 
            this.colIcon.Text = "";
            this.colIcon.Width = 39;
            // 
            // colAppId
            // 
            this.colAppId.Text = "Id";
            this.colAppId.Width = 0;
            // 
            // colAppName
            // 
            this.colAppName.Text = "Application";
            this.colAppName.Width = 271;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "wp.ico");
            // 
            // buttonRefreshFromDevice
            // 
            this.buttonRefreshFromDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRefreshFromDevice.Location = new System.Drawing.Point(183, 402);
            this.buttonRefreshFromDevice.Name = "buttonRefreshFromDevice";
            this.buttonRefreshFromDevice.Size = new System.Drawing.Size(161, 24);
            this.buttonRefreshFromDevice.TabIndex = 3;
            this.buttonRefreshFromDevice.Text = "refresh from device";
            this.buttonRefreshFromDevice.UseVisualStyleBackColor = true;
            this.buttonRefreshFromDevice.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // xapData1
            // 
            this.xapData1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xapData1.Location = new System.Drawing.Point(350, 3);
            this.xapData1.Name = "xapData1";
            this.xapData1.TabIndex = 2;
            this.xapData1.Visible = false;
            // 
            // buttonRefreshFromCache
            // 
            this.buttonRefreshFromCache.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRefreshFromCache.Location = new System.Drawing.Point(3, 402);
            this.buttonRefreshFromCache.Name = "buttonRefreshFromCache";
            this.buttonRefreshFromCache.Size = new System.Drawing.Size(161, 24);
            this.buttonRefreshFromCache.TabIndex = 4;
            this.buttonRefreshFromCache.Text = "refresh from cache";
            this.buttonRefreshFromCache.UseVisualStyleBackColor = true;
            this.buttonRefreshFromCache.Click += new System.EventHandler(this.buttonRefreshFromCache_Click);
            // 
            // appList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonRefreshFromCache);
            this.Controls.Add(this.buttonRefreshFromDevice);
            this.Controls.Add(this.xapData1);
            this.Controls.Add(this.listView1);
            this.Name = "appList";
            this.Size = new System.Drawing.Size(968, 429);
            this.Load += new System.EventHandler(this.appList_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ColumnHeader colIcon;
        private System.Windows.Forms.ColumnHeader colAppId;
        private System.Windows.Forms.ColumnHeader colAppName;
        private xapData xapData1;
        private System.Windows.Forms.Button buttonRefreshFromDevice;
        private System.Windows.Forms.Button buttonRefreshFromCache;
    }
}
