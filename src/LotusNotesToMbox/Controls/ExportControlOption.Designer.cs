namespace LotusNotesToMbox.Controls
{
    partial class ExportControlOption
    {
        #region Component Designer generated code

        /// <summary>
        /// Creates the export screen's controls: the file list with its buttons, the destination,
        /// the folder-hierarchy choice, the progress labels, and Export and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainPanel = new System.Windows.Forms.Panel();
            this.PnlTopPanel = new System.Windows.Forms.Panel();
            this.lblTextForDisplay = new System.Windows.Forms.Label();
            this.lblSelectNSFFile = new System.Windows.Forms.Label();
            this.btnBrowseSrs = new System.Windows.Forms.Button();
            this.btnBrowseFolder = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.dgvNsfFile = new System.Windows.Forms.DataGridView();
            this.FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblFiles = new System.Windows.Forms.Label();
            this.lblFileCount = new System.Windows.Forms.Label();
            this.lblSelectDestPath = new System.Windows.Forms.Label();
            this.txDestinationPath = new System.Windows.Forms.TextBox();
            this.btnBrowseDetn = new System.Windows.Forms.Button();
            this.grpBxOption = new System.Windows.Forms.GroupBox();
            this.lblMainTainFolderHierchy = new System.Windows.Forms.Label();
            this.rdbFolderYes = new System.Windows.Forms.RadioButton();
            this.rdbFolderNo = new System.Windows.Forms.RadioButton();
            this.grpBxCountDetails = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblCurrentFolder = new System.Windows.Forms.Label();
            this.lblCurrentFolderPath = new System.Windows.Forms.Label();
            this.lblFolders = new System.Windows.Forms.Label();
            this.lblFolderCount = new System.Windows.Forms.Label();
            this.lblMails = new System.Windows.Forms.Label();
            this.lblEmailCount = new System.Windows.Forms.Label();
            this.lblMigratedFile = new System.Windows.Forms.Label();
            this.lblMigratedFileName = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.dgvNsfFile)).BeginInit();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // PnlTopPanel
            // 
            this.PnlTopPanel.Controls.Add(this.lblTextForDisplay);
            this.PnlTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.PnlTopPanel.Name = "PnlTopPanel";
            this.PnlTopPanel.Size = new System.Drawing.Size(677, 24);
            // 
            // lblTextForDisplay
            // 
            this.lblTextForDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTextForDisplay.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblTextForDisplay.Name = "lblTextForDisplay";
            this.lblTextForDisplay.Text = "Export Lotus Notes databases (.nsf) into MBOX files";
            this.lblTextForDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSelectNSFFile
            // 
            this.lblSelectNSFFile.Location = new System.Drawing.Point(8, 8);
            this.lblSelectNSFFile.Name = "lblSelectNSFFile";
            this.lblSelectNSFFile.Size = new System.Drawing.Size(150, 20);
            this.lblSelectNSFFile.Text = "Databases to export:";
            // 
            // btnBrowseSrs
            // 
            this.btnBrowseSrs.Location = new System.Drawing.Point(470, 30);
            this.btnBrowseSrs.Name = "btnBrowseSrs";
            this.btnBrowseSrs.Size = new System.Drawing.Size(95, 24);
            this.btnBrowseSrs.Text = "Browse...";
            this.btnBrowseSrs.Click += new System.EventHandler(this.btnBrowseSrs_Click_1);
            // 
            // btnBrowseFolder
            // 
            this.btnBrowseFolder.Location = new System.Drawing.Point(470, 58);
            this.btnBrowseFolder.Name = "btnBrowseFolder";
            this.btnBrowseFolder.Size = new System.Drawing.Size(95, 24);
            this.btnBrowseFolder.Text = "Folder...";
            this.btnBrowseFolder.Click += new System.EventHandler(this.btnBrowseFolder_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(470, 86);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(95, 24);
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // dgvNsfFile
            // 
            this.dgvNsfFile.AllowUserToAddRows = false;
            this.dgvNsfFile.AllowUserToDeleteRows = false;
            this.dgvNsfFile.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvNsfFile.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FileName});
            this.dgvNsfFile.Location = new System.Drawing.Point(8, 30);
            this.dgvNsfFile.MultiSelect = false;
            this.dgvNsfFile.Name = "dgvNsfFile";
            this.dgvNsfFile.ReadOnly = true;
            this.dgvNsfFile.RowHeadersVisible = false;
            this.dgvNsfFile.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvNsfFile.Size = new System.Drawing.Size(455, 90);
            // 
            // FileName
            // 
            this.FileName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FileName.HeaderText = "File Name";
            this.FileName.Name = "FileName";
            this.FileName.ReadOnly = true;
            // 
            // lblFiles
            // 
            this.lblFiles.Location = new System.Drawing.Point(570, 34);
            this.lblFiles.Name = "lblFiles";
            this.lblFiles.Size = new System.Drawing.Size(60, 18);
            this.lblFiles.Text = "Files:";
            // 
            // lblFileCount
            // 
            this.lblFileCount.Location = new System.Drawing.Point(630, 34);
            this.lblFileCount.Name = "lblFileCount";
            this.lblFileCount.Size = new System.Drawing.Size(40, 18);
            this.lblFileCount.Text = "0";
            // 
            // lblSelectDestPath
            // 
            this.lblSelectDestPath.Location = new System.Drawing.Point(8, 129);
            this.lblSelectDestPath.Name = "lblSelectDestPath";
            this.lblSelectDestPath.Size = new System.Drawing.Size(110, 20);
            this.lblSelectDestPath.Text = "Destination:";
            // 
            // txDestinationPath
            // 
            this.txDestinationPath.Location = new System.Drawing.Point(120, 126);
            this.txDestinationPath.Name = "txDestinationPath";
            this.txDestinationPath.ReadOnly = true;
            this.txDestinationPath.Size = new System.Drawing.Size(343, 22);
            // 
            // btnBrowseDetn
            // 
            this.btnBrowseDetn.Location = new System.Drawing.Point(470, 125);
            this.btnBrowseDetn.Name = "btnBrowseDetn";
            this.btnBrowseDetn.Size = new System.Drawing.Size(95, 24);
            this.btnBrowseDetn.Text = "Browse...";
            this.btnBrowseDetn.Click += new System.EventHandler(this.btnBrowseDetn_Click);
            // 
            // grpBxOption
            // 
            this.grpBxOption.Controls.Add(this.lblMainTainFolderHierchy);
            this.grpBxOption.Controls.Add(this.rdbFolderYes);
            this.grpBxOption.Controls.Add(this.rdbFolderNo);
            this.grpBxOption.Location = new System.Drawing.Point(8, 154);
            this.grpBxOption.Name = "grpBxOption";
            this.grpBxOption.Size = new System.Drawing.Size(662, 44);
            this.grpBxOption.Text = "Option";
            // 
            // lblMainTainFolderHierchy
            // 
            this.lblMainTainFolderHierchy.Location = new System.Drawing.Point(8, 18);
            this.lblMainTainFolderHierchy.Name = "lblMainTainFolderHierchy";
            this.lblMainTainFolderHierchy.Size = new System.Drawing.Size(200, 20);
            this.lblMainTainFolderHierchy.Text = "Maintain folder hierarchy:";
            // 
            // rdbFolderYes
            // 
            this.rdbFolderYes.Location = new System.Drawing.Point(220, 16);
            this.rdbFolderYes.Name = "rdbFolderYes";
            this.rdbFolderYes.Size = new System.Drawing.Size(60, 22);
            this.rdbFolderYes.Text = "Yes";
            // 
            // rdbFolderNo
            // 
            this.rdbFolderNo.Checked = true;
            this.rdbFolderNo.Location = new System.Drawing.Point(290, 16);
            this.rdbFolderNo.Name = "rdbFolderNo";
            this.rdbFolderNo.Size = new System.Drawing.Size(60, 22);
            this.rdbFolderNo.TabStop = true;
            this.rdbFolderNo.Text = "No";
            this.rdbFolderNo.CheckedChanged += new System.EventHandler(this.rdbFolderNo_CheckedChanged);
            // 
            // grpBxCountDetails
            // 
            this.grpBxCountDetails.Controls.Add(this.tableLayoutPanel);
            this.grpBxCountDetails.Location = new System.Drawing.Point(8, 202);
            this.grpBxCountDetails.Name = "grpBxCountDetails";
            this.grpBxCountDetails.Size = new System.Drawing.Size(662, 96);
            this.grpBxCountDetails.Text = "Export details";
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.lblMigratedFile, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.lblMigratedFileName, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.lblCurrentFolder, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.lblCurrentFolderPath, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.lblFolders, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.lblFolderCount, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.lblMails, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.lblEmailCount, 1, 3);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 4;
            // 
            // lblMigratedFile
            // 
            this.lblMigratedFile.AutoSize = true;
            this.lblMigratedFile.Name = "lblMigratedFile";
            this.lblMigratedFile.Text = "File:";
            // 
            // lblMigratedFileName
            // 
            this.lblMigratedFileName.AutoSize = true;
            this.lblMigratedFileName.Name = "lblMigratedFileName";
            // 
            // lblCurrentFolder
            // 
            this.lblCurrentFolder.AutoSize = true;
            this.lblCurrentFolder.Name = "lblCurrentFolder";
            this.lblCurrentFolder.Text = "Current folder:";
            // 
            // lblCurrentFolderPath
            // 
            this.lblCurrentFolderPath.AutoSize = true;
            this.lblCurrentFolderPath.Name = "lblCurrentFolderPath";
            // 
            // lblFolders
            // 
            this.lblFolders.AutoSize = true;
            this.lblFolders.Name = "lblFolders";
            this.lblFolders.Text = "Folders:";
            // 
            // lblFolderCount
            // 
            this.lblFolderCount.AutoSize = true;
            this.lblFolderCount.Name = "lblFolderCount";
            this.lblFolderCount.Text = "0";
            // 
            // lblMails
            // 
            this.lblMails.AutoSize = true;
            this.lblMails.Name = "lblMails";
            this.lblMails.Text = "Mails:";
            // 
            // lblEmailCount
            // 
            this.lblEmailCount.AutoSize = true;
            this.lblEmailCount.Name = "lblEmailCount";
            this.lblEmailCount.Text = "0";
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnExport);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(677, 34);
            // 
            // btnExport
            // 
            this.btnExport.Enabled = false;
            this.btnExport.Location = new System.Drawing.Point(470, 4);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(95, 26);
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(575, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 26);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.lblSelectNSFFile);
            this.mainPanel.Controls.Add(this.dgvNsfFile);
            this.mainPanel.Controls.Add(this.btnBrowseSrs);
            this.mainPanel.Controls.Add(this.btnBrowseFolder);
            this.mainPanel.Controls.Add(this.btnRemove);
            this.mainPanel.Controls.Add(this.lblFiles);
            this.mainPanel.Controls.Add(this.lblFileCount);
            this.mainPanel.Controls.Add(this.lblSelectDestPath);
            this.mainPanel.Controls.Add(this.txDestinationPath);
            this.mainPanel.Controls.Add(this.btnBrowseDetn);
            this.mainPanel.Controls.Add(this.grpBxOption);
            this.mainPanel.Controls.Add(this.grpBxCountDetails);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Name = "mainPanel";
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // ExportControlOption
            // 
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.PnlTopPanel);
            this.Font = new System.Drawing.Font("Tahoma", 9F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "ExportControlOption";
            this.Size = new System.Drawing.Size(677, 344);
            ((System.ComponentModel.ISupportInitialize)(this.dgvNsfFile)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
