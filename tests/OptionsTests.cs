using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CabineTrack.Talvonia.WarehouseRFIDVerification;
using NorthernApex.Logger;
using NorthernApex.Windows.Forms;
using Xunit;

namespace WarehouseRFIDVerification.Tests
{
    /// <summary>
    /// The options dialog driven as an admin drives it, and the main window applying the
    /// settings after it. PopulateControls stops at the picker's date (frmOptions.Settings.cs:30, a
    /// date of year 0 from the hidden value blob): the exception reaches Application.ThreadException, the
    /// dialog stays open with what OnLoad filled before the stop, and these tests go on from there.
    /// </summary>
    public class OptionsTests : IDisposable
    {
        private readonly string configFile;
        private readonly Dictionary<PropertyInfo, object> savedConfig;
        private readonly string savedFile;
        private readonly List<Exception> uiErrors = new List<Exception>();
        private MXeControl reader;
        private frmOptions form;

        public OptionsTests()
        {
            Station.Ensure();
            Station.Field(Station.SampleTags);
            configFile = Path.Combine(App.GetDataFolder(), App.ApplicationConfigFileName);
            savedConfig = Snapshot();
            savedFile = File.Exists(configFile) ? File.ReadAllText(configFile) : null;
            Application.ThreadException += OnThreadException;
        }

        public void Dispose()
        {
            form?.Dispose();
            reader?.Destroy();
            Application.ThreadException -= OnThreadException;
            foreach (var entry in savedConfig)
                entry.Key.SetValue(App.Configuration, entry.Value);
            if (savedFile != null)
                File.WriteAllText(configFile, savedFile);
        }

        private void OnThreadException(object sender, ThreadExceptionEventArgs e) => uiErrors.Add(e.Exception);

        private static Dictionary<PropertyInfo, object> Snapshot() =>
            typeof(AppConfig).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType == typeof(AppConfig) && p.CanWrite && p.GetIndexParameters().Length == 0)
                .ToDictionary(p => p, p => p.GetValue(App.Configuration));

        private void AssertConfigurationUnchanged()
        {
            foreach (var entry in Snapshot())
                Assert.Equal(savedConfig[entry.Key], entry.Value);
        }

        /// <summary>Opens the dialog on a reader connected to the simulated RG900, as the main window does.</summary>
        private void Open(bool viewOnly = false)
        {
            reader = MXeControl.GetDefaultMXeControl();
            reader.Initialize();
            Assert.True(Station.PumpUntil(() => reader.IsConnected, 10000), "simulated reader did not connect");
            form = new frmOptions(reader, viewOnly);
            form.Show();
            Assert.True(Station.PumpUntil(() => uiErrors.Count > 0, 5000), "OnLoad did not reach its stop");
        }

        private void ShowTab(TabPage tab)
        {
            form.MainTabs.SelectedTab = tab;
            Station.PumpUntil(() => tab.Visible, 2000);
        }

        /// <summary>Records what the dialog's validator checks, in order ("Name:True").</summary>
        private List<string> WatchValidation()
        {
            var checks = new List<string>();
            Station.Get<FormValidator>(form, "validator").Validated((c, ok, m) => checks.Add(c.Name + ":" + ok));
            return checks;
        }

        // OnLoad fills the link, the tabs, the reader ports and the warehouse, then stops.
        [Fact]
        public void Fill_ShowsDataFolderPortsAndWarehouse_UpToThePickerDate()
        {
            App.Configuration.Warehouse = "7";
            Open();

            Assert.IsType<ArgumentOutOfRangeException>(uiErrors.Single());
            Assert.Contains("PopulateControls", uiErrors.Single().StackTrace);
            Assert.Equal(App.GetDataFolder(), form.DataFolderLink.Text);
            Assert.Equal("7", form.LocationTextBox.Text);
            Assert.Subset(new HashSet<object>(form.PortComboBox.Items.Cast<object>()), new HashSet<object>(SerialPort.GetPortNames()));
            Assert.All(form.MainTabs.TabPages.Cast<TabPage>(), t => Assert.True(t.Enabled));

            // A dialog opened while a scan runs is view-only: every tab is disabled.
            var viewOnly = new frmOptions(reader, true);
            try
            {
                viewOnly.Show();
                Station.PumpUntil(() => uiErrors.Count > 1, 5000);
                Assert.All(viewOnly.MainTabs.TabPages.Cast<TabPage>(), t => Assert.False(t.Enabled));
            }
            finally
            {
                viewOnly.Dispose();
            }
        }

        // A save passes the field checks and stops at the confirmation of a changed connection
        // (the snapshot PopulateControls takes at its end is never taken); nothing is written, not even an
        // out-of-range transmit power.
        [Fact]
        public void Save_AsksToConfirmTheConnection_AndWritesNothing()
        {
            Open();
            var checks = WatchValidation();
            form.LocationTextBox.Text = "3";
            form.TxPowerTextBox.Text = (reader.MaxTxPower_dBm + 10).ToString();

            var boxes = Station.Answering(() => form.SaveButton.PerformClick());

            Assert.Single(boxes);
            Assert.Equal(new[] { "LocationTextBox:True", "SupervisorRoleTextBox:True" }, checks);
            Assert.Equal(SystemColors.Highlight, form.SaveButton.BackColor);
            AssertConfigurationUnchanged();
        }

        // With SQL authentication on, an empty user name is refused with its message before the
        // connection confirmation.
        [Fact]
        public void Save_WithSqlLoginAndNoUserName_IsRefusedAtTheUserBox()
        {
            Open();
            var checks = WatchValidation();
            form.SqlAuthCheckBox.Checked = true;
            form.SqlPasswordTextBox.Text = "secret";

            var boxes = Station.Answering(() => form.SaveButton.PerformClick());

            Assert.Single(boxes);
            Assert.Equal("SqlUserTextBox:False", checks.Last());
            Assert.DoesNotContain("SqlPasswordTextBox:True", checks);
            AssertConfigurationUnchanged();
        }

        // Cancel leaves the configuration as it was.
        [Fact]
        public void Cancel_LeavesTheConfigurationUnchanged()
        {
            Open();
            form.LocationTextBox.Text = "5";
            form.EnableLogCheckBox.Checked = !App.Configuration.VerboseLoggingEnabled;

            var boxes = Station.Answering(() => form.CancelButton.PerformClick());

            Assert.Empty(boxes);
            AssertConfigurationUnchanged();
        }

        // No SQL Server answers here, so the test shows the error message. The connect timeout
        // is the hidden 0 (frmOptions.ControlEvents.cs:231: wait for ever), under which a TCP data source, even a
        // closed loopback port, blocks Open; a named-pipe data source on the loopback address is refused
        // at once without contacting anything.
        [Fact]
        public void TestConnection_ShowsTheError()
        {
            Open();
            ShowTab(form.SecurityTab);
            form.DataSourceTextBox.Text = "np:127.0.0.1";
            form.InitialCatalogTextBox.Text = "eerfid";

            var boxes = Station.Answering(() => form.TestConnectionButton.PerformClick());

            string box = Assert.Single(boxes);
            Assert.StartsWith("An Unexpected Error Occured: ", box);
            Assert.Contains("named pipes", box);
        }

        // The name must match and the two passwords agree; each refusal shows its message and
        // keeps the stored password; an accepted change is written to the file and the boxes are cleared.
        [Fact]
        public void PasswordChange_ChecksNameAndRepeat_ThenWritesTheConfiguration()
        {
            App.Configuration.AdminName = "admin";
            App.Configuration.SupervisorName = "super";
            Open();
            ShowTab(form.AdminTab);

            void Change(string name, TextBox nameBox, TextBox password, TextBox repeat, Button set, Func<string> stored, string newPassword)
            {
                string before = stored();
                nameBox.Text = name + "x";
                password.Text = repeat.Text = newPassword;
                Assert.Single(Station.Answering(() => set.PerformClick()));
                Assert.Equal(before, stored());

                nameBox.Text = " " + name + " ";
                repeat.Text = newPassword + "2";
                Assert.Single(Station.Answering(() => set.PerformClick()));
                Assert.Equal(before, stored());
                Assert.Equal(newPassword, password.Text);

                repeat.Text = newPassword;
                Assert.Empty(Station.Answering(() => set.PerformClick()));
                Assert.Equal(newPassword, stored());
                Assert.Equal("", nameBox.Text + password.Text + repeat.Text);
                Assert.Contains(newPassword, File.ReadAllText(configFile));
            }

            Change("admin", form.AdminNameTextBox, form.AdminNewPasswordTextBox, form.AdminRepeatPasswordTextBox,
                form.AdminSetButton, () => App.Configuration.AdminPassword, "Adm1nPw");
            Change("super", form.SupervisorNameTextBox, form.SupervisorNewPasswordTextBox, form.SupervisorRepeatPasswordTextBox,
                form.SupervisorSetButton, () => App.Configuration.SupervisorPassword, "Sup3rPw");
        }

        // The + and - buttons step the time; at the wrap boundaries the stepped value (the hidden
        // step of frmOptions.ControlEvents.cs:159/179) does not pass the limit, so the value stays there.
        [Fact]
        public void TimeStep_AtTheWrapBoundaries_StaysWithinThePicker()
        {
            Open();
            ShowTab(form.GeneralTab);
            var picker = form.datePicker;

            picker.Value = picker.MaxDate;
            form.AddButton.PerformClick();
            Assert.InRange(picker.Value, picker.MinDate, picker.MaxDate);
            Assert.Equal(picker.MaxDate, picker.Value);

            picker.Value = picker.MinDate;
            form.DeleteButton.PerformClick();
            Assert.InRange(picker.Value, picker.MinDate, picker.MaxDate);
            Assert.Equal(picker.MinDate, picker.Value);
        }

        // The log check box takes an image of its image list on either state.
        [Fact]
        public void LogCheckBox_ShowsAnImageOfItsList()
        {
            Open();
            foreach (bool on in new[] { !form.EnableLogCheckBox.Checked, form.EnableLogCheckBox.Checked })
            {
                form.EnableLogCheckBox.Checked = on;
                Assert.InRange(form.EnableLogCheckBox.ImageIndex, 0, form.LogImageList.Images.Count - 1);
            }
        }

        // SQL authentication enables the user and password fields and adds their validation;
        // turning it off disables them and drops it again.
        [Fact]
        public void SqlAuthentication_EnablesTheLoginFieldsAndTheirValidation()
        {
            Open();
            var validator = Station.Get<FormValidator>(form, "validator");
            Assert.False(form.SqlLoginPanel.Enabled);
            Assert.True(validator.Validate(form.SqlUserTextBox));

            form.SqlAuthCheckBox.Checked = true;
            Assert.True(form.SqlLoginPanel.Enabled);
            Assert.False(validator.Validate(form.SqlUserTextBox));
            Assert.False(validator.Validate(form.SqlPasswordTextBox));
            form.SqlUserTextBox.Text = "eerfid";
            form.SqlPasswordTextBox.Text = "secret";
            Assert.True(validator.Validate(form.SqlUserTextBox));
            Assert.True(validator.Validate(form.SqlPasswordTextBox));

            form.SqlUserTextBox.Text = "";
            form.SqlAuthCheckBox.Checked = false;
            Assert.False(form.SqlLoginPanel.Enabled);
            Assert.True(validator.Validate(form.SqlUserTextBox));
        }

        // The link starts the data folder. Mono here has no desktop opener for a folder, so the
        // start opens nothing and fails with Win32Exception; where an opener is on PATH the test stops
        // rather than open a window.
        [Fact]
        public void HelpLink_StartsTheDataFolder()
        {
            string[] path = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(':');
            if (new[] { "xdg-open", "gnome-open", "kfmclient" }.Any(o => path.Any(d => File.Exists(Path.Combine(d, o)))))
                return;
            Open();

            var click = Assert.Throws<TargetInvocationException>(() =>
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form.DataFolderLink, new object[] { new LinkLabelLinkClickedEventArgs(form.DataFolderLink.Links[0]) }));

            Assert.IsType<System.ComponentModel.Win32Exception>(click.InnerException);
            Assert.Contains("Process.Start", click.InnerException.StackTrace);
            Assert.Contains("frmOptions.OnDataFolderLinkClicked", click.InnerException.StackTrace);
        }

        // A tab button highlights itself and resets the others (a refused save has highlighted Save).
        [Fact]
        public void TabButton_HighlightsTheClickedButton()
        {
            Open();
            Station.Answering(() => form.SaveButton.PerformClick());
            Assert.Equal(SystemColors.Highlight, form.SaveButton.BackColor);

            form.RefreshButton.PerformClick();

            Assert.Equal(SystemColors.Highlight, form.RefreshButton.BackColor);
            Assert.Equal(SystemColors.Control, form.SaveButton.BackColor);
            Assert.Equal(SystemColors.Control, form.CancelButton.BackColor);
        }

        // An admin badge opens the options dialog; when it closes, the main
        // window applies the saved log level and transmit power; a badge not in the list is denied.
        [Fact]
        public void MainWindow_AfterTheDialog_AppliesTheSavedSettings()
        {
            var filterField = typeof(Logger).GetField("_filter", BindingFlags.Static | BindingFlags.NonPublic);
            object filter = filterField.GetValue(null);
            App.Configuration.AllowedAdminBadges = "XY000000001, AB123456789";
            App.Configuration.VerboseLoggingEnabled = false;
            var main = new frmMain();
            try
            {
                main.Show();
                var mainReader = Station.Get<MXeControl>(main, "reader");
                Assert.True(Station.PumpUntil(() => mainReader.IsConnected, 10000));
                App.Configuration.RG900_TxPower_dBm = mainReader.TxPower == 12 ? 14 : 12;
                var options = Station.Get<ToolStripMenuItem>(main, "contextMenuItem");
                var shown = new List<Form>();
                Action<Form> answer(string badge) => f =>
                {
                    shown.Add(f);
                    if (f is frmEnterPassword prompt)
                    {
                        prompt.textPassword.Text = badge;
                        prompt.buttonOk.PerformClick();
                    }
                    else
                    {
                        // Stands for the dialog's save, which stops before it writes (see Save_ above).
                        App.Configuration.VerboseLoggingEnabled = true;
                        App.Configuration.Write();
                        f.Close();
                    }
                };

                Assert.Empty(Station.Answering(() => options.PerformClick(), answer("AB123456789")));
                Assert.IsType<frmOptions>(shown.Last());
                Assert.Equal(App.Configuration.RG900_TxPower_dBm, mainReader.TxPower);
                Assert.True(mainReader.IsConfigured);
                Assert.Equal(LogLevel.Debug, ((LogFilter)filterField.GetValue(null)).MinimumLevel);

                shown.Clear();
                var boxes = Station.Answering(() => options.PerformClick(), answer("AB12345678"));
                Assert.Equal("Access Denied: Access denied: this badge may not change the settings.", boxes.Single());
                Assert.IsType<frmEnterPassword>(shown.Single());
            }
            finally
            {
                main.Close();
                main.Dispose();
                filterField.SetValue(null, filter);
            }
        }
    }
}
