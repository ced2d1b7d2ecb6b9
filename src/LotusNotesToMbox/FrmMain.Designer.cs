namespace LotusNotesToMbox
{
    partial class FrmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.homeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutUsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.buyOnlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.visitWebsiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.activateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contactToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkPrerequisiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imagePanel = new System.Windows.Forms.Panel();
            this.mainToolBar = new System.Windows.Forms.ToolStrip();
            this.Menu_Home = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_Export = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_ContactSupport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.buyOnline = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_Help = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_Exit = new System.Windows.Forms.ToolStripButton();
            this.mainImages = new System.Windows.Forms.ImageList(this.components);
            this.mainImages2 = new System.Windows.Forms.ImageList(this.components);
            this.registerPreRequisiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelForUsrControl = new System.Windows.Forms.Panel();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.progressStatusLabel = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.statusBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(677, 24);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.homeToolStripMenuItem,
            this.toolStripSeparator1,
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // homeToolStripMenuItem
            // 
            this.homeToolStripMenuItem.Name = "homeToolStripMenuItem";
            this.homeToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.homeToolStripMenuItem.Text = "Home";
            this.homeToolStripMenuItem.Click += new System.EventHandler(this.homeToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(95, 6);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutUsToolStripMenuItem,
            this.helpContentsToolStripMenuItem,
            this.toolStripSeparator12,
            this.buyOnlineToolStripMenuItem,
            this.visitWebsiteToolStripMenuItem,
            this.toolStripSeparator13,
            this.activateToolStripMenuItem,
            this.contactToolStripMenuItem,
            this.checkPrerequisiteToolStripMenuItem,
            this.registerPreRequisiteToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutUsToolStripMenuItem
            // 
            this.aboutUsToolStripMenuItem.Name = "aboutUsToolStripMenuItem";
            this.aboutUsToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.aboutUsToolStripMenuItem.Text = "About Us";
            this.aboutUsToolStripMenuItem.Click += new System.EventHandler(this.aboutUsToolStripMenuItem_Click);
            // 
            // helpContentsToolStripMenuItem
            // 
            this.helpContentsToolStripMenuItem.Name = "helpContentsToolStripMenuItem";
            this.helpContentsToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.helpContentsToolStripMenuItem.Text = "Help Contents";
            this.helpContentsToolStripMenuItem.Click += new System.EventHandler(this.helpContentsToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(175, 6);
            // 
            // buyOnlineToolStripMenuItem
            // 
            this.buyOnlineToolStripMenuItem.Name = "buyOnlineToolStripMenuItem";
            this.buyOnlineToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.buyOnlineToolStripMenuItem.Text = "Buy Online";
            this.buyOnlineToolStripMenuItem.Click += new System.EventHandler(this.buyOnlineToolStripMenuItem_Click);
            // 
            // visitWebsiteToolStripMenuItem
            // 
            this.visitWebsiteToolStripMenuItem.Name = "visitWebsiteToolStripMenuItem";
            this.visitWebsiteToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.visitWebsiteToolStripMenuItem.Text = "Visit Website";
            this.visitWebsiteToolStripMenuItem.Click += new System.EventHandler(this.visitWebsiteToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(175, 6);
            // 
            // activateToolStripMenuItem
            // 
            this.activateToolStripMenuItem.Name = "activateToolStripMenuItem";
            this.activateToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.activateToolStripMenuItem.Text = "Activate Full-Version";
            this.activateToolStripMenuItem.Click += new System.EventHandler(this.Menu_ContactSupport_Click);
            // 
            // contactToolStripMenuItem
            // 
            this.contactToolStripMenuItem.Name = "contactToolStripMenuItem";
            this.contactToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.contactToolStripMenuItem.Text = "Contact Support";
            this.contactToolStripMenuItem.Click += new System.EventHandler(this.contactToolStripMenuItem_Click);
            // 
            // checkPrerequisiteToolStripMenuItem
            // 
            this.checkPrerequisiteToolStripMenuItem.Name = "checkPrerequisiteToolStripMenuItem";
            this.checkPrerequisiteToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.checkPrerequisiteToolStripMenuItem.Text = "Check Pre-requisite";
            this.checkPrerequisiteToolStripMenuItem.Click += new System.EventHandler(this.checkPrerequisiteToolStripMenuItem_Click);
            // 
            // imagePanel
            // 
            this.imagePanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("imagePanel.BackgroundImage")));
            this.imagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.imagePanel.Location = new System.Drawing.Point(0, 99);
            this.imagePanel.Name = "imagePanel";
            this.imagePanel.Size = new System.Drawing.Size(677, 60);
            this.imagePanel.TabIndex = 36;
            this.imagePanel.Click += new System.EventHandler(this.imagePanel_Click);
            // 
            // mainToolBar
            // 
            this.mainToolBar.Font = new System.Drawing.Font("Tahoma", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mainToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainToolBar.ImageScalingSize = new System.Drawing.Size(36, 36);
            this.mainToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Home,
            this.toolStripSeparator5,
            this.Menu_Export,
            this.toolStripSeparator2,
            this.Menu_ContactSupport,
            this.toolStripSeparator8,
            this.buyOnline,
            this.toolStripSeparator4,
            this.Menu_Help,
            this.toolStripSeparator6,
            this.Menu_Exit});
            this.mainToolBar.Location = new System.Drawing.Point(0, 24);
            this.mainToolBar.Name = "mainToolBar";
            this.mainToolBar.Size = new System.Drawing.Size(677, 75);
            this.mainToolBar.Stretch = true;
            this.mainToolBar.TabIndex = 32;
            this.mainToolBar.Text = "toolStrip1";
            // 
            // Menu_Home
            // 
            this.Menu_Home.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.Menu_Home.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.Menu_Home.Font = new System.Drawing.Font("Tahoma", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Menu_Home.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Home.Image")));
            this.Menu_Home.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Menu_Home.Name = "Menu_Home";
            this.Menu_Home.Size = new System.Drawing.Size(55, 70);
            this.Menu_Home.Text = "Home";
            this.Menu_Home.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.Menu_Home.MouseLeave += new System.EventHandler(this.Menu_Home_MouseLeave);
            this.Menu_Home.Click += new System.EventHandler(this.Menu_Home_Click);
            this.Menu_Home.MouseEnter += new System.EventHandler(this.Menu_Home_MouseEnter);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 75);
            // 
            // Menu_Export
            // 
            this.Menu_Export.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.Menu_Export.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.Menu_Export.Font = new System.Drawing.Font("Tahoma", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Menu_Export.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Export.Image")));
            this.Menu_Export.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Menu_Export.Name = "Menu_Export";
            this.Menu_Export.Size = new System.Drawing.Size(55, 72);
            this.Menu_Export.Text = "Export";
            this.Menu_Export.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.Menu_Export.MouseLeave += new System.EventHandler(this.Menu_Export_MouseLeave);
            this.Menu_Export.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Menu_Export_MouseMove);
            this.Menu_Export.Click += new System.EventHandler(this.Menu_Export_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 75);
            // 
            // Menu_ContactSupport
            // 
            this.Menu_ContactSupport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.Menu_ContactSupport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.Menu_ContactSupport.Font = new System.Drawing.Font("Tahoma", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Menu_ContactSupport.Image = ((System.Drawing.Image)(resources.GetObject("Menu_ContactSupport.Image")));
            this.Menu_ContactSupport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Menu_ContactSupport.Name = "Menu_ContactSupport";
            this.Menu_ContactSupport.Size = new System.Drawing.Size(68, 55);
            this.Menu_ContactSupport.Text = "Contact";
            this.Menu_ContactSupport.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.Menu_ContactSupport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.Menu_ContactSupport.MouseLeave += new System.EventHandler(this.Menu_ContactSupport_MouseLeave);
            this.Menu_ContactSupport.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Menu_ContactSupport_MouseMove);
            this.Menu_ContactSupport.Click += new System.EventHandler(this.Menu_ContactSupport_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 75);
            // 
            // buyOnline
            // 
            this.buyOnline.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.buyOnline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.buyOnline.Font = new System.Drawing.Font("Tahoma", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buyOnline.Image = ((System.Drawing.Image)(resources.GetObject("buyOnline.Image")));
            this.buyOnline.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buyOnline.Name = "buyOnline";
            this.buyOnline.Size = new System.Drawing.Size(50, 55);
            this.buyOnline.Text = "Buy";
            this.buyOnline.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buyOnline.MouseEnter += new System.EventHandler(this.buyOnline_MouseEnter);
            this.buyOnline.MouseLeave += new System.EventHandler(this.buyOnline_MouseLeave);
            this.buyOnline.Click += new System.EventHandler(this.buyOnline_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 75);
            // 
            // Menu_Help
            // 
            this.Menu_Help.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.Menu_Help.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.Menu_Help.Font = new System.Drawing.Font("Tahoma", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Menu_Help.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Help.Image")));
            this.Menu_Help.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Menu_Help.Name = "Menu_Help";
            this.Menu_Help.Size = new System.Drawing.Size(46, 55);
            this.Menu_Help.Text = "Help";
            this.Menu_Help.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.Menu_Help.MouseEnter += new System.EventHandler(this.Menu_Help_MouseEnter);
            this.Menu_Help.MouseLeave += new System.EventHandler(this.Menu_Help_MouseLeave);
            this.Menu_Help.Click += new System.EventHandler(this.Menu_Help_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 75);
            // 
            // Menu_Exit
            // 
            this.Menu_Exit.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.Menu_Exit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.Menu_Exit.Font = new System.Drawing.Font("Tahoma", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Menu_Exit.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Exit.Image")));
            this.Menu_Exit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Menu_Exit.Name = "Menu_Exit";
            this.Menu_Exit.Size = new System.Drawing.Size(45, 65);
            this.Menu_Exit.Text = "Exit";
            this.Menu_Exit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.Menu_Exit.MouseEnter += new System.EventHandler(this.Menu_Exit_MouseEnter);
            this.Menu_Exit.MouseLeave += new System.EventHandler(this.Menu_Exit_MouseLeave);
            this.Menu_Exit.Click += new System.EventHandler(this.Menu_Exit_Click);
            // 
            // mainImages
            // 
            this.mainImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mainImages.ImageStream")));
            this.mainImages.TransparentColor = System.Drawing.Color.Transparent;
            this.mainImages.Images.SetKeyName(0, "png_0036_exit.png");
            this.mainImages.Images.SetKeyName(1, "Import-icon.png");
            // 
            // mainImages2
            // 
            this.mainImages2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mainImages2.ImageStream")));
            this.mainImages2.TransparentColor = System.Drawing.Color.Transparent;
            this.mainImages2.Images.SetKeyName(0, "png_0036_exit.png");
            this.mainImages2.Images.SetKeyName(1, "Import-icon.png");
            // 
            // registerPreRequisiteToolStripMenuItem
            // 
            this.registerPreRequisiteToolStripMenuItem.Name = "registerPreRequisiteToolStripMenuItem";
            this.registerPreRequisiteToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.registerPreRequisiteToolStripMenuItem.Text = "Register Pre-Requisite";
            // 
            // panelForUsrControl
            // 
            this.panelForUsrControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelForUsrControl.BackgroundImage")));
            this.panelForUsrControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelForUsrControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelForUsrControl.Location = new System.Drawing.Point(0, 159);
            this.panelForUsrControl.Name = "panelForUsrControl";
            this.panelForUsrControl.Size = new System.Drawing.Size(677, 344);
            this.panelForUsrControl.TabIndex = 37;
            this.panelForUsrControl.Paint += new System.Windows.Forms.PaintEventHandler(this.panelForUsrControl_Paint_1);
            // 
            // statusBar
            // 
            this.statusBar.AutoSize = false;
            this.statusBar.Font = new System.Drawing.Font("Tahoma", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusBar.Controls.Add(this.progressStatusLabel);
            this.statusBar.Location = new System.Drawing.Point(0, 503);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(677, 25);
            this.statusBar.TabIndex = 38;
            this.statusBar.MouseEnter += new System.EventHandler(this.statusBar_MouseEnter);
            // 
            // progressStatusLabel
            // 
            this.progressStatusLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.SplitButton;
            this.progressStatusLabel.Font = new System.Drawing.Font("Tahoma", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.progressStatusLabel.Location = new System.Drawing.Point(0, 2);
            this.progressStatusLabel.Name = "progressStatusLabel";
            this.progressStatusLabel.Size = new System.Drawing.Size(677, 17);
            this.progressStatusLabel.TabIndex = 27;
            this.progressStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(677, 528);
            this.Controls.Add(this.panelForUsrControl);
            this.Controls.Add(this.imagePanel);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.mainToolBar);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Crimson;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lotus Notes to MBOX Export";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMain_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.Click += new System.EventHandler(this.FrmMain_Click);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusBar.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        internal System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.Panel imagePanel;
        internal System.Windows.Forms.ToolStrip mainToolBar;
        /// <summary>
        /// Menu_Home and Menu_Export are switched by FrmMain so that exactly one is enabled at a
        /// time.
        /// </summary>
        internal System.Windows.Forms.ToolStripButton Menu_Home;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        internal System.Windows.Forms.ToolStripButton Menu_Export;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton Menu_ContactSupport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton buyOnline;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton Menu_Help;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton Menu_Exit;
        private System.Windows.Forms.ImageList mainImages;
        private System.Windows.Forms.ImageList mainImages2;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem homeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutUsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpContentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem buyOnlineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem visitWebsiteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        /// <summary>
        /// Its click is wired to the Contact Support handler, so activation opens the support page.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem activateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contactToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkPrerequisiteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem registerPreRequisiteToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusBar;
        private System.Windows.Forms.Label progressStatusLabel;
        /// <summary>
        /// Holds one view at a time, either the welcome control or an export control, always at
        /// index 0.
        /// </summary>
        internal System.Windows.Forms.Panel panelForUsrControl;
    }
}
