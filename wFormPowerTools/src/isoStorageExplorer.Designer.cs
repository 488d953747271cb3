namespace wFormPowerTools
{
    partial class isoStorageExplorer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(isoStorageExplorer));
            this.labelTitle = new System.Windows.Forms.Label();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.labelBasePath = new System.Windows.Forms.Label();
            this.fileInfo1 = new wFormPowerTools.fileInfo();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.busyIndicator1 = new wFormPowerTools.busyIndicator();
            this.buttonReselect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(3, 9);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(68, 30);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "label1";
            this.labelTitle.Click += new System.EventHandler(this.labelTitle_Click);
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.treeView1.FullRowSelect = true;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(3, 76);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(406, 300);
            this.treeView1.TabIndex = 1;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder.png");
            this.imageList1.Images.SetKeyName(1, "document-text.png");
            // 
            // labelBasePath
            // 
            this.labelBasePath.AutoSize = true;
            this.labelBasePath.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBasePath.Location = new System.Drawing.Point(6, 45);
            this.labelBasePath.Name = "labelBasePath";
            this.labelBasePath.Size = new System.Drawing.Size(43, 17);
            this.labelBasePath.TabIndex = 2;
            this.labelBasePath.Text = "label1";
            // 
            // fileInfo1
            // 
            this.fileInfo1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileInfo1.labelOpenFileVisible = true;
            this.fileInfo1.labelOpenFolderVisible = true;
            this.fileInfo1.labelStateText = "";
            this.fileInfo1.Location = new System.Drawing.Point(415, 76);
            this.fileInfo1.Name = "fileInfo1";
            this.fileInfo1.Size = new System.Drawing.Size(415, 330);
            this.fileInfo1.TabIndex = 3;
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRefresh.Location = new System.Drawing.Point(350, 382);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(59, 24);
            this.buttonRefresh.TabIndex = 4;
            this.buttonRefresh.Text = "refresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // busyIndicator1
            // 
            this.busyIndicator1.Busy = true;
            this.busyIndicator1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.busyIndicator1.Location = new System.Drawing.Point(67, 185);
            this.busyIndicator1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.busyIndicator1.Message = "Wait for operation completion...";
            this.busyIndicator1.Name = "busyIndicator1";
            this.busyIndicator1.Size = new System.Drawing.Size(287, 60);
            this.busyIndicator1.TabIndex = 5;
            // 
            // buttonReselect
            // 
            this.buttonReselect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonReselect.Location = new System.Drawing.Point(247, 382);
            this.buttonReselect.Name = "buttonReselect";
            this.buttonReselect.Size = new System.Drawing.Size(97, 24);
            this.buttonReselect.TabIndex = 6;
            this.buttonReselect.Text = "select root";
            this.buttonReselect.UseVisualStyleBackColor = true;
            this.buttonReselect.Click += new System.EventHandler(this.buttonReselect_Click);
            // 
            // isoStorageExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonReselect);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.fileInfo1);
            this.Controls.Add(this.labelBasePath);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.busyIndicator1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "isoStorageExplorer";
            this.Size = new System.Drawing.Size(884, 409);
            this.Load += new System.EventHandler(this.isoStorageExplorer_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label labelBasePath;
        private fileInfo fileInfo1;
        private System.Windows.Forms.Button buttonRefresh;
        private busyIndicator busyIndicator1;
        private System.Windows.Forms.Button buttonReselect;
    }
}
