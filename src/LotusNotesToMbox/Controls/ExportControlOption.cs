/*
 * Collects Lotus Notes NSF files into a grid, lets the user pick a destination folder and whether
 * to keep the folder hierarchy, and converts the listed files through NSFReader on thread-pool
 * threads. The export click reads the grid and options on the UI thread and starts the background
 * worker. The worker queues a ConvertNSFExec work item per file and waits on SingleEvent until the
 * shared busy counter drops to zero. Each work item makes a unique output folder, runs convertNSF
 * and sends progress (folder path, folder and email counts, file name) back to labels through
 * Invoke. Completion then restores this screen's controls, and RunWorkerCompleted turns the main
 * form's toolbar and menu back on.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using PrinoVex;
using Gadgets = PrinoVex.Gadgets;
using LotusNotesToMbox.Common;
using log4net;
using System.Configuration;

namespace LotusNotesToMbox.Controls
{
    /// <summary>
    /// Used to export to mbox.
    /// </summary>
    public partial class ExportControlOption : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Logger for errors caught in the grid, conversion, deletion and completion code; the
        /// browse and export handlers log through ExceptionLogger instead.
        /// </summary>
        ILog m_LogFile = LogManager.GetLogger("LogFile");

        public delegate void cancelButtonEventhandler(object sender, System.EventArgs e);
        public event cancelButtonEventhandler cancelExportEvent;

        /// <summary>
        /// Signatures for Invoke calls from worker threads: this one wraps Completion, the label
        /// delegates below wrap the label setters, and fileNameUpdate wraps updateName.
        /// </summary>
        public delegate void completionButtonEventhandler();
        public delegate void UpdateFolderCount(Label lbl, string count);
        public delegate void UpdateFolderPath(Label lbl, string path);

        public delegate void UpdateLableDel(Label lbl, string text);
        public delegate void fileNameUpdate(string name);
        string f_strDestToSave = null;

        #region Class variables & Constructor

        /// <summary>
        /// State shared by the UI thread and the worker threads. m_strDestPathToSave is set by the
        /// destination browser and read again at export. m_strNsfFilePath is overwritten for each
        /// file as it is queued.
        /// </summary>
        string m_strNsfFilePath, m_strDestPathToSave, m_strNsfName;

        /// <summary>
        /// Copied from rdbFolderYes at export, so pool threads do not have to read the control.
        /// </summary>
        bool m_maintainFolderHier;

        /// <summary>
        /// Number of queued files not yet finished. DoWork sets it to the file count, and each
        /// finished work item or failed queueing decrements it with Interlocked. The thread that
        /// brings it to zero sets SingleEvent.
        /// </summary>
        int m_siNumBusy = 0;

        /// <summary>
        /// Migration options passed to NSFReader.Convert.
        /// </summary>
        ArrayList m_strMigrationOption = new ArrayList();

        /// <summary>
        /// Signalled when m_siNumBusy reaches zero; DoWork blocks on it before calling Completion.
        /// </summary>
        private ManualResetEvent SingleEvent;

        FolderBrowserDialog f_openNsfFolderDialog = new FolderBrowserDialog();
        OpenFileDialog openNsfFileDialog = new OpenFileDialog();
        string[] strFileArrPath;
        /// <summary>
        /// Set to 1 while a path being added matches a row already in the grid, so addValueDataGrid
        /// skips that path.
        /// </summary>
        public static int intAlreadyListed = 0;
        DirectoryInfo f_dirInfo;
        FileInfo[] f_fileInfoArr; FileInfo f_fileInfo;
        string[] strFile;
        FolderBrowserDialog f_folderBrowseDialog = new FolderBrowserDialog();
        static int f_rowNumber;
        /// <summary>
        /// Count of grid rows shown in lblFileCount. It goes up by one per added row and down by
        /// one per removed row.
        /// </summary>
        int g_intFileCount = 0;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txDestinationPath;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Panel PnlTopPanel;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label lblSelectDestPath;
        private System.Windows.Forms.Label lblSelectNSFFile;
        private System.Windows.Forms.Button btnBrowseDetn;
        private System.Windows.Forms.Button btnBrowseSrs;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        internal System.Windows.Forms.RadioButton rdbFolderYes;
        internal System.Windows.Forms.RadioButton rdbFolderNo;
        private System.Windows.Forms.Label lblTextForDisplay;
        private System.Windows.Forms.GroupBox grpBxOption;
        private System.Windows.Forms.Label lblMainTainFolderHierchy;
        private System.Windows.Forms.GroupBox grpBxCountDetails;
        private System.Windows.Forms.Label lblMails;
        private System.Windows.Forms.Label lblFolders;
        private System.Windows.Forms.Label lblEmailCount;
        private System.Windows.Forms.Label lblFolderCount;
        public System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.Label lblCurrentFolderPath;
        private System.Windows.Forms.Label lblCurrentFolder;
        private System.Windows.Forms.Button btnBrowseFolder;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.DataGridView dgvNsfFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileName;
        private System.Windows.Forms.Label lblFiles;
        private System.Windows.Forms.Label lblFileCount;
        private System.Windows.Forms.Label lblMigratedFile;
        private System.Windows.Forms.Label lblMigratedFileName;


        public ExportControlOption()
        {
            InitializeComponent();
        }

        #endregion

        #region Function to update current folder path
        /// <summary>
        /// Label setters used as Invoke targets by the NSFReader event handlers; each runs on the
        /// UI thread and only replaces the label text.
        /// </summary>
        private void CurrentFolderPath(System.Windows.Forms.Label lbl, string path)
        {
            lbl.Text = path;
        }



        #region Function to update Folder Count

        private void UpdateFolderCnt(System.Windows.Forms.Label lbl, string Cnt)
        {
            lbl.Text = Cnt;
        }
        #endregion
        #region Function to update count
        private void UpdateLable(System.Windows.Forms.Label lbl, string text)
        {
            lbl.Text = text;
        }
        #endregion


        #endregion
        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void pnlBottom_Paint(object sender, PaintEventArgs e)
        {

        }

        private void button1_Click(object sender, System.EventArgs e)
        {

        }

        private void btnBrowseSrs_Click(object sender, EventArgs e)
        {

        }



        private void btnBrowseSrs_Click_1(object sender, EventArgs e) //Function to browse NSF files from folder using multiselect concept
        {
            try
            {
                // Multiselect lets several NSF files be picked in one dialog. The file name is
                // cleared before the dialog opens.
                openNsfFileDialog.Multiselect = true;
                openNsfFileDialog.FileName = "";

                openNsfFileDialog.DefaultExt = ".nsf";
                openNsfFileDialog.Filter = "NSF files (*.nsf)|*.nsf";
                // Cancel leaves the grid and the buttons unchanged.
                if (openNsfFileDialog.ShowDialog(this) == DialogResult.Cancel)
                    return;
                strFileArrPath = openNsfFileDialog.FileNames;

                // Export becomes available once files are chosen. Cancel is disabled while the
                // grid has entries; delValueDgview enables it again when the last row goes.
                btnExport.Enabled = true;
                btnCancel.Enabled = false;

                // Paths that match rows already listed are rejected inside addValueDataGrid.
                addValueDataGrid(strFileArrPath);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("btnBrowseSrs_Click_1", "Exception StackTrace :" + ex.StackTrace);
                ExceptionLogger.LogError("btnBrowseSrs_Click_1", "Exception Message :" + ex.Message);
            }
        }

        /// <summary>
        /// browse & select folder of NSF files to export
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            try
            {

                if (f_openNsfFolderDialog.ShowDialog(this) == DialogResult.Cancel)
                    return;

                f_dirInfo = new DirectoryInfo(f_openNsfFolderDialog.SelectedPath);
                // Takes the NSF files directly in the chosen folder, as the file dialog's filter
                // does, without subfolders.
                f_fileInfoArr = f_dirInfo.GetFiles("*.nsf"); strFile = new string[f_fileInfoArr.Length];
                // Builds an array of full paths, so the folder route feeds addValueDataGrid the
                // same kind of input as the multi-file dialog.
                for (int i = 0; i < f_fileInfoArr.Length; i++)
                {
                    strFile[i] = f_fileInfoArr[i].FullName.ToString();
                }
                btnExport.Enabled = true;
                btnCancel.Enabled = false;
                // A folder with no NSF files gives an empty array: no rows are added, but Export
                // is still enabled and its click then reports the empty grid.
                addValueDataGrid(strFile);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("btnBrowseFolder_Click", "Exception StackTrace :" + ex.StackTrace);
                ExceptionLogger.LogError("btnBrowseFolder_Click", "Exception Message :" + ex.Message);
            }

        }

        /// <summary>
        /// Allow user to select destination path
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// Function to browse destination path
        private void btnBrowseDetn_Click(object sender, EventArgs e)
        {
            try
            {
                // A cancelled dialog keeps any destination chosen earlier.
                if (f_folderBrowseDialog.ShowDialog() == DialogResult.Cancel)
                    return;
                // Stores the path in the field and shows it in the text box in one assignment.
                // btnExport_Click later reads the text box again.
                m_strDestPathToSave = txDestinationPath.Text = f_folderBrowseDialog.SelectedPath;
            }

            catch (Exception ex)
            {
                ExceptionLogger.LogError("btnBrowseDetn_Click", "Exception StackTrace :" + ex.StackTrace);
                ExceptionLogger.LogError("btnBrowseDetn_Click", "Exception Message :" + ex.Message);
            }
        }


       
        /// <summary>
        /// Export the selected NSF files
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Export starts only when no run is active, a destination was chosen, and the
                // grid lists at least one file.
                if (!(backgroundWorker.IsBusy) && (m_strDestPathToSave != null) && dgvNsfFile.RowCount > 0)
                {

                    // Locks the main form's toolbar and menu and the inputs on this screen for the
                    // run. Completion re-enables the local controls, and RunWorkerCompleted the
                    // main form's.
                    ObjectHolder.obj_MainForm.mainToolBar.Enabled = false;
                    ObjectHolder.obj_MainForm.menuStrip1.Enabled = false;
                    btnBrowseSrs.Enabled = false;
                    btnBrowseDetn.Enabled = false;
                    rdbFolderYes.Enabled = false;
                    rdbFolderNo.Enabled = false;
                    btnRemove.Enabled = false;
                    btnExport.Enabled = false;
                    btnBrowseFolder.Enabled = false;


                    // The worker threads touch no control: the destination, the files and the
                    // hierarchy choice are read here, on the UI thread.
                    m_strDestPathToSave = txDestinationPath.Text;
                    m_maintainFolderHier = rdbFolderYes.Checked;
                    // Column 0 holds the full path written by addValueDataGrid; a grid of 3 rows
                    // gives a 3-element array.
                    object[] nsfFiles = new object[dgvNsfFile.RowCount];
                    for (int i = 0; i < nsfFiles.Length; i++)
                    {
                        nsfFiles[i] = dgvNsfFile.Rows[i].Cells[0].Value;
                    }

                    // Returns at once; DoWork runs on a worker thread with nsfFiles as e.Argument.
                    backgroundWorker.RunWorkerAsync(nsfFiles);

                }
                else if (dgvNsfFile.RowCount == 0)
                {
                    // Tested before the destination, so an empty grid is reported first even when
                    // no destination is set either.
                    Gadgets.Util.ShowAlert("BrowseOlmFiles", "intCap");
                }
                else if (m_strDestPathToSave == null)
                {
                    Gadgets.Util.ShowAlert("hdrMessage", "BrowseDestination");
                }
                else
                {
                    // Reached only with rows listed and a destination chosen, which means the
                    // worker is still busy from an earlier export.
                    Gadgets.Util.ShowAlert("BrowseOlmFiles", "BrowseDestination");
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("btnExport_Click", "btnExportErr", ex);
            }

        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            delValueDgview();
        }

        /// <summary>
        /// To add NSF values in data grid view
        /// </summary>
        /// <param name="strPath"></param>
        #region Function to add file names in grid
        public void addValueDataGrid(string[] strPath)
        {
            intAlreadyListed = 0;
            foreach (string strFlNm in strPath)
            {
                // Cleared before each path, so one duplicate does not block the paths that follow
                // it.
                intAlreadyListed = 0;

                f_fileInfo = new FileInfo(strFlNm);
                if (dgvNsfFile.RowCount > 0)
                {
                    for (int i = 0; i < dgvNsfFile.RowCount; i++)
                    {
                        // Exact, case-sensitive comparison of full paths. The loop keeps scanning
                        // after a match, and an alert is shown for each match.
                        if (dgvNsfFile.Rows[i].Cells[0].Value.ToString() == f_fileInfo.FullName)
                        {
                            string strError = (f_fileInfo.FullName + " Already Selected");
                            Gadgets.Util.ShowAlert("Error", strError);
                            intAlreadyListed = 1;
                        }
                    }
                }


                if (intAlreadyListed == 0)
                {

                    // Rows.Add returns the index of the new row, which is then used to fill its
                    // only cell.
                    f_rowNumber = dgvNsfFile.Rows.Add();

                    dgvNsfFile.Rows[f_rowNumber].Cells[0].Value = f_fileInfo.FullName;
                    // The counter belongs to this screen, so "Files:" counts its own rows.
                    lblFileCount.Text = (++g_intFileCount).ToString();
                    intAlreadyListed = 0;
                }

            }
        }
        #endregion

        #region Function to remove file from grid
        public void delValueDgview()
        {
            try
            {
                // Removes the first selected row. With rows listed but none selected,
                // SelectedRows[0] throws and the catch logs it, leaving the count unchanged.
                if (dgvNsfFile.RowCount >= 1)
                {
                    dgvNsfFile.Rows.RemoveAt(dgvNsfFile.SelectedRows[0].Index);
                    // Decremented only after a successful removal, so lblFileCount stays equal to
                    // the row count.
                    lblFileCount.Text = (--g_intFileCount).ToString();
                    if (dgvNsfFile.RowCount == 0)
                    {
                        // Cancel becomes usable again once the grid is empty.
                        btnCancel.Enabled = true;
                    }
                }
                else
                {
                    Gadgets.Util.ShowAlert("Error", " No file name found.");
                }
            }
            catch (Exception ex)
            {
                m_LogFile.Error("delValueDgview-->" + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Convert NSF to EML
        /// </summary>
        /// <param name="m_strNsfFilePath"></param>
        /// <param name="m_strDestPathToSave"></param>
        /// <param name="objNSFReader"></param>
        private void convertNSF(string p_strNsfFilePath, string p_strDestPathToSave, NSFReader objNSFReader, string P_DestPath)
        {

            // Declared outside the inner try so that finally can remove the temporary folders. If
            // an exception comes before they are set they stay null, which Directory.Exists treats
            // as absent.
            string htmlfldr = null, jpgfldr = null;
            try
            {
                System.Windows.Forms.Application.DoEvents();

                try
                {
                    string appPath = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
                    // CodeBase is a file URI. Its local path, with its escapes undone, gives the
                    // directory of the executable, which serves as the working folder for
                    // conversion.
                    appPath = System.IO.Path.GetDirectoryName(new Uri(appPath).LocalPath);

                    
                    // DoWork creates a new NSFReader for each file, so these handlers are attached
                    // once per reader. Each handler sends progress to a label through Invoke,
                    // which blocks this pool thread until the UI thread has applied it.
                    objNSFReader.FolderCountEvent += new NSFReader.FolderGetCount(objNSFReader_FolderCountEvent);
                    objNSFReader.EmailCountEvent += new NSFReader.EmailGetCount(objNSFReader_EmailCountEvent);
                    objNSFReader.FolderPathEvent += new NSFReader.CurrentFolderPath(objNSFReader_FolderPathEvent);


                    // Returns false when the migration did not complete. The result is this
                    // worker's own, and the thread-static corrupt flag is checked together with a
                    // true result below.
                    bool result = objNSFReader.Convert(p_strNsfFilePath, appPath, FileTextReader.EmailFormat.EML, m_strMigrationOption, m_maintainFolderHier, P_DestPath);



                    // Temporary folders under the working folder, removed in finally if they
                    // exist. For Mail.nsf and application folder A they are A\Mail\Mail.htm_files
                    // and A\Mail_files.
                    string fileName = System.IO.Path.GetFileNameWithoutExtension(p_strNsfFilePath);
                    htmlfldr = appPath + @"\" + fileName + @"\" + fileName + @".htm_files";
                    jpgfldr = Path.Combine(appPath, (fileName + @"_files"));


                    // A completed run that set the corrupt flag is reported as corrupt, and a
                    // false result is reported as aborted. Either return still runs finally.
                    if ((result == true) && MessageClassNSF.checkCurrpted == true)
                    {
                        Gadgets.Util.ShowAlert("Lotus Notes to PST Converter", "File is Corrupt");
                        return;
                    }
                    else if (result == false)
                    {
                        Gadgets.Util.ShowAlert("Notes to PST Converter", "Migration Aborted");
                        return;


                    }
                    
                }
                catch (Exception ex)
                {
                    m_LogFile.Error("convertNSF Function 2>" + ex.Message);
                }
                finally
                {
                    // Clears the corrupt flag so the next file converted on this thread starts
                    // unflagged, then removes both temporary folders whatever the outcome.
                    MessageClassNSF.checkCurrpted = false;
                    if (System.IO.Directory.Exists(htmlfldr))
                    {
                        DeleteDirectory(htmlfldr);
                    }
                    if (System.IO.Directory.Exists(jpgfldr))
                    {
                        DeleteDirectory(jpgfldr);
                    }
                }
            }
            catch (Exception ex)
            {
                m_LogFile.Error(DateTime.Now.ToString() + " Error in convertNSF Function :" + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        internal void updateFileName()
        {
            try
            {

                // Sets the label directly, so the caller must be on the UI thread.
                lblMigratedFileName.Text = m_strNsfName;
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("UpdateFileName(fileNameUpdate)", "Exception Message :", ex);
            }
        }

        /// <summary>
        /// When Current Folder Folder will change the folder path will be changed in the UI
        /// </summary>
        /// <param name="path"></param>
        private void objNSFReader_FolderPathEvent(string path)
        {
            // Called on the conversion's pool thread; Invoke runs CurrentFolderPath on the UI
            // thread and waits for it.
            UpdateFolderPath ud = new UpdateFolderPath(CurrentFolderPath);
            this.Invoke(ud, lblCurrentFolderPath, path);
           

        }
        /// <summary>
        /// Folder Count will be changed in the ui
        /// </summary>
        /// <param name="Count"></param>
        private void objNSFReader_FolderCountEvent(int Count)
        {
            UpdateFolderCount ud = new UpdateFolderCount(UpdateFolderCnt);
            // The count is formatted before it is sent across, so the UI-side setter only assigns
            // text; 12 folders shows as "12".
            this.Invoke(ud, lblFolderCount, Count.ToString());

        }
        /// <summary>
        /// THIS WILL update Email counts to UI
        /// </summary>
        /// <param name="Count"></param>
        private void objNSFReader_EmailCountEvent(int Count)
        {
            UpdateLableDel ud = new UpdateLableDel(UpdateLable);
            this.Invoke(ud, lblEmailCount, Count.ToString());


        }

        private void objNSFReader_GetCountEvent(string filePath, int count)
        {
            UpdateLableDel ud = new UpdateLableDel(UpdateLable);
            // Writes only the count into lblTextForDisplay; the file path argument is not shown.
            this.Invoke(ud, lblTextForDisplay, count.ToString());

        }



        /// <summary>
        /// Deletes a folder tree bottom-up: first the files, then each subfolder by recursion, then
        /// the folder itself once it is empty.
        /// </summary>
        public bool DeleteDirectory(string target_dir)
        {
            bool result = false;
            try
            {
                string[] files = System.IO.Directory.GetFiles(target_dir);
                string[] dirs = System.IO.Directory.GetDirectories(target_dir);

                foreach (string file in files)
                {
                    try
                    {
                        // Setting Normal clears the read-only and similar attributes that would
                        // make File.Delete fail. A failure on a single file is swallowed so the
                        // remaining files are still deleted.
                        System.IO.File.SetAttributes(file, System.IO.FileAttributes.Normal);
                        System.IO.File.Delete(file);
                    }
                    catch
                    {
                    }
                }

                foreach (string dir in dirs)
                {
                    try
                    {
                        // The recursive call catches and logs its own errors.
                        DeleteDirectory(dir);
                    }
                    catch
                    {
                    }
                }

                // Non-recursive, so if any file or subfolder survived, this throws and the error
                // is logged instead of passed on. A missing target_dir fails at GetFiles and is
                // logged the same way.
                System.IO.Directory.Delete(target_dir, false);
            }
            catch (Exception ex)
            {
                m_LogFile.Error(DateTime.Now.ToString() + " Error in objNSFReader Function :" + ex.StackTrace + Environment.NewLine + ex.Message);
            }

            return result;

        }
        private void Deletefolders(string deletefldr)
        {
            try
            {
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Application.DoEvents();
                // Deletes the whole tree in one recursive call; errors are logged, not rethrown.
                System.IO.Directory.Delete(deletefldr, true);
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception ex)
            {
                m_LogFile.Error("Error in Deletefolders >>>" + ex.Message);
            }
        }

        #region Function to add
        private void rdbFolderNo_CheckedChanged(object sender, EventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Runs on the BackgroundWorker thread. It hands the files out to the thread pool, blocks
        /// until the busy count reaches zero, then runs Completion on the UI thread.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            NSFReader objNSFReader = null;
            try
            {
                try
                {
                    // Asks the pool for at most four worker and four completion-port threads,
                    // which bounds how many files convert at once. The returned bool is not
                    // checked.
                    ThreadPool.SetMaxThreads(4, 4);
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogError("SetMaxThread Error", "Error :", ex);
                }
                // The files as btnExport_Click read them from the grid.
                object[] nsfFiles = (object[])e.Argument;

                // Set before any work is queued, so an early finisher cannot bring the count to
                // zero while files are still being added.
                m_siNumBusy = nsfFiles.Length;

                // The option list is a field, so it is cleared first: one export, one "EMAIL".
                m_strMigrationOption.Clear();
                m_strMigrationOption.Add("EMAIL");

                for (int intForLoopNSFFileCnt = 0; intForLoopNSFFileCnt < nsfFiles.Length; intForLoopNSFFileCnt++)
                {
                    try
                    {
                        SingleEvent = new ManualResetEvent(false);
                        // An empty destination skips queueing for that file and shows an error
                        // instead.
                        if (m_strDestPathToSave != "" && nsfFiles.Length != 0)
                        {
                            objNSFReader = new NSFReader();
                            // The path is copied into ThreadPoolData together with its own
                            // NSFReader before the next iteration overwrites the field.
                            m_strNsfFilePath = nsfFiles[intForLoopNSFFileCnt].ToString();
                            ThreadPoolData data = new ThreadPoolData(m_strNsfFilePath, m_strDestPathToSave, objNSFReader);



                            // ConvertNSFExec runs on a pool thread and decrements m_siNumBusy in
                            // its finally.
                            System.Threading.ThreadPool.QueueUserWorkItem(ConvertNSFExec, data);
                        }
                        else
                        {
                            Gadgets.Util.ShowAlert("Error", "Please browse NSF file and destination path", "Destination Path Error", Gadgets.Choice.OK, Gadgets.IconType.ERROR);
                            // A file that is not queued counts as done, so the wait below ends.
                            if (Interlocked.Decrement(ref m_siNumBusy) == 0) { SingleEvent.Set(); }
                        }

                    }
                    catch (Exception ex)
                    {
                        m_LogFile.Error("Exceprion in for Loop >> " + ex.Message + ex.StackTrace);
                        if (Interlocked.Decrement(ref m_siNumBusy) == 0) { SingleEvent.Set(); }
                    }
                }
                // Blocks this worker thread, not the UI thread, so the conversions' Invoke calls
                // can still be served meanwhile.
                SingleEvent.WaitOne();
                // Invoke waits until Completion has finished on the UI thread; only then does
                // DoWork return and RunWorkerCompleted fire.
                this.Invoke(new completionButtonEventhandler(Completion));
            }
            catch (Exception ex)
            {
                m_LogFile.Error("Exceprion in backgroundWorker_DoWork >> " + ex.Message + ex.StackTrace);
            }
        }



        /// <summary>
        /// Restores this screen's inputs and keeps Export off until new files are browsed. The main
        /// form's toolbar and menu stay off here; backgroundWorker_RunWorkerCompleted, which runs
        /// right after, turns them back on.
        /// </summary>
        internal void Completion()
        {

            try
            {

                Application.DoEvents();

                this.btnExport.Enabled = false;
                this.btnCancel.Enabled = true;
                ObjectHolder.obj_MainForm.mainToolBar.Enabled = false;
                ObjectHolder.obj_MainForm.menuStrip1.Enabled = false;
                btnBrowseSrs.Enabled = true;
                btnBrowseDetn.Enabled = true;
                rdbFolderYes.Enabled = true;
                rdbFolderNo.Enabled = true;
                btnRemove.Enabled = true;
                btnBrowseFolder.Enabled = true;



                // Shows the finishing message, with the destination path appended, only when no
                // file is still counted as busy.
                if (m_siNumBusy == 0)
                {
                    Gadgets.Util.ShowAlert(ConfigurationManager.AppSettings["Email_ExportMsg_Header"], "strMsg" + m_strDestPathToSave);

                }

                Application.DoEvents();
            }
            catch (Exception ex)
            {
                m_LogFile.Error("Error in Completioon method  >>  " + ex.Message + ex.StackTrace);
            }
        }

        private void ConvertNSFExec(Object state)
        {
            try
            {
                try
                {


                    ThreadPoolData data = (ThreadPoolData)state;
                    string p_strNsfFilePath = data.m_NSFPath;
                    string p_strDestPathToSave = data.m_DestPath;
                    NSFReader objNSFReader = data.m_objNSFReader;

                    // Takes the file name between the last directory separator and the last dot, for
                    // example "C:\data\Mail.nsf" gives "Mail". With no dot, Remove(-1) throws; the catch
                    // below shows the message, and finally still decrements the count.
                    int i = p_strNsfFilePath.LastIndexOf(Path.DirectorySeparatorChar);
                    string fileName = p_strNsfFilePath.Substring(i + 1);
                    int pos = fileName.LastIndexOf('.');
                    string nsfName = fileName.Remove(pos);

                    // These MessageClassNSF fields are thread-static, so each worker keeps its own
                    // name and destination while other files convert beside it.
                    MessageClassNSF.NsfName = nsfName;
                    // The first choice is a folder named after the file inside the destination,
                    // for example D:\out\Mail.
                    String pathstring = System.IO.Path.Combine(p_strDestPathToSave.ToString(), nsfName);
                    string newpath = null;
                    if (Directory.Exists(pathstring))
                    {
                        // If that folder exists, tries Mail_Exported_On_1_dt_, then _2_, and so on
                        // up to _100_, stopping at the first free name. If all 100 exist, the last
                        // name is used and CreateDirectory leaves that existing folder as it is.
                        for (int count = 1; count <= 100; count++)
                        {
                            newpath = null;
                            newpath = nsfName + "_Exported_On_" + count + "_dt_";
                            pathstring = System.IO.Path.Combine(p_strDestPathToSave.ToString(), newpath);

                            if (!System.IO.Directory.Exists(pathstring))
                                break;
                        }
                    }

                    System.IO.Directory.CreateDirectory(pathstring);
                    MessageClassNSF.DestinationPath = pathstring;
                    // The hierarchy choice that btnExport_Click read from the radio button is
                    // copied into the static MessageClassNSF flag for each file.
                    if (m_maintainFolderHier == true)
                    {
                        m_maintainFolderHier = true;
                        MessageClassNSF.maintainFolderHierchies = true;
                    }
                    else
                    {
                        m_maintainFolderHier = false;
                        MessageClassNSF.maintainFolderHierchies = false;
                    }

                    // These checks only show alerts; the conversion still runs afterwards.
                    if (p_strNsfFilePath == "")
                    {
                        Gadgets.Util.ShowAlert("Error", "Please browse NSF file", "BrowseNSFFile", Gadgets.Choice.OK, Gadgets.IconType.ERROR);
                    }
                    if (p_strDestPathToSave == "")
                    {

                        Gadgets.Util.ShowAlert("Error", "Please browse destination path", "Destination Path Error", Gadgets.Choice.OK, Gadgets.IconType.ERROR);
                    }
                    System.Windows.Forms.Application.DoEvents();
                    // pathstring, the unique folder just created, is passed to the conversion as
                    // its output folder.
                    convertNSF(p_strNsfFilePath, p_strDestPathToSave, objNSFReader, pathstring);

                    // On a pool thread InvokeRequired is true, so the label update is sent to the
                    // UI thread and this thread waits for it.
                    if (lblMigratedFileName.InvokeRequired)
                    {
                        fileNameUpdate ud = new fileNameUpdate(updateName);
                        this.Invoke(ud, p_strNsfFilePath);
                    }



                }
                catch (Exception ex)
                {
                    // A failure in this file's setup or conversion is shown in a message box from
                    // this pool thread, and finally still counts the file as done.
                    MessageBox.Show(ex.Message);
                }
            }
            finally
            {
                // The thread whose decrement reaches zero releases the wait in DoWork.
                if (Interlocked.Decrement(ref m_siNumBusy) == 0)
                {
                    SingleEvent.Set();
                }
            }
           

        }

       

        /// <summary>
        /// Calls itself again through Invoke when it is not on the UI thread, so it can be called
        /// from any thread. The label shows the full source path.
        /// </summary>
        internal void updateName(string p_strNsfFilePath)
        {
            try
            {
                if (lblMigratedFileName.InvokeRequired)
                {
                    fileNameUpdate ud = new fileNameUpdate(updateName);
                    this.Invoke(ud, p_strNsfFilePath);
                }
                else
                {
                    lblMigratedFileName.Text = p_strNsfFilePath;


                }

            }
            catch (Exception)
            {


                throw ;
            }
            }

        
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns, and so after Completion. It turns the main
        /// form's toolbar and menu back on and enables Home.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ObjectHolder.obj_MainForm.mainToolBar.Enabled = true;
            ObjectHolder.obj_MainForm.menuStrip1.Enabled = true;
            ObjectHolder.obj_MainForm.Menu_Home.Enabled = true;
        }

        private void pnlBottom_Paint_1(object sender, PaintEventArgs e)
        {

        }

        internal void btnCancel_Click(object sender, EventArgs e)
        {

            // Asks for confirmation first; No leaves both the screen and any running export
            // untouched.
            DialogResult result = Gadgets.Util.ShowAlert(ConfigurationSettings.AppSettings["Confirmation_Mesg"], ConfigurationSettings.AppSettings["PST_AbortCap"], Gadgets.Choice.YESNO);

            if (result == DialogResult.No)
                return;

            if (this.backgroundWorker.IsBusy == true)
            {
                // CancelAsync only raises the worker's cancellation flag. Then the shared abort
                // flag in MessageClass is set to "yes", and the folder that MessageClassNSF names
                // for deletion is removed through DeleteDirectory.
                this.backgroundWorker.CancelAsync();
                try
                {
                    LotusNotesToMbox.Common.MessageClass.checkMigrationAbort = "yes";
                   
                    string appPath = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
                    appPath = System.IO.Path.GetDirectoryName(new Uri(appPath).LocalPath);
                    DeleteDirectory(MessageClassNSF.DestinationFoldertodelete);

                }
                catch (Exception ex)
                {
                    m_LogFile.Error(ex.Message);

                }
            }

            // Replaces this screen with the welcome control on the main form's panel and resets
            // the menus: Export on, Home off.
            ObjectHolder.obj_MainForm.panelForUsrControl.Controls.Clear();
            ObjectHolder.obj_MainForm.panelForUsrControl.Controls.Add(ObjectHolder.obj_MainForm.ObjWelCome);
            ObjectHolder.obj_MainForm.mainToolBar.Enabled = true;
            ObjectHolder.obj_MainForm.menuStrip1.Enabled = true;
            ObjectHolder.obj_MainForm.Menu_Export.Enabled = true;
            ObjectHolder.obj_MainForm.Menu_Home.Enabled = false;
            // This screen is disposed once its click is done, not only detached.
            ObjectHolder.obj_MainForm.BeginInvoke(new MethodInvoker(Dispose));
        }

        private void mainPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        private void lblCurrentFolder_Click(object sender, EventArgs e)
        {

        }

        private void grpBxCountDetails_Enter(object sender, EventArgs e)
        {

        }

        private void lblMigratedFile_Click(object sender, EventArgs e)
        {

        }

        private void lblMails_Click(object sender, EventArgs e)
        {

        }

        private void lblFolders_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer components, then the base control. The Dispose queued with
        /// BeginInvoke at the end of btnCancel_Click leads here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
