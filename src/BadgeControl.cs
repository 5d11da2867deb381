using System;
using System.Threading;
using System.IO.Ports;
using NorthernApex.CabineTRACK.CWS.Comm;
using NorthernApex.Threading;
using Singletons;


namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    /// <summary>
    /// A worker thread that waits for termination, a timeout change or a barcode, and raises
    /// Inactivity once the timeout runs out while Active.
    /// </summary>
    public class BadgeControl : ThreadManager
    {
        /// <summary>
        /// The COM port that the Badge reader is attached to. Set to null or empty if
        /// there is no badge reader attached to the system.
        /// </summary>
        protected string mComPort = "";
        protected int mLocationId = 0;

        /// <summary>
        /// If true, we don't use a badge reader. In this case, we use a keypad in the UI.
        /// </summary>
        protected bool mNoBadgeReader;

        /// <summary>
        /// Time since last activity... scan, keypad, etc..
        /// </summary>
        protected DateTime mLastActivityTime;
        protected TimeSpan mActivityTimeout;

        protected CWSUser _user;
        protected string _stationNumber;

        // if this enent ever get set, then there's no activity.
        protected ManualResetEvent mInactiveEvent;

        // this gets set every time we read a barcode.
        protected ManualResetEvent mBarcodeRead;

        // This is the internal state used in the ThreadMain method.
        // It merely tells us which branch of the code to respond from
        protected enum RunState { Inactive, Active, LoggedOut, LoggedIn };
        protected RunState mCurrentState;

        /// <summary>
        /// A static TimeSpan field to express the minimum acceptable
        /// inactivity time before an Inactivity event occurs. Currently this is
        /// 30 seconds, but may be adjusted in the future.
        /// </summary>
        internal static TimeSpan MinActivityTimeout = new TimeSpan(0, 0, 30);

        /// <summary>
        /// A static TimeSpan field to express the maximum acceptable
        /// inactivity time before an Inactivity event occurs. Currently this is 5
        /// minutes, but may be adjusted in the future.
        /// </summary>
        internal static TimeSpan MaxActivityTimeout = new TimeSpan(0, 5, 0);

        #region Properties... overridden, new, and static

        /// <summary>
        /// Gets the name of this thread manager.
        /// </summary>
        public override string Name =>
            "BadgeControl";

        #endregion

        #region Events and delegates

        public delegate void RxBarcodeDelegate(BadgeControl sender, string BarcodeData);
        public event RxBarcodeDelegate RxBarcode;

        public delegate void InactivityDelegate(BadgeControl sender);
        public event InactivityDelegate Inactivity;

        #endregion Events and delegates

        #region Constructors
		/// <summary>
		/// The state starts as Inactive, the enum's first value, so Inactivity cannot fire until
		/// activity is reported.
		/// </summary>
		public BadgeControl(TimeSpan ActivityTimeout)
		{
			this.mComPort = null;
			this.mLocationId = 0;
			this.mNoBadgeReader = false;
			this.mInactiveEvent = new ManualResetEvent(false);
			this.mBarcodeRead = new ManualResetEvent(false);
			BadgeControl.NormalizeInactivityTimespan(ref ActivityTimeout);
			this.mActivityTimeout = ActivityTimeout;
			this.mLastActivityTime = DateTime.Now;
		}

        /// <summary>
        /// A badge control with the configured inactivity timeout, reading badges on the named port.
        /// </summary>
        public static BadgeControl GetDefaultBadgeControl(string ComPort)
        {
            BadgeControl badgeControl = new BadgeControl(App.Configuration.InactivityTimeout);
            badgeControl.mComPort = ComPort;
            return badgeControl;
        }

        #endregion Constructors


        #region Methods

        /// <summary>
        /// While LoggedOut only the timestamp is refreshed; from any other state the station
        /// becomes Active.
        /// </summary>
        public void ActivityOccured()
        {
            mLastActivityTime = DateTime.Now;
            if (mCurrentState != RunState.LoggedOut)
                mCurrentState = RunState.Active;
        }

        /// <summary>
        /// Login leaves the LoggedOut state and counts as activity, so the station becomes Active.
        /// </summary>
        public void LogInUser(CWSUser User, string StationNumber)
        {
            _user = User;
            _stationNumber = StationNumber;
            mCurrentState = RunState.LoggedIn;
            ActivityOccured();
        }

        public void LogOutUser()
        {
            _user = null;
            _stationNumber = string.Empty;
            mCurrentState = RunState.LoggedOut;
        }

        #endregion Methods


        #region Properties

        public bool UserLoggedIn =>
            _user != null;

        #endregion Properties

        #region ==================== PROTECTED / INTERNAL ====================

        /// <summary>
        /// Validates whether inactivty timespan is within acceptable range and
        /// adjusts the timespan as needed to a value within an acceptable range.
        /// </summary>
        /// <param name="value">Timespan to inactivity testing.</param>
        public static void NormalizeInactivityTimespan(ref TimeSpan value)
        {
            // MinValue means no timeout and is left unchanged. Otherwise 10 s becomes 30 s, 10 min
            // becomes 5 min, and any negative value becomes 30 s.
            if (value != TimeSpan.MinValue)
            {
                if (value < MinActivityTimeout)
                {
                    value = MinActivityTimeout;
                }
                else if (value > MaxActivityTimeout)
                {
                    value = MaxActivityTimeout;
                }
            }
        }

        /// <summary>
        /// Gets or sets the inactivity timeout timespan interval. 
        /// </summary>
        public TimeSpan ActivityTimeout
        {
            get
            {
                return mActivityTimeout;
            }
            set
            {
                NormalizeInactivityTimespan(ref value);
                mActivityTimeout = value;
                // Wakes ThreadMain so that a wait sized from the old timeout is recomputed.
                mInactiveEvent.Set();
            }
        }

        /// <summary>
        /// Dynamically calculates and returns the duration in milliseconds from now until the inactivity occurs.
        /// </summary>
        public int MillisecondsUntilInactive
        {
            get
            {
                int iMilliSeconds = 0;
                try
                {
                    // With no timeout this returns 0, so WaitAny returns at once and the loop is
                    // paced by the 10 ms TerminateEvent wait.
                    if (mActivityTimeout != TimeSpan.MinValue)
                    {
                        iMilliSeconds = (int)mActivityTimeout.TotalMilliseconds;
                        // Outside Active the full timeout is returned. Example: a 60 s timeout
                        // with 45 s since activity gives 15000, and an overdue one gives 10. This
                        // floor of 10 matches the "<= 10" test that raises Inactivity, so change
                        // both together.
                        if (mCurrentState == RunState.Active)
                        {
                            TimeSpan ts = mActivityTimeout - TimeSinceLastActivity;
                            iMilliSeconds = (int)ts.TotalMilliseconds;
                            LogMessage.LogDebug("MillisecondsUntilInactive is {0}", iMilliSeconds);
                            // make it at least 10 milliseconds.
                            if (iMilliSeconds < 10)
                                iMilliSeconds = 10;
                        }
                    }
                    return (iMilliSeconds);
                }
                catch (Exception e)
                {
                    LogMessage.LogError("MillisecondsUntilInactive: {0}", e);
                }
                return (0);
            }
        }

        /// <summary>
        /// Gets the time elapsed since the last activity or system input.
        /// </summary>
        public TimeSpan TimeSinceLastActivity
        {
            // This getter writes mLastActivityTime: recent system input counts as activity, and
            // the >= test lets the timestamp only move forward. TimeoutTime reads the field
            // without this refresh.
            get
            {
                DateTime dtNow = DateTime.Now;
                DateTime dtLastInput = dtNow.AddSeconds(-(long)IdleTime.GetIdleSeconds());

                // Treat the most recent system input as activity.
                if (dtLastInput >= mLastActivityTime)
                {
                    mLastActivityTime = dtLastInput;
                }

                dtNow = DateTime.Now;
                return (dtNow - mLastActivityTime);
            }
        }

        /// <summary>
        /// Calculates and returns activity timeout time.
        /// </summary>
        public DateTime TimeoutTime =>
            mLastActivityTime + mActivityTimeout;

        /// <summary>
        /// Determines whether this BadgeControl object's run state is active.
        /// </summary>
        public bool IsActive =>
            mCurrentState == RunState.Active;

        /// <summary>
        /// The currently logged-in user.
        /// </summary>
        public CWSUser CurrentUser =>
            _user;

        /// <summary>
        /// The station number currently logged-in.
        /// </summary>
        public string CurrentStationNumber =>
            _stationNumber;

		protected override void ThreadMain()
		{
			try
			{
				WaitHandle[] waitHandles = new WaitHandle[]
				{
					base.TerminateEvent,
					this.mInactiveEvent,
					this.mBarcodeRead
				};
				bool terminate = false;
				int signaledIndex = 0;
				do
				{
					try
					{
						// A terminate request seen here still lets the pass finish; the loop ends
						// at the while test.
						if (base.TerminateEvent.WaitOne(10, true))
						{
							terminate = true;
						}
						// WaitAny returns the lowest signalled index, so termination wins. A
						// timeout returns WaitHandle.WaitTimeout, which matches no case and goes
						// on to the inactivity check.
						signaledIndex = WaitHandle.WaitAny(waitHandles, this.MillisecondsUntilInactive, true);
						switch (signaledIndex)
						{
							// Manual-reset events stay signalled until reset, and WaitAny would
							// return at once on every pass.
							case 1:
								this.mInactiveEvent.Reset();
								break;
							case 2:
								this.mBarcodeRead.Reset();
								break;
							case 0:
								break;
						}
						if (this.mActivityTimeout != TimeSpan.MinValue && this.mCurrentState == RunState.Active)
						{
							if (this.MillisecondsUntilInactive <= 10)
							{
								// Raised on this worker thread, so Windows Forms handlers must
								// marshal to the UI thread. Leaving Active makes it fire once per
								// period of activity.
								this.Inactivity?.Invoke(this);
								this.mCurrentState = RunState.Inactive;
							}
						}
					}
					catch (Exception exception)
					{
						LogMessage.LogError("Innerest loop: {0}", exception);
					}
				}
				while (!terminate);
			}
			catch (Exception exception)
			{
				LogMessage.LogError("Innerest loop: {0}", exception.ToString());
			}
		}

		#endregion PROTECTED / INTERNAL
	}
}
