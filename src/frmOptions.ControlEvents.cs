using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Data.SqlClient;
using NorthernApex.Windows.Forms;
using Singletons;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public partial class frmOptions : Form
    {
        /// <summary>
        /// Returns silently when no tab is given, so the status label keeps its current text.
        /// </summary>
        private void SelectTabPage(TabPage tabPage, Button button)
        {
            if (tabPage == null) // Head exception handling.
            {
                return;
            }

            // Reselecting the active tab does nothing, so the status label is not rewritten.
            if (activeTab != tabPage) // If the last selected is not equal to the one to be selected.
            {
                MainTabs.SelectedTab = tabPage; // Switch to the selected tab.
                activeTab = tabPage; // Record the last selected value.

                // Without a button, the button is looked up by a name built from the tab, so
                // button names must follow that pattern.
                if (button == null) // If the given reference button to setup as the last selected one is null.
                {
                    // Attempt to find a button within the table layout panel that belongs to the selected tab.
                    button = FindButtonByName(ButtonLayoutPanel, BuildTabButtonName(tabPage));
                }

                if (button != null) // If the given button is not a null value.
                {
                    StatusLabel.Text = button.Text + StringTable.ReadString(5297); // Display the tab selected currently.
                    return;
                }

                // Used when no button matches the built name.
                StatusLabel.Text = "Tab Settings:\tTab ( 1 )"; // Display the default text.
            }
        }

        private Button FindButtonByName(TableLayoutPanel layoutpanel, string buttonName)
        {
            if (layoutpanel == null)
            {
                return null;
            }

            return FindControlByName(layoutpanel, buttonName) as Button; // Cast retrieved find to a button.
        }

        // Loop through all controls and collect any controls within other controls (ex. Button within a table layout panel)
        private Control FindControlByName(Control thisControl, string name)
        {
            // Direct children are checked before any descent, so a match at this level wins over
            // deeper ones; null comes back only when no depth matches.
            foreach (Control control in thisControl.Controls)
            {
                if (control.Name == name) // If the current controls name matches the name
                {
                    return control; // Return the control
                }
            }

            // After the initial loop, loop again this time but search within every child control.
            foreach (Control childControl in thisControl.Controls)
            {
                Control found = FindControlByName(childControl, name);
                if (found != null)
                    return found;
            }

            return null;
        }

        private string BuildTabButtonName(TabPage tab)
        {
            // Drops the first six characters of the tab name; a name shorter than six characters
            // throws ArgumentOutOfRangeException. A ten-character name keeps its last four.
            return StringTable.ReadString(5327) + tab.Name.Substring(6);
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            Button btn = sender as Button; // Cast the sender to a button object.
            // A sender that is not a Button becomes null here, so all buttons are reset and no tab
            // changes.
            SelectButton(btn); // Reset all buttons and highlight the selected one.
        }

        private void SelectButton(Button downbtn)
        {
            // Loop through all buttons that are in the table layout panel
            foreach (Button button in ButtonLayoutPanel.Controls)
            {
                button.BackColor = SystemColors.Control; // Reset the back colour.
            }

            if (downbtn != null) // If the passed down button is not null.
            {
                downbtn.BackColor = SystemColors.Highlight; // Highlight the selected button.
                SelectParentTab(downbtn); // Switch to the selected tab.
            }
        }

        private void TestConnection(string trySql)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection()) // Create our SQL connection object.
                {
                    cn.ConnectionString = trySql;
                    // Opening and closing only proves the string works; nothing is queried.
                    cn.Open(); // Open our connection.
                    cn.Close(); // Close the connection.
                }

                // Set the global variable to try so we can store it locally within our config file.
                connectionString = trySql;

                MessageBox.Show(
                    "Successfully connected to the SQL Server!", "Connection Success",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message,
                    "SQL Exception Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,
                    "An Unexpected Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps hours and minutes only; days, seconds and fractions drop, so 1.02:30:45 becomes
        /// 02:30:00.
        /// </summary>
        private static TimeSpan ClearSeconds(TimeSpan value) => new TimeSpan(value.Hours, value.Minutes, 0);

        /// <summary>
        /// Steps the value of the DateTimePicker control and wraps around to the minimum when the maximum is passed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The EventArgs instance containing the event data.</param>
        private void OnTimeUpClicked(object sender, EventArgs e)
        {
            DateTime current = datePicker.Value; // Get the current value.
            DateTime time = current.AddMinutes(ResourceBlob.ReadDouble(2620)); // Step the value.

            // Check if the stepped value is past the maximum.
            if (time.CompareTo(datePicker.MaxDate) > 0)
            {
                datePicker.Value = datePicker.MinDate;
                return;
            }

            datePicker.Value = time;
        }

        /// <summary>
        /// Steps the value of the DateTimePicker control and wraps around to the maximum when the minimum is passed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The EventArgs instance containing the event data.</param>
        private void OnTimeDownClicked(object sender, EventArgs e)
        {
            DateTime current = datePicker.Value; // Get the current value.
            DateTime time = current.AddMinutes(ResourceBlob.ReadDouble(2632)); // Step the value.

            // Check if the stepped value is below the minimum.
            if (time.CompareTo(datePicker.MinDate) < 0)
            {
                datePicker.Value = datePicker.MaxDate;
                return;
            }

            datePicker.Value = time;
        }

        private void OnEnabledCheckBoxChanged(object sender, EventArgs e)
        {
            if (EnableLogCheckBox.Checked)
            {
                EnableLogCheckBox.ImageIndex = ResourceBlob.ReadInt32(2644);
                return;
            }

            EnableLogCheckBox.ImageIndex = ResourceBlob.ReadInt32(2648);
        }

        /// <summary>
        /// Enables the sign-in fields when SQL Server authentication is checked and adds them to the FormValidator,
        /// so that the data is checked against the regex placed on it. Otherwise the fields are removed from validation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSqlAuthCheckChanged(object sender, EventArgs e)
        {
            // Panel state and validation follow the same checkbox, so disabled fields are never
            // validated.
            SqlLoginPanel.Enabled = SqlAuthCheckBox.Checked;

            if (SqlAuthCheckBox.Checked)
            {
                validator.AddValidation(SqlUserTextBox, new ValidationRules().UserName);
                validator.AddValidation(SqlPasswordTextBox, new ValidationRules().Password);
                return;
            }

            validator.RemoveValidation(SqlUserTextBox);
            validator.RemoveValidation(SqlPasswordTextBox);
        }

        private string BuildConnectionString()
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(); // Create a new instance of Sql Connection String Builder
            // SQL Server reports this name for the session.
            csb.ApplicationName = Application.ProductName; // Set the application name.
            // Seconds; the builder throws ArgumentException for a negative value.
            csb.ConnectTimeout = ResourceBlob.ReadInt32(2652); // Set the connection timeout.
            csb.DataSource = DataSourceTextBox.Text; // Set the sql server instance.
            csb.InitialCatalog = InitialCatalogTextBox.Text; // Set the sql database.

            if (!SqlAuthCheckBox.Checked)
            {
                // UserID and Password stay unset, so the built string carries no credentials.
                csb.IntegratedSecurity = true; // Use windows authentication.
            }
            else
            {
                csb.IntegratedSecurity = false; // Use sql server authentication.
                csb.UserID = SqlUserTextBox.Text; // Set the username.
                csb.Password = SqlPasswordTextBox.Text; // Set the password.
            }

            // The builder quotes values containing separators such as semicolons.
            return csb.ToString(); // Return the sql constring
        }

        #region uiControlEvents

        private void OnDataFolderLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // On .NET Framework Process.Start uses the shell, so a URL opens in the default
            // browser.
            Process.Start(DataFolderLink.Text);
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null when the designer added no components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    } // End of class
}
