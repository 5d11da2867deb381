using NorthernApex.Logger;
using NorthernApex.Threading;
using System;
using System.Threading;
using NorthernApex.Utility;
using Tl50UsbDotNet; 
using static Tl50UsbDotNet.Tl50UsbDotNet;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    /// <summary>
    /// The TL50 is a USB controlled light that is typically used to indicate whether a door is open or not to guide
    /// forklift drivers.
    /// </summary>
    public class TL50USBLight : ThreadManager
    {
        /// <summary>
        /// For a good operator interface, the status needs to be shown on the light duing all phases of operation.
        /// However, the device can only update via the HID commands once per second.  To allow all status indications
        /// to be represented, the application dals with device synchronization and will send wake up calls to generate
        /// an update via TL50 only when needed.  
        /// 
        /// MIN_WAKEUP_INTERVAL_MS indicates the smallest interval between wakeup calls.  This is required so the 
        /// command-specific wakeup does not wake up the device too soon.
        /// 
        /// MAX_WAKEUP_INTERVAL_MS indiciatesthe largest interval between wakeup calls, which picks up the default set
        /// by the constructor so the light doesn't "expire".
        /// 
        /// DEFAULT_WAKEUP_INTERVAL_MS indicates the initial and default wakeup interval, and is set in the constructor.
        /// </summary>
        protected const int MIN_WAKEUP_INTERVAL_MS = 10000;
        /// <summary>
        /// 60 * 1000 = 60000 ms, one minute.
        /// </summary>
        protected const int MAX_WAKEUP_INTERVAL_MS = 60 * 1000;

        protected const int DEFAULT_WAKEUP_INTERVAL_MS = MAX_WAKEUP_INTERVAL_MS;

        /// <summary>
        /// WAKEUP_INTERVAL_MS is the wakeup interval being used.
        /// </summary>
        protected const int WAKEUP_INTERVAL_MS = DEFAULT_WAKEUP_INTERVAL_MS;

        /// <summary>
        /// LightSegment is the segment of the light that is driven.
        /// </summary>
        private const int LightSegment = 0;

        /// <summary>
        /// Simple constructor to initialize the default values.
        /// </summary>
        public TL50USBLight()
        {
            mCurrentSAnimation = SegmentAnimation.Pulse;
            mCurrentSColor1 = Color.Red;
            mCurrentSColor2 = Color.RedDim;

            _currentState = CtrlState.Idle;

            // 0 makes the first connection scan for the light.
            ComPortNumber = 0;

            // Starts unsignalled, so nothing is sent until a command is given.
            mCommandEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// GetDefaultTL50USBLight creates a light that scans for its COM port.
        /// </summary>
        public static TL50USBLight GetDefaultTL50USBLight()
        {
            return new TL50USBLight();
        }

        #region Notification Support
        /// <summary>
        /// ConnectionStatusChangedDelegate delegate functions are notified whenever we connect (or reconnect)
        /// to a TL50 device.
        /// 
        /// The notification function signature is: 
        ///   void Notification(bool IsConnected);
        /// </summary>
        /// <param name="IsConnected">IsConnected indicates whether the device is connected</param>
        public delegate void ConnectionStatusChangedDelegate(bool IsConnected);

        public event ConnectionStatusChangedDelegate ConnectionStatusChanged = null;

        /// <summary>
        /// StatusChangeDelegate delegate functions are called whenever the TL50 Integration Layer has updated the
        /// state of the light.
        ///
        /// The notification function signature is:
        ///    void MyFunction(TL50USBLight sender, CtrlState Status)
        /// </summary>
        /// <param name="sender">sender is the reference to this object</param>
        /// <param name="Status">Status is the new state that was marked because of control processing</param>
        public delegate void StatusChangeDelegate(TL50USBLight sender, CtrlState Status);

        public event StatusChangeDelegate StatusChange = null;
        #endregion

        /// <summary>
        /// Name returns the name of this device driver.
        /// </summary>
        public override string Name
        {
            get
            {
                // Uses the runtime type, so a subclass reports its own name.
                return this.GetType().Name;
            }
        }

        public int ComPortNumber
        {
            get {return mCommPortNumber; }
            set {mCommPortNumber = value; }
        }

        /// <summary>
        /// IsConnected indicates whether we are connected to a device.  This is NOT an indication whether the connection
        /// is still alive -- no corrective action will be taken if we are "connected" by this function but the data
        /// is no longer updating.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // Without a driver object, a stale true in isConnected is never reported.
                if (mLight != null)
                {
                    return isConnected;
                }

                return false;
            }
        }

        /// <summary>
        /// Status is the state last recorded by the driver.
        /// </summary>
        public CtrlState Status
        {
            get { return _currentState; }
        }

        /// <summary>
        /// SetSegmentSolid sets a Segment to a solid color
        /// </summary>
        /// <param name="color">color indicates the color to be displayed</param>
        public void SetSegmentSolid(Color color)
        {
            // Only one command is held. A second call before the worker wakes overwrites
            // mNextEvent and the colour fields, so only the latest command reaches the light.
            mNextEvent = CtrlEventId.SetSegmentSolid;
            mCurrentSColor1 = color;

            // force a process of the command.
            _ = mCommandEvent.Set();
        }

        /// <summary>
        /// SetSegmentOff turns the segment off.
        /// </summary>
        public void SetSegmentOff()
        {
            mNextEvent = CtrlEventId.SetSegmentOff;
            _ = mCommandEvent.Set();
        }



        /// <summary>
        /// SetSegment sets the segment to the indicated animation, colors, intensities, speed, flash pattern and direction.
        /// </summary>
        public void SetSegment(SegmentAnimation animation, Color color1, Intensity intensity1, Speed speed,
            FlashPattern flashPattern, Color color2, Intensity intensity2, RotationalDirection direction)
        {
            mNextEvent = CtrlEventId.SetSegment;
            mCurrentSAnimation = animation;
            mCurrentSColor1 = color1;
            mCurrentSIntensity1 = intensity1;
            mCurrentSpeed = speed;
            mCurrentFlashPattern = flashPattern;
            mCurrentSColor2 = color2;
            mCurrentSIntensity2 = intensity2;
            mCurrentDirection = direction;

            _ = mCommandEvent.Set();
        }

        /// <summary>
        /// FlashOn - Causes the light to show the indicated color for the indicated amount of time and then turn off.
        /// The light will turn on immediately and turn off once the time has elapsed.  It only drives the
        /// segment (whole light) with the indicated color.
        /// </summary>
        /// <param name="color">color indicates the color to be displayed</param>
        /// <param name="OnTime">OnTime is the time in milliseconds before the light is turned off</param>
        public void FlashOn(Color color, int OnTime)
        {
            mNextEvent = CtrlEventId.FlashOn;
            mCurrentSColor1 = color;
            _ = mCommandEvent.Set();

            // This timer turns the light off once the on time has elapsed. An earlier flash's timer
            // is dropped, so it cannot turn the light off before this on time.
            mGeneralTimer?.Dispose();
            mGeneralTimer = new Timer(cbTimer, null, OnTime, Timeout.Infinite);
        }

        /// <summary>
        /// ThreadMain - This function performs the headless processing to:
        ///   a) Maintain the connection to the TL50 light
        ///   b) Process all indication commands to keep the indicator accurate.
        /// </summary>
        protected override void ThreadMain()
        {
            WaitHandle[] WaitEvents = new WaitHandle[]
            {
                ShutdownHandle,
                mCommandEvent
            };
            bool ExitCondition = false;
            int waitResult;

            do
            {
                try
                {
                    // Every pass first rests for NormalThreadLoopRestMs while watching for
                    // shutdown, which also spaces out reconnect attempts.
                    if (ShutdownHandle.WaitOne(NormalThreadLoopRestMs, false))
                    {
                        ExitCondition = true;
                    }
                    else if (!this.IsConnected)
                    {
                        ReestablishCommunications();
                    }
                    else
                    {
                        // WAKEUP_INTERVAL_MS is a constant 60000 ms, so this wait always ends within
                        // a minute. On timeout WaitAny returns WaitHandle.WaitTimeout, which is
                        // not below the array length of 2, so nothing is sent and the loop simply
                        // passes again.
                        waitResult = WaitHandle.WaitAny(WaitEvents, WAKEUP_INTERVAL_MS, false);

                        // Only process the pending command when one of the handles was signaled.
                        if (waitResult < WaitEvents.Length)
                        {
                            // The event is manual-reset. Without this reset it would stay
                            // signalled, and every later WaitAny would return at once and resend
                            // the same command. It is reset before the command is read, so a
                            // command given while this one is sent signals it again.
                            _ = mCommandEvent.Reset();

                            switch (mNextEvent)
                            {
                                case CtrlEventId.SetSegmentOff:
                                    // Segment 0 with no colour turns the light off.
                                    _ = Tl50UsbDotNet.Tl50UsbDotNet.SetSegmentAnimationSolid(mLight, LightSegment);
                                    break;

                                case CtrlEventId.SetSegmentSolid:
                                    _ = Tl50UsbDotNet.Tl50UsbDotNet.SetSegmentAnimationSolid(mLight, LightSegment, (int)mCurrentSColor1);
                                    break;
                                case CtrlEventId.SetSegment:
                                    _ = Tl50UsbDotNet.Tl50UsbDotNet.SetSegmentAnimation(mLight, LightSegment,
                                        mCurrentSAnimation, mCurrentSColor1, mCurrentSIntensity1, mCurrentSpeed,
                                        mCurrentFlashPattern, mCurrentSColor2, mCurrentSIntensity2, mCurrentDirection);
                                    break;
                                // This sends the same command as SetSegmentSolid. The turn-off
                                // comes later from cbTimer.
                                case CtrlEventId.FlashOn:
                                    _ = Tl50UsbDotNet.Tl50UsbDotNet.SetSegmentAnimationSolid(mLight, LightSegment, (int)mCurrentSColor1);
                                    break;
                            }
                        }
                    }


                }
                catch (Exception ex)
                {
                    // A failed driver call clears isConnected, so the next pass reconnects.
                    isConnected = false;
                    SetState(CtrlState.Faulted);

                    LogMgr.Log(LogLevel.ERROR, "Exception: {0}", ex.Message);
                }
            } while (!ExitCondition);


            // In the end, disconnect from the light.
            _ = DisconnectLight();

            // Stopped is set only after the disconnect, so a listener seeing it knows the port is
            // closed.
            SetState(CtrlState.Stopped);
        }

        /// <summary>
        /// SetState records the new state and notifies the listeners when it changed.
        /// </summary>
        /// <param name="NewState">NewState is the state to be recorded</param>
        protected void SetState(CtrlState NewState)
        {
            // Listeners run before _currentState is updated, so a listener reading it still sees
            // the old state.
            if (_currentState != NewState)
            {
                if (this.StatusChange != null)
                {
                    this.StatusChange(this, NewState);
                }
            }

            // The state is stored even when it is unchanged; only the notification is skipped.
            _currentState = NewState;
        }

        /// <summary>
        /// ReestablishCommunications connects to the light on the known COM port, or scans for the light
        /// when no COM port is known yet.
        /// </summary>
        private void ReestablishCommunications()
        {
            // Reconnect attempts always come from Faulted or Idle, so this change is always
            // reported.
            SetState(CtrlState.Initializing);

            // 0 or a negative number means the port is unknown, so the light is scanned for. Once
            // a scan finds it, the port is kept and later reconnects try only that port.
            if (ComPortNumber > 0)
            {
                _ = CheckAndUpdateComPort(ComPortNumber);
            }
            else
            {
                int comPortNumber;
                if (ScanAndConnect(out comPortNumber))
                {
                    ComPortNumber = comPortNumber;
                }
            }

            if (!IsConnected)
            {
                SetState(CtrlState.Faulted);
                // A missing light is retried at most once every 5 s plus the loop rest. Each
                // attempt notifies Initializing and then Faulted.
                Thread.Sleep(5000);
                return;
            }

            SetState(CtrlState.Running);
        }

        /// <summary>
        /// CheckAndUpdateComPort (re)connects to the light on the indicated COM port and checks that it responds.
        /// </summary>
        /// <param name="comPortNumber">comPortNumber is the COM port the light is attached to</param>
        /// <returns>null if the light is connected, otherwise the reason why it is not.</returns>
        private string CheckAndUpdateComPort(int comPortNumber)
        {
            // Reset the flag until the light has answered.
            isConnected = false;

            // The same driver object is reused. An existing connection is closed first so Connect
            // starts from a closed port.
            if (mLight == null)
            {
                mLight = new Tl50UsbDotNet.Tl50UsbDotNet();
            }
            else
            {
                _ = mLight.Disconnect();
            }


            int commReturnValue = mLight.Connect(comPortNumber);

            LogMgr.Log(LogLevel.INFO, string.Format("connect_retcode", commReturnValue));

            // Connect counts as successful only when it returns the port number that was asked
            // for. Any other value leaves isConnected false.
            if (commReturnValue == comPortNumber)
            {
                // The class notes say the light takes one HID update per second, so the first
                // command waits one second after connecting.
                Thread.Sleep(1000);
                // Turning segment 0 off doubles as a probe: a return of 0 means the light
                // answered. It also leaves the light dark after every reconnect until the next
                // command is processed.
                commReturnValue = Tl50UsbDotNet.Tl50UsbDotNet.SetSegmentAnimationSolid(mLight, LightSegment);
                LogMgr.Log(LogLevel.INFO, string.Format("connect_retcode", commReturnValue));

                isConnected = commReturnValue == 0;
            }

            // Listeners are told on every attempt, not only when the state changes. They are
            // called on the driver thread.
            if (ConnectionStatusChanged != null)
            {
                ConnectionStatusChanged(this.IsConnected);
            }

            return isConnected ? null : "notconnected_update_after_reconnect";

        }

        /// <summary>
        /// ScanAndConnect scans for the light and checks that it responds.
        /// </summary>
        /// <param name="comPortNumber">comPortNumber receives the COM port the light was found on</param>
        /// <returns>True if the light is connected</returns>
        private bool ScanAndConnect(out int comPortNumber)
        {
            isConnected = false;

            if (mLight == null)
            {
                mLight = new Tl50UsbDotNet.Tl50UsbDotNet();
            }
            else
            {
                _ = mLight.Disconnect();
            }

            comPortNumber = mLight.ScanForDevice();
            LogMgr.Log(LogLevel.INFO, string.Format("connect_retcode", comPortNumber));

            // ScanForDevice returns the port it found; 0 or below means no light.
            if (comPortNumber > 0)
            {
                Thread.Sleep(1000);
                int commReturnValue = Tl50UsbDotNet.Tl50UsbDotNet.SetSegmentAnimationSolid(mLight, LightSegment);
                LogMgr.Log(LogLevel.INFO, string.Format("connect_retcode", commReturnValue));

                isConnected = commReturnValue == 0;
            }

            if (ConnectionStatusChanged != null)
            {
                ConnectionStatusChanged(IsConnected);
            }

            return IsConnected;
        }

        /// <summary>
        /// DisconnectLight closes the connection to the light and notifies the listeners.
        /// </summary>
        /// <returns>Always 0</returns>
        private int DisconnectLight()
        {
            if (mLight != null)
            {
                _ = mLight.Disconnect();
            }

            if (ConnectionStatusChanged != null)
            {
                // Listeners are told false even when no light was ever created.
                ConnectionStatusChanged(false);
            }

            return 0;
        }

        /// <summary>
        /// cbTimer turns the light off once the flash time has elapsed.
        /// </summary>
        /// <param name="state">state is not used</param>
        private void cbTimer(object state)
        {
            mNextEvent = CtrlEventId.SetSegmentOff;
            _ = mCommandEvent.Set();
        }

        /// <summary>
        /// CtrlEvent is the transport mechanism between the control interface and the processing layer.
        /// </summary>
        public class CtrlEvent
        {
            /// <summary>
            /// EventId indicates which command is being issued
            /// </summary>
            public CtrlEventId EventId;

            /// <summary>
            /// Data contains the info required to execute the command
            /// </summary>
            public object Data;

            /// <summary>
            /// Convenience handling for commands that do not require data to troubleshoot.
            /// </summary>
            public CtrlEvent(CtrlEventId EventId)
                : this(EventId, null)
            { }

            /// <summary>
            /// Simple constructor used to set values.
            /// </summary>
            public CtrlEvent(CtrlEventId EventId, object Data)
            {
                this.EventId = EventId;
                this.Data = Data;
            }

            /// <summary>
            /// ToString provides a string for debug
            /// </summary>
            public override string ToString()
            {
                string retval = EventId.ToString();

                if (Data != null)
                {
                    // For example, "SetSegment: 5" when Data is 5.
                    retval = retval + string.Format(": {0}", Data);
                }

                return retval;
            }
        }

        /// <summary>
        /// CtrlState contains a list of the possible states for the device itself, 
        /// not the driver state.
        /// </summary>
        public enum CtrlState
        {
            Idle,
            Initializing,
            Running,
            Stopped,
            Faulted
        }

        /// <summary>
        /// CtrlEventId contains a list of all events that can be sent to the TL50 light indicator.
        /// </summary>
        public enum CtrlEventId
        {
            SetSegmentOff,
            SetSegmentSolid,
            SetSegment,
            FlashOn,
        };

        /// <summary>
        /// INTERNAL PRIVATE DATA MEMBERS
        /// </summary>
        private SegmentAnimation mCurrentSAnimation;
        private Color mCurrentSColor1;
        private Intensity mCurrentSIntensity1;
        private Speed mCurrentSpeed;
        private FlashPattern mCurrentFlashPattern;
        private Color mCurrentSColor2;
        private Intensity mCurrentSIntensity2;
        private RotationalDirection mCurrentDirection;


        /// <summary>
        /// Private Data
        /// </summary>
        Tl50UsbDotNet.Tl50UsbDotNet mLight = null;
        bool isConnected = false;
        protected BlockingQueue<CtrlEvent> _commandQueue;
        protected CtrlState _currentState;
        /// <summary>
        /// An unset pending command turns the light off.
        /// </summary>
        private CtrlEventId mNextEvent = CtrlEventId.SetSegmentOff;

        private ManualResetEvent mCommandEvent;
        private Timer mGeneralTimer = null;
        private int mCommPortNumber;
    }
}
