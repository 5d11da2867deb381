namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    partial class frmMain
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainTabs = new System.Windows.Forms.TabControl();
            this.coreWaitTab = new System.Windows.Forms.TabPage();
            this.instructionLabel = new System.Windows.Forms.Label();
            this.signInTab = new System.Windows.Forms.TabPage();
            this.badgeLabel = new System.Windows.Forms.Label();
            this.BadgeTextBox = new System.Windows.Forms.TextBox();
            this.licensePlateLabel = new System.Windows.Forms.Label();
            this.LicensePlateTextBox = new System.Windows.Forms.TextBox();
            this.scanTab = new System.Windows.Forms.TabPage();
            this.EmployeeNameLabel = new System.Windows.Forms.Label();
            this.palletLabel = new System.Windows.Forms.Label();
            this.PalletCountLabel = new System.Windows.Forms.Label();
            this.ActionPanel = new System.Windows.Forms.Panel();
            this.startButton = new System.Windows.Forms.Button();
            this.resetButton = new System.Windows.Forms.Button();
            this.TagGrid = new System.Windows.Forms.DataGridView();
            this.epcColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.countColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SettingsButton = new System.Windows.Forms.Button();
            this.SettingsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.ConnectionStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ReaderStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabelMain = new System.Windows.Forms.ToolStripStatusLabel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainTabs.SuspendLayout();
            this.coreWaitTab.SuspendLayout();
            this.signInTab.SuspendLayout();
            this.scanTab.SuspendLayout();
            this.ActionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TagGrid)).BeginInit();
            this.SettingsMenu.SuspendLayout();
            this.statusBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mainTabs
            // 
            this.mainTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainTabs.Controls.Add(this.coreWaitTab);
            this.mainTabs.Controls.Add(this.signInTab);
            this.mainTabs.Controls.Add(this.scanTab);
            this.mainTabs.Location = new System.Drawing.Point(8, 40);
            this.mainTabs.Name = "mainTabs";
            this.mainTabs.SelectedIndex = 0;
            this.mainTabs.Size = new System.Drawing.Size(624, 414);
            this.mainTabs.TabIndex = 0;
            // 
            // coreWaitTab
            // 
            this.coreWaitTab.Controls.Add(this.instructionLabel);
            this.coreWaitTab.Location = new System.Drawing.Point(4, 22);
            this.coreWaitTab.Name = "coreWaitTab";
            this.coreWaitTab.Size = new System.Drawing.Size(616, 388);
            this.coreWaitTab.TabIndex = 0;
            this.coreWaitTab.Text = "Connecting";
            // 
            // instructionLabel
            // 
            this.instructionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.instructionLabel.Location = new System.Drawing.Point(0, 0);
            this.instructionLabel.Name = "instructionLabel";
            this.instructionLabel.Size = new System.Drawing.Size(616, 388);
            this.instructionLabel.TabIndex = 0;
            this.instructionLabel.Text = "Waiting for the connection to the core...";
            this.instructionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // signInTab
            // 
            this.signInTab.Controls.Add(this.badgeLabel);
            this.signInTab.Controls.Add(this.BadgeTextBox);
            this.signInTab.Controls.Add(this.licensePlateLabel);
            this.signInTab.Controls.Add(this.LicensePlateTextBox);
            this.signInTab.Location = new System.Drawing.Point(4, 22);
            this.signInTab.Name = "signInTab";
            this.signInTab.Size = new System.Drawing.Size(616, 388);
            this.signInTab.TabIndex = 1;
            this.signInTab.Text = "Sign In";
            // 
            // badgeLabel
            // 
            this.badgeLabel.AutoSize = true;
            this.badgeLabel.Location = new System.Drawing.Point(16, 27);
            this.badgeLabel.Name = "badgeLabel";
            this.badgeLabel.Size = new System.Drawing.Size(38, 13);
            this.badgeLabel.TabIndex = 0;
            this.badgeLabel.Text = "Badge";
            // 
            // BadgeTextBox
            // 
            this.BadgeTextBox.Location = new System.Drawing.Point(120, 24);
            this.BadgeTextBox.Name = "BadgeTextBox";
            this.BadgeTextBox.Size = new System.Drawing.Size(200, 20);
            this.BadgeTextBox.TabIndex = 1;
            this.BadgeTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnBadgeKeyPress);
            // 
            // licensePlateLabel
            // 
            this.licensePlateLabel.AutoSize = true;
            this.licensePlateLabel.Location = new System.Drawing.Point(16, 59);
            this.licensePlateLabel.Name = "licensePlateLabel";
            this.licensePlateLabel.Size = new System.Drawing.Size(71, 13);
            this.licensePlateLabel.TabIndex = 2;
            this.licensePlateLabel.Text = "License Plate";
            // 
            // LicensePlateTextBox
            // 
            this.LicensePlateTextBox.Location = new System.Drawing.Point(120, 56);
            this.LicensePlateTextBox.Name = "LicensePlateTextBox";
            this.LicensePlateTextBox.Size = new System.Drawing.Size(200, 20);
            this.LicensePlateTextBox.TabIndex = 3;
            this.LicensePlateTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnRunNumberKeyPress);
            this.LicensePlateTextBox.Validated += new System.EventHandler(this.OnLicensePlateValidated);
            // 
            // scanTab
            // 
            this.scanTab.Controls.Add(this.EmployeeNameLabel);
            this.scanTab.Controls.Add(this.palletLabel);
            this.scanTab.Controls.Add(this.PalletCountLabel);
            this.scanTab.Controls.Add(this.ActionPanel);
            this.scanTab.Controls.Add(this.TagGrid);
            this.scanTab.Location = new System.Drawing.Point(4, 22);
            this.scanTab.Name = "scanTab";
            this.scanTab.Size = new System.Drawing.Size(616, 388);
            this.scanTab.TabIndex = 2;
            this.scanTab.Text = "Pallet Scan";
            // 
            // EmployeeNameLabel
            // 
            this.EmployeeNameLabel.Location = new System.Drawing.Point(8, 12);
            this.EmployeeNameLabel.Name = "EmployeeNameLabel";
            this.EmployeeNameLabel.Size = new System.Drawing.Size(300, 20);
            this.EmployeeNameLabel.TabIndex = 0;
            // 
            // palletLabel
            // 
            this.palletLabel.AutoSize = true;
            this.palletLabel.Location = new System.Drawing.Point(8, 44);
            this.palletLabel.Name = "palletLabel";
            this.palletLabel.Size = new System.Drawing.Size(64, 13);
            this.palletLabel.TabIndex = 1;
            this.palletLabel.Text = "Pallet Count";
            // 
            // PalletCountLabel
            // 
            this.PalletCountLabel.Location = new System.Drawing.Point(120, 44);
            this.PalletCountLabel.Name = "PalletCountLabel";
            this.PalletCountLabel.Size = new System.Drawing.Size(100, 13);
            this.PalletCountLabel.TabIndex = 2;
            // 
            // ActionPanel
            // 
            this.ActionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ActionPanel.Controls.Add(this.startButton);
            this.ActionPanel.Controls.Add(this.resetButton);
            this.ActionPanel.Location = new System.Drawing.Point(416, 8);
            this.ActionPanel.Name = "ActionPanel";
            this.ActionPanel.Size = new System.Drawing.Size(192, 52);
            this.ActionPanel.TabIndex = 3;
            this.ActionPanel.Visible = false;
            // 
            // startButton
            // 
            this.startButton.Location = new System.Drawing.Point(8, 12);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(80, 30);
            this.startButton.TabIndex = 0;
            this.startButton.Text = "Start";
            this.startButton.Click += new System.EventHandler(this.OnStartClicked);
            // 
            // resetButton
            // 
            this.resetButton.Location = new System.Drawing.Point(100, 12);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(80, 30);
            this.resetButton.TabIndex = 1;
            this.resetButton.Text = "Reset";
            this.resetButton.Click += new System.EventHandler(this.OnResetClicked);
            // 
            // TagGrid
            // 
            this.TagGrid.AllowUserToAddRows = false;
            this.TagGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TagGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.TagGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.epcColumn,
            this.timeColumn,
            this.countColumn});
            this.TagGrid.Location = new System.Drawing.Point(8, 68);
            this.TagGrid.Name = "TagGrid";
            this.TagGrid.ReadOnly = true;
            this.TagGrid.Size = new System.Drawing.Size(600, 312);
            this.TagGrid.TabIndex = 4;
            // 
            // epcColumn
            // 
            this.epcColumn.HeaderText = "Item Code";
            this.epcColumn.Name = "epcColumn";
            this.epcColumn.ReadOnly = true;
            // 
            // timeColumn
            // 
            this.timeColumn.HeaderText = "Description";
            this.timeColumn.Name = "timeColumn";
            this.timeColumn.ReadOnly = true;
            // 
            // countColumn
            // 
            this.countColumn.HeaderText = "Quantity";
            this.countColumn.Name = "countColumn";
            this.countColumn.ReadOnly = true;
            // 
            // SettingsButton
            // 
            this.SettingsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SettingsButton.Location = new System.Drawing.Point(552, 6);
            this.SettingsButton.Name = "SettingsButton";
            this.SettingsButton.Size = new System.Drawing.Size(80, 30);
            this.SettingsButton.TabIndex = 1;
            this.SettingsButton.Text = "Settings";
            this.SettingsButton.Click += new System.EventHandler(this.ShowSettingsMenu);
            // 
            // SettingsMenu
            // 
            this.SettingsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuItem,
            this.aboutMenuItem});
            this.SettingsMenu.Name = "SettingsMenu";
            this.SettingsMenu.Size = new System.Drawing.Size(126, 48);
            // 
            // contextMenuItem
            // 
            this.contextMenuItem.Name = "contextMenuItem";
            this.contextMenuItem.Size = new System.Drawing.Size(125, 22);
            this.contextMenuItem.Text = "Options...";
            this.contextMenuItem.Click += new System.EventHandler(this.OpenOptions);
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Name = "aboutMenuItem";
            this.aboutMenuItem.Size = new System.Drawing.Size(125, 22);
            this.aboutMenuItem.Text = "About...";
            this.aboutMenuItem.Click += new System.EventHandler(this.ShowAboutBox);
            // 
            // statusBar
            // 
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ConnectionStatusLabel,
            this.ReaderStatusLabel,
            this.statusLabelMain});
            this.statusBar.Location = new System.Drawing.Point(0, 458);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(640, 22);
            this.statusBar.TabIndex = 2;
            // 
            // ConnectionStatusLabel
            // 
            this.ConnectionStatusLabel.Name = "ConnectionStatusLabel";
            this.ConnectionStatusLabel.Size = new System.Drawing.Size(67, 17);
            this.ConnectionStatusLabel.Text = "Core Tunnel";
            // 
            // ReaderStatusLabel
            // 
            this.ReaderStatusLabel.Name = "ReaderStatusLabel";
            this.ReaderStatusLabel.Size = new System.Drawing.Size(67, 17);
            this.ReaderStatusLabel.Text = "RFID Reader";
            // 
            // statusLabelMain
            // 
            this.statusLabelMain.Name = "statusLabelMain";
            this.statusLabelMain.Size = new System.Drawing.Size(491, 17);
            this.statusLabelMain.Spring = true;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.mainTabs);
            this.Controls.Add(this.SettingsButton);
            this.Controls.Add(this.statusBar);
            this.Name = "frmMain";
            this.Text = "Warehouse RFID Verification";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnReaderClosing);
            this.Shown += new System.EventHandler(this.OnFormLoad);
            this.mainTabs.ResumeLayout(false);
            this.coreWaitTab.ResumeLayout(false);
            this.signInTab.ResumeLayout(false);
            this.signInTab.PerformLayout();
            this.scanTab.ResumeLayout(false);
            this.scanTab.PerformLayout();
            this.ActionPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TagGrid)).EndInit();
            this.SettingsMenu.ResumeLayout(false);
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabPage coreWaitTab;
        private System.Windows.Forms.TabPage signInTab;
        private System.Windows.Forms.Label badgeLabel;
        private System.Windows.Forms.Label licensePlateLabel;
        private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
    }
}
