/*
 * Moves settings between the shared Config object and the options form's controls, and checks the
 * controls before anything is written back. PopulateControls fills the controls from Config and
 * then records a connection-string snapshot in the connectionString field. ValidateInputs checks
 * the controls one by one and compares that snapshot with a freshly built connection string.
 * SaveSettings copies the control values into Config and persists them with Config.Write.
 * SelectParentTab finds the tab page that belongs to a button by name.
 */
#region Imports

using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Singletons;

#endregion

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public partial class frmOptions: Form
    {
        /// <summary>
        /// Loads every option from Config into its control, passing the validator any allowed text,
        /// limits and flags for a field.
        /// </summary>
        private void PopulateControls()
        {
            validator.Invoke(
                LocationTextBox,
                Config.Warehouse
            );
            validator.Invoke(
                SupervisorRoleTextBox,
                Config.SupervisorRole,
                StringTable.ReadString(4064),
                ResourceBlob.ReadInt32(2388) != 0
            );
            // The picker shows the inactivity timeout as a time of day added to a fixed stored
            // date at midnight. SaveSettings reads back only TimeOfDay, so a timeout round-trips
            // unchanged while it is under 24 hours: 00:20:00 is shown as 00:20 and saved as
            // 00:20:00.
            datePicker.Value = new DateTime(
                ResourceBlob.ReadInt32(2392),
                ResourceBlob.ReadInt32(2396),
                ResourceBlob.ReadInt32(2400)
            ).Add(Config.InactivityTimeout);
            EnableLogCheckBox.Checked    = Config.VerboseLoggingEnabled;
            // FindStringExact returns -1 when the stored serial number is not in the list, and
            // index -1 leaves the combo box with no selection.
            PortComboBox.SelectedIndex   = PortComboBox.FindStringExact(Config.RG900_SerialNumber);
            validator.Invoke(
                TxPowerTextBox,
                Config.RG900_TxPower_dBm,
                _readerCtrl.MinTxPower_dBm,
                _readerCtrl.MaxTxPower_dBm,
                ResourceBlob.ReadInt32(2404),
                ResourceBlob.ReadInt32(2408) != 0,
                ResourceBlob.ReadInt32(2412) != 0
            );
            validator.Invoke(
                DataSourceTextBox,
                Config.SQLDataSource
            );
            validator.Invoke(
                InitialCatalogTextBox,
                Config.SQLInitialCatalog
            );
            validator.Invoke(
                OperatorNameTextBox,
                Config.OperatorName,
                StringTable.ReadString(4089),
                ResourceBlob.ReadInt32(2416) != 0
            );
            // The flag is mapped through a comparison with a stored value. This mapping and the
            // one in SaveSettings must agree, or a load-and-save round trip would change
            // SQLIntegratedSecurity.
            SqlAuthCheckBox.Checked = (Config.SQLIntegratedSecurity ? 1 : 0) == ResourceBlob.ReadInt32(2420);

            // This snapshot is taken last, after every field is filled, so it reflects the loaded
            // settings. ValidateInputs compares against it to tell whether the user changed the
            // database connection.
            connectionString = BuildConnectionString();
        }

        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure. It shows a message,
        /// brings the failing field into view and focuses it, then returns false. It returns true
        /// only when every check passes or the user accepts each warning.
        /// </summary>
        private bool ValidateInputs()
        {
            if ( ! validator.Validate(LocationTextBox) )
            {
                MessageBox.Show(
                    StringTable.ReadString(4154),
                    StringTable.ReadString(4269),
                    (MessageBoxButtons) ResourceBlob.ReadInt32(2424),
                    (MessageBoxIcon) ResourceBlob.ReadInt32(2428),
                    (MessageBoxDefaultButton) ResourceBlob.ReadInt32(2432),
                    (MessageBoxOptions) ResourceBlob.ReadInt32(2436)
                );
                // The tab is looked up by a stored name, so the message is followed by a switch to
                // the page that holds the failing field.
                MainTabs.SelectTab(MainTabs.TabPages[StringTable.ReadString(4286)]);
                LocationTextBox.Focus();
                return false;
            }
            if ( ! validator.Validate(SupervisorRoleTextBox) )
            {
                MessageBox.Show(
                    StringTable.ReadString(4307),
                    StringTable.ReadString(4269),
                    (MessageBoxButtons) ResourceBlob.ReadInt32(2444),
                    (MessageBoxIcon) ResourceBlob.ReadInt32(2448),
                    (MessageBoxDefaultButton) ResourceBlob.ReadInt32(2452),
                    (MessageBoxOptions) ResourceBlob.ReadInt32(2456)
                );
                MainTabs.SelectTab(MainTabs.TabPages[StringTable.ReadString(4286)]);
                SupervisorRoleTextBox.Select();
                return false;
            }
            if ( ! validator.Validate(TxPowerTextBox) )
            {
                MessageBox.Show(
                    StringTable.ReadString(4426),
                    StringTable.ReadString(4269),
                    (MessageBoxButtons) ResourceBlob.ReadInt32(2464),
                    (MessageBoxIcon) ResourceBlob.ReadInt32(2468),
                    (MessageBoxDefaultButton) ResourceBlob.ReadInt32(2472),
                    (MessageBoxOptions) ResourceBlob.ReadInt32(2476)
                );
                MainTabs.SelectTab(MainTabs.TabPages[StringTable.ReadString(4529)]);
                TxPowerTextBox.Focus();
                return false;
            }
            // An invalid data source does not block saving outright. The user may confirm and
            // carry on, and only the other answer stops the save.
            if ( ! validator.Validate(DataSourceTextBox) )
            {
                var userOk = MessageBox.Show(
                    StringTable.ReadString(4546),
                    StringTable.ReadString(4617),
                    (MessageBoxButtons) ResourceBlob.ReadInt32(2484),
                    (MessageBoxIcon) ResourceBlob.ReadInt32(2488)
                );
                // The dialog result is compared as an int with a stored value, and only that
                // answer lets validation continue.
                if ( (int) userOk != ResourceBlob.ReadInt32(2492) )
                {
                    SelectButton(SaveButton);
                    DataSourceTextBox.Focus();
                    return false;
                }
            }
            // As with the data source, the user can choose to keep an invalid initial catalog.
            if ( ! validator.Validate(InitialCatalogTextBox) )
            {
                var userOk = MessageBox.Show(
                    StringTable.ReadString(4638),
                    StringTable.ReadString(4617),
                    (MessageBoxButtons) ResourceBlob.ReadInt32(2500),
                    (MessageBoxIcon) ResourceBlob.ReadInt32(2504)
                );
                if ( (int) userOk != ResourceBlob.ReadInt32(2508) )
                {
                    SelectButton(SaveButton);
                    InitialCatalogTextBox.Focus();
                    return false;
                }
            }
            if ( ! validator.Validate(OperatorNameTextBox) )
            {
                MessageBox.Show(
                    StringTable.ReadString(4717),
                    StringTable.ReadString(4269),
                    (MessageBoxButtons) ResourceBlob.ReadInt32(2516),
                    (MessageBoxIcon) ResourceBlob.ReadInt32(2520)
                );
                MainTabs.SelectTab(MainTabs.TabPages[StringTable.ReadString(4889)]);
                OperatorNameTextBox.Focus();
                return false;
            }
            // The SQL user name and password are validated only while the check box is ticked,
            // because SaveSettings stores them only in that case.
            if ( SqlAuthCheckBox.Checked )
            {
                if ( ! validator.Validate(SqlUserTextBox) )
                {
                    MessageBox.Show(
                        StringTable.ReadString(4912),
                        StringTable.ReadString(4269),
                        (MessageBoxButtons) ResourceBlob.ReadInt32(2528),
                        (MessageBoxIcon) ResourceBlob.ReadInt32(2532)
                    );
                    SelectButton(SaveButton);
                    SqlUserTextBox.Focus();
                    return false;
                }
                if ( ! validator.Validate(SqlPasswordTextBox) )
                {
                    MessageBox.Show(
                        StringTable.ReadString(5013),
                        StringTable.ReadString(4269),
                        (MessageBoxButtons) ResourceBlob.ReadInt32(2540),
                        (MessageBoxIcon) ResourceBlob.ReadInt32(2544)
                    );
                    SelectButton(SaveButton);
                    SqlPasswordTextBox.Focus();
                    return false;
                }
            }
            // A differing string means a connection setting was edited since PopulateControls ran,
            // so the user must confirm the change before the save can go ahead.
            if ( connectionString != BuildConnectionString() )
            {
                var c = MessageBox.Show(
                    StringTable.ReadString(5116),
                    StringTable.ReadString(4617),
                    (MessageBoxButtons) ResourceBlob.ReadInt32(2552),
                    (MessageBoxIcon) ResourceBlob.ReadInt32(2556),
                    (MessageBoxDefaultButton) ResourceBlob.ReadInt32(2560),
                    (MessageBoxOptions) ResourceBlob.ReadInt32(2564)
                );
                if ( (int) c != ResourceBlob.ReadInt32(2568) )
                {
                    SelectButton(SaveButton);
                    DataSourceTextBox.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes every control value into Config and persists it once with Config.Write after all
        /// assignments are made.
        /// </summary>
        private void SaveSettings()
        {
            Config.Warehouse      = LocationTextBox.Text;
            Config.SupervisorRole = SupervisorRoleTextBox.Text;

            Config.InactivityTimeout = datePicker.Value.TimeOfDay;
            Config.VerboseLoggingEnabled = EnableLogCheckBox.Checked;
            Config.RG900_SerialNumber = PortComboBox.Text;
            // int.Parse throws a FormatException on text that is not an integer, so this line
            // relies on TxPowerTextBox having already passed validation.
            Config.RG900_TxPower_dBm = int.Parse(TxPowerTextBox.Text);
            Config.SQLDataSource  = DataSourceTextBox.Text;
            Config.SQLInitialCatalog = InitialCatalogTextBox.Text;
            // This applies the same stored-value comparison used in PopulateControls, in reverse,
            // so loading and saving keep the flag consistent.
            Config.SQLIntegratedSecurity = (SqlAuthCheckBox.Checked ? 1 : 0) == ResourceBlob.ReadInt32(2580);
            Config.OperatorName   = OperatorNameTextBox.Text;
            // When the check box is clear, the user name and password are blanked so that no
            // earlier credentials stay in Config.
            if ( SqlAuthCheckBox.Checked )
            {
                Config.SQLUser     = SqlUserTextBox.Text;
                Config.SQLPassword = SqlPasswordTextBox.Text;
            }
            else
            {
                Config.SQLUser     = "";
                Config.SQLPassword = "";
            }
            Config.Write();
        }

        /// <summary>
        /// Builds a tab page name from a stored prefix and the button's name with its leading
        /// characters removed, then hands the page and the button to SelectTabPage.
        /// </summary>
        private void SelectParentTab(Button sender)
        {
            if ( sender == null )
            {
                return;
            }
            // Substring throws ArgumentOutOfRangeException if the button name is shorter than the
            // stored offset. The as-cast gives null when no control matches or the match is not a
            // TabPage, and that null is passed on to SelectTabPage.
            var tabPage = FindControlByName(
                MainTabs,
                string.Concat(StringTable.ReadString(5290), sender.Name.Substring(ResourceBlob.ReadInt32(2584)))
            ) as TabPage;
            SelectTabPage(tabPage, sender);
        }
    }
}
