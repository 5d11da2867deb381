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
            this.ScanModeLabel = new System.Windows.Forms.Label();
            this.LocationTextBox = new System.Windows.Forms.TextBox();
            this.SupervisorRoleLabel = new System.Windows.Forms.Label();
            this.SupervisorRoleTextBox = new System.Windows.Forms.TextBox();
            this.StartDateLabel = new System.Windows.Forms.Label();
            this.datePicker = new System.Windows.Forms.DateTimePicker();
            this.AddButton = new System.Windows.Forms.Button();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.EnableLogCheckBox = new System.Windows.Forms.CheckBox();
            this.LogImageList = new System.Windows.Forms.ImageList(this.components);
            this.ReaderTab = new System.Windows.Forms.TabPage();
            this.PortLabel = new System.Windows.Forms.Label();
            this.PortComboBox = new System.Windows.Forms.ComboBox();
            this.TimeoutLabel = new System.Windows.Forms.Label();
            this.TimeoutTextBox = new System.Windows.Forms.TextBox();
            this.FilterLabel = new System.Windows.Forms.Label();
            this.FilterComboBox = new System.Windows.Forms.ComboBox();
            this.ReaderEnabledButton = new System.Windows.Forms.Button();
            this.ReaderStatusLabel = new System.Windows.Forms.Label();
            this.ReaderInfoLabel = new System.Windows.Forms.Label();
            this.SecurityTab = new System.Windows.Forms.TabPage();
            this.OperatorNameLabel = new System.Windows.Forms.Label();
            this.OperatorNameTextBox = new System.Windows.Forms.TextBox();
            this.OperatorGroup = new System.Windows.Forms.GroupBox();
            this.RemotePortLabel = new System.Windows.Forms.Label();
            this.RemotePortTextBox = new System.Windows.Forms.TextBox();
            this.RemoteHostLabel = new System.Windows.Forms.Label();
            this.RemoteHostTextBox = new System.Windows.Forms.TextBox();
            this.AllowRemoteCheckBox = new System.Windows.Forms.CheckBox();
            this.OperatorPanel = new System.Windows.Forms.Panel();
            this.OperatorPasswordLabel = new System.Windows.Forms.Label();
            this.OperatorPasswordTextBox = new System.Windows.Forms.TextBox();
            this.OperatorRoleLabel = new System.Windows.Forms.Label();
            this.OperatorRoleTextBox = new System.Windows.Forms.TextBox();
            this.LockButton = new System.Windows.Forms.Button();
            this.AdminTab = new System.Windows.Forms.TabPage();
            this.AdminGroup = new System.Windows.Forms.GroupBox();
            this.AdminNameLabel = new System.Windows.Forms.Label();
            this.AdminNameTextBox = new System.Windows.Forms.TextBox();
            this.AdminCurrentPasswordLabel = new System.Windows.Forms.Label();
            this.AdminCurrentPasswordTextBox = new System.Windows.Forms.TextBox();
            this.AdminNewPasswordLabel = new System.Windows.Forms.Label();
            this.AdminNewPasswordTextBox = new System.Windows.Forms.TextBox();
            this.AdminSetButton = new System.Windows.Forms.Button();
            this.SupervisorGroup = new System.Windows.Forms.GroupBox();
            this.SupervisorNameLabel = new System.Windows.Forms.Label();
            this.SupervisorNameTextBox = new System.Windows.Forms.TextBox();
            this.SupervisorCurrentPasswordLabel = new System.Windows.Forms.Label();
            this.SupervisorCurrentPasswordTextBox = new System.Windows.Forms.TextBox();
            this.SupervisorNewPasswordLabel = new System.Windows.Forms.Label();
            this.SupervisorNewPasswordTextBox = new System.Windows.Forms.TextBox();
            this.SupervisorSetButton = new System.Windows.Forms.Button();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.VersionLink = new System.Windows.Forms.LinkLabel();
            this.ButtonLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.RefreshButton = new System.Windows.Forms.Button();
            this.SaveButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.MainTabs.SuspendLayout();
            this.GeneralTab.SuspendLayout();
            this.ReaderTab.SuspendLayout();
            this.SecurityTab.SuspendLayout();
            this.OperatorGroup.SuspendLayout();
            this.OperatorPanel.SuspendLayout();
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
            this.GeneralTab.Controls.Add(this.ScanModeLabel);
            this.GeneralTab.Controls.Add(this.LocationTextBox);
            this.GeneralTab.Controls.Add(this.SupervisorRoleLabel);
            this.GeneralTab.Controls.Add(this.SupervisorRoleTextBox);
            this.GeneralTab.Controls.Add(this.StartDateLabel);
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
            // ScanModeLabel
            // 
            this.ScanModeLabel.AutoSize = true;
            this.ScanModeLabel.Location = new System.Drawing.Point(12, 15);
            this.ScanModeLabel.Name = "ScanModeLabel";
            this.ScanModeLabel.Size = new System.Drawing.Size(65, 13);
            this.ScanModeLabel.TabIndex = 0;
            this.ScanModeLabel.Text = "Warehouse:";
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
            // StartDateLabel
            // 
            this.StartDateLabel.AutoSize = true;
            this.StartDateLabel.Location = new System.Drawing.Point(12, 67);
            this.StartDateLabel.Name = "StartDateLabel";
            this.StartDateLabel.Size = new System.Drawing.Size(97, 13);
            this.StartDateLabel.TabIndex = 4;
            this.StartDateLabel.Text = "Inactivity timeout:";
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
            this.AddButton.Click += new System.EventHandler(this.OnMaxDateChanged);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new System.Drawing.Point(268, 63);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(26, 23);
            this.DeleteButton.TabIndex = 7;
            this.DeleteButton.Text = "-";
            this.DeleteButton.UseVisualStyleBackColor = true;
            this.DeleteButton.Click += new System.EventHandler(this.OnMinDateChanged);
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
            this.ReaderTab.Controls.Add(this.TimeoutLabel);
            this.ReaderTab.Controls.Add(this.TimeoutTextBox);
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
            // TimeoutLabel
            // 
            this.TimeoutLabel.AutoSize = true;
            this.TimeoutLabel.Location = new System.Drawing.Point(12, 42);
            this.TimeoutLabel.Name = "TimeoutLabel";
            this.TimeoutLabel.Size = new System.Drawing.Size(115, 13);
            this.TimeoutLabel.TabIndex = 2;
            this.TimeoutLabel.Text = "Transmit power (dBm):";
            // 
            // TimeoutTextBox
            // 
            this.TimeoutTextBox.Location = new System.Drawing.Point(150, 39);
            this.TimeoutTextBox.Name = "TimeoutTextBox";
            this.TimeoutTextBox.Size = new System.Drawing.Size(60, 20);
            this.TimeoutTextBox.TabIndex = 3;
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
            this.OperatorGroup.Controls.Add(this.RemotePortLabel);
            this.OperatorGroup.Controls.Add(this.RemotePortTextBox);
            this.OperatorGroup.Controls.Add(this.RemoteHostLabel);
            this.OperatorGroup.Controls.Add(this.RemoteHostTextBox);
            this.OperatorGroup.Controls.Add(this.AllowRemoteCheckBox);
            this.OperatorGroup.Controls.Add(this.OperatorPanel);
            this.OperatorGroup.Controls.Add(this.LockButton);
            this.OperatorGroup.Location = new System.Drawing.Point(6, 40);
            this.OperatorGroup.Name = "OperatorGroup";
            this.OperatorGroup.Size = new System.Drawing.Size(420, 200);
            this.OperatorGroup.TabIndex = 2;
            this.OperatorGroup.TabStop = false;
            this.OperatorGroup.Text = "SQL Server";
            // 
            // RemotePortLabel
            // 
            this.RemotePortLabel.AutoSize = true;
            this.RemotePortLabel.Location = new System.Drawing.Point(6, 22);
            this.RemotePortLabel.Name = "RemotePortLabel";
            this.RemotePortLabel.Size = new System.Drawing.Size(68, 13);
            this.RemotePortLabel.TabIndex = 0;
            this.RemotePortLabel.Text = "Data source:";
            // 
            // RemotePortTextBox
            // 
            this.RemotePortTextBox.Location = new System.Drawing.Point(144, 19);
            this.RemotePortTextBox.Name = "RemotePortTextBox";
            this.RemotePortTextBox.Size = new System.Drawing.Size(200, 20);
            this.RemotePortTextBox.TabIndex = 1;
            // 
            // RemoteHostLabel
            // 
            this.RemoteHostLabel.AutoSize = true;
            this.RemoteHostLabel.Location = new System.Drawing.Point(6, 48);
            this.RemoteHostLabel.Name = "RemoteHostLabel";
            this.RemoteHostLabel.Size = new System.Drawing.Size(76, 13);
            this.RemoteHostLabel.TabIndex = 2;
            this.RemoteHostLabel.Text = "Initial catalog:";
            // 
            // RemoteHostTextBox
            // 
            this.RemoteHostTextBox.Location = new System.Drawing.Point(144, 45);
            this.RemoteHostTextBox.Name = "RemoteHostTextBox";
            this.RemoteHostTextBox.Size = new System.Drawing.Size(200, 20);
            this.RemoteHostTextBox.TabIndex = 3;
            // 
            // AllowRemoteCheckBox
            // 
            this.AllowRemoteCheckBox.Location = new System.Drawing.Point(144, 71);
            this.AllowRemoteCheckBox.Name = "AllowRemoteCheckBox";
            this.AllowRemoteCheckBox.Size = new System.Drawing.Size(220, 24);
            this.AllowRemoteCheckBox.TabIndex = 4;
            this.AllowRemoteCheckBox.Text = "SQL Server authentication";
            this.AllowRemoteCheckBox.UseVisualStyleBackColor = true;
            this.AllowRemoteCheckBox.CheckedChanged += new System.EventHandler(this.OnSqlAuthCheckChanged);
            // 
            // OperatorPanel
            // 
            this.OperatorPanel.Controls.Add(this.OperatorPasswordLabel);
            this.OperatorPanel.Controls.Add(this.OperatorPasswordTextBox);
            this.OperatorPanel.Controls.Add(this.OperatorRoleLabel);
            this.OperatorPanel.Controls.Add(this.OperatorRoleTextBox);
            this.OperatorPanel.Enabled = false;
            this.OperatorPanel.Location = new System.Drawing.Point(0, 97);
            this.OperatorPanel.Name = "OperatorPanel";
            this.OperatorPanel.Size = new System.Drawing.Size(414, 56);
            this.OperatorPanel.TabIndex = 5;
            // 
            // OperatorPasswordLabel
            // 
            this.OperatorPasswordLabel.AutoSize = true;
            this.OperatorPasswordLabel.Location = new System.Drawing.Point(6, 6);
            this.OperatorPasswordLabel.Name = "OperatorPasswordLabel";
            this.OperatorPasswordLabel.Size = new System.Drawing.Size(32, 13);
            this.OperatorPasswordLabel.TabIndex = 0;
            this.OperatorPasswordLabel.Text = "User:";
            // 
            // OperatorPasswordTextBox
            // 
            this.OperatorPasswordTextBox.Location = new System.Drawing.Point(144, 3);
            this.OperatorPasswordTextBox.Name = "OperatorPasswordTextBox";
            this.OperatorPasswordTextBox.Size = new System.Drawing.Size(200, 20);
            this.OperatorPasswordTextBox.TabIndex = 1;
            // 
            // OperatorRoleLabel
            // 
            this.OperatorRoleLabel.AutoSize = true;
            this.OperatorRoleLabel.Location = new System.Drawing.Point(6, 32);
            this.OperatorRoleLabel.Name = "OperatorRoleLabel";
            this.OperatorRoleLabel.Size = new System.Drawing.Size(56, 13);
            this.OperatorRoleLabel.TabIndex = 2;
            this.OperatorRoleLabel.Text = "Password:";
            // 
            // OperatorRoleTextBox
            // 
            this.OperatorRoleTextBox.Location = new System.Drawing.Point(144, 29);
            this.OperatorRoleTextBox.UseSystemPasswordChar = true;
            this.OperatorRoleTextBox.Name = "OperatorRoleTextBox";
            this.OperatorRoleTextBox.Size = new System.Drawing.Size(200, 20);
            this.OperatorRoleTextBox.TabIndex = 3;
            // 
            // LockButton
            // 
            this.LockButton.Location = new System.Drawing.Point(144, 160);
            this.LockButton.Name = "LockButton";
            this.LockButton.Size = new System.Drawing.Size(120, 23);
            this.LockButton.TabIndex = 6;
            this.LockButton.Text = "Test connection";
            this.LockButton.UseVisualStyleBackColor = true;
            this.LockButton.Click += new System.EventHandler(this.TestConnectionButton_Click);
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
            this.AdminGroup.Controls.Add(this.AdminCurrentPasswordLabel);
            this.AdminGroup.Controls.Add(this.AdminCurrentPasswordTextBox);
            this.AdminGroup.Controls.Add(this.AdminNewPasswordLabel);
            this.AdminGroup.Controls.Add(this.AdminNewPasswordTextBox);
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
            // AdminCurrentPasswordLabel
            // 
            this.AdminCurrentPasswordLabel.AutoSize = true;
            this.AdminCurrentPasswordLabel.Location = new System.Drawing.Point(6, 48);
            this.AdminCurrentPasswordLabel.Name = "AdminCurrentPasswordLabel";
            this.AdminCurrentPasswordLabel.Size = new System.Drawing.Size(80, 13);
            this.AdminCurrentPasswordLabel.TabIndex = 2;
            this.AdminCurrentPasswordLabel.Text = "New password:";
            // 
            // AdminCurrentPasswordTextBox
            // 
            this.AdminCurrentPasswordTextBox.Location = new System.Drawing.Point(144, 45);
            this.AdminCurrentPasswordTextBox.UseSystemPasswordChar = true;
            this.AdminCurrentPasswordTextBox.Name = "AdminCurrentPasswordTextBox";
            this.AdminCurrentPasswordTextBox.Size = new System.Drawing.Size(160, 20);
            this.AdminCurrentPasswordTextBox.TabIndex = 3;
            // 
            // AdminNewPasswordLabel
            // 
            this.AdminNewPasswordLabel.AutoSize = true;
            this.AdminNewPasswordLabel.Location = new System.Drawing.Point(6, 74);
            this.AdminNewPasswordLabel.Name = "AdminNewPasswordLabel";
            this.AdminNewPasswordLabel.Size = new System.Drawing.Size(92, 13);
            this.AdminNewPasswordLabel.TabIndex = 4;
            this.AdminNewPasswordLabel.Text = "Repeat password:";
            // 
            // AdminNewPasswordTextBox
            // 
            this.AdminNewPasswordTextBox.Location = new System.Drawing.Point(144, 71);
            this.AdminNewPasswordTextBox.UseSystemPasswordChar = true;
            this.AdminNewPasswordTextBox.Name = "AdminNewPasswordTextBox";
            this.AdminNewPasswordTextBox.Size = new System.Drawing.Size(160, 20);
            this.AdminNewPasswordTextBox.TabIndex = 5;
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
            this.SupervisorGroup.Controls.Add(this.SupervisorCurrentPasswordLabel);
            this.SupervisorGroup.Controls.Add(this.SupervisorCurrentPasswordTextBox);
            this.SupervisorGroup.Controls.Add(this.SupervisorNewPasswordLabel);
            this.SupervisorGroup.Controls.Add(this.SupervisorNewPasswordTextBox);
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
            // SupervisorCurrentPasswordLabel
            // 
            this.SupervisorCurrentPasswordLabel.AutoSize = true;
            this.SupervisorCurrentPasswordLabel.Location = new System.Drawing.Point(6, 48);
            this.SupervisorCurrentPasswordLabel.Name = "SupervisorCurrentPasswordLabel";
            this.SupervisorCurrentPasswordLabel.Size = new System.Drawing.Size(80, 13);
            this.SupervisorCurrentPasswordLabel.TabIndex = 2;
            this.SupervisorCurrentPasswordLabel.Text = "New password:";
            // 
            // SupervisorCurrentPasswordTextBox
            // 
            this.SupervisorCurrentPasswordTextBox.Location = new System.Drawing.Point(144, 45);
            this.SupervisorCurrentPasswordTextBox.UseSystemPasswordChar = true;
            this.SupervisorCurrentPasswordTextBox.Name = "SupervisorCurrentPasswordTextBox";
            this.SupervisorCurrentPasswordTextBox.Size = new System.Drawing.Size(160, 20);
            this.SupervisorCurrentPasswordTextBox.TabIndex = 3;
            // 
            // SupervisorNewPasswordLabel
            // 
            this.SupervisorNewPasswordLabel.AutoSize = true;
            this.SupervisorNewPasswordLabel.Location = new System.Drawing.Point(6, 74);
            this.SupervisorNewPasswordLabel.Name = "SupervisorNewPasswordLabel";
            this.SupervisorNewPasswordLabel.Size = new System.Drawing.Size(92, 13);
            this.SupervisorNewPasswordLabel.TabIndex = 4;
            this.SupervisorNewPasswordLabel.Text = "Repeat password:";
            // 
            // SupervisorNewPasswordTextBox
            // 
            this.SupervisorNewPasswordTextBox.Location = new System.Drawing.Point(144, 71);
            this.SupervisorNewPasswordTextBox.UseSystemPasswordChar = true;
            this.SupervisorNewPasswordTextBox.Name = "SupervisorNewPasswordTextBox";
            this.SupervisorNewPasswordTextBox.Size = new System.Drawing.Size(160, 20);
            this.SupervisorNewPasswordTextBox.TabIndex = 5;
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
            // VersionLink
            // 
            this.VersionLink.AutoSize = true;
            this.VersionLink.Location = new System.Drawing.Point(12, 336);
            this.VersionLink.Name = "VersionLink";
            this.VersionLink.Size = new System.Drawing.Size(0, 13);
            this.VersionLink.TabIndex = 2;
            this.VersionLink.TabStop = true;
            this.VersionLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnHelpLinkClicked);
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
            this.Controls.Add(this.VersionLink);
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
            this.OperatorPanel.ResumeLayout(false);
            this.OperatorPanel.PerformLayout();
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
