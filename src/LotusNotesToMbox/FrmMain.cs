/*
 * Runs the main window. A splash screen and a prerequisite check run inside the constructor; the
 * load handler then puts the welcome screen into the central panel and sets the title and menu
 * states by edition. The central panel shows one screen at a time: either the long-lived welcome
 * control or a freshly built export control. Home and Export are toggled so only the one leading
 * away from the current screen is enabled, and both the export control's cancel event and the Home
 * menu item return through homeToolStripMenuItem_Click. Closing the form, Exit and Close each ask
 * for the same configured confirmation.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PrinoVex.Gadgets;
using PrinoVex.UIFramework;
using System.Diagnostics;
using LotusNotesToMbox;
using LotusNotesToMbox.Common;
using PrinoVex;

namespace LotusNotesToMbox
{
    public partial class FrmMain : Form
    {
        #region "Events"

        /// <summary>
        /// Signature of cancelEvent, which FrmMain_FormClosing raises for any subscriber.
        /// </summary>
        public delegate void cancelButtonEvent(object sender, EventArgs e);
        /// <summary>
        /// Raised at the start of FrmMain_FormClosing, before the confirmation prompt, so
        /// subscribers run even when the user then chooses to keep the form open.
        /// </summary>
        public event cancelButtonEvent cancelEvent;

        #endregion

        /// <summary>
        /// Each mouse-leave handler on the toolbar copies this value into the status label,
        /// replacing the hover hint set by the matching enter or move handler.
        /// </summary>
        private string m_strStatusBeforeMouseEnter;

        #region Constructor

        /// <summary>
        /// The splash and the prerequisite check run before logging is configured and before
        /// InitializeComponent, so no form controls exist yet while they run.
        /// </summary>
        public FrmMain()
        {
            doSplash();
            log4net.Config.XmlConfigurator.Configure();
            InitializeComponent();
        }

        #endregion

        #region "Check Pre-Requisite"

        /// <summary>
        /// Created once in FrmMain_Load and kept for the form's lifetime. The home handlers detach
        /// it and re-add it rather than rebuilding it.
        /// </summary>
        internal WelCome ObjWelCome;

        /// <summary>
        /// Runs from the constructor, before Application.Run has started a message loop. For that
        /// reason Update is called to paint the splash at once, and the three-second Sleep holds
        /// the UI thread with the splash visible.
        /// </summary>
        private void doSplash()
        {
            try
            {
                Splash objSplash = new Splash();
                objSplash.Show();
                objSplash.Opacity = 1;
                objSplash.Update();
                System.Threading.Thread.Sleep(3000);
                objSplash.Close();
                // Passes true here, while the Check Pre-requisite menu item passes false.
                // Util.CheckPrerequisite receives the flag unchanged.
                checkPrerequisite(true);
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "doSplash", exp);
            }
        }

        /// <summary>
        /// Check all the prerequisite
        /// </summary>
        /// <param name="CheckOnce"></param>
        private void checkPrerequisite(bool CheckOnce)
        {
            try
            {
                Requisite ObjReq = new Requisite();
                // Sets three requirements on the Requisite object: file system access, NLSXBE and
                // Lotus Notes. Util.CheckPrerequisite checks whatever is set here.
                ObjReq.AccessToFileSystem = true;
                ObjReq.NLSXBE = true;
                ObjReq.LotusNotes = true;
                Util.CheckPrerequisite(ObjReq, CheckOnce);

                // Lets queued window messages run after the check, before the caller continues.
                Application.DoEvents();

            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "checkPrerequisite", exp);
            }
        }
        #endregion

        #region "Click Menu Events"
        /// <summary>
        /// Same steps as checkPrerequisite, but logged under its own method name. This is the one
        /// the Check Pre-requisite menu item calls.
        /// </summary>
        private void checkPreRequisite(bool CheckOnce)
        {
            try
            {
                Requisite ObjReq = new Requisite();
                ObjReq.AccessToFileSystem = true;
                ObjReq.NLSXBE = true;
                ObjReq.LotusNotes = true;
                Util.CheckPrerequisite(ObjReq, CheckOnce);

                Application.DoEvents();

            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "checkPreRequisite", exp);
            }
        }
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Builds the welcome screen and subscribes to its two link events before adding it to the
        /// panel. Its product link leads to the export screen and its help link opens the help
        /// file.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            try
            {
                if (Util.IsFullVersion() == false)
                {
                    Util.ShowAlert(System.Configuration.ConfigurationManager.AppSettings["TrialMsg"], "Notification");
                }
                ObjWelCome = new WelCome();
                ObjWelCome.FirstLink = "https://www.vendor.example/features.html";
                ObjWelCome.FirstLinkText = "Click to check the features of migration from Lotus Notes to MBOX";
                ObjWelCome.SecondLinkText = "Lotus Notes to MBOX FAQs";
                ObjWelCome.Dock = DockStyle.Fill;
                ObjWelCome.SendProductLinkEvent += new WelCome.SendEventHandler(WelCome_SendProductLinkEvent);
                ObjWelCome.SendHelpLinkEvent += new WelCome.SendEventHandler(ObjWelCome_SendHelpLinkEvent);
                panelForUsrControl.Controls.Add(ObjWelCome);

                // Start state: the welcome screen is showing, so Home is disabled and Export is
                // enabled.
                Menu_Home.Enabled = false;
                Menu_Export.Enabled = true;

                if (Util.IsFullVersion() == true)
                {
                    this.Text = System.Configuration.ConfigurationSettings.AppSettings["AppName"];
                    buyOnlineToolStripMenuItem.Enabled = false;
                    activateToolStripMenuItem.Enabled = false;
                }
                else
                {
                    this.Text = System.Configuration.ConfigurationSettings.AppSettings["AppNameFree"];
                    activateToolStripMenuItem.Enabled = true;
                    buyOnlineToolStripMenuItem.Enabled = true;
                    buyOnline.Enabled = true;
                }

                // This second edition check overwrites the title set just above, so the final
                // title carries the edition word and the configured AppVersion. For example, a
                // full edition gives AppName + " - Full Version, v-" + AppVersion.
                if (PrinoVex.Gadgets.Util.IsFullVersion() == true)
                {
                    this.Text = System.Configuration.ConfigurationSettings.AppSettings["AppName"] + " - Full Version, v-" + System.Configuration.ConfigurationSettings.AppSettings["AppVersion"];
                    activateToolStripMenuItem.Enabled = false;
                    buyOnline.Enabled = false;
                }
                else
                {
                    this.Text = System.Configuration.ConfigurationSettings.AppSettings["AppNameFree"] + " - Demo Version, v-" + System.Configuration.ConfigurationSettings.AppSettings["AppVersion"];
                    activateToolStripMenuItem.Enabled = true;
                    buyOnline.Enabled = true;
                }
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "FrmMain_Load", exp);
            }
        }

        #region "Click Event"

        /// <summary>
        /// This method is used to show view of the Upload Migration Control.
        /// </summary>
        /// <param name="sender"></param>
        void WelCome_SendProductLinkEvent(object sender, LinkEventArgs e)
        {
            try
            {
                // Behaves like the Export toolbar button: the welcome screen's product link
                // switches the panel to a new export screen.
                Menu_Home.Enabled = true;
                UploadMigrationDetailsCntrls();
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "WelCome_SendProductLinkEvent", exp);
            }
        }

        /// <summary>
        /// Opens the help file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ObjWelCome_SendHelpLinkEvent(object sender, LinkEventArgs e)
        {
            try
            {
                // The Help button, the Help Contents menu item and this link all open the same
                // compiled help file.
                Help.ShowHelp(this, "NcsvzISa2cyV1CkD.chm");
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "ObjWelCome_SendHelpLinkEvent", exp);
            }
        }

        /// <summary>
        /// This control is used to show view of the Main Screen.
        /// </summary>
        /// <param name="sender"></param>
        private void Menu_Home_Click(object sender, EventArgs e)
        {
            // Disposes whatever sits at index 0 and then adds the welcome screen without clearing.
            // This expects the panel to hold exactly one control, the current export screen.
            panelForUsrControl.Controls[0].Dispose();
            panelForUsrControl.Controls.Add(ObjWelCome);
            progressStatusLabel.Text = "";
            Menu_Home.Enabled = false;
            Menu_Export.Enabled = true;
        }

        /// <summary>
        /// This method is used to show the Upload Migration Control.
        /// </summary>
        /// <param name="sender"></param>
        private void Menu_Export_Click(object sender, EventArgs e)
        {
            try
            {
                Menu_Home.Enabled = true;
                UploadMigrationDetailsCntrls();
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "Menu_Export_Click", exp);
            }
        }

        /// <summary>
        /// This method is used to upload view of Migration Details Control.
        /// </summary>
        private void UploadMigrationDetailsCntrls()
        {
            try
            {
              
                // A new export screen is built on every switch. Its cancel event is routed to
                // homeToolStripMenuItem_Click, which disposes it and brings back the welcome
                // screen.
                LotusNotesToMbox.Controls.ExportControlOption objExport = new LotusNotesToMbox.Controls.ExportControlOption();
                objExport.cancelExportEvent += new LotusNotesToMbox.Controls.ExportControlOption.cancelButtonEventhandler(homeToolStripMenuItem_Click);
                
                // Publishes this form through the static ObjectHolder before the export control is
                // placed in the panel.
                UpdateObjectHolder();

                // Clear detaches the welcome screen without disposing it, so ObjWelCome can be
                // re-added later.
                panelForUsrControl.Controls.Clear();
                objExport.Dock = DockStyle.Fill;
                panelForUsrControl.Controls.Add(objExport);
                panelForUsrControl.Controls[0].Visible = true;
                panelForUsrControl.Refresh();

                Menu_Home.Enabled = true;
                Menu_Export.Enabled = false;
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "UploadMigrationDetailsCntrls", exp);
            }
        }

        /// <summary>
        /// Stores this form in ObjectHolder.obj_MainForm; any failure is logged and not rethrown.
        /// </summary>
        private void UpdateObjectHolder()
        {
            try
            {
                ObjectHolder.obj_MainForm = this;
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "UpdateObjectHolder", exp);
            }
        }

        private void UploadMigrationOptionCntrl()
        {
        }

        #endregion "Click Event"

        /// <summary>
        /// The designer wires imagePanel_Click, FrmMain_Click, FrmMain_FormClosed,
        /// statusBar_MouseEnter and panelForUsrControl_Paint_1 to handlers with empty bodies.
        /// Removing one of those handlers also requires removing its subscription in
        /// InitializeComponent.
        /// </summary>
        private void panelForUsrControl_Paint(object sender, PaintEventArgs e)
        {

        }
        private void imagePanel_Click(object sender, EventArgs e)
        {

        }

        private void FrmMain_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Public, so code outside this class can call it. Answering anything other than Yes sets
        /// e.Cancel, and the form stays open.
        /// </summary>
        public void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (cancelEvent != null)
            {
                cancelEvent(sender, e);
            }
            if (Util.ShowAlert(System.Configuration.ConfigurationSettings.AppSettings["ConfrmMsg"],
            System.Configuration.ConfigurationSettings.AppSettings["ConfrmTitle"], Choice.YESNO) == DialogResult.Yes)
            {
            }
            else
            {
                e.Cancel = true;
            }

        }

        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        /// <summary>
        /// A Yes answer disposes the form. Because this is the form passed to Application.Run,
        /// disposing it ends the message loop started in Program.Main.
        /// </summary>
        private void Menu_Exit_Click(object sender, EventArgs e)
        {
            if (Util.ShowAlert(System.Configuration.ConfigurationSettings.AppSettings["ConfrmMsg"],
           System.Configuration.ConfigurationSettings.AppSettings["ConfrmTitle"], Choice.YESNO) == DialogResult.No)
            {
                return;
            }
            else
            {
                this.Dispose(); ;
            }
        }

        /// <summary>
        /// Menu counterpart of Menu_Exit_Click, with the same confirmation and the same dispose on
        /// Yes.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Util.ShowAlert(System.Configuration.ConfigurationSettings.AppSettings["ConfrmMsg"],
                          System.Configuration.ConfigurationSettings.AppSettings["ConfrmTitle"], Choice.YESNO) == DialogResult.No)
            {
                return;
            }
            else
            {
                this.Dispose(); ;
            }
        }

        private void Menu_Home_MouseLeave(object sender, EventArgs e)
        {
            progressStatusLabel.Text = m_strStatusBeforeMouseEnter;
        }

        /// <summary>
        /// Export and Contact set their hint on every MouseMove, while the other buttons set it
        /// once on MouseEnter.
        /// </summary>
        private void Menu_Export_MouseMove(object sender, MouseEventArgs e)
        {
            progressStatusLabel.Text = "Convert data into MBOX file";
        }

        private void Menu_Export_MouseLeave(object sender, EventArgs e)
        {
            progressStatusLabel.Text = m_strStatusBeforeMouseEnter;
        }

        /// <summary>
        /// Also handles the Activate Full-Version menu item, and the Contact Support menu item
        /// delegates here. All of them open the same support page with the system's default
        /// handler.
        /// </summary>
        private void Menu_ContactSupport_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor.example/support.html", "");
        }

        private void Menu_ContactSupport_MouseLeave(object sender, EventArgs e)
        {
            progressStatusLabel.Text = m_strStatusBeforeMouseEnter;
        }

        private void Menu_ContactSupport_MouseMove(object sender, MouseEventArgs e)
        {
            progressStatusLabel.Text = "Contact the Support team at any time";
        }

        private void Menu_Help_MouseEnter(object sender, EventArgs e)
        {
            progressStatusLabel.Text = "How to use Lotus Notes to MBOX converter";
        }

        private void Menu_Exit_MouseEnter(object sender, EventArgs e)
        {
            progressStatusLabel.Text = "Quit From the Application";
        }

        private void buyOnline_MouseEnter(object sender, EventArgs e)
        {
            progressStatusLabel.Text = "Buy Lotus Notes to MBOX converter";
        }

        private void buyOnline_MouseLeave(object sender, EventArgs e)
        {
            progressStatusLabel.Text = m_strStatusBeforeMouseEnter;
        }

        private void Menu_Help_MouseLeave(object sender, EventArgs e)
        {
            progressStatusLabel.Text = m_strStatusBeforeMouseEnter;
        }

        private void Menu_Exit_MouseLeave(object sender, EventArgs e)
        {
            progressStatusLabel.Text = m_strStatusBeforeMouseEnter;
        }

        private void Menu_Home_MouseEnter(object sender, EventArgs e)
        {
            progressStatusLabel.Text = "Navigate to the Home Page";
        }

        private void contactToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Menu_ContactSupport_Click(sender, e);
        }

        /// <summary>
        /// Any failure to start the browser is caught and ignored without logging.
        /// </summary>
        private void visitWebsiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("https://www.vendor.example/lotus-notes-to-mbox.html", "");
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// AppName is read from configuration; the other two arguments are passed as literal
        /// strings.
        /// </summary>
        private void aboutUsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Util.ShowAboutUs(System.Configuration.ConfigurationManager.AppSettings["AppName"], "AppVersion",
                        "AboutUsText");
        }

        /// <summary>
        /// Internal because it is also subscribed to the export control's cancel event.
        /// </summary>
        internal void homeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The export screen is disposed, not only detached; the welcome screen is kept.
                foreach (Control control in panelForUsrControl.Controls.OfType<LotusNotesToMbox.Controls.ExportControlOption>().ToArray())
                {
                    control.Dispose();
                }
                panelForUsrControl.Controls.Clear();
                panelForUsrControl.Controls.Add(ObjWelCome);

                // Back on the welcome screen, so Export is enabled and Home is disabled, matching
                // the state after FrmMain_Load.
                Menu_Export.Enabled = true;
                Menu_Home.Enabled = false;

                progressStatusLabel.Text = "";
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "homeToolStripMenuItem_Click", exp);
            }
        }

        private void statusBar_MouseEnter(object sender, EventArgs e)
        {
        }

        private void Menu_Help_Click(object sender, EventArgs e)
        {
            try
            {
                Help.ShowHelp(this, "NcsvzISa2cyV1CkD.chm");
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "Menu_Help_Click", exp);
            }
        }

        private void helpContentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Help.ShowHelp(this, "NcsvzISa2cyV1CkD.chm");
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "helpContentsToolStripMenuItem_Click", exp);
            }
        }

        private void checkPrerequisiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            checkPreRequisite(false);
        }

        private void panelForUsrControl_Paint_1(object sender, PaintEventArgs e)
        {

        }

        private void buyOnline_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("https://www.vendor.example/buy/lotus-notes-to-mbox-order.html", "");
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "buyOnline_Click", exp);
            }
        }

        /// <summary>
        /// Same order page as the Buy toolbar button. Both are enabled or disabled by edition in
        /// FrmMain_Load.
        /// </summary>
        private void buyOnlineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("https://www.vendor.example/buy/lotus-notes-to-mbox-order.html", "");
            }
            catch (Exception exp)
            {
                ExceptionLogger.LogError("FrmMain", "buyOnlineToolStripMenuItem_Click", exp);
            }
        }

        /// <summary>
        /// Disposes the designer container first, which holds the two ImageLists, and then lets the
        /// base Form dispose its controls.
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
