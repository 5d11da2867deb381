/*
 * Hosts the warehouse RFID verification screen and ties together an RFID reader, a USB indicator
 * light, a core client connection, a badge reader and a form validator. OnLoad sets the log level,
 * registers validators for the badge and license-plate boxes, then starts the light, reader, core
 * client and badge control in that order and finally shows steady green on the light. Device
 * events can arrive on other threads, so each handler re-posts itself to the UI thread with
 * BeginInvoke before touching controls or the badge control. Closing the form releases every
 * device and then saves the window state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorthernApex.CabineTRACK.CWS.Comm;
using NorthernApex.ExtMethodsLib;
using NorthernApex.RFID.ThingMagic;
using NorthernApex.RFID.ThingMagic.C1G2;
using NorthernApex.Windows.Forms;
using NorthernApex.CabineTRACK.AWC;
using Singletons;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Anchored patterns, so the whole text must match: an uppercase letter, a letter or digit,
        /// then exactly nine digits, e.g. "AB123456789" (11 characters).
        /// </summary>
        private const string BadgeIdPattern      = "^[A-Z][A-Z0-9][0-9]{9}$";
        /// <summary>
        /// Five or six digits, any single character, then three digits, e.g. "12345.001" or
        /// "123456.789".
        /// </summary>
        private const string PalletNumberPattern = "^[0-9]{5,6}.[0-9]{3}$";
        /// <summary>
        /// One uppercase letter followed by 7 to 12 digits, e.g. "S1234567".
        /// </summary>
        private const string SerialPattern       = "^[A-Z][0-9]{7,12}$";
        /// <summary>
        /// Two digits, an uppercase letter, then 7 to 12 digits, e.g. "01A1234567".
        /// </summary>
        private const string ItemCodePattern     = "^[0-9]{2}[A-Z][0-9]{7,12}$";
        /// <summary>
        /// Phase values run from 0 (idle) to 4 (failed).
        /// </summary>
        private const int PhaseIdle = 0;
        private const int PhaseScanning = 1;
        private const int PhaseWaiting = 2;
        private const int PhaseMatched = 3;
        private const int PhaseFailed = 4;
        private TL50USBLight indicatorLight;
        private MXeControl reader;
        private CoreClientControl coreClient;
        private FormValidator formValidator;
        private ScanState scanState;
        private PalletGroup palletGroup;
        private BadgeControl badgeControl;
        private TagDictionary sessionTags;
        private IContainer components;
        internal Button SettingsButton;
        internal ContextMenuStrip SettingsMenu;
        internal ToolStripMenuItem contextMenuItem;
        internal ToolStripSeparator contextMenuSeparator;
        internal ToolStripMenuItem menuItemConnect;
        internal StatusStrip statusBar;
        internal ToolStripStatusLabel ReaderStatusLabel;
        internal ToolStripStatusLabel ConnectionStatusLabel;
        internal ToolStripStatusLabel statusLabelMain;
        internal Button clearButton;
        internal Label EmployeeNameLabel;
        internal Label instructionLabel;
        private TextBox BadgeTextBox;
        private Button resetButton;
        internal Button connectButton;
        internal DataGridView TagGrid;
        internal DataGridViewTextBoxColumn epcColumn;
        internal DataGridViewTextBoxColumn timeColumn;
        internal DataGridViewTextBoxColumn countColumn;
        private TabControl mainTabs;
        private TabPage scanTab;
        private TabPage settingsTab;
        private TabPage logTab;
        private TabPage helpTab;
        private Panel ActionPanel;
        internal Label PalletCountLabel;
        internal Label palletLabel;
        internal Button startButton;
        private ErrorProvider errorProvider;
        private TextBox LicensePlateTextBox;
        internal Label statusMessageLabel;
        private Label counterLabel;
        private ProgressBar progressBar;
        private TabPage diagnosticsTab;
        private Button restartButton;
        private Label versionLabel;
        /// <summary>
        /// Starts as a default-constructed user rather than null.
        /// </summary>
        private CWSUser currentUser = new CWSUser();
        /// <summary>
        /// Keys are kept in sorted order and must be unique; SortedList.Add throws on a duplicate
        /// key.
        /// </summary>
        private SortedList<string, int> rowIndex = new SortedList<string, int>();

        #region "Constructor & Helper Functions"

        public frmMain()
        {
            // Must run first so the designer controls exist before anything below uses them.
            this.InitializeComponent();

            // The logger is set up before the assembly details are written to it.
            CabineLog.InitializeLogger(AppConfig.AssemblyInfo.FullName);
            AppConfig.AssemblyInfo.LogAssemblyInformation();
        }

        #endregion

        #region "Event Overrides"

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Appends the assembly name to the designer caption, giving "<caption> - <assembly
            // name>".
            this.Text = String.Format("{0} - {1}", this.Text, AppConfig.AssemblyInfo.FullName);

            // Debug mode logs everything from Debug upward; otherwise only errors are logged.
            if (Settings.DEBUG_MODE)
            {
                CabineLog.SetLogLevel(NorthernApex.Logger.LogLevel.Debug.GetDescription());
            }
            else
            {
                CabineLog.SetLogLevel(NorthernApex.Logger.LogLevel.Error.GetDescription());
            }

            this.EnsureVisibleOnScreen();

            // Each load starts with an empty tag dictionary.
            this.sessionTags = new TagDictionary();

            this.formValidator = FormValidator.From(this);

            // The badge box is checked by TryAuthenticate rather than a fixed pattern.
            this.formValidator.With(this.BadgeTextBox, String.Empty, new FormValidator.CustomValidator(this.TryAuthenticate), false);

            this.formValidator.With(this.LicensePlateTextBox, String.Empty, "License Plate", false);

            // OnFormValidated is the callback the validator invokes once its controls are
            // validated.
            this.formValidator.Validated(new FormValidator.ControlValidatedDelegate(this.OnFormValidated));

            // The light must be initialized before SetSegment below, which uses indicatorLight
            // directly.
            this.InitializeLight();
            // The boolean results of these initializers are not checked, so a reader that fails to
            // reach Idle or a failed core connection does not stop the form from loading.
            this.InitializeRfidReader();
            this.InitializeCoreClient();
            this.InitializeBadgeControl();

            // Steady green at high intensity; the second colour is Off.
            this.indicatorLight.SetSegment(Tl50UsbDotNet.Tl50UsbDotNet.SegmentAnimation.Steady,
                                             Tl50UsbDotNet.Tl50UsbDotNet.Color.Green,
                                             Tl50UsbDotNet.Tl50UsbDotNet.Intensity.High,
                                             Tl50UsbDotNet.Tl50UsbDotNet.Speed.Standard,
                                             Tl50UsbDotNet.Tl50UsbDotNet.FlashPattern.Normal,
                                             Tl50UsbDotNet.Tl50UsbDotNet.Color.Off,
                                             Tl50UsbDotNet.Tl50UsbDotNet.Intensity.Low,
                                             Tl50UsbDotNet.Tl50UsbDotNet.RotationalDirection.Clockwise);
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The releases below run even if a handler set e.Cancel, so a cancelled close still
            // leaves the devices shut down.
            base.OnFormClosing(e);

            this.ReleaseRfidReader();
            this.ReleaseLight();
            this.ReleaseCoreClient();
            this.ReleaseBadgeControl();
            // Window state is saved only after every device has been released.
            this.SaveWindowState();
        }

        #endregion

        #region "Helper Functions"

        /// <summary>
        ///     Responsible for initializing the <see cref="BadgeControl" /> . An existing <see cref="BadgeControl" /> instance
        ///     already setup will be destroyed otherwise function works as designed.
        /// </summary>
        private void InitializeBadgeControl()
        {
            // Releasing first removes the old instance's inactivity handler, so the new instance
            // is the only one wired to this form.
            if (this.badgeControl != null)
            {
                this.ReleaseBadgeControl();
            }

            this.badgeControl = BadgeControl.GetDefaultBadgeControl(Settings.BADGE_READER_NAME);
            // The handler is attached before Initialize runs.
            this.badgeControl.Inactivity += new BadgeControl.InactivityDelegate(this.OnBadgeInactivity);

            this.badgeControl.Initialize();
        }
        /// <summary>
        ///     Responsible for destroying the <see cref="BadgeControl" /> defined by this instance if it's not already null.
        ///     Otherwise do nothing.
        /// </summary>
        private void ReleaseBadgeControl()
        {
            if (this.badgeControl != null)
            {
                this.badgeControl.Destroy();
                // Clearing the field lets the next InitializeBadgeControl build a fresh instance.
                this.badgeControl.Inactivity -= new BadgeControl.InactivityDelegate(this.OnBadgeInactivity);
                this.badgeControl = null;
            }
        }

        private bool InitializeCoreClient()
        {
            // The client is created and subscribed only once; later calls skip this block and only
            // retry Connect.
            if (this.coreClient == null)
            {
                this.coreClient = CoreClientControl.With(Settings.CWS_CLIENT_NAME, App.GetConnectionString(), Settings.CWS_BASE_URL);
                this.coreClient.ConnectionStatusChanged += new CoreClientControl.ConnectionStatusChangedDelegate(this.OnConnectionStatusChanged);
                this.coreClient.TagObservationSent += new CoreClientControl.TagObservationSentDelegate(this.OnTagObservationSent);
                this.coreClient.TagObservationStored += new CoreClientControl.TagObservationStoredDelegate(this.OnTagObservationStored);
                this.coreClient.Initialize();
                this.coreClient.WithLogging(Settings.LOG_DATAGRAMS, Settings.LOG_STATISTICS, Settings.LOG_MEASUREMENTS);
            }

            // Returns whatever Connect reports, so every call makes a new connection attempt.
            return this.coreClient.Connect();
        }
        private void ReleaseCoreClient()
        {
            if (this.coreClient != null)
            {
                this.coreClient.WithLogging(Settings.LOG_DATAGRAMS, Settings.LOG_STATISTICS, Settings.LOG_MEASUREMENTS);
                // Unsubscribes the same three handlers attached in InitializeCoreClient before
                // destroying the client.
                this.coreClient.TagObservationSent -= new CoreClientControl.TagObservationSentDelegate(this.OnTagObservationSent);
                this.coreClient.TagObservationStored -= new CoreClientControl.TagObservationStoredDelegate(this.OnTagObservationStored);
                this.coreClient.ConnectionStatusChanged -= new CoreClientControl.ConnectionStatusChangedDelegate(this.OnConnectionStatusChanged);
                this.coreClient.Destroy();
            }
        }

        /// <summary>
        ///     Responsible for initializing the <see cref="MXeControl" /> . An existing <see cref="MXeControl" /> instance
        ///     is reused and configured again.
        /// </summary>
        private bool InitializeRfidReader()
        {
            // Handlers are attached only when the reader is first created, so repeated calls do
            // not subscribe twice.
            if (this.reader == null)
            {
                this.reader = MXeControl.GetDefaultMXeControl();
                this.reader.ConnectionStatusChanged += new MXeControl.ConnectionStatusChangedDelegate(this.OnMXeConnectionChanged);
                this.reader.ReaderInformationChange += new MXeControl.ReaderInformationChangeDelegate(this.OnReaderInformationChanged);
                this.reader.StatusChange += new MXeControl.StatusChangeDelegate(this.OnRfidStatusChanged);
                this.reader.RFIDProcessTimeout += new MXeControl.RFIDProcessTimeoutDelegate(this.OnRfidProcessTimeout);
                this.reader.RFIDTagsRead += new MXeControl.RFIDTagsReadDelegate(this.OnRfidTagsRead);
            }

            // A reused reader takes the saved reader again, so it follows the options dialog.
            this.reader.SerialNumber = App.Configuration.RG900_SerialNumber;

            // The same antenna setting goes to VerificationWith when the antenna-one flag is true,
            // otherwise to With.
            if (ResourceUtils.GetBoolAppSetting(Settings.MXE_USE_ANTENNA_ONE))
            {
                this.reader.VerificationWith(ResourceUtils.GetIntAppSetting(Settings.MXE_VERIFY_USING_ANTENNA));
            }
            else
            {
                this.reader.With(ResourceUtils.GetIntAppSetting(Settings.MXE_VERIFY_USING_ANTENNA));
            }

            // The integer power-level setting is cast to Antennas and passed to that overload of
            // With.
            this.reader.With((Antennas)ResourceUtils.GetIntAppSetting(Settings.MXE_RFID_POWER_LEVEL));

            // The read duration comes from settings in milliseconds.
            this.reader.ReadForInMilliseconds(ResourceUtils.GetIntAppSetting(Settings.MXE_READ_FOR_MS));

            // True only when Initialize reports Idle; any other state counts as failure.
            return this.reader.Initialize() == MXeControl.CtrlState.Idle;
        }
        /// <summary>
        ///     Responsible for destroying the <see cref="MXeControl" /> defined by this instance if it's not already null.
        ///     Otherwise do nothing.
        /// </summary>
        private void ReleaseRfidReader()
        {
            if (this.reader != null)
            {
                // The field is not cleared, so a later InitializeRfidReader reuses and
                // reconfigures this instance.
                this.reader.Destroy();
            }
        }

        /// <summary>
        ///     Responsible for initializing the <see cref="TL50USBLight" /> . An existing <see cref="TL50USBLight" /> instance
        ///     is reused and initialized again.
        /// </summary>
        private bool InitializeLight()
        {
            // Created and subscribed once; later calls only run Initialize again.
            if (this.indicatorLight == null)
            {
                this.indicatorLight = TL50USBLight.GetDefaultTL50USBLight();
                this.indicatorLight.ConnectionStatusChanged += new TL50USBLight.ConnectionStatusChangedDelegate(this.OnLightConnectionChanged);
                this.indicatorLight.StatusChange += new TL50USBLight.StatusChangeDelegate(this.OnLightStatusChanged);
            }

            this.indicatorLight.Initialize();

            // Reports success only when the light is Running after Initialize.
            return this.indicatorLight.Status == TL50USBLight.CtrlState.Running;
        }
        /// <summary>
        /// Light status and connection events are received but ignored.
        /// </summary>
        private void OnLightStatusChanged(TL50USBLight sender, TL50USBLight.CtrlState newState)
        {
        }
        private void OnLightConnectionChanged(bool connectionStatus)
        {
        }
        /// <summary>
        ///     Responsible for destroying the <see cref="TL50USBLight" /> defined by this instance if it's not already null.
        ///     Otherwise do nothing.
        /// </summary>
        private void ReleaseLight()
        {
            // Nulling the field makes the next InitializeLight create and subscribe a new light.
            if (this.indicatorLight != null)
            {
                this.indicatorLight.Destroy();
                this.indicatorLight = null;
            }
        }

        /// <summary>
        /// False when there is no reader; otherwise true only while it reports Idle.
        /// </summary>
        private bool IsCaptureEnabled { get { return (this.reader == null) ? false : this.reader.Status == MXeControl.CtrlState.Idle; } }

        /// <summary>
        /// Off the UI thread the call is re-posted with the same arguments and returns at once; the
        /// UI-thread pass then does the work.
        /// </summary>
        private void OnRfidTagsRead(MXeControl sender, List<RFIDTag> tagsRead)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MXeControl.RFIDTagsReadDelegate(this.OnRfidTagsRead), sender, tagsRead);
            }
            else
            {
                // Reports the read as activity to the badge control before the tags are processed;
                // this needs badgeControl to be non-null, which InitializeBadgeControl ensures
                // after load.
                this.badgeControl.ActivityOccured();
                this.ProcessTagReads(tagsRead);
            }
        }

        /// <summary>
        /// Marshals to the UI thread, then refreshes the reader status display.
        /// </summary>
        private void OnMXeConnectionChanged(bool connectionStatus)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MXeControl.ConnectionStatusChangedDelegate(this.OnMXeConnectionChanged), connectionStatus);
            }
            else
            {
                this.UpdateReaderStatus();
            }
        }

        /// <summary>
        /// Only re-posts to the UI thread; the UI-thread pass does nothing further.
        /// </summary>
        private void OnRfidProcessTimeout(MXeControl sender)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MXeControl.RFIDProcessTimeoutDelegate(this.OnRfidProcessTimeout), sender);
            }
        }

        /// <summary>
        /// As with the timeout, only the marshalling step exists and the UI-thread call takes no
        /// action.
        /// </summary>
        private void OnRfidStatusChanged(MXeControl sender, MXeControl.CtrlState newState)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MXeControl.StatusChangeDelegate(this.OnRfidStatusChanged), sender, newState);
            }
        }

        /// <summary>
        /// Reader information updates are marshalled to the UI thread with no further handling.
        /// </summary>
        private void OnReaderInformationChanged(MXeControl sender, NorthernApex.RFID.ThingMagic.ReaderInformation readerInformation)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MXeControl.ReaderInformationChangeDelegate(this.OnReaderInformationChanged), sender, readerInformation);
            }
        }

        #endregion
    }
}
