namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    partial class frmOptions
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MainTabs = new System.Windows.Forms.TabControl();
            this.GeneralTab = new System.Windows.Forms.TabPage();
            this.WarehouseLabel = new System.Windows.Forms.Label();
            this.LocationTextBox = new System.Windows.Forms.TextBox();
            this.SupervisorRoleLabel = new System.Windows.Forms.Label();
            this.SupervisorRoleTextBox = new System.Windows.Forms.TextBox();
            this.InactivityTimeoutLabel = new System.Windows.Forms.Label();
            this.datePicker = new System.Windows.Forms.DateTimePicker();
            this.AddButton = new System.Windows.Forms.Button();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.EnableLogCheckBox = new System.Windows.Forms.CheckBox();
            this.LogImageList = new System.Windows.Forms.ImageList(this.components);
            this.ReaderTab = new System.Windows.Forms.TabPage();
            this.PortLabel = new System.Windows.Forms.Label();
            this.PortComboBox = new System.Windows.Forms.ComboBox();
            this.TxPowerLabel = new System.Windows.Forms.Label();
            this.TxPowerTextBox = new System.Windows.Forms.TextBox();
            this.FilterLabel = new System.Windows.Forms.Label();
            this.FilterComboBox = new System.Windows.Forms.ComboBox();
            this.ReaderEnabledButton = new System.Windows.Forms.Button();
            this.ReaderStatusLabel = new System.Windows.Forms.Label();
            this.ReaderInfoLabel = new System.Windows.Forms.Label();
            this.SecurityTab = new System.Windows.Forms.TabPage();
            this.OperatorNameLabel = new System.Windows.Forms.Label();
            this.OperatorNameTextBox = new System.Windows.Forms.TextBox();
            this.OperatorGroup = new System.Windows.Forms.GroupBox();
            this.DataSourceLabel = new System.Windows.Forms.Label();
            this.DataSourceTextBox = new System.Windows.Forms.TextBox();
            this.InitialCatalogLabel = new System.Windows.Forms.Label();
            this.InitialCatalogTextBox = new System.Windows.Forms.TextBox();
            this.SqlAuthCheckBox = new System.Windows.Forms.CheckBox();
            this.SqlLoginPanel = new System.Windows.Forms.Panel();
            this.SqlUserLabel = new System.Windows.Forms.Label();
            this.SqlUserTextBox = new System.Windows.Forms.TextBox();
            this.SqlPasswordLabel = new System.Windows.Forms.Label();
            this.SqlPasswordTextBox = new System.Windows.Forms.TextBox();
            this.TestConnectionButton = new System.Windows.Forms.Button();
            this.AdminTab = new System.Windows.Forms.TabPage();
            this.AdminGroup = new System.Windows.Forms.GroupBox();
            this.AdminNameLabel = new System.Windows.Forms.Label();
            this.AdminNameTextBox = new System.Windows.Forms.TextBox();
            this.AdminNewPasswordLabel = new System.Windows.Forms.Label();
            this.AdminNewPasswordTextBox = new System.Windows.Forms.TextBox();
            this.AdminRepeatPasswordLabel = new System.Windows.Forms.Label();
            this.AdminRepeatPasswordTextBox = new System.Windows.Forms.TextBox();
            this.AdminSetButton = new System.Windows.Forms.Button();
            this.SupervisorGroup = new System.Windows.Forms.GroupBox();
            this.SupervisorNameLabel = new System.Windows.Forms.Label();
            this.SupervisorNameTextBox = new System.Windows.Forms.TextBox();
            this.SupervisorNewPasswordLabel = new System.Windows.Forms.Label();
            this.SupervisorNewPasswordTextBox = new System.Windows.Forms.TextBox();
            this.SupervisorRepeatPasswordLabel = new System.Windows.Forms.Label();
            this.SupervisorRepeatPasswordTextBox = new System.Windows.Forms.TextBox();
            this.SupervisorSetButton = new System.Windows.Forms.Button();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.DataFolderLink = new System.Windows.Forms.LinkLabel();
            this.ButtonLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.RefreshButton = new System.Windows.Forms.Button();
            this.SaveButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.MainTabs.SuspendLayout();
            this.GeneralTab.SuspendLayout();
            this.ReaderTab.SuspendLayout();
            this.SecurityTab.SuspendLayout();
            this.OperatorGroup.SuspendLayout();
            this.SqlLoginPanel.SuspendLayout();
            this.AdminTab.SuspendLayout();
            this.AdminGroup.SuspendLayout();
            this.SupervisorGroup.SuspendLayout();
            this.ButtonLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainTabs
            // 
            this.MainTabs.Controls.Add(this.GeneralTab);
            this.MainTabs.Controls.Add(this.ReaderTab);
            this.MainTabs.Controls.Add(this.SecurityTab);
            this.MainTabs.Controls.Add(this.AdminTab);
            this.MainTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.MainTabs.Location = new System.Drawing.Point(12, 12);
            this.MainTabs.Name = "MainTabs";
            this.MainTabs.SelectedIndex = 0;
            this.MainTabs.Size = new System.Drawing.Size(440, 296);
            this.MainTabs.TabIndex = 0;
            // 
            // GeneralTab
            // 
            this.GeneralTab.Controls.Add(this.WarehouseLabel);
            this.GeneralTab.Controls.Add(this.LocationTextBox);
            this.GeneralTab.Controls.Add(this.SupervisorRoleLabel);
            this.GeneralTab.Controls.Add(this.SupervisorRoleTextBox);
            this.GeneralTab.Controls.Add(this.InactivityTimeoutLabel);
            this.GeneralTab.Controls.Add(this.datePicker);
            this.GeneralTab.Controls.Add(this.AddButton);
            this.GeneralTab.Controls.Add(this.DeleteButton);
            this.GeneralTab.Controls.Add(this.EnableLogCheckBox);
            this.GeneralTab.Location = new System.Drawing.Point(4, 22);
            this.GeneralTab.Name = "GeneralTab";
            this.GeneralTab.Padding = new System.Windows.Forms.Padding(3);
            this.GeneralTab.Size = new System.Drawing.Size(432, 270);
            this.GeneralTab.TabIndex = 0;
            this.GeneralTab.Text = "General";
            this.GeneralTab.UseVisualStyleBackColor = true;
            // 
            // WarehouseLabel
            // 
            this.WarehouseLabel.AutoSize = true;
            this.WarehouseLabel.Location = new System.Drawing.Point(12, 15);
            this.WarehouseLabel.Name = "WarehouseLabel";
            this.WarehouseLabel.Size = new System.Drawing.Size(65, 13);
            this.WarehouseLabel.TabIndex = 0;
            this.WarehouseLabel.Text = "Warehouse:";
            // 
            // LocationTextBox
            // 
            this.LocationTextBox.Location = new System.Drawing.Point(150, 12);
            this.LocationTextBox.Name = "LocationTextBox";
            this.LocationTextBox.Size = new System.Drawing.Size(160, 20);
            this.LocationTextBox.TabIndex = 1;
            // 
            // SupervisorRoleLabel
            // 
            this.SupervisorRoleLabel.AutoSize = true;
            this.SupervisorRoleLabel.Location = new System.Drawing.Point(12, 41);
            this.SupervisorRoleLabel.Name = "SupervisorRoleLabel";
            this.SupervisorRoleLabel.Size = new System.Drawing.Size(85, 13);
            this.SupervisorRoleLabel.TabIndex = 2;
            this.SupervisorRoleLabel.Text = "Supervisor role:";
            // 
            // SupervisorRoleTextBox
            // 
            this.SupervisorRoleTextBox.Location = new System.Drawing.Point(150, 38);
            this.SupervisorRoleTextBox.Name = "SupervisorRoleTextBox";
            this.SupervisorRoleTextBox.Size = new System.Drawing.Size(160, 20);
            this.SupervisorRoleTextBox.TabIndex = 3;
            // 
            // InactivityTimeoutLabel
            // 
            this.InactivityTimeoutLabel.AutoSize = true;
            this.InactivityTimeoutLabel.Location = new System.Drawing.Point(12, 67);
            this.InactivityTimeoutLabel.Name = "InactivityTimeoutLabel";
            this.InactivityTimeoutLabel.Size = new System.Drawing.Size(97, 13);
            this.InactivityTimeoutLabel.TabIndex = 4;
            this.InactivityTimeoutLabel.Text = "Inactivity timeout:";
            // 
            // datePicker
            // 
            this.datePicker.CustomFormat = "HH:mm:ss";
            this.datePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.datePicker.Location = new System.Drawing.Point(150, 64);
            this.datePicker.Name = "datePicker";
            this.datePicker.ShowUpDown = true;
            this.datePicker.Size = new System.Drawing.Size(80, 20);
            this.datePicker.TabIndex = 5;
            // 
            // AddButton
            // 
            this.AddButton.Location = new System.Drawing.Point(236, 63);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(26, 23);
            this.AddButton.TabIndex = 6;
            this.AddButton.Text = "+";
            this.AddButton.UseVisualStyleBackColor = true;
            this.AddButton.Click += new System.EventHandler(this.OnTimeUpClicked);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new System.Drawing.Point(268, 63);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(26, 23);
            this.DeleteButton.TabIndex = 7;
            this.DeleteButton.Text = "-";
            this.DeleteButton.UseVisualStyleBackColor = true;
            this.DeleteButton.Click += new System.EventHandler(this.OnTimeDownClicked);
            // 
            // EnableLogCheckBox
            // 
            this.EnableLogCheckBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.EnableLogCheckBox.ImageList = this.LogImageList;
            this.EnableLogCheckBox.Location = new System.Drawing.Point(150, 92);
            this.EnableLogCheckBox.Name = "EnableLogCheckBox";
            this.EnableLogCheckBox.Size = new System.Drawing.Size(200, 24);
            this.EnableLogCheckBox.TabIndex = 8;
            this.EnableLogCheckBox.Text = "Verbose logging";
            this.EnableLogCheckBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.EnableLogCheckBox.UseVisualStyleBackColor = true;
            this.EnableLogCheckBox.CheckedChanged += new System.EventHandler(this.OnEnabledCheckBoxChanged);
            // 
            // LogImageList
            // 
            this.LogImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.LogImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.LogImageList.Images.Add(System.Drawing.SystemIcons.Information.ToBitmap());
            this.LogImageList.Images.Add(System.Drawing.SystemIcons.Warning.ToBitmap());
            // 
            // ReaderTab
            // 
            this.ReaderTab.Controls.Add(this.PortLabel);
            this.ReaderTab.Controls.Add(this.PortComboBox);
            this.ReaderTab.Controls.Add(this.TxPowerLabel);
            this.ReaderTab.Controls.Add(this.TxPowerTextBox);
            this.ReaderTab.Controls.Add(this.FilterLabel);
            this.ReaderTab.Controls.Add(this.FilterComboBox);
            this.ReaderTab.Controls.Add(this.ReaderEnabledButton);
            this.ReaderTab.Controls.Add(this.ReaderStatusLabel);
            this.ReaderTab.Controls.Add(this.ReaderInfoLabel);
            this.ReaderTab.Location = new System.Drawing.Point(4, 22);
            this.ReaderTab.Name = "ReaderTab";
            this.ReaderTab.Padding = new System.Windows.Forms.Padding(3);
            this.ReaderTab.Size = new System.Drawing.Size(432, 270);
            this.ReaderTab.TabIndex = 1;
            this.ReaderTab.Text = "Reader";
            this.ReaderTab.UseVisualStyleBackColor = true;
            // 
            // PortLabel
            // 
            this.PortLabel.AutoSize = true;
            this.PortLabel.Location = new System.Drawing.Point(12, 15);
            this.PortLabel.Name = "PortLabel";
            this.PortLabel.Size = new System.Drawing.Size(45, 13);
            this.PortLabel.TabIndex = 0;
            this.PortLabel.Text = "Reader:";
            // 
            // PortComboBox
            // 
            this.PortComboBox.FormattingEnabled = true;
            this.PortComboBox.Location = new System.Drawing.Point(150, 12);
            this.PortComboBox.Name = "PortComboBox";
            this.PortComboBox.Size = new System.Drawing.Size(160, 21);
            this.PortComboBox.TabIndex = 1;
            // 
            // TxPowerLabel
            // 
            this.TxPowerLabel.AutoSize = true;
            this.TxPowerLabel.Location = new System.Drawing.Point(12, 42);
            this.TxPowerLabel.Name = "TxPowerLabel";
            this.TxPowerLabel.Size = new System.Drawing.Size(115, 13);
            this.TxPowerLabel.TabIndex = 2;
            this.TxPowerLabel.Text = "Transmit power (dBm):";
            // 
            // TxPowerTextBox
            // 
            this.TxPowerTextBox.Location = new System.Drawing.Point(150, 39);
            this.TxPowerTextBox.Name = "TxPowerTextBox";
            this.TxPowerTextBox.Size = new System.Drawing.Size(60, 20);
            this.TxPowerTextBox.TabIndex = 3;
            // 
            // FilterLabel
            // 
            this.FilterLabel.AutoSize = true;
            this.FilterLabel.Location = new System.Drawing.Point(12, 68);
            this.FilterLabel.Name = "FilterLabel";
            this.FilterLabel.Size = new System.Drawing.Size(32, 13);
            this.FilterLabel.TabIndex = 4;
            this.FilterLabel.Text = "Filter:";
            // 
            // FilterComboBox
            // 
            this.FilterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FilterComboBox.FormattingEnabled = true;
            this.FilterComboBox.Location = new System.Drawing.Point(150, 65);
            this.FilterComboBox.Name = "FilterComboBox";
            this.FilterComboBox.Size = new System.Drawing.Size(160, 21);
            this.FilterComboBox.TabIndex = 5;
            // 
            // ReaderEnabledButton
            // 
            this.ReaderEnabledButton.Location = new System.Drawing.Point(150, 92);
            this.ReaderEnabledButton.Name = "ReaderEnabledButton";
            this.ReaderEnabledButton.Size = new System.Drawing.Size(100, 23);
            this.ReaderEnabledButton.TabIndex = 6;
            this.ReaderEnabledButton.Text = "Enable reader";
            this.ReaderEnabledButton.UseVisualStyleBackColor = true;
            // 
            // ReaderStatusLabel
            // 
            this.ReaderStatusLabel.AutoSize = true;
            this.ReaderStatusLabel.Location = new System.Drawing.Point(12, 126);
            this.ReaderStatusLabel.Name = "ReaderStatusLabel";
            this.ReaderStatusLabel.Size = new System.Drawing.Size(0, 13);
            this.ReaderStatusLabel.TabIndex = 7;
            // 
            // ReaderInfoLabel
            // 
            this.ReaderInfoLabel.AutoSize = true;
            this.ReaderInfoLabel.Location = new System.Drawing.Point(12, 148);
            this.ReaderInfoLabel.Name = "ReaderInfoLabel";
            this.ReaderInfoLabel.Size = new System.Drawing.Size(0, 13);
            this.ReaderInfoLabel.TabIndex = 8;
            // 
            // SecurityTab
            // 
            this.SecurityTab.Controls.Add(this.OperatorNameLabel);
            this.SecurityTab.Controls.Add(this.OperatorNameTextBox);
            this.SecurityTab.Controls.Add(this.OperatorGroup);
            this.SecurityTab.Location = new System.Drawing.Point(4, 22);
            this.SecurityTab.Name = "SecurityTab";
            this.SecurityTab.Padding = new System.Windows.Forms.Padding(3);
            this.SecurityTab.Size = new System.Drawing.Size(432, 270);
            this.SecurityTab.TabIndex = 2;
            this.SecurityTab.Text = "SQL Server";
            this.SecurityTab.UseVisualStyleBackColor = true;
            // 
            // OperatorNameLabel
            // 
            this.OperatorNameLabel.AutoSize = true;
            this.OperatorNameLabel.Location = new System.Drawing.Point(12, 15);
            this.OperatorNameLabel.Name = "OperatorNameLabel";
            this.OperatorNameLabel.Size = new System.Drawing.Size(80, 13);
            this.OperatorNameLabel.TabIndex = 0;
            this.OperatorNameLabel.Text = "Operator name:";
            // 
            // OperatorNameTextBox
            // 
            this.OperatorNameTextBox.Location = new System.Drawing.Point(150, 12);
            this.OperatorNameTextBox.Name = "OperatorNameTextBox";
            this.OperatorNameTextBox.Size = new System.Drawing.Size(160, 20);
            this.OperatorNameTextBox.TabIndex = 1;
            // 
            // OperatorGroup
            // 
            this.OperatorGroup.Controls.Add(this.DataSourceLabel);
            this.OperatorGroup.Controls.Add(this.DataSourceTextBox);
            this.OperatorGroup.Controls.Add(this.InitialCatalogLabel);
            this.OperatorGroup.Controls.Add(this.InitialCatalogTextBox);
            this.OperatorGroup.Controls.Add(this.SqlAuthCheckBox);
            this.OperatorGroup.Controls.Add(this.SqlLoginPanel);
            this.OperatorGroup.Controls.Add(this.TestConnectionButton);
            this.OperatorGroup.Location = new System.Drawing.Point(6, 40);
            this.OperatorGroup.Name = "OperatorGroup";
            this.OperatorGroup.Size = new System.Drawing.Size(420, 200);
            this.OperatorGroup.TabIndex = 2;
            this.OperatorGroup.TabStop = false;
            this.OperatorGroup.Text = "SQL Server";
            // 
            // DataSourceLabel
            // 
            this.DataSourceLabel.AutoSize = true;
            this.DataSourceLabel.Location = new System.Drawing.Point(6, 22);
            this.DataSourceLabel.Name = "DataSourceLabel";
            this.DataSourceLabel.Size = new System.Drawing.Size(68, 13);
            this.DataSourceLabel.TabIndex = 0;
            this.DataSourceLabel.Text = "Data source:";
            // 
            // DataSourceTextBox
            // 
            this.DataSourceTextBox.Location = new System.Drawing.Point(144, 19);
            this.DataSourceTextBox.Name = "DataSourceTextBox";
            this.DataSourceTextBox.Size = new System.Drawing.Size(200, 20);
            this.DataSourceTextBox.TabIndex = 1;
            // 
            // InitialCatalogLabel
            // 
            this.InitialCatalogLabel.AutoSize = true;
            this.InitialCatalogLabel.Location = new System.Drawing.Point(6, 48);
            this.InitialCatalogLabel.Name = "InitialCatalogLabel";
            this.InitialCatalogLabel.Size = new System.Drawing.Size(76, 13);
            this.InitialCatalogLabel.TabIndex = 2;
            this.InitialCatalogLabel.Text = "Initial catalog:";
            // 
            // InitialCatalogTextBox
            // 
            this.InitialCatalogTextBox.Location = new System.Drawing.Point(144, 45);
            this.InitialCatalogTextBox.Name = "InitialCatalogTextBox";
            this.InitialCatalogTextBox.Size = new System.Drawing.Size(200, 20);
            this.InitialCatalogTextBox.TabIndex = 3;
            // 
            // SqlAuthCheckBox
            // 
            this.SqlAuthCheckBox.Location = new System.Drawing.Point(144, 71);
            this.SqlAuthCheckBox.Name = "SqlAuthCheckBox";
            this.SqlAuthCheckBox.Size = new System.Drawing.Size(220, 24);
            this.SqlAuthCheckBox.TabIndex = 4;
            this.SqlAuthCheckBox.Text = "SQL Server authentication";
            this.SqlAuthCheckBox.UseVisualStyleBackColor = true;
            this.SqlAuthCheckBox.CheckedChanged += new System.EventHandler(this.OnSqlAuthCheckChanged);
            // 
            // SqlLoginPanel
            // 
            this.SqlLoginPanel.Controls.Add(this.SqlUserLabel);
            this.SqlLoginPanel.Controls.Add(this.SqlUserTextBox);
            this.SqlLoginPanel.Controls.Add(this.SqlPasswordLabel);
            this.SqlLoginPanel.Controls.Add(this.SqlPasswordTextBox);
            this.SqlLoginPanel.Enabled = false;
            this.SqlLoginPanel.Location = new System.Drawing.Point(0, 97);
            this.SqlLoginPanel.Name = "SqlLoginPanel";
            this.SqlLoginPanel.Size = new System.Drawing.Size(414, 56);
            this.SqlLoginPanel.TabIndex = 5;
            // 
            // SqlUserLabel
            // 
            this.SqlUserLabel.AutoSize = true;
            this.SqlUserLabel.Location = new System.Drawing.Point(6, 6);
            this.SqlUserLabel.Name = "SqlUserLabel";
            this.SqlUserLabel.Size = new System.Drawing.Size(32, 13);
            this.SqlUserLabel.TabIndex = 0;
            this.SqlUserLabel.Text = "User:";
            // 
            // SqlUserTextBox
            // 
            this.SqlUserTextBox.Location = new System.Drawing.Point(144, 3);
            this.SqlUserTextBox.Name = "SqlUserTextBox";
            this.SqlUserTextBox.Size = new System.Drawing.Size(200, 20);
            this.SqlUserTextBox.TabIndex = 1;
            // 
            // SqlPasswordLabel
            // 
            this.SqlPasswordLabel.AutoSize = true;
            this.SqlPasswordLabel.Location = new System.Drawing.Point(6, 32);
            this.SqlPasswordLabel.Name = "SqlPasswordLabel";
            this.SqlPasswordLabel.Size = new System.Drawing.Size(56, 13);
            this.SqlPasswordLabel.TabIndex = 2;
            this.SqlPasswordLabel.Text = "Password:";
            // 
            // SqlPasswordTextBox
            // 
            this.SqlPasswordTextBox.Location = new System.Drawing.Point(144, 29);
            this.SqlPasswordTextBox.UseSystemPasswordChar = true;
            this.SqlPasswordTextBox.Name = "SqlPasswordTextBox";
            this.SqlPasswordTextBox.Size = new System.Drawing.Size(200, 20);
            this.SqlPasswordTextBox.TabIndex = 3;
            // 
            // TestConnectionButton
            // 
            this.TestConnectionButton.Location = new System.Drawing.Point(144, 160);
            this.TestConnectionButton.Name = "TestConnectionButton";
            this.TestConnectionButton.Size = new System.Drawing.Size(120, 23);
            this.TestConnectionButton.TabIndex = 6;
            this.TestConnectionButton.Text = "Test connection";
            this.TestConnectionButton.UseVisualStyleBackColor = true;
            this.TestConnectionButton.Click += new System.EventHandler(this.TestConnectionButton_Click);
            // 
            // AdminTab
            // 
            this.AdminTab.Controls.Add(this.AdminGroup);
            this.AdminTab.Controls.Add(this.SupervisorGroup);
            this.AdminTab.Location = new System.Drawing.Point(4, 22);
            this.AdminTab.Name = "AdminTab";
            this.AdminTab.Padding = new System.Windows.Forms.Padding(3);
            this.AdminTab.Size = new System.Drawing.Size(432, 270);
            this.AdminTab.TabIndex = 3;
            this.AdminTab.Text = "Passwords";
            this.AdminTab.UseVisualStyleBackColor = true;
            // 
            // AdminGroup
            // 
            this.AdminGroup.Controls.Add(this.AdminNameLabel);
            this.AdminGroup.Controls.Add(this.AdminNameTextBox);
            this.AdminGroup.Controls.Add(this.AdminNewPasswordLabel);
            this.AdminGroup.Controls.Add(this.AdminNewPasswordTextBox);
            this.AdminGroup.Controls.Add(this.AdminRepeatPasswordLabel);
            this.AdminGroup.Controls.Add(this.AdminRepeatPasswordTextBox);
            this.AdminGroup.Controls.Add(this.AdminSetButton);
            this.AdminGroup.Location = new System.Drawing.Point(6, 6);
            this.AdminGroup.Name = "AdminGroup";
            this.AdminGroup.Size = new System.Drawing.Size(420, 110);
            this.AdminGroup.TabIndex = 0;
            this.AdminGroup.TabStop = false;
            this.AdminGroup.Text = "Administrator";
            // 
            // AdminNameLabel
            // 
            this.AdminNameLabel.AutoSize = true;
            this.AdminNameLabel.Location = new System.Drawing.Point(6, 22);
            this.AdminNameLabel.Name = "AdminNameLabel";
            this.AdminNameLabel.Size = new System.Drawing.Size(38, 13);
            this.AdminNameLabel.TabIndex = 0;
            this.AdminNameLabel.Text = "Name:";
            // 
            // AdminNameTextBox
            // 
            this.AdminNameTextBox.Location = new System.Drawing.Point(144, 19);
            this.AdminNameTextBox.Name = "AdminNameTextBox";
            this.AdminNameTextBox.Size = new System.Drawing.Size(160, 20);
            this.AdminNameTextBox.TabIndex = 1;
            // 
            // AdminNewPasswordLabel
            // 
            this.AdminNewPasswordLabel.AutoSize = true;
            this.AdminNewPasswordLabel.Location = new System.Drawing.Point(6, 48);
            this.AdminNewPasswordLabel.Name = "AdminNewPasswordLabel";
            this.AdminNewPasswordLabel.Size = new System.Drawing.Size(80, 13);
            this.AdminNewPasswordLabel.TabIndex = 2;
            this.AdminNewPasswordLabel.Text = "New password:";
            // 
            // AdminNewPasswordTextBox
            // 
            this.AdminNewPasswordTextBox.Location = new System.Drawing.Point(144, 45);
            this.AdminNewPasswordTextBox.UseSystemPasswordChar = true;
            this.AdminNewPasswordTextBox.Name = "AdminNewPasswordTextBox";
            this.AdminNewPasswordTextBox.Size = new System.Drawing.Size(160, 20);
            this.AdminNewPasswordTextBox.TabIndex = 3;
            // 
            // AdminRepeatPasswordLabel
            // 
            this.AdminRepeatPasswordLabel.AutoSize = true;
            this.AdminRepeatPasswordLabel.Location = new System.Drawing.Point(6, 74);
            this.AdminRepeatPasswordLabel.Name = "AdminRepeatPasswordLabel";
            this.AdminRepeatPasswordLabel.Size = new System.Drawing.Size(92, 13);
            this.AdminRepeatPasswordLabel.TabIndex = 4;
            this.AdminRepeatPasswordLabel.Text = "Repeat password:";
            // 
            // AdminRepeatPasswordTextBox
            // 
            this.AdminRepeatPasswordTextBox.Location = new System.Drawing.Point(144, 71);
            this.AdminRepeatPasswordTextBox.UseSystemPasswordChar = true;
            this.AdminRepeatPasswordTextBox.Name = "AdminRepeatPasswordTextBox";
            this.AdminRepeatPasswordTextBox.Size = new System.Drawing.Size(160, 20);
            this.AdminRepeatPasswordTextBox.TabIndex = 5;
            // 
            // AdminSetButton
            // 
            this.AdminSetButton.Location = new System.Drawing.Point(320, 69);
            this.AdminSetButton.Name = "AdminSetButton";
            this.AdminSetButton.Size = new System.Drawing.Size(60, 23);
            this.AdminSetButton.TabIndex = 6;
            this.AdminSetButton.Text = "Set";
            this.AdminSetButton.UseVisualStyleBackColor = true;
            this.AdminSetButton.Click += new System.EventHandler(this.AdminSetButton_Click);
            // 
            // SupervisorGroup
            // 
            this.SupervisorGroup.Controls.Add(this.SupervisorNameLabel);
            this.SupervisorGroup.Controls.Add(this.SupervisorNameTextBox);
            this.SupervisorGroup.Controls.Add(this.SupervisorNewPasswordLabel);
            this.SupervisorGroup.Controls.Add(this.SupervisorNewPasswordTextBox);
            this.SupervisorGroup.Controls.Add(this.SupervisorRepeatPasswordLabel);
            this.SupervisorGroup.Controls.Add(this.SupervisorRepeatPasswordTextBox);
            this.SupervisorGroup.Controls.Add(this.SupervisorSetButton);
            this.SupervisorGroup.Location = new System.Drawing.Point(6, 122);
            this.SupervisorGroup.Name = "SupervisorGroup";
            this.SupervisorGroup.Size = new System.Drawing.Size(420, 110);
            this.SupervisorGroup.TabIndex = 1;
            this.SupervisorGroup.TabStop = false;
            this.SupervisorGroup.Text = "Supervisor";
            // 
            // SupervisorNameLabel
            // 
            this.SupervisorNameLabel.AutoSize = true;
            this.SupervisorNameLabel.Location = new System.Drawing.Point(6, 22);
            this.SupervisorNameLabel.Name = "SupervisorNameLabel";
            this.SupervisorNameLabel.Size = new System.Drawing.Size(38, 13);
            this.SupervisorNameLabel.TabIndex = 0;
            this.SupervisorNameLabel.Text = "Name:";
            // 
            // SupervisorNameTextBox
            // 
            this.SupervisorNameTextBox.Location = new System.Drawing.Point(144, 19);
            this.SupervisorNameTextBox.Name = "SupervisorNameTextBox";
            this.SupervisorNameTextBox.Size = new System.Drawing.Size(160, 20);
            this.SupervisorNameTextBox.TabIndex = 1;
            // 
            // SupervisorNewPasswordLabel
            // 
            this.SupervisorNewPasswordLabel.AutoSize = true;
            this.SupervisorNewPasswordLabel.Location = new System.Drawing.Point(6, 48);
            this.SupervisorNewPasswordLabel.Name = "SupervisorNewPasswordLabel";
            this.SupervisorNewPasswordLabel.Size = new System.Drawing.Size(80, 13);
            this.SupervisorNewPasswordLabel.TabIndex = 2;
            this.SupervisorNewPasswordLabel.Text = "New password:";
            // 
            // SupervisorNewPasswordTextBox
            // 
            this.SupervisorNewPasswordTextBox.Location = new System.Drawing.Point(144, 45);
            this.SupervisorNewPasswordTextBox.UseSystemPasswordChar = true;
            this.SupervisorNewPasswordTextBox.Name = "SupervisorNewPasswordTextBox";
            this.SupervisorNewPasswordTextBox.Size = new System.Drawing.Size(160, 20);
            this.SupervisorNewPasswordTextBox.TabIndex = 3;
            // 
            // SupervisorRepeatPasswordLabel
            // 
            this.SupervisorRepeatPasswordLabel.AutoSize = true;
            this.SupervisorRepeatPasswordLabel.Location = new System.Drawing.Point(6, 74);
            this.SupervisorRepeatPasswordLabel.Name = "SupervisorRepeatPasswordLabel";
            this.SupervisorRepeatPasswordLabel.Size = new System.Drawing.Size(92, 13);
            this.SupervisorRepeatPasswordLabel.TabIndex = 4;
            this.SupervisorRepeatPasswordLabel.Text = "Repeat password:";
            // 
            // SupervisorRepeatPasswordTextBox
            // 
            this.SupervisorRepeatPasswordTextBox.Location = new System.Drawing.Point(144, 71);
            this.SupervisorRepeatPasswordTextBox.UseSystemPasswordChar = true;
            this.SupervisorRepeatPasswordTextBox.Name = "SupervisorRepeatPasswordTextBox";
            this.SupervisorRepeatPasswordTextBox.Size = new System.Drawing.Size(160, 20);
            this.SupervisorRepeatPasswordTextBox.TabIndex = 5;
            // 
            // SupervisorSetButton
            // 
            this.SupervisorSetButton.Location = new System.Drawing.Point(320, 69);
            this.SupervisorSetButton.Name = "SupervisorSetButton";
            this.SupervisorSetButton.Size = new System.Drawing.Size(60, 23);
            this.SupervisorSetButton.TabIndex = 6;
            this.SupervisorSetButton.Text = "Set";
            this.SupervisorSetButton.UseVisualStyleBackColor = true;
            this.SupervisorSetButton.Click += new System.EventHandler(this.SupervisorSetButton_Click);
            // 
            // StatusLabel
            // 
            this.StatusLabel.AutoSize = true;
            this.StatusLabel.Location = new System.Drawing.Point(12, 314);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(0, 13);
            this.StatusLabel.TabIndex = 1;
            // 
            // DataFolderLink
            // 
            this.DataFolderLink.AutoSize = true;
            this.DataFolderLink.Location = new System.Drawing.Point(12, 336);
            this.DataFolderLink.Name = "DataFolderLink";
            this.DataFolderLink.Size = new System.Drawing.Size(0, 13);
            this.DataFolderLink.TabIndex = 2;
            this.DataFolderLink.TabStop = true;
            this.DataFolderLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnDataFolderLinkClicked);
            // 
            // ButtonLayoutPanel
            // 
            this.ButtonLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonLayoutPanel.ColumnCount = 4;
            this.ButtonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this.ButtonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ButtonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this.ButtonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this.ButtonLayoutPanel.Controls.Add(this.RefreshButton, 0, 0);
            this.ButtonLayoutPanel.Controls.Add(this.SaveButton, 2, 0);
            this.ButtonLayoutPanel.Controls.Add(this.CancelButton, 3, 0);
            this.ButtonLayoutPanel.Location = new System.Drawing.Point(12, 358);
            this.ButtonLayoutPanel.Name = "ButtonLayoutPanel";
            this.ButtonLayoutPanel.RowCount = 1;
            this.ButtonLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ButtonLayoutPanel.Size = new System.Drawing.Size(440, 34);
            this.ButtonLayoutPanel.TabIndex = 3;
            // 
            // RefreshButton
            // 
            this.RefreshButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RefreshButton.Location = new System.Drawing.Point(0, 0);
            this.RefreshButton.Name = "RefreshButton";
            this.RefreshButton.Size = new System.Drawing.Size(90, 28);
            this.RefreshButton.TabIndex = 0;
            this.RefreshButton.Text = "Refresh";
            this.RefreshButton.UseVisualStyleBackColor = true;
            this.RefreshButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // SaveButton
            // 
            this.SaveButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SaveButton.Location = new System.Drawing.Point(0, 0);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(90, 28);
            this.SaveButton.TabIndex = 1;
            this.SaveButton.Text = "Save";
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new System.EventHandler(this.btnOptions_Save_Click);
            // 
            // CancelButton
            // 
            this.CancelButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CancelButton.CausesValidation = false;
            this.CancelButton.Location = new System.Drawing.Point(0, 0);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(90, 28);
            this.CancelButton.TabIndex = 2;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.btnOptions_Cancel_Click);
            // 
            // frmOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(464, 404);
            this.Controls.Add(this.ButtonLayoutPanel);
            this.Controls.Add(this.DataFolderLink);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.MainTabs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.MainTabs.ResumeLayout(false);
            this.GeneralTab.ResumeLayout(false);
            this.GeneralTab.PerformLayout();
            this.ReaderTab.ResumeLayout(false);
            this.ReaderTab.PerformLayout();
            this.SecurityTab.ResumeLayout(false);
            this.SecurityTab.PerformLayout();
            this.OperatorGroup.ResumeLayout(false);
            this.OperatorGroup.PerformLayout();
            this.SqlLoginPanel.ResumeLayout(false);
            this.SqlLoginPanel.PerformLayout();
            this.AdminTab.ResumeLayout(false);
            this.AdminTab.PerformLayout();
            this.AdminGroup.ResumeLayout(false);
            this.AdminGroup.PerformLayout();
            this.SupervisorGroup.ResumeLayout(false);
            this.SupervisorGroup.PerformLayout();
            this.ButtonLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
