/*
 * Shows the application settings on tabbed pages, lists attached FTDI devices and serial ports for
 * the reader connection, and lets the admin and supervisor passwords be changed. The constructor
 * stores the reader control and the view-only flag. OnLoad then disables every tab in view-only
 * mode, fills the port and filter lists, creates the validator and calls PopulateControls, so the
 * lists exist before the controls are filled. Save calls ValidateInputs before SaveSettings and
 * sets DialogResult only after both. When the validator moves focus to a control, that control's
 * parent tab is passed to SelectTabPage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows.Forms;

using NorthernApex.Windows.Forms;
using NorthernApex.CabineTRACK.AWC;
using NorthernApex.RFID.ThingMagic;
using NorthernApex.FTDI;
using Singletons;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public partial class frmOptions : Form
    {
        /// <summary>
        /// Cleared in OnLoad just before SelectButton and SelectParentTab run for RefreshButton.
        /// </summary>
        private TabPage activeTab;
        /// <summary>
        /// Set once by the constructor. When true, OnLoad disables every tab page, and with them
        /// every control they contain.
        /// </summary>
        private bool viewOnly;
        /// <summary>
        /// Created and hooked in OnLoad rather than in the constructor, so it stays null until the
        /// form first loads.
        /// </summary>
        private FormValidator validator;
        /// <summary>
        /// Supplied by the caller through the constructor. The form keeps the reference but never
        /// creates the reader control itself.
        /// </summary>
        protected MXeControl _readerCtrl;
        protected SortedList<int, ProcessCodes> _ProcCodes;
        private string connectionString;

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.TableLayoutPanel ButtonLayoutPanel;
        internal System.Windows.Forms.Button SaveButton;
        internal System.Windows.Forms.Button CancelButton;
        internal System.Windows.Forms.Button ResetButton;
        internal System.Windows.Forms.Button TestButton;
        internal System.Windows.Forms.Button DetectButton;
        internal System.Windows.Forms.Button RefreshButton;
        internal System.Windows.Forms.LinkLabel DataFolderLink;
        internal System.Windows.Forms.Button BrowseButton;
        internal System.Windows.Forms.Button ApplyButton;
        internal System.Windows.Forms.Label PortLabel;
        internal System.Windows.Forms.Label StatusLabel;
        internal System.Windows.Forms.TabControl MainTabs;
        internal System.Windows.Forms.TabPage GeneralTab;
        internal System.Windows.Forms.CheckBox EnableLogCheckBox;
        internal System.Windows.Forms.ImageList LogImageList;
        internal System.Windows.Forms.Label WarehouseLabel;
        internal System.Windows.Forms.Button AddButton;
        internal System.Windows.Forms.Button DeleteButton;
        internal System.Windows.Forms.DateTimePicker datePicker;
        internal System.Windows.Forms.Label InactivityTimeoutLabel;
        internal System.Windows.Forms.TextBox LocationTextBox;
        internal System.Windows.Forms.TabPage ReaderTab;
        internal System.Windows.Forms.TextBox ReaderHostTextBox;
        internal System.Windows.Forms.TextBox ReaderPortTextBox;
        internal System.Windows.Forms.TextBox ReaderTimeoutTextBox;
        internal System.Windows.Forms.Label ReaderHostLabel;
        internal System.Windows.Forms.Label ReaderPortLabel;
        internal System.Windows.Forms.Label ReaderTimeoutLabel;
        internal System.Windows.Forms.ComboBox FilterComboBox;
        internal System.Windows.Forms.Label FilterLabel;
        internal System.Windows.Forms.TabPage DateRangeTab;
        internal System.Windows.Forms.Label FromLabel;
        internal System.Windows.Forms.DateTimePicker FromDatePicker;
        internal System.Windows.Forms.Label ToLabel;
        internal System.Windows.Forms.DateTimePicker ToDatePicker;
        internal System.Windows.Forms.Label ExpiryLabel;
        internal System.Windows.Forms.DateTimePicker ExpiryDatePicker;
        internal System.Windows.Forms.TabPage FilterTab;
        internal System.Windows.Forms.Label ProcessCodeLabel;
        internal System.Windows.Forms.ComboBox PortComboBox;
        internal System.Windows.Forms.Label TxPowerLabel;
        internal System.Windows.Forms.TextBox TxPowerTextBox;
        internal System.Windows.Forms.Label ProcessCodeNameLabel;
        internal System.Windows.Forms.Button ReaderEnabledButton;
        internal System.Windows.Forms.Label ReaderStatusLabel;
        internal System.Windows.Forms.Label ReaderInfoLabel;
        internal System.Windows.Forms.TabPage ValidationTab;
        internal System.Windows.Forms.CheckBox RequireCodeCheckBox;
        internal System.Windows.Forms.Label FirstCodeLabel;
        internal System.Windows.Forms.TextBox FirstCodeTextBox;
        internal System.Windows.Forms.TextBox SecondCodeTextBox;
        internal System.Windows.Forms.TextBox ThirdCodeTextBox;
        internal System.Windows.Forms.TextBox FourthCodeTextBox;
        internal System.Windows.Forms.Label SecondCodeLabel;
        internal System.Windows.Forms.Label ThirdCodeLabel;
        internal System.Windows.Forms.Label FourthCodeLabel;
        internal System.Windows.Forms.Button ValidateButton;
        internal System.Windows.Forms.TabPage SecurityTab;
        internal System.Windows.Forms.GroupBox OperatorGroup;
        internal System.Windows.Forms.TextBox OperatorNameTextBox;
        internal System.Windows.Forms.Label OperatorNameLabel;
        internal System.Windows.Forms.Panel SqlLoginPanel;
        internal System.Windows.Forms.TextBox SqlUserTextBox;
        internal System.Windows.Forms.Label SqlUserLabel;
        internal System.Windows.Forms.Label SqlPasswordLabel;
        internal System.Windows.Forms.TextBox SqlPasswordTextBox;
        internal System.Windows.Forms.Button TestConnectionButton;
        internal System.Windows.Forms.CheckBox SqlAuthCheckBox;
        internal System.Windows.Forms.TextBox InitialCatalogTextBox;
        internal System.Windows.Forms.Label InitialCatalogLabel;
        internal System.Windows.Forms.TextBox DataSourceTextBox;
        internal System.Windows.Forms.Label DataSourceLabel;
        internal System.Windows.Forms.TabPage AdminTab;
        internal System.Windows.Forms.GroupBox AdminGroup;
        internal System.Windows.Forms.Label AdminNameLabel;
        internal System.Windows.Forms.Button AdminSetButton;
        internal System.Windows.Forms.TextBox AdminRepeatPasswordTextBox;
        internal System.Windows.Forms.Label AdminRepeatPasswordLabel;
        internal System.Windows.Forms.TextBox AdminNewPasswordTextBox;
        internal System.Windows.Forms.Label AdminNewPasswordLabel;
        internal System.Windows.Forms.TextBox AdminNameTextBox;
        internal System.Windows.Forms.GroupBox SupervisorGroup;
        internal System.Windows.Forms.TextBox SupervisorNameTextBox;
        internal System.Windows.Forms.TextBox SupervisorNewPasswordTextBox;
        internal System.Windows.Forms.Label SupervisorNewPasswordLabel;
        internal System.Windows.Forms.TextBox SupervisorRepeatPasswordTextBox;
        internal System.Windows.Forms.Label SupervisorRepeatPasswordLabel;
        internal System.Windows.Forms.Button SupervisorSetButton;
        internal System.Windows.Forms.Label SupervisorNameLabel;
        internal System.Windows.Forms.Label SupervisorRoleLabel;
        internal System.Windows.Forms.TextBox SupervisorRoleTextBox;

        /// <summary>
        /// Returns App.Configuration each time, so it is the same object the password handlers
        /// below read and write directly.
        /// </summary>
        private AppConfig Config { get { return App.Configuration; } }

        /// <summary>
        /// InitializeComponent has to run before anything else here touches the buttons and labels,
        /// because it is what creates them.
        /// </summary>
        public frmOptions(MXeControl ReaderCtrl, bool ViewOnly)
        {
            connectionString = string.Empty;
            InitializeComponent();
            _readerCtrl = ReaderCtrl;
            viewOnly = ViewOnly;
            // Whether the reader button is visible comes from a stored integer, and any nonzero
            // value shows it.
            ReaderEnabledButton.Visible = (ResourceBlob.ReadInt32(6252) != 0);
            ReaderStatusLabel.Text = null;
            ReaderInfoLabel.Text = null;
        }

        protected override void OnLoad(EventArgs e) {
            // Call the base-class
            base.OnLoad(e);

			// General options..
            DataFolderLink.Text = App.GetDataFolder();
            // Disabling a TabPage disables every control on it, so view-only mode locks all tab
            // contents at once without setting each control.
            foreach (TabPage tp in MainTabs.TabPages) { tp.Enabled = (viewOnly == false); }
			activeTab = null;
			SelectButton(RefreshButton);
			SelectParentTab(RefreshButton);
			// Setup the FTDI combo box to show the connected Serial Number
			PortComboBox.Items.Clear();
			// Devs is passed by ref and is iterated only after ListDevices returns true, so the
			// loop depends on that call having set it. sc starts from a stored value and is passed
			// by ref as well.
			List<FTDI.DeviceInfo> Devs = null;
			FTDI.StatusCode sc = (FTDI.StatusCode)ResourceBlob.ReadInt32(2292);
			if (FTDI.ListDevices(ref Devs, ref sc))
			{
				foreach (FTDI.DeviceInfo info in Devs)
				{
					// Only devices whose ID equals a stored value are added. Items.Add returns the
					// new index, which becomes the selection, so when several devices match, the
					// last one stays selected.
					if ((int)info.ID == ResourceBlob.ReadInt32(2296))
						PortComboBox.SelectedIndex = PortComboBox.Items.Add(info.SerialNumber);
				}
			}
			// Serial port names are added after any matching device serial numbers, because the
			// list was cleared earlier. Adding items does not change the current selection.
			LoadPortNames();

			// Filter tab..
			FilterComboBox.Items.Clear();
			// Enum.GetValues returns the members sorted by their underlying value. Each member is
			// formatted with a table format string, except the one whose name equals a table
			// string.
			foreach (FilterValues value in Enum.GetValues(typeof(FilterValues)))
			{
				if (value.ToString() != StringTable.ReadString(804)) {
					FilterComboBox.Items.Add(string.Format(StringTable.ReadString(3994), value));
				}
			}
			// The focus event is hooked before PopulateControls runs.
			validator = new FormValidator();
			validator.MovingFocusToControl += FormValidatorOptions_MovingFocusToControl;
			PopulateControls();
		}

		private void LoadPortNames()
		{
			// GetPortNames gives no guaranteed order, so the names are sorted with an ordinal,
			// case-insensitive comparison. Characters are compared one by one, so COM10 sorts
			// before COM3 because '1' is less than '3'. When no ports are found, nothing is added.
			string[] portNames = SerialPort.GetPortNames();
			Array.Sort(portNames, StringComparer.OrdinalIgnoreCase);
			foreach (string portName in portNames) {
				PortComboBox.Items.Add(portName);
			}
		}

		/// <summary>
		/// The password changes only when the trimmed name equals the stored admin name exactly,
		/// case included, and the two password boxes match before trimming. For example, " pass"
		/// typed in both boxes matches and is stored as "pass". After Write is called, all three
		/// boxes are cleared.
		/// </summary>
		private void AdminSetButton_Click(object sender, EventArgs e) {
			if (AdminNameTextBox.Text.Trim() == App.Configuration.AdminName) {
				if (AdminNewPasswordTextBox.Text == AdminRepeatPasswordTextBox.Text) {
					App.Configuration.AdminPassword = AdminNewPasswordTextBox.Text.Trim();
					App.Configuration.Write();
					AdminNameTextBox.Text = null;
					AdminNewPasswordTextBox.Text = null;
					AdminRepeatPasswordTextBox.Text = null;
					return;
				}
				// Reached when the name matched but the two new passwords differ. The boxes keep
				// their text so the entry can be corrected.
				MessageBox.Show(StringTable.ReadString(4017), StringTable.ReadString(2127), (MessageBoxButtons)ResourceBlob.ReadInt32(2308), (MessageBoxIcon)ResourceBlob.ReadInt32(2312), (MessageBoxDefaultButton)ResourceBlob.ReadInt32(2316), (MessageBoxOptions)ResourceBlob.ReadInt32(2320));
				return;
			}
			// Reached when the trimmed name differs from the stored admin name. Nothing is written
			// in this case.
			MessageBox.Show(StringTable.ReadString(2092), StringTable.ReadString(2127), (MessageBoxButtons)ResourceBlob.ReadInt32(2324), (MessageBoxIcon)ResourceBlob.ReadInt32(2328), (MessageBoxDefaultButton)ResourceBlob.ReadInt32(2332), (MessageBoxOptions)ResourceBlob.ReadInt32(2336));
		}

		/// <summary>
		/// Applies the same name and password-match checks as the admin handler, but against the
		/// supervisor name, and uses its own stored message-box settings.
		/// </summary>
		private void SupervisorSetButton_Click(object sender, EventArgs e) {
			if (SupervisorNameTextBox.Text.Trim() == App.Configuration.SupervisorName) {
				if (SupervisorNewPasswordTextBox.Text == SupervisorRepeatPasswordTextBox.Text) {
					App.Configuration.SupervisorPassword = SupervisorNewPasswordTextBox.Text.Trim();
					App.Configuration.Write();
					SupervisorNameTextBox.Text = null;
					SupervisorNewPasswordTextBox.Text = null;
					SupervisorRepeatPasswordTextBox.Text = null;
					return;
				}
				MessageBox.Show(StringTable.ReadString(4017), StringTable.ReadString(2127), (MessageBoxButtons)ResourceBlob.ReadInt32(2340), (MessageBoxIcon)ResourceBlob.ReadInt32(2344), (MessageBoxDefaultButton)ResourceBlob.ReadInt32(2348), (MessageBoxOptions)ResourceBlob.ReadInt32(2352));
				return;
			}
			MessageBox.Show(StringTable.ReadString(2092), StringTable.ReadString(2127), (MessageBoxButtons)ResourceBlob.ReadInt32(2356), (MessageBoxIcon)ResourceBlob.ReadInt32(2360), (MessageBoxDefaultButton)ResourceBlob.ReadInt32(2364), (MessageBoxOptions)ResourceBlob.ReadInt32(2368));
		}

		/// <summary>
		/// The button's Enabled state before and after the test comes from two stored values.
		/// BuildConnectionString is evaluated first, and its result is passed to TestConnection
		/// without touching the connectionString field.
		/// </summary>
		private void TestConnectionButton_Click(object sender, EventArgs e) {
			TestConnectionButton.Enabled = (ResourceBlob.ReadInt32(2372) != 0);
			TestConnection(BuildConnectionString());
			TestConnectionButton.Enabled = (ResourceBlob.ReadInt32(2376) != 0);
		}

		#region Options form zone...
		/// <summary>
		/// SaveSettings runs only when ValidateInputs returns true. If validation fails, nothing is
		/// saved and DialogResult is left as it was.
		/// </summary>
		private void btnOptions_Save_Click(object sender, EventArgs e)
		{
			if (ValidateInputs()) {
				SaveSettings();
				DialogResult = (DialogResult)ResourceBlob.ReadInt32(2380);
			}
		}

		/// <summary>
		/// Sets DialogResult from a stored value without validating or saving anything.
		/// </summary>
		private void btnOptions_Cancel_Click(object sender, EventArgs e)
		{
			DialogResult = (DialogResult)ResourceBlob.ReadInt32(2384);
		}
		
		/// <summary>
		/// Only the control's direct parent is cast with as. A control nested in a group box or
		/// panel, such as AdminNameTextBox inside AdminGroup, therefore yields null, and null is
		/// what SelectTabPage receives.
		/// </summary>
		private void FormValidatorOptions_MovingFocusToControl(Control ControlToGetFocus)
		{
			SelectTabPage(ControlToGetFocus.Parent as TabPage, null);
		}
		#endregion
	}
}
