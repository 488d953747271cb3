namespace wFormPowerTools
{
    partial class fileInfo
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
            this.labelName = new System.Windows.Forms.Label();
            this.labelDetails = new System.Windows.Forms.Label();
            this.buttonDownload = new System.Windows.Forms.Button();
            this.labelOpenFile = new System.Windows.Forms.LinkLabel();
            this.labelOpenFolder = new System.Windows.Forms.LinkLabel();
            this.buttonUpload = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.labelState = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelName.Location = new System.Drawing.Point(3, 3);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(0, 21);
            this.labelName.TabIndex = 0;
            // 
            // labelDetails
            // 
            this.labelDetails.AutoSize = true;
            this.labelDetails.Location = new System.Drawing.Point(4, 33);
            this.labelDetails.Name = "labelDetails";
            this.labelDetails.Size = new System.Drawing.Size(0, 13);
            this.labelDetails.TabIndex = 1;
            // 
            // buttonDownload
            // 
            this.buttonDownload.Location = new System.Drawing.Point(7, 60);
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Size = new System.Drawing.Size(180, 26);
            this.buttonDownload.TabIndex = 2;
            this.buttonDownload.Text = "download to local cache";
            this.buttonDownload.UseVisualStyleBackColor = true;
            this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
            // 
            // labelOpenFile
            // 
            this.labelOpenFile.AutoSize = true;
            this.labelOpenFile.Location = new System.Drawing.Point(200, 66);
            this.labelOpenFile.Name = "labelOpenFile";
            this.labelOpenFile.Size = new System.Drawing.Size(52, 13);
            this.labelOpenFile.TabIndex = 3;
            this.labelOpenFile.TabStop = true;
            this.labelOpenFile.Text = "open file";
            this.labelOpenFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelOpenFile_LinkClicked);
            // 
            // labelOpenFolder
            // 
            this.labelOpenFolder.AutoSize = true;
            this.labelOpenFolder.Location = new System.Drawing.Point(270, 66);
            this.labelOpenFolder.Name = "labelOpenFolder";
            this.labelOpenFolder.Size = new System.Drawing.Size(66, 13);
            this.labelOpenFolder.TabIndex = 4;
            this.labelOpenFolder.TabStop = true;
            this.labelOpenFolder.Text = "open folder";
            this.labelOpenFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelOpenFolder_LinkClicked);
            // 
            // buttonUpload
            // 
            this.buttonUpload.Location = new System.Drawing.Point(7, 92);
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new System.Drawing.Size(180, 26);
            this.buttonUpload.TabIndex = 5;
            this.buttonUpload.Text = "put a local file here...";
            this.buttonUpload.UseVisualStyleBackColor = true;
            this.buttonUpload.Click += new System.EventHandler(this.buttonUpload_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(7, 124);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(180, 26);
            this.buttonDelete.TabIndex = 6;
            this.buttonDelete.Text = "delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // labelState
            // 
            this.labelState.Location = new System.Drawing.Point(4, 160);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(400, 60);
            this.labelState.TabIndex = 7;
            // 
            // fileInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonUpload);
            this.Controls.Add(this.labelOpenFolder);
            this.Controls.Add(this.labelOpenFile);
            this.Controls.Add(this.buttonDownload);
            this.Controls.Add(this.labelDetails);
            this.Controls.Add(this.labelName);
            this.Name = "fileInfo";
            this.Size = new System.Drawing.Size(415, 330);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelDetails;
        private System.Windows.Forms.Button buttonDownload;
        private System.Windows.Forms.LinkLabel labelOpenFile;
        private System.Windows.Forms.LinkLabel labelOpenFolder;
        private System.Windows.Forms.Button buttonUpload;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Label labelState;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
