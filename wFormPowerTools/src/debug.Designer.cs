namespace wFormPowerTools
{
    partial class debug
    {
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonupload = new System.Windows.Forms.Button();
            this.buttondownload = new System.Windows.Forms.Button();
            this.buttonDebugSaveAs = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textDestination = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textSource = new System.Windows.Forms.TextBox();
            this.labelState = new System.Windows.Forms.Label();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.buttonIdRemoteApp = new System.Windows.Forms.Button();
            this.textAppId = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonAppLaunch = new System.Windows.Forms.Button();
            this.buttonGOToDebugIsolatedStorage = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonupload);
            this.groupBox1.Controls.Add(this.buttondownload);
            this.groupBox1.Controls.Add(this.buttonDebugSaveAs);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textDestination);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textSource);
            this.groupBox1.Location = new System.Drawing.Point(19, 24);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(701, 121);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "download a file from device";
            // 
            // buttonupload
            // 
            this.buttonupload.Location = new System.Drawing.Point(474, 88);
            this.buttonupload.Name = "buttonupload";
            this.buttonupload.Size = new System.Drawing.Size(94, 23);
            this.buttonupload.TabIndex = 7;
            this.buttonupload.Text = "upload";
            this.buttonupload.UseVisualStyleBackColor = true;
            this.buttonupload.Click += new System.EventHandler(this.buttonupload_Click);
            // 
            // buttondownload
            // 
            this.buttondownload.Location = new System.Drawing.Point(574, 88);
            this.buttondownload.Name = "buttondownload";
            this.buttondownload.Size = new System.Drawing.Size(111, 23);
            this.buttondownload.TabIndex = 6;
            this.buttondownload.Text = "download";
            this.buttondownload.UseVisualStyleBackColor = true;
            this.buttondownload.Click += new System.EventHandler(this.buttondownload_Click);
            // 
            // buttonDebugSaveAs
            // 
            this.buttonDebugSaveAs.Location = new System.Drawing.Point(655, 49);
            this.buttonDebugSaveAs.Name = "buttonDebugSaveAs";
            this.buttonDebugSaveAs.Size = new System.Drawing.Size(30, 22);
            this.buttonDebugSaveAs.TabIndex = 4;
            this.buttonDebugSaveAs.Text = "...";
            this.buttonDebugSaveAs.UseVisualStyleBackColor = true;
            this.buttonDebugSaveAs.Click += new System.EventHandler(this.buttonDebugSaveAs_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(23, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "local";
            // 
            // textDestination
            // 
            this.textDestination.Location = new System.Drawing.Point(85, 49);
            this.textDestination.Name = "textDestination";
            this.textDestination.Size = new System.Drawing.Size(564, 22);
            this.textDestination.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "remote";
            // 
            // textSource
            // 
            this.textSource.Location = new System.Drawing.Point(85, 21);
            this.textSource.Name = "textSource";
            this.textSource.Size = new System.Drawing.Size(564, 22);
            this.textSource.TabIndex = 0;
            this.textSource.Text = "\\Applications\\Data\\09125ea9-95de-469a-aedc-22e35389ab0a\\Data\\IsolatedStore\\Bac" +
    "kup\\CommsBackup.xml";
            // 
            // labelState
            // 
            this.labelState.AutoSize = true;
            this.labelState.Location = new System.Drawing.Point(61, 326);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(0, 13);
            this.labelState.TabIndex = 5;
            // 
            // buttonIdRemoteApp
            // 
            this.buttonIdRemoteApp.Location = new System.Drawing.Point(457, 30);
            this.buttonIdRemoteApp.Name = "buttonIdRemoteApp";
            this.buttonIdRemoteApp.Size = new System.Drawing.Size(67, 23);
            this.buttonIdRemoteApp.TabIndex = 8;
            this.buttonIdRemoteApp.Text = "try";
            this.buttonIdRemoteApp.UseVisualStyleBackColor = true;
            this.buttonIdRemoteApp.Click += new System.EventHandler(this.buttonIdRemoteApp_Click);
            // 
            // textAppId
            // 
            this.textAppId.Location = new System.Drawing.Point(17, 32);
            this.textAppId.Name = "textAppId";
            this.textAppId.Size = new System.Drawing.Size(425, 22);
            this.textAppId.TabIndex = 7;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonAppLaunch);
            this.groupBox2.Controls.Add(this.buttonGOToDebugIsolatedStorage);
            this.groupBox2.Controls.Add(this.textAppId);
            this.groupBox2.Controls.Add(this.buttonIdRemoteApp);
            this.groupBox2.Location = new System.Drawing.Point(19, 151);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(701, 92);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "remote app from id";
            // 
            // buttonAppLaunch
            // 
            this.buttonAppLaunch.Location = new System.Drawing.Point(457, 59);
            this.buttonAppLaunch.Name = "buttonAppLaunch";
            this.buttonAppLaunch.Size = new System.Drawing.Size(67, 23);
            this.buttonAppLaunch.TabIndex = 10;
            this.buttonAppLaunch.Text = "launch";
            this.buttonAppLaunch.UseVisualStyleBackColor = true;
            this.buttonAppLaunch.Click += new System.EventHandler(this.buttonAppLaunch_Click);
            // 
            // buttonGOToDebugIsolatedStorage
            // 
            this.buttonGOToDebugIsolatedStorage.Location = new System.Drawing.Point(530, 30);
            this.buttonGOToDebugIsolatedStorage.Name = "buttonGOToDebugIsolatedStorage";
            this.buttonGOToDebugIsolatedStorage.Size = new System.Drawing.Size(155, 23);
            this.buttonGOToDebugIsolatedStorage.TabIndex = 9;
            this.buttonGOToDebugIsolatedStorage.Text = "go to iso storage";
            this.buttonGOToDebugIsolatedStorage.UseVisualStyleBackColor = true;
            this.buttonGOToDebugIsolatedStorage.Click += new System.EventHandler(this.buttonGOToDebugIsolatedStorage_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 326);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "STATE:";
            // 
            // debug
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "debug";
            this.Size = new System.Drawing.Size(786, 354);
            this.Load += new System.EventHandler(this.debug_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonDebugSaveAs;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textDestination;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textSource;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Button buttondownload;
        private System.Windows.Forms.Label labelState;
        private System.Windows.Forms.Button buttonIdRemoteApp;
        private System.Windows.Forms.TextBox textAppId;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonGOToDebugIsolatedStorage;
        private System.Windows.Forms.Button buttonAppLaunch;
        private System.Windows.Forms.Button buttonupload;
    }
}
