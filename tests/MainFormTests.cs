/*
 * Opens the real main window against the simulated reader, light and core service, and drives it
 * through its controls as an operator would. The checks read tabs, labels, the form's private
 * fields and the files the simulated devices and core write. Private fields are read by name
 * through Station.Get, so renaming one in the form breaks these tests at run time, not at build
 * time. Open fills the reader's field before the form exists, and SignIn needs Open to have
 * reached the sign-in tab. Dispose closes any window a test left open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CabineTrack.Talvonia.WarehouseRFIDVerification;
using CabineTrack.Talvonia.WarehouseRFIDVerification.Properties;
using NorthernApex.CabineTRACK.CWS.Comm;
using Singletons;
using Xunit;

namespace WarehouseRFIDVerification.Tests
{
    /// <summary>
    /// The real main window, shown under Xvfb, driven as the operator drives it, against
    /// the simulated reader, light and core service.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// A badge the simulated core knows; the sign-in test shows that it signs in employee 1001.
        /// </summary>
        private const string KnownBadge = "AB123456789";
        private frmMain form;
        /// <summary>The tags in the reader's field once the window is open: the four shipping tags.</summary>
        private string[] tags = Station.SampleTags.Take(4).ToArray();

        public MainFormTests()
        {
            Station.Ensure();
        }

        public void Dispose()
        {
            // A test may have closed the window itself, so it is only closed if still open.
            if (form != null && !form.IsDisposed)
            {
                form.Close();
                form.Dispose();
            }
        }

        /// <summary>
        /// Reads a private field of the form by its declared name.
        /// </summary>
        private T Field<T>(string name) => Station.Get<T>(form, name);
        private TabControl Tabs => Field<TabControl>("mainTabs");
        private TextBox BadgeBox => Field<TextBox>("BadgeTextBox");
        private TextBox PlateBox => Field<TextBox>("LicensePlateTextBox");
        private ErrorProvider Errors => Field<ErrorProvider>("errorProvider");
        /// <summary>
        /// The scan state is compared by name, such as "Scanning", "Mismatched" or "Idle".
        /// </summary>
        private string ScanState => Field<object>("scanState").ToString();
        /// <summary>
        /// The application log is named after the assembly's full name and kept in the station
        /// root.
        /// </summary>
        private string LogFile => Path.Combine(Station.Root, AppConfig.AssemblyInfo.FullName + ".log");

        /// <summary>The commands the simulated light took (its own log), all or those of this text.</summary>
        private static int LightCommands(string text = null)
        {
            string path = Path.Combine(Station.Root, "tl50.log");
            // This counts over the whole log, so callers take a count before acting and compare it
            // after. With no text, every line counts.
            return File.Exists(path) ? File.ReadAllLines(path).Count(l => text == null || l.EndsWith("segment 0: " + text)) : 0;
        }

        /// <summary>
        /// Opens the window as the program does and waits until the core has moved it to sign-in and
        /// the reader is connected.
        /// </summary>
        private void Open(bool waitReady = true)
        {
            // The reader's field is set before the form is created, so its first reads already see
            // these tags.
            Station.Field(tags);
            form = new frmMain();
            form.Show();
            if (waitReady)
            {
                // Index 1 is the sign-in tab the core moves the window to. On timeout, the message
                // shows where the tab and reader stopped.
                Assert.True(Station.PumpUntil(() => Tabs.SelectedIndex == 1 && form.ReaderStatusLabel.Text == "RFID Reader: OK"),
                    "core tab / reader: " + Tabs.SelectedIndex + ", " + form.ReaderStatusLabel.Text);
            }
        }

        /// <summary>Types the badge, leaves the box (validation), types the licence plate and leaves it.</summary>
        private void SignIn()
        {
            BadgeBox.Focus();
            BadgeBox.Text = KnownBadge;
            // Moving focus to the plate box runs the badge box's validation, and the short wait
            // lets focus actually leave before the plate is typed.
            PlateBox.Focus();
            Station.PumpUntil(() => !BadgeBox.Focused, 500);
            PlateBox.Text = "12345.678";
            // Leaving the plate box completes sign-in, which moves the window to tab 2.
            form.SettingsButton.Focus();
            Assert.True(Station.PumpUntil(() => Tabs.SelectedIndex == 2, 3000), "not signed in");
        }

        /// <summary>The status updates the core service has received (status.txt of its folder).</summary>
        private static int StatusLines()
        {
            string path = Path.Combine(Station.CoreFolder, "status.txt");
            // Only entries tagged as status between tabs count as updates.
            return File.Exists(path) ? File.ReadAllLines(path).Count(l => l.Contains("\tstatus\t")) : 0;
        }

        [Fact]
        public void StartOpensTheWindowConfigurationLogLightAndDevices()
        {
            const string green = "Steady Green High, second colour Off Low, speed Standard, pattern Normal, Clockwise";
            // The log keeps earlier tests' commands, so the greens are counted before opening and
            // exactly one more is expected.
            int greens = LightCommands(green);
            Open();

            Assert.EndsWith(" - " + AppConfig.AssemblyInfo.FullName, form.Text);
            // Starting the window writes the configuration file into the data folder.
            Assert.True(File.Exists(Path.Combine(App.GetDataFolder(), App.ApplicationConfigFileName)));
            Assert.True(new FileInfo(LogFile).Length > 0);
            Assert.True(Station.PumpUntil(() => LightCommands(green) == greens + 1, 5000), "no steady green");
            Assert.True(Field<MXeControl>("reader").IsConfigured);
            Assert.True(Field<TL50USBLight>("indicatorLight").IsConfigured);
            Assert.True(Field<CoreClientControl>("coreClient").IsConfigured);
            Assert.True(Field<BadgeControl>("badgeControl").IsConfigured);
        }

        [Fact]
        public void CoreTunnelStatusFollowsTheCoreAndItsConnectionMovesToSignIn()
        {
            // Without waiting, the window is still on tab 0 and the tunnel is not yet OK.
            Open(false);
            Assert.Equal(0, Tabs.SelectedIndex);
            Assert.NotEqual("Core Tunnel: OK", form.ConnectionStatusLabel.Text);

            Assert.True(Station.PumpUntil(() => Tabs.SelectedIndex == 1), "tab stayed " + Tabs.SelectedIndex);
            Assert.Equal("Core Tunnel: OK", form.ConnectionStatusLabel.Text);

            string moved = Station.CoreFolder + ".gone";
            // With the core service's folder moved away, the tunnel has to report Not OK.
            Directory.Move(Station.CoreFolder, moved);
            try
            {
                Assert.True(Station.PumpUntil(() => form.ConnectionStatusLabel.Text == "Core Tunnel: Not OK", 5000),
                    form.ConnectionStatusLabel.Text);
                // Losing the core leaves the window on the sign-in tab.
                Assert.Equal(1, Tabs.SelectedIndex);
            }
            finally
            {
                // The folder is moved back in finally so later tests find the core.
                Directory.Move(moved, Station.CoreFolder);
            }
            Assert.True(Station.PumpUntil(() => form.ConnectionStatusLabel.Text == "Core Tunnel: OK", 5000));
        }

        [Fact]
        public void ReaderStatusFollowsTheSimulatedReader()
        {
            Open();

            // A field file naming another reader makes the simulated reader report Not OK.
            File.WriteAllText(Station.FieldFile, "reader OTHER" + Environment.NewLine);
            try
            {
                Assert.True(Station.PumpUntil(() => form.ReaderStatusLabel.Text == "RFID Reader: Not OK", 5000),
                    form.ReaderStatusLabel.Text);
            }
            finally
            {
                // Restoring the sample tags brings the reader back, and the wait for OK is allowed
                // longer than the wait for the failure.
                Station.Field(tags);
            }
            Assert.True(Station.PumpUntil(() => form.ReaderStatusLabel.Text == "RFID Reader: OK", 10000),
                form.ReaderStatusLabel.Text);
        }

        [Fact]
        public void SignInRefusesBlankAndUnknownBadgesThenSignsTheOperatorIn()
        {
            Open();

            // Both a blank badge and one the core does not know must be refused.
            foreach (string refused in new[] { "", "ZZ000000000" })
            {
                BadgeBox.Focus();
                BadgeBox.Text = refused;
                PlateBox.Focus();
                // A condition that is never true makes PumpUntil wait the full 200 ms while
                // pumping messages, so validation runs.
                Station.PumpUntil(() => false, 200);
                Assert.True(BadgeBox.Focused, "focus left for '" + refused + "'");
                // A refused badge keeps the focus and shows a non-empty error.
                Assert.NotEqual("", Errors.GetError(BadgeBox));
            }

            BadgeBox.Text = KnownBadge;
            PlateBox.Focus();
            Assert.True(Station.PumpUntil(() => PlateBox.Focused, 1000), "focus stayed on a known badge");
            Assert.Equal("", Errors.GetError(BadgeBox));

            PlateBox.Text = "12345.678";
            form.SettingsButton.Focus();
            Assert.True(Station.PumpUntil(() => Tabs.SelectedIndex == 2, 3000));
            Assert.Equal("Ada Operator", form.EmployeeNameLabel.Text);
            Assert.True(Field<Panel>("ActionPanel").Visible);
            // The badge box is cleared once the operator is signed in.
            Assert.Equal("", BadgeBox.Text);
            BadgeControl badges = Field<BadgeControl>("badgeControl");
            Assert.Equal(1001, badges.CurrentUser.EmployeeNumber);
            // The plate typed at sign-in becomes the station number.
            Assert.Equal("12345.678", badges.CurrentStationNumber);
        }

        // Stops at the grid row (frmMain.PalletScan.cs ProcessItemCode, new object[ResourceBlob.ReadInt32(944)])
        [Fact]
        public void PalletScanTakesEachTagThroughTheSessionAndThePalletGroup()
        {
            Open();
            SignIn();

            // Start switches to Scanning at once, before any tag is processed.
            form.startButton.PerformClick();
            Assert.Equal("Scanning", ScanState);

            var session = Field<TagDictionary>("sessionTags");
            PalletGroup pallet = null;
            // The pallet group field is read again on each poll, and the last one read is kept for
            // the checks below.
            Assert.True(Station.PumpUntil(() => session.Count == 4 && (pallet = Field<PalletGroup>("palletGroup")).TotalQty == 4
                && form.PalletCountLabel.Text == "4", 10000), "session " + session.Count + ", label " + form.PalletCountLabel.Text);
            Assert.Equal(4, pallet.GoodTagCount);
            Assert.Equal(0, pallet.BadTagCount);
            // The four shipping tags hold two item codes, two tags each.
            Assert.Equal(2, pallet.GetPalletLineItem("12A3456789").Qty);
            Assert.Equal(2, pallet.GetPalletLineItem("12A3456790").Qty);
            Assert.Equal("Scanning", ScanState);

            // A shipping tag read again after its record expired (2.5 s) flashes the light and
            // keeps the scan going.
            int commands = LightCommands();
            Assert.True(Station.PumpUntil(() => session.Values.All(r => r.IsExpired), 4000));
            // Any new light command counts as the flash.
            Assert.True(Station.PumpUntil(() => LightCommands() > commands, 2000), "no flash");
            Assert.Equal("Scanning", ScanState);
            // The repeat reads updated the existing records rather than adding new ones.
            Assert.Equal(4, session.Count);
        }

        [Fact]
        public void RefusedTagStopsTheScan()
        {
            // Only the last sample tag is in the field, and the pallet group refuses it.
            tags = new[] { Station.SampleTags.Last() };
            Open();
            SignIn();

            form.startButton.PerformClick();
            Assert.True(Station.PumpUntil(() => ScanState == "Mismatched", 5000), ScanState);
            PalletGroup pallet = Field<PalletGroup>("palletGroup");
            Assert.Equal(1, pallet.BadTagCount);
            Assert.Equal(0, pallet.GoodTagCount);
            // The count label includes refused tags.
            Assert.Equal("1", form.PalletCountLabel.Text);

            // Later reads are no longer processed.
            Station.Field(Station.SampleTags);
            Station.PumpUntil(() => false, 1000);
            // Filling the field with every sample tag adds nothing to the session once the scan is
            // mismatched.
            Assert.Equal(1, Field<TagDictionary>("sessionTags").Count);
            Assert.Equal("Mismatched", ScanState);
        }

        [Fact]
        public void ResetGoesIdleSignsOutClearsTheFieldsAndTellsTheCore()
        {
            Open();
            SignIn();
            form.startButton.PerformClick();
            Tabs.SelectedIndex = 2; // the start left the scan tab (hidden index); the operator goes back to it
            // The number of status updates is counted before the reset, so exactly one new one can
            // be expected.
            int before = StatusLines();

            Field<Button>("resetButton").PerformClick();

            Assert.Equal("Idle", ScanState);
            Assert.Null(Field<BadgeControl>("badgeControl").CurrentUser);
            Assert.False(Field<BadgeControl>("badgeControl").UserLoggedIn);
            Assert.Equal("", form.EmployeeNameLabel.Text);
            Assert.Equal("", BadgeBox.Text);
            // The reset sends the core exactly one status update.
            Assert.Equal(before + 1, StatusLines());
        }

        [Fact]
        public void BadgeInactivityResetsTheScreenByItself()
        {
            Open();
            SignIn();
            BadgeControl badges = Field<BadgeControl>("badgeControl");
            Assert.True(badges.IsActive);
            int before = StatusLines();

            // As if the timeout (30 s at the least) had run out: the last activity lies before it.
            typeof(BadgeControl).GetField("mLastActivityTime", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(badges, DateTime.Now - badges.ActivityTimeout - TimeSpan.FromSeconds(1));
            badges.ActivityTimeout = badges.ActivityTimeout; // wakes the worker to look again

            // The window answers Inactivity as the reset button does: it signs out, goes idle and
            // sends one status update.
            Assert.True(Station.PumpUntil(() => badges.CurrentUser == null, 5000), "no reset");
            Assert.Equal("", form.EmployeeNameLabel.Text);
            Assert.Equal("Idle", ScanState);
            Assert.Equal(before + 1, StatusLines());
            Assert.False(badges.IsActive);
        }

        // The allowed badge is covered by the options tests.
        [Fact]
        public void SettingsRefuseABadgeNotInTheAdminListAndACancelledPrompt()
        {
            string allowed = App.Configuration.AllowedAdminBadges;
            // Only another badge is allowed, so the known badge is refused. The original list is
            // restored in finally.
            App.Configuration.AllowedAdminBadges = "CD987654321";
            try
            {
                Open();
                var menuItem = form.contextMenuItem;
                var forms = new List<string>();

                // Station.Answering performs the click, hands each shown form to the callback, and
                // returns each message shown as "caption: text".
                List<string> shown = Station.Answering(() => menuItem.PerformClick(), f =>
                {
                    forms.Add(f.GetType().Name);
                    var prompt = (frmEnterPassword)f;
                    prompt.textPassword.Text = KnownBadge;
                    prompt.buttonOk.PerformClick();
                });
                Assert.Equal(new[] { "frmEnterPassword" }, forms);
                Assert.Equal(new[] { Resources.frmMain_AccessDeniedCaption + ": " + Resources.frmMain_AccessDenied }, shown);

                forms.Clear();
                shown = Station.Answering(() => menuItem.PerformClick(), f =>
                {
                    forms.Add(f.GetType().Name);
                    ((frmEnterPassword)f).textPassword.Text = "CD987654321";
                    ((frmEnterPassword)f).buttonCancel.PerformClick();
                });
                Assert.Equal(new[] { "frmEnterPassword" }, forms);
                // Cancelling the prompt shows no message, even when the typed badge is in the
                // list.
                Assert.Empty(shown);
            }
            finally
            {
                App.Configuration.AllowedAdminBadges = allowed;
            }
        }

        // The admin list is matched by whole badges only
        [Fact]
        public void AdminBadgeMustBeAWholeEntryOfTheList()
        {
            // The private static check is reached through reflection.
            MethodInfo inList = typeof(frmMain).GetMethod("IsBadgeInList", BindingFlags.Static | BindingFlags.NonPublic);
            Func<string, string, bool> check = (list, badge) => (bool)inList.Invoke(null, new object[] { list, badge });

            Assert.True(check("AB123456789,CD987654321", "CD987654321"));
            Assert.True(check("AB123456789", "AB123456789"));
            // A part of an entry does not match.
            Assert.False(check("AB123456789,CD987654321", "B12345678"));
            // An entry that merely ends with the badge does not match either.
            Assert.False(check("XCD987654321", "CD987654321"));
            // A semicolon followed by a space also separates entries.
            Assert.True(check("XCD987654321; CD987654321", "CD987654321")); // a later whole entry after a part one
            Assert.False(check("", "CD987654321"));
            // A blank badge never matches, even against a non-empty list.
            Assert.False(check("CD987654321", " "));
        }

        [Fact]
        public void AboutBoxShowsProductAndVersion()
        {
            // The about box does not need the devices ready.
            Open(false);
            string product = null, version = null;

            Station.Answering(() => Field<ToolStripMenuItem>("aboutMenuItem").PerformClick(), f =>
            {
                var about = (frmAbout)f;
                product = about.labelProduct.Text;
                version = about.labelVersion.Text;
                about.buttonOk.PerformClick();
            });

            Assert.Equal(AppConfig.AssemblyInfo.ProductName, product);
            Assert.Equal("Version " + AppConfig.AssemblyInfo.Version, version);
            // This guards against both sides of the product comparison above being empty.
            Assert.NotEqual("", AppConfig.AssemblyInfo.ProductName);
        }

        [Fact]
        public void CloseGoesIdleTurnsTheLightOffReleasesAllAndSavesThePlace()
        {
            Point place = App.Configuration.Location;
            // With no tags in the field, the started scan reads nothing.
            tags = new string[0];
            try
            {
                Open();
                SignIn();
                form.startButton.PerformClick();
                var reader = Field<MXeControl>("reader");
                var light = Field<TL50USBLight>("indicatorLight");
                var core = Field<CoreClientControl>("coreClient");
                var badges = Field<BadgeControl>("badgeControl");
                form.Location = new Point(137, 91);
                Assert.True(Station.PumpUntil(() => light.IsConnected, 5000));
                // A pause lets pending light commands reach the log before the Off commands are
                // counted.
                Station.PumpUntil(() => false, 300);
                int offs = LightCommands("Off");

                // Closing goes idle, turns the light off once, releases every device, clears the
                // light and badge fields, and saves the window's place.
                form.Close();

                Assert.Equal("Idle", ScanState);
                Assert.Equal(offs + 1, LightCommands("Off"));
                Assert.False(reader.IsConfigured);
                Assert.False(light.IsConfigured);
                Assert.False(core.IsConfigured);
                Assert.False(badges.IsConfigured);
                Assert.Null(Field<TL50USBLight>("indicatorLight"));
                Assert.Null(Field<BadgeControl>("badgeControl"));
                // Reading the configuration again shows the place was written to the file, not
                // only held in memory.
                App.Configuration.Read();
                Assert.Equal(new Point(137, 91), App.Configuration.Location);

                // The next start opens the window there again.
                Open(false);
                Assert.Equal(new Point(137, 91), form.Location);
                form.Close();
            }
            finally
            {
                // The original place is written back so later tests open where they did before.
                App.Configuration.Location = place;
                App.Configuration.Write();
            }
        }
    }
}
