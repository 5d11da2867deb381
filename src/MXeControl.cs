using System;
using System.Collections.Generic;
using System.Threading;
using NorthernApex.Threading;
using NorthernApex.Utility;
using NorthernApex.RFID.ThingMagic;
using NorthernApex.RFID.EPCglobal.TDS;
using NorthernApex.RFID.EPCglobal.EPCTypes;
using NorthernApex.RFID.ThingMagic.C1G2;
using NorthernApex.Logger;
using NorthernApex.CabineTRACK.AWC;
using NorthernApex.FTDI;
using CabineTrack.Talvonia.WarehouseRFIDVerification.Properties;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    /// <summary>
    /// This class manages and wraps Mercury X events and actions into functions that mimic Asynchronous event handling.
    /// This class is designed to be an abstraction layer between a Forms Application and Mercury X.  
    /// </summary>
    public class MXeControl : ThreadManager
    {
        /// <summary>
        /// Minimum wake up interval in milliseconds.
        /// </summary>
        protected const int MIN_WAKEUP_INTERVAL_MS = 10000;       //10 Seconds

        /// <summary>
        /// Maximum wake up interval in milliseconds;
        /// </summary>
        protected const int MAX_WAKEUP_INTERVAL_MS = 60000;        //60 Seconds

        /// <summary>
        /// Default wake up interval in milliseconds.
        /// </summary>
        protected const int DEFAULT_WAKEUP_INTERVAL_MS = 60000;    //60 Seconds

        /// <summary>
        /// Wake up interval in milliseconds.
        /// </summary>
        protected const int WAKEUP_INTERVAL_MS = DEFAULT_WAKEUP_INTERVAL_MS;

        //Sleep time in milliseconds between connection attempts.
        private const int cConnectionSleep = 500;

        //Sleep time in milliseconds between RFID operations.
        private const int cRFIDSleep = 300;

        /// <summary>
        /// Password used to kill a tag. Not zero: a Gen2 tag ignores a kill with a zero password.
        /// </summary>
        protected const uint KILL_PASSWORD = 0x12345678;

        /// <summary>
        /// Kill password as the words written to the reserved memory of a tag.
        /// </summary>
        protected static readonly ushort[] KILL_PASSWORD_ARRAY;

        /// <summary>
        /// Maximum time in milliseconds the thread waits for an event.
        /// </summary>
        protected const int ThreadSleep = 250;

        /// <summary>
        /// Handle to the connection to the Mercury X Reader.
        /// </summary>
        protected MercuryComm _mercuryComm;

        /// <summary>
        /// Name of the com port.  
        /// </summary>
        protected string _comPort;

        /// <summary>
        /// Serial number.  
        /// </summary>
        protected string _serialNumber;

        /// <summary>
        /// Temp in degrees C.
        /// </summary>
        protected byte _tempDegreesC;

        /// <summary>
        /// Tx Power in dBm.
        /// </summary>
        protected double _txPower_dBm;

        /// <summary>
        /// Gen2 Starting Q setting.
        /// </summary>
        protected byte _gen2StartingQ;

        /// <summary>
        /// TID of the last tag being written.
        /// </summary>
        private string _lastTag;

        /// <summary>
        /// Records of the tags that have been written.
        /// </summary>
        protected WriteTagManager _writeTagMgr;

        /// <summary>
        /// Tag data to write.
        /// </summary>
        protected EPCEncoding _tagDataToWrite;

        /// <summary>
        /// True if an existing AWC tag is re-written.
        /// </summary>
        protected bool _tagRewrite;

        /// <summary>
        /// Finish recode request.
        /// </summary>
        protected FinishTagRequest _finishTagReq;

        /// <summary>
        /// Recode request.
        /// </summary>
        protected RecodeTagRequest _recodeTagReq;

        /// <summary>
        /// Number of tags recoded.
        /// </summary>
        protected int _recodeCount;

        /// <summary>
        /// Tag to kill.
        /// </summary>
        protected RFIDTag _tagToKill;

        /// <summary>
        /// Queue of control events.
        /// </summary>
        protected BlockingQueue<CtrlEvent> _eventQueue;

        /// <summary>
        /// Current state of the controller.
        /// </summary>
        protected CtrlState _currentState;

        /// <summary>
        /// Timer that ends a process that takes too long.
        /// </summary>
        private System.Threading.Timer _processTimer;

        /// <summary>
        /// Process timeout in milliseconds.
        /// </summary>
        protected int _processTimeOut_ms;

        /// <summary>
        /// Action events. They are manual-reset so that the worker repeats the action on every pass
        /// until one is reset.
        /// </summary>
        protected ManualResetEvent _killTagEvent;
        protected ManualResetEvent _recodeTagEvent;
        protected ManualResetEvent _finishRecodeTagEvent;
        protected ManualResetEvent _writeTagEvent;
        protected ManualResetEvent _pollReaderEvent;
        /// <summary>
        /// Auto-reset, so each signal releases one Stop*WithWait call.
        /// </summary>
        protected AutoResetEvent _readTagStopped;
        protected AutoResetEvent _writeTagStopped;
        protected AutoResetEvent _killTagStopped;

        /// <summary>
        /// Baud rates tried in order when connecting.
        /// </summary>
        protected List<int> BaudRateList;

        static MXeControl()
        {
            // Splits the 32-bit password into two 16-bit words, high word first. A password of
            // 0x12345678 would give { 0x1234, 0x5678 }.
            KILL_PASSWORD_ARRAY = new ushort[] { (ushort)(KILL_PASSWORD >> 16), (ushort)(KILL_PASSWORD & 0xFFFF) };
        }

        /// <summary>
        /// String denoting the physical ComPort to use.  IE: "COM2"
        /// </summary>
        public string ComPort
        {
            get { return _comPort; }
            set
            {
                //Set the Comm Port and remove the serial number.
                _comPort = value;
                // Setting ComPort or SerialNumber clears the other. An open connection is kept;
                // the new value is used only when TryToConnect runs after the connection is lost.
                _serialNumber = null;
            }
        }

        /// <summary>
        /// The serial number for the desired X Reader.  
        /// </summary>
        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                //Set the Serial number and remove the com port as the serial number takes precedence.
                _serialNumber = value;
                _comPort = null;
            }
        }

        /// <summary>
        /// True if X1 Reader is connected.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // False until the first connection attempt has created the reader object.
                if (_mercuryComm != null)
                    return _mercuryComm.IsConnected;
                else
                    return false;
            }
        }

        /// <summary>
        /// True if Control Object is currently not looking for the Tag.
        /// </summary>
        public bool IsIdle { get; private set; }

        /// <summary>
        /// Current state of the controller.
        /// </summary>
        public CtrlState Status
        {
            get { return _currentState; }
        }

        /// <summary>
        /// Transmit Power in dBm (only positive numbers).
        /// </summary>
        public double TxPower
        {
            get { return _txPower_dBm; }
            set
            {
                // MinTxPower_dBm and MaxTxPower_dBm read the reader object, so setting TxPower
                // before the first connection attempt throws. The value reaches the reader at the
                // next start event or connection.
                ValidateTxPower(ref value);
                _txPower_dBm = value;
            }
        }

        /// <summary>
        /// Validate the Tx Power.
        /// </summary>
        /// <param name="TxPower"></param>
        private void ValidateTxPower(ref double TxPower)
        {
            //Make sure power falls between the minimum and the maximum power levels.
            if (TxPower < MinTxPower_dBm)
                TxPower = MinTxPower_dBm;
            else if (TxPower > MaxTxPower_dBm)
                TxPower = MaxTxPower_dBm;
        }

        /// <summary>
        /// Antenna Setting.
        /// </summary>
        public Antennas Antenna
        {
            get { return _antennaSetting; }
            set { _antennaSetting = value; }
        }

        /// <summary>
        /// Antenna Setting.
        /// </summary>
        private Antennas _antennaSetting;

        /// <summary>
        /// Use the given antenna.
        /// </summary>
        public void With(Antennas Antenna)
        {
            this.Antenna = Antenna;
        }

        /// <summary>
        /// Use the given antenna number.
        /// </summary>
        public void With(int Antenna)
        {
            this.Antenna = (Antennas)Antenna;
        }

        /// <summary>
        /// Verify using the given antenna number.
        /// </summary>
        public void VerificationWith(int Antenna)
        {
            this.Antenna = (Antennas)Antenna;
        }

        /// <summary>
        /// Minimum Tx Power.
        /// </summary>
        public double MinTxPower_dBm
        {
            get { return _mercuryComm.RFTransmitPowerRange_Minimum; }
        }

        /// <summary>
        /// Maximum Tx Power in dBm.
        /// </summary>
        public double MaxTxPower_dBm
        {
            get { return _mercuryComm.RFTransmitPowerRange_Maximum; }
        }

        /// <summary>
        /// Gen2 C1G2 Session (Default 0)
        /// </summary>
        public Session Gen2Session
        {
            get { return _session; }
            set { _session = value; }
        }

        /// <summary>
        /// Gen2 Session.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Set the Gen2 session (the mode) used from the next start.
        /// </summary>
        public void SetMode(int Mode)
        {
            Gen2Session = (Session)Mode;
        }

        /// <summary>
        /// Gen2 C1G2 Target (Default A)
        /// </summary>
        public Target Gen2Target
        {
            get { return _target; }
            set { _target = value; }
        }

        /// <summary>
        /// Gen2 Target.
        /// </summary>
        private Target _target;

        /// <summary>
        /// The initial Q setting for Gen2 inventory.
        /// </summary>
        public byte Gen2StartingQ
        {
            get { return _gen2StartingQ; }
            set
            {
                // Values above 15, the top of the Gen2 Q range, are ignored and the previous value
                // is kept.
                if (value >= 0 && value <= 15)
                    _gen2StartingQ = value;
            }
        }

        /// <summary>
        /// The Name of this object.
        /// </summary>
        public override string Name
        {
            get { return "MXeControl"; }
        }

        /// <summary>
        /// Fires an event to the Mercury X Reader controller to start an RFID read process.  Even though this 
        /// is asynchronous, the result will not necessarily be available right away.  The 
        /// <see cref="RFIDTagsRead" /> event will contain the result.
        /// </summary>
        public void ReadTag()
        {
            ReadTag(4000);
        }

        /// <summary>
        /// Fires an event to the Mercury X Reader controller to start an RFID read process.  Even though this 
        /// is asynchronous, the result will not necessarily be available right away.  The 
        /// <see cref="RFIDTagsRead" /> event will contain the result.
        /// </summary>
        /// <param name="Timeout_ms">Timeout Time in Milliseconds.  Default:  4 seconds.</param>
        public void ReadTag(UInt16 Timeout_ms)
        {
            // Timeout_ms is UInt16, so the longest single read is 65535 ms, about 65.5 s.
            _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.ReadTag, Timeout_ms));
        }

        /// <summary>
        /// Starts the continuous polling for the Mercury RFID orientator.  
        /// </summary>
        public void StartReadTag(int TimeOut_ms)
        {
            // _processTimeOut_ms is read when the worker handles the start event, not here. A
            // second Start call made before the first is handled also changes the timeout of the
            // first.
            _processTimeOut_ms = TimeOut_ms;
            _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.ReadTagStart));
        }

        /// <summary>
        /// Set the process timeout that the next read start arms.
        /// </summary>
        /// <param name="Timeout_ms">Read time in milliseconds.</param>
        public void ReadForInMilliseconds(int Timeout_ms)
        {
            _processTimeOut_ms = Timeout_ms;
        }

        /// <summary>
        /// Queue a control event by its number.
        /// </summary>
        /// <param name="Command">A CtrlEventId value.</param>
        public void SendCommand(int Command)
        {
            _eventQueue.Enqueue(new CtrlEvent((CtrlEventId)Command));
        }

        /// <summary>
        /// Ask for the reader information; <see cref="ReaderInformationChange" /> reports it.
        /// </summary>
        public void Refresh()
        {
            _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.GetReaderStatus));
        }

        /// <summary>
        /// Stop reading tags with an optional wait for the operation to complete.
        /// </summary>
        /// <param name="Timeout_ms">Maximum Wait Time.</param>
        /// <returns>True if event set.</returns>
        public bool StopReadTagWithWait(int Timeout_ms)
        {
            // Blocks the caller until the worker handles the stop. Event handlers of this class
            // run on the worker thread, so a call from one of them can't be served and ends in the
            // timeout, unless an earlier stop left the event signaled.
            bool retval = false;
            StopReadTag();
            if (_readTagStopped.WaitOne(Timeout_ms, false))
                retval = true;
            else
                Log.Write(LogLevel.ERROR, "StopReadTagWithWait timeout waiting for complete event.");
            return retval;
        }

        /// <summary>
        /// Halts the continuous polling of the Mercury RFID orientator.
        /// </summary>
        public void StopReadTag()
        {
            _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.ReadTagStop));
        }

        /// <summary>
        /// Clear the Buffer of Tags that have been written.
        /// </summary>
        public void ClearWriteTagBuffer()
        {
            // Forgets every TID, so tags verified before can be written again and the next tag is
            // treated as new.
            _lastTag = null;
            _writeTagMgr = new WriteTagManager();
        }

        /// <summary>
        /// Prepare for the next write by starting the operation after a short pause.
        /// </summary>
        /// <param name="TimeOut_ms">Timeout to use.</param>
        /// <param name="NewTag">New Tag Data to write.</param>
        public void StartWriteTag(int TimeOut_ms, EPCEncoding NewTag)
        {
            _processTimeOut_ms = TimeOut_ms;
            _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.WriteTagStart, NewTag));
        }

        /// <summary>
        /// Prepare for the next write of an EXISTING AWC tag by starting the operation after a short pause.
        /// </summary>
        /// <param name="TimeOut_ms">Timeout to use.</param>
        /// <param name="NewTag">New Tag Data to write.  Data Tag Header is ignored and only the Tag Data is modified.</param>
        public void StartReWriteTag(int TimeOut_ms, EPCEncoding NewTag)
        {
            _processTimeOut_ms = TimeOut_ms;
            _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.ReWriteTagStart, NewTag));
        }

        /// <summary>
        /// Stop writing tags and wait for the process to stop.
        /// </summary>
        /// <param name="Timeout_ms">Maximum time to wait.</param>
        /// <returns>True if stopped.</returns>
        public bool StopWriteTagWithWait(int Timeout_ms)
        {
            bool retval = false;
            StopWriteTag();
            if (_writeTagStopped.WaitOne(Timeout_ms, false))
                retval = true;
            else
                Log.Write(LogLevel.ERROR, "StopWriteTagWithWait timeout waiting for complete event.");
            return retval;
        }

        /// <summary>
        /// Halt the write procsess if it is still in progress.
        /// </summary>
        public void StopWriteTag()
        {
            _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.WriteTagStop));
        }
        
        /// <summary>
        /// Starts the recode process of the Mercury RFID orientator.
        /// </summary>
        public void StartRecodeTag(string CurrentItemNum, string NewItemNum, ProcessCodes NewProcCode, int NumTagsToRecode)
        {
            RecodeTagRequest RTReq = new RecodeTagRequest(CurrentItemNum, NewItemNum, NewProcCode, NumTagsToRecode);

            // Recode uses a fixed 30 s timeout, whatever the caller last set.
            _processTimeOut_ms = 30000;
            _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.RecodeTagStart, RTReq));
        }

        /// <summary>
        /// Prepare for the next kill by starting the operation after a short pause.
        /// </summary>
        /// <param name="TimeOut_ms">Timeout to use.</param>
        /// <param name="TagToKill">Tag to Kill.</param>
        public void StartKillTag(int TimeOut_ms, RFIDTag TagToKill)
        {
            _processTimeOut_ms = TimeOut_ms;
            _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.KillTagStart, TagToKill));
        }

        /// <summary>
        /// Stop killing tags and wait for the process to stop.
        /// </summary>
        /// <param name="Timeout_ms">Maximum time to wait.</param>
        /// <returns>True if stopped.</returns>
        public bool StopKillTagWithWait(int Timeout_ms)
        {
            bool retval = false;
            StopKillTag();
            if (_killTagStopped.WaitOne(Timeout_ms, false))
                retval = true;
            else
                Log.Write(LogLevel.ERROR, "StopKillTagWithWait timeout waiting for complete event.");
            return retval;
        }

        /// <summary>
        /// Halt the kill procsess if it is still in progress.
        /// </summary>
        public void StopKillTag()
        {
            _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.KillTagStop));
        }

        /// <summary>
        /// A tag has been read from the RFID orientator.
        /// </summary>
        public event RFIDTagReadDelegate RFIDTagRead;

        /// <summary>
        /// A tag has been written to the RFID orientator.
        /// </summary>
        public event TagWriteResponseDelegate TagWriteResponse;

        /// <summary>
        /// The recode step has completed.
        /// </summary>
        public event RecodeResponseDelegate RecodeResponse;

        /// <summary>
        /// A list of tags has been read from the RFID orientator.
        /// </summary>
        public event RFIDTagsReadDelegate RFIDTagsRead;

        /// <summary>
        /// The connection status for the Mercury X Reader has changed
        /// </summary>
        public event ConnectionStatusChangedDelegate ConnectionStatusChanged;

        /// <summary>
        /// State change has occurred in the RFID control object.
        /// </summary>
        public event StatusChangeDelegate StatusChange;

        /// <summary>
        /// Kill Tag response.
        /// </summary>
        public event KillTagResponseDelegate KillTagResponse;

        /// <summary>
        /// Timeout occurred waiting for a timeout action event.
        /// </summary>
        public event RFIDProcessTimeoutDelegate RFIDProcessTimeout;

        /// <summary>
        /// Version/Status information of the reader has changed.
        /// </summary>
        public event ReaderInformationChangeDelegate ReaderInformationChange;

        #region Constructors

        /// <summary>
        /// Create the MXeControl with its events and queue.  
        /// </summary>
        public MXeControl()
            : base()
        {
            // Order matters: both ConnectBy methods try rates in this order and keep the first
            // that connects.
            BaudRateList = new List<int>() { 2000000, 2500000, 1000000, 500000, 460800, 115200 };

            _eventQueue = new BlockingQueue<CtrlEvent>();
            _writeTagMgr = new WriteTagManager();
            _killTagEvent = new ManualResetEvent(false);
            _recodeTagEvent = new ManualResetEvent(false);
            _finishRecodeTagEvent = new ManualResetEvent(false);
            _writeTagEvent = new ManualResetEvent(false);
            _pollReaderEvent = new ManualResetEvent(false);
            _readTagStopped = new AutoResetEvent(false);
            _writeTagStopped = new AutoResetEvent(false);
            _killTagStopped = new AutoResetEvent(false);
            // Created disarmed with an infinite due time. Each start event arms it once for
            // _processTimeOut_ms.
            _processTimer = new System.Threading.Timer(OnProcessTimeout, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Create an MXeControl set from the application's configuration.
        /// </summary>
        public static MXeControl GetDefaultMXeControl()
        {
            MXeControl Ctrl = new MXeControl();
            Ctrl.SerialNumber = App.Configuration.RG900_SerialNumber;
            Ctrl.Antenna = (Antennas)App.Configuration.RG900_Antenna;
            // The TxPower setter needs a reader for its range, so the power goes into the field.
            Ctrl._txPower_dBm = App.Configuration.RG900_TxPower_dBm;
            return Ctrl;
        }

        #endregion

        /// <summary>
        /// Start the worker thread.
        /// </summary>
        /// <returns>The current state.</returns>
        public new CtrlState Initialize()
        {
            base.Initialize();
            return Status;
        }

        /// <summary>
        /// <seealso cref="NorthernApex.Threading.ThreadManager.ThreadMain" />
        /// </summary>
        protected override void ThreadMain()
        {
            // The order of this array is the contract for the switch below: index 2 is the write
            // event, 3 the recode event, 5 the kill event and 6 the poll event. WaitAny reports
            // the lowest signaled index, so shutdown at index 0 always wins, and the queue at
            // index 1 wins over the four actions.
            WaitHandle[] Handles = new WaitHandle[] {ShutdownWaitEvent, 
                                                     _eventQueue.WaitHandle, 
                                                     _writeTagEvent,
                                                     _recodeTagEvent,
                                                     _finishRecodeTagEvent,
                                                     _killTagEvent,
                                                     _pollReaderEvent};
            bool Shutdown = false;

            do
            {
                try
                {
                    // Shutdown is checked at the top of each pass rather than through WaitAny, so
                    // it also ends the loop while disconnected. Resetting the write and poll
                    // events keeps them from running again; the loop ends after this pass and the
                    // reader is closed below.
                    if (ShutdownWaitEvent.WaitOne(0, false))
                    {
                        Shutdown = true;
                        _writeTagEvent.Reset();
                        _pollReaderEvent.Reset();
                    }
                    else if (!IsConnected)
                    {
                        // A failed attempt sleeps cConnectionSleep (500 ms) inside TryToConnect,
                        // so retries continue about twice a second, plus the time of the baud rate
                        // sweep, until shutdown.
                        TryToConnect();
                    }
                    else
                    {
                        //Handle all of the queued events.
                        while (!_eventQueue.IsEmpty)
                            ProcessEvent(_eventQueue.Dequeue());

                        // The action events are manual-reset. Once set, they stay signaled, and
                        // the matching action runs again on every pass until a stop, a result or a
                        // timeout resets them. Queued events are always drained before this wait,
                        // so a stop issued in the meantime takes effect before the next action
                        // runs.
                        int HandleIndex = WaitHandle.WaitAny(Handles, ThreadSleep, false);
                        switch (HandleIndex)
                        {
                            //Write the tag.
                            case 2:
                                ProcessTagWrite();
                                break;

                            //Recode the tags.
                            case 3:
                                ProcessTagRecode();
                                break;

                            //Kill a given RFID Tag
                            case 5:
                                String ErrorTxt = String.Empty;
                                EPCEncoding TagKilled = null;
                                // The kill runs only once per start. Both outcomes enqueue an
                                // event whose handling calls StopKillTag, and that stop is drained
                                // in the same loop as the result, so the kill event is reset
                                // before the next wait.
                                if (HandleTagKillExistingTag(_tagToKill, out TagKilled, out ErrorTxt))
                                {
                                    _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.TagKilled, TagKilled));
                                }
                                else
                                {
                                    _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.TagKillFailed, ErrorTxt));
                                }
                                break;

                            //Poll the reader for tags.
                            case 6:
                                DoGen2Inventory(0);
                                break;

                            //Nothing happened, so make sure the reader still responds.
                            case WaitHandle.WaitTimeout:
                                // When nothing has been signaled for ThreadSleep (250 ms), the
                                // temperature query serves as a heartbeat. If it fails, the
                                // connection is closed, so the next pass finds IsConnected false
                                // and goes back to TryToConnect.
                                if (!_mercuryComm.GetTemperature(ref _tempDegreesC))
                                {
                                    SetState(CtrlState.Faulted);

                                    //Land Here if the reader has lost connection via the USB dongle
                                    CloseConnection();
                                }
                                break;

                            default:
                                break;
                        }
                    }
                }
                catch (Exception exception)
                {
                    // An exception faults the controller but does not end the thread. The next
                    // pass carries on with the same connection and event state.
                    SetState(CtrlState.Faulted);
                    Log.Write(LogLevel.ERROR, "Failing with exception e={0}", exception);
                }
            } while (!Shutdown);

            //Close the Reader.
            CloseConnection();
            // After shutdown, the last state reported is always Faulted.
            SetState(CtrlState.Faulted);
        }

        /// <summary>
        /// Handle one control event.
        /// </summary>
        /// <param name="NextEvent"></param>
        private void ProcessEvent(CtrlEvent NextEvent)
        {
            switch (NextEvent.EventId)
            {
                //Start Reading Tags
                case CtrlEventId.ReadTagStart:
                    // Gen2 settings are sent again on every start, so changes to TxPower, Antenna,
                    // Gen2Session or Gen2Target take effect at the next start and not in between.
                    // The timer period is Timeout.Infinite, so it fires at most once per start.
                    ConfigureRfidGen2Parameters();
                    _pollReaderEvent.Set();
                    IsIdle = false;
                    SetState(CtrlState.Initializing);
                    _processTimer.Change(_processTimeOut_ms, Timeout.Infinite);
                    break;

                //Retrieve one tag read.
                case CtrlEventId.ReadTag:
                    // Data must be a boxed ushort, as ReadTag(UInt16) provides. Any other boxed
                    // type makes the unboxing throw, which ThreadMain catches and turns into
                    // Faulted.
                    DoInventory((byte)Antennas.AntMultiplex, (ushort)NextEvent.Data);
                    break;

                //Stop Reading Tags
                case CtrlEventId.ReadTagStop:
                    _processTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _pollReaderEvent.Reset();
                    SetState(CtrlState.Idle);
                    IsIdle = true;
                    // The stop events are auto-reset, and each signal releases one
                    // StopReadTagWithWait. A stop that nobody waits for leaves the event signaled,
                    // so the next wait on it returns at once.
                    _readTagStopped.Set();
                    break;

                //Start Writing Tags
                case CtrlEventId.WriteTagStart:
                case CtrlEventId.ReWriteTagStart:
                    // Data is read with "as", so data of another type leaves _tagDataToWrite null,
                    // and building the record for the first new tag fails. ProcessTagWrite logs
                    // that on every pass until the timeout.
                    _tagDataToWrite = NextEvent.Data as EPCEncoding;
                    _tagRewrite = NextEvent.EventId == CtrlEventId.ReWriteTagStart;
                    IsIdle = false;
                    SetState(CtrlState.Initializing);
                    ConfigureRfidGen2Parameters();
                    _writeTagEvent.Set();
                    _processTimer.Change(_processTimeOut_ms, Timeout.Infinite);
                    break;

                //Start Recoding Tags
                case CtrlEventId.RecodeTagStart:
                    _recodeTagReq = NextEvent.Data as RecodeTagRequest;
                    IsIdle = false;
                    SetState(CtrlState.Initializing);
                    ConfigureRfidGen2Parameters();
                    _recodeTagEvent.Set();
                    _processTimer.Change(_processTimeOut_ms, Timeout.Infinite);
                    break;

                //Report the reader information.
                case CtrlEventId.GetReaderStatus:
                    ReaderInformationChange?.Invoke(this, _mercuryComm.GetReaderInfo());
                    break;

                //Kill a given RFID Tag
                case CtrlEventId.KillTagStart:
                    _tagToKill = NextEvent.Data as RFIDTag;
                    IsIdle = false;
                    SetState(CtrlState.Initializing);
                    ConfigureRfidGen2Parameters();
                    _killTagEvent.Set();
                    _processTimer.Change(_processTimeOut_ms, Timeout.Infinite);
                    break;

                // StopKillTag is only queued here and is handled in the same drain after this
                // event. A KillTagResponse handler that calls StartKillTag queues its start behind
                // that stop, so the new kill is not cancelled.
                case CtrlEventId.TagKilled:
                    StopKillTag();
                    KillTagResponseDelegate KTR = KillTagResponse;
                    if (KTR != null)
                        KTR(this, NextEvent.Data as EPCEncoding, true, null);
                    break;

                case CtrlEventId.TagKillFailed:
                    StopKillTag();
                    KillTagResponseDelegate KTF = KillTagResponse;
                    if (KTF != null)
                        KTF(this, null, false, NextEvent.Data as String);
                    break;

                //Stop Writing Tags
                case CtrlEventId.WriteTagStop:
                case CtrlEventId.ReWriteTagStop:
                case CtrlEventId.RecodeTagStop:
                case CtrlEventId.FinishRecodeStop:
                    //Stop all processes
                    _processTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _writeTagEvent.Reset();
                    _recodeTagEvent.Reset();
                    _finishRecodeTagEvent.Reset();

                    //Tags may still be polled when this is called.
                    if (!_pollReaderEvent.WaitOne(0, false))
                    {
                        // IsIdle turns true only when polling has also stopped. The state is Idle
                        // in both branches, so StatusChange alone doesn't tell whether polling
                        // continues.
                        IsIdle = true;
                        SetState(CtrlState.Idle);
                    }
                    else
                    {
                        SetState(CtrlState.Idle);
                    }

                    // Shared by the write, rewrite, recode and finish-recode stops, so any of them
                    // releases StopWriteTagWithWait.
                    _writeTagStopped.Set();
                    break;

                case CtrlEventId.KillTagStop:
                    //Stop all processes
                    _processTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _killTagEvent.Reset();

                    //Tags may still be polled when this is called.
                    if (!_pollReaderEvent.WaitOne(0, false))
                    {
                        IsIdle = true;
                        SetState(CtrlState.Idle);
                    }
                    else
                    {
                        SetState(CtrlState.Idle);
                    }
                    _killTagStopped.Set();
                    break;

                // The timer thread only enqueues this event, so these resets run on the worker
                // thread. Listeners get RFIDProcessTimeout after the state is already Idle.
                case CtrlEventId.ProcessTimeout:
                    //Stop all processes
                    IsIdle = true;
                    _pollReaderEvent.Reset();
                    _writeTagEvent.Reset();
                    _recodeTagEvent.Reset();
                    SetState(CtrlState.Idle);
                    RFIDProcessTimeoutDelegate PT = RFIDProcessTimeout;
                    if (PT != null)
                        PT(this);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Look for the tag being written and move it through the write and verify steps.
        /// </summary>
        /// <returns>True if the write process has ended.</returns>
        private bool ProcessTagWrite()
        {
            bool FinishProcess = false;
            bool NewRecord = false;
            List<RFIDTag> TagList = null;
            try
            {
                // One pass of the write state machine. The first sighting of a TID writes it;
                // later sightings retry a failed write or verify a successful one; a verified,
                // refused or replaced tag ends the process through OnTagWriteResponse. A failed
                // read or an empty list changes nothing, and the next pass tries again until a tag
                // shows or the process timer fires.
                if (GetTagList((byte)Antennas.AntMultiplex, 500, out TagList))
                {
                    if (TagList.Count != 0)
                    {
                        //Only one tag can be written at a time.
                        if (TagList.Count > 1)
                        {
                            WriteTagRecord MultiTagRecord = null;
                            // The error goes on the record of the tag in progress when there is
                            // one, so the listener gets that tag's TID and data with it. Otherwise
                            // a bare record with no TID is sent.
                            if (!string.IsNullOrEmpty(_lastTag) && _writeTagMgr.ContainsKey(_lastTag))
                            {
                                MultiTagRecord = _writeTagMgr[_lastTag];
                                MultiTagRecord.LastError = Formatter.Format("Error, {0} tags visible.  Present one tag at a time.", TagList.Count);
                                MultiTagRecord.ErrorCode = WriteTagRecord.TagError.MultiTagError;
                            }
                            else
                            {
                                MultiTagRecord = new WriteTagRecord(Formatter.Format("Error, {0} tags visible.  Present one tag at a time.", TagList.Count), WriteTagRecord.TagError.MultiTagError);
                            }

                            _lastTag = null;
                            OnTagWriteResponse(MultiTagRecord);
                            return true;
                        }

                        RFIDTag TA = TagList[0];
                        WriteTagRecord TagRecord = null;

                        //A different tag has replaced the one being written.
                        if (!string.IsNullOrEmpty(_lastTag) && _lastTag != TA.TagDataAsString)
                        {
                            Log.Write(LogLevel.ERROR, "Tag changed from " + _lastTag + " to " + TA.TagDataAsString);
                            if (_writeTagMgr.ContainsKey(_lastTag))
                            {
                                TagRecord = _writeTagMgr[_lastTag];
                                TagRecord.ErrorCode = WriteTagRecord.TagError.NewTagError;
                                TagRecord.LastError = "Error, tag changed from " + TagRecord.TIDAsString + " to " + TA.TagDataAsString;
                            }
                            else
                            {
                                TagRecord = new WriteTagRecord("Error, tag changed from " + _lastTag + " to " + TA.TagDataAsString, WriteTagRecord.TagError.NewTagError);
                            }

                            _lastTag = null;
                            OnTagWriteResponse(TagRecord);
                            return true;
                        }

                        if (!_writeTagMgr.ContainsKey(TA.TagDataAsString))
                        {
                            // A record that HandleTagWriteNewTag refused (already AWC, not AWC or
                            // another item number) is reported on the next pass, when the tag is
                            // seen again and its status reaches the switch below.
                            HandleTagWriteNewTag(TA);
                            NewRecord = true;
                        }

                        // The record is stored under TIDAsString, built from TA.TagData, and
                        // looked up here by TA.TagDataAsString, so both must give the same text.
                        // If they differ, the indexer throws and the pass is only logged.
                        TagRecord = _writeTagMgr[TA.TagDataAsString];
                        _lastTag = TA.TagDataAsString;

                        if (!NewRecord)
                        {
                            switch (TagRecord.Status)
                            {
                                // Records are kept until ClearWriteTagBuffer, so a tag verified
                                // earlier in the same buffer is refused instead of being written
                                // again.
                                case WriteTagRecord.TagStatus.Verified:
                                    TagRecord.LastError = "Error, Tag has already been verified.";
                                    TagRecord.ErrorCode = WriteTagRecord.TagError.AlreadyVerified;
                                    _lastTag = null;
                                    OnTagWriteResponse(TagRecord);
                                    break;

                                case WriteTagRecord.TagStatus.AlreadyAWCTag:
                                case WriteTagRecord.TagStatus.NotAWCTag:
                                case WriteTagRecord.TagStatus.WrongItemNumber:
                                    _lastTag = null;
                                    OnTagWriteResponse(TagRecord);
                                    break;

                                //Try the write (again).
                                case WriteTagRecord.TagStatus.Read:
                                case WriteTagRecord.TagStatus.WriteError:
                                    if (ProgramUserMemory(TagRecord.TIDAsBytes, TagRecord.NewTag.ToUShortArray()))
                                        TagRecord.Status = WriteTagRecord.TagStatus.WriteSuccess;
                                    else
                                        TagRecord.Status = WriteTagRecord.TagStatus.WriteError;
                                    break;

                                //Verify the data written.
                                case WriteTagRecord.TagStatus.WriteSuccess:
                                    // Verification compares the data read on this pass with the
                                    // requested data. A mismatch rewrites at once and the tag is
                                    // checked again on the next pass, with no limit on attempts
                                    // other than the process timer.
                                    if (!TA.EPCData.Equals(TagRecord.NewTag))
                                    {
                                        TagRecord.Status = WriteTagRecord.TagStatus.AWCEncodingMismatch;
                                        if (ProgramUserMemory(TagRecord.TIDAsBytes, TagRecord.NewTag.ToUShortArray()))
                                            TagRecord.Status = WriteTagRecord.TagStatus.WriteSuccess;
                                        else
                                            TagRecord.Status = WriteTagRecord.TagStatus.WriteError;
                                    }
                                    else
                                    {
                                        _writeTagEvent.Reset();
                                        TagRecord.Status = WriteTagRecord.TagStatus.Verified;
                                        TagRecord.ErrorCode = WriteTagRecord.TagError.Success;
                                        _lastTag = null;
                                        OnTagWriteResponse(TagRecord);
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }

                        // The record came from the manager itself, so the changes above are
                        // already on the stored object, and the upsert copies Status onto itself.
                        _writeTagMgr.UpsertTagRecord(TagRecord);
                    }
                }
                return FinishProcess;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevel.ERROR, Formatter.Format("ProcessTagWrite has failed e={0}", ex));
                return false;
            }
        }

        /// <summary>
        /// One pass of the recode: the visible tags of the current item number get the new item
        /// number and process code written and are verified on a later pass.
        /// </summary>
        private void ProcessTagRecode()
        {
            List<RFIDTag> TagList = null;
            try
            {
                // The records share the write buffer, keyed by TID, so each tag is written,
                // verified and reported once, and a tag of another item number is refused once.
                if (GetTagList((byte)Antennas.AntMultiplex, 500, out TagList))
                {
                    foreach (RFIDTag TA in TagList)
                    {
                        IAWCTag AWCTag = TA.EPCData as IAWCTag;
                        if (AWCTag == null)
                            continue;

                        WriteTagRecord TagRecord = null;
                        if (_writeTagMgr.ContainsKey(TA.TagDataAsString))
                        {
                            TagRecord = _writeTagMgr[TA.TagDataAsString];
                        }
                        else if (AWCTag.ItemNumber != _recodeTagReq.CurrentItemNumber)
                        {
                            TagRecord = new WriteTagRecord(TA.EPCData, TA.TagData);
                            TagRecord.LastError = "Error, Tag item numbers don't match.";
                            TagRecord.Status = WriteTagRecord.TagStatus.WrongItemNumber;
                            TagRecord.ErrorCode = WriteTagRecord.TagError.WrongItemNumber;
                            _writeTagMgr.UpsertTagRecord(TagRecord);
                            RecodeResponse?.Invoke(this, false, TagRecord, TagRecord.LastError);
                            continue;
                        }
                        else if (_recodeTagReq.CanProcessMoreTags())
                        {
                            _recodeTagReq.IncrementTagsInProcess();
                            TagRecord = new WriteTagRecord(TA.EPCData, TA.TagData, TA.EPCData);
                            (TagRecord.NewTag as IAWCTag).ItemNumber = _recodeTagReq.NewItemNumber;
                            (TagRecord.NewTag as IAWCTag).ProcessCode = _recodeTagReq.NewProcessCode;
                            _writeTagMgr.UpsertTagRecord(TagRecord);
                        }
                        else
                        {
                            continue;
                        }

                        switch (TagRecord.Status)
                        {
                            //Try the write (again).
                            case WriteTagRecord.TagStatus.Read:
                            case WriteTagRecord.TagStatus.WriteError:
                                if (ProgramUserMemory(TagRecord.TIDAsBytes, TagRecord.NewTag.ToUShortArray()))
                                    TagRecord.Status = WriteTagRecord.TagStatus.WriteSuccess;
                                else
                                    TagRecord.Status = WriteTagRecord.TagStatus.WriteError;
                                break;

                            //Verify the data written; a mismatch is written again on the next pass.
                            case WriteTagRecord.TagStatus.WriteSuccess:
                                if (TA.EPCData.Equals(TagRecord.NewTag))
                                {
                                    TagRecord.Status = WriteTagRecord.TagStatus.Verified;
                                    TagRecord.ErrorCode = WriteTagRecord.TagError.Success;
                                    _recodeTagReq.IncrementTagsComplete();
                                    RecodeResponse?.Invoke(this, true, TagRecord, null);
                                }
                                else
                                    TagRecord.Status = WriteTagRecord.TagStatus.WriteError;
                                break;

                            default:
                                break;
                        }
                    }
                }

                //All tags asked for are recoded.
                if (_recodeTagReq.IsComplete())
                    _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.RecodeTagStop));
            }
            catch (Exception ex)
            {
                Log.Write(LogLevel.ERROR, Formatter.Format("ProcessTagRecode has failed e={0}", ex));
            }
        }

        /// <summary>
        /// Report the result of a tag write and end the write process.
        /// </summary>
        /// <param name="TagRec"></param>
        private void OnTagWriteResponse(WriteTagRecord TagRec)
        {
            // The handler runs before the write event is reset. StartWriteTag only queues its
            // start, so a handler that starts the next write is handled after this reset and is
            // not cancelled by it.
            TagWriteResponseDelegate TWR = TagWriteResponse;
            if (TWR != null)
                TWR(this, TagRec);

            _writeTagEvent.Reset();
            _processTimer.Change(Timeout.Infinite, Timeout.Infinite);
            SetState(CtrlState.Idle);
        }

        /// <summary>
        /// Handle a Tag presentation that is not yet in the write records.
        /// </summary>
        /// <param name="TA"></param>
        /// <returns>True if the write process should end.</returns>
        protected bool HandleTagWriteNewTag(RFIDTag TA)
        {
            bool FinishProcess = false;
            // Outcomes for a new TID: a plain write on a non-AWC tag writes it; a plain write on
            // an AWC tag is refused as AlreadyAWCTag; a rewrite on a non-AWC tag is refused as
            // NotAWCTag; a rewrite on an AWC tag with the same item number writes it.
            WriteTagRecord NewWriteTagRecord = new WriteTagRecord(TA.EPCData, TA.TagData, _tagDataToWrite);

            //Determine if the Tag read is an AWC tag or not.
            bool TagReadIsAwcTag = TA.EPCData is IAWCTag;
            if (TagReadIsAwcTag)
            {
                if (_tagRewrite == false)
                {
                    //This is not a new tag, but AWC.
                    NewWriteTagRecord.LastError = "Error, Tag is already an AWC tag.";
                    NewWriteTagRecord.Status = WriteTagRecord.TagStatus.AlreadyAWCTag;
                    FinishProcess = true;
                }
            }
            else if (TagReadIsAwcTag == false)
            {
                if (_tagRewrite == true)
                {
                    //A re-write needs an AWC tag.
                    NewWriteTagRecord.LastError = "Error, Tag is not an AWC tag.  Can't re-write.";
                    NewWriteTagRecord.Status = WriteTagRecord.TagStatus.NotAWCTag;
                    FinishProcess = true;
                }
            }

            //Looking for a re-write operation.
            if (FinishProcess == false)
            {
                if (_tagRewrite == true)
                {
                    // Precondition for a rewrite: the data passed to StartReWriteTag implements
                    // IAWCTag, since the "as" cast gives null otherwise. The tag side has already
                    // been proven above.
                    if ((_tagDataToWrite as IAWCTag).ItemNumber != (TA.EPCData as IAWCTag).ItemNumber)
                    {
                        NewWriteTagRecord.LastError = "Error, Tag item numbers don't match.";
                        NewWriteTagRecord.Status = WriteTagRecord.TagStatus.WrongItemNumber;
                        FinishProcess = true;
                    }
                    else
                    {
                        //Assign the new AWC data to the tag's own, whose header is kept.
                        NewWriteTagRecord = new WriteTagRecord(TA.EPCData, TA.TagData, TA.EPCData);
                        (NewWriteTagRecord.NewTag as IAWCTag).ItemNumber = (_tagDataToWrite as IAWCTag).ItemNumber;
                        (NewWriteTagRecord.NewTag as IAWCTag).ColorCode = (_tagDataToWrite as IAWCTag).ColorCode;
                        (NewWriteTagRecord.NewTag as IAWCTag).ConsecutiveNumber = (_tagDataToWrite as IAWCTag).ConsecutiveNumber;
                        (NewWriteTagRecord.NewTag as IAWCTag).PlantID = (_tagDataToWrite as IAWCTag).PlantID;
                        (NewWriteTagRecord.NewTag as IAWCTag).ProcessCode = (_tagDataToWrite as IAWCTag).ProcessCode;
                        (NewWriteTagRecord.NewTag as IAWCTag).QuantityLength = (_tagDataToWrite as IAWCTag).QuantityLength;
                    }
                }

                if (FinishProcess == false)
                {
                    // In a plain write, AWC tags have already been refused, so this equality
                    // shortcut only serves rewrites. A tag that already holds the requested data
                    // is marked Verified without a write.
                    if (TagReadIsAwcTag == false || !TA.EPCData.Equals(NewWriteTagRecord.NewTag))
                    {
                        if (ProgramUserMemory(NewWriteTagRecord.TIDAsBytes, NewWriteTagRecord.NewTag.ToUShortArray()))
                        {
                            //Tag Write SUCCESS!
                            NewWriteTagRecord.Status = WriteTagRecord.TagStatus.WriteSuccess;
                        }
                        else
                            NewWriteTagRecord.Status = WriteTagRecord.TagStatus.WriteError;
                    }
                    else
                    {
                        NewWriteTagRecord.Status = WriteTagRecord.TagStatus.Verified;
                    }
                }
            }

            // The record is stored even when refused, so the next pass sees its status and reports
            // it. The same TID is never handed to this method twice while its record stays in the
            // buffer.
            _writeTagMgr[NewWriteTagRecord.TIDAsString] = NewWriteTagRecord;

            return FinishProcess;
        }

        /// <summary>
        /// Write User Memory.
        /// </summary>
        /// <param name="TID">TID of the tag to write.</param>
        /// <param name="TagData">Data to write.</param>
        /// <returns>True if written.</returns>
        private bool ProgramUserMemory(byte[] TID, UInt16[] TagData)
        {
            // Writes from word 0 of user memory.
            return ProgramUserMemory(TID, 0, TagData);
        }

        /// <summary>
        /// Write User Memory.
        /// </summary>
        /// <param name="TID">TID of the tag to write.</param>
        /// <param name="WordPtr">First word to write.</param>
        /// <param name="TagData">Data to write.</param>
        /// <returns>True if written.</returns>
        private bool ProgramUserMemory(byte[] TID, UInt32 WordPtr, UInt16[] TagData)
        {
            bool retval = false;
            try
            {
                _mercuryComm.ClearTagBuffer();
                // The select mask starts at bit 32 and is TID.Length * 8 bits long, so only a tag
                // matching every byte is written; a 12-byte TID gives a 96-bit mask. Any
                // exception, including one from a null TID, returns false and so counts as a write
                // error.
                SelectFilter TIDFilter = SelectFilter.CreateSpecific(SelectContents.UseEpcWordForSelect, false, false, 32, (ushort)(TID.Length * 8), TID);
                retval = _mercuryComm.WriteTagData(WordPtr, MemoryBank.User, 0, TIDFilter, TagData, 500);
            }
            catch
            {
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Kill a tag when it is the only tag visible.
        /// </summary>
        /// <param name="TagToKill">Tag to kill.</param>
        /// <param name="TagKilled">Tag data of the killed tag.</param>
        /// <param name="ErrorTxt">Error text when the kill fails.</param>
        /// <returns>True if the tag has been killed.</returns>
        protected bool HandleTagKillExistingTag(RFIDTag TagToKill, out EPCEncoding TagKilled, out String ErrorTxt)
        {
            TagKilled = null;
            ErrorTxt = null;
            try
            {
                List<RFIDTag> TagList = null;

                // The kill runs only when exactly one tag is visible and its data equals that of
                // TagToKill. A failed read, no tag, several tags or a different tag all return
                // with ErrorTxt set and nothing written.
                if (GetTagList((byte)Antennas.AntMultiplex, 500, out TagList) == false)
                {
                    ErrorTxt = "Error, Tag not visible.  Do not kill this tag.";
                    return false;
                }
                else if (TagList == null || TagList.Count == 0)
                {
                    ErrorTxt = "Error, Tag not visible.  Do not kill this tag.";
                    return false;
                }
                //Don't kill a tag when more than one tag is visible.
                else if (TagList.Count > 1)
                {
                    ErrorTxt = "Error, Too many tags visible.  Remove all but the tag being killed.";
                    return false;
                }

                //Found our tag to kill.  
                RFIDTag LastTag = TagList[0];

                if (LastTag.TagDataAsString != TagToKill.TagDataAsString)
                {
                    ErrorTxt = "Error, The tag to kill is not visible.";
                    return false;
                }

                // One filter serves both the password write and the kill, so both reach the same
                // tag. Under Gen2, reserved memory words 0 and 1 hold the kill password, which is
                // why KILL_PASSWORD_ARRAY is written at word 0 before KillTag is called with the
                // same value.
                SelectFilter TagKillFilter = SelectFilter.CreateSpecific(SelectContents.UseEpcWordForSelect, false, false, 32, TagToKill.TagDataLength, TagToKill.TagDataBytes);

                //Write the kill password to the Reserved Memory Map
                if (_mercuryComm.WriteTagData(0, MemoryBank.Reserved, 0, TagKillFilter, KILL_PASSWORD_ARRAY, 500) == false)
                {
                    ErrorTxt = Formatter.Format("Error performing kill:{0};", _mercuryComm.GetLastErrorCode());
                    return false;
                }

                // Power goes to the reader maximum for the kill and back to _txPower_dBm after it.
                // Values are sent in hundredths of a dBm, so 30 dBm is sent as 3000.
                _mercuryComm.SetTransmitPower((ushort)(_mercuryComm.RFTransmitPowerRange_Maximum * 100));
                if (_mercuryComm.KillTag(KILL_PASSWORD, TagKillFilter) == false)
                {
                    ErrorTxt = Formatter.Format("Error setting AntennaPower:{0};", _mercuryComm.GetLastErrorCode());
                    _mercuryComm.SetTransmitPower((ushort)(_txPower_dBm * 100));
                    return false;
                }
                _mercuryComm.SetTransmitPower((ushort)(_txPower_dBm * 100));

                // Reports the data as read before the kill, since a killed tag no longer answers.
                TagKilled = LastTag.EPCData;
                return true;
            }
            catch
            {
                // A null TagToKill also ends here, through its exception at the data comparison.
                ErrorTxt = "Error, Performing Kill Operation";
                return false;
            }
        }

        /// <summary>
        /// Find out if a reader answers on the given COM port.
        /// </summary>
        /// <param name="ComPort"></param>
        /// <returns>True if a reader has been found.</returns>
        public static bool DetectReader(string ComPort)
        {
            bool retval = false;
            // Uses its own MercuryComm, separate from this instance's connection, and the
            // single-argument Connect instead of the BaudRateList sweep. Any exception counts as
            // no reader.
            MercuryComm Reader = new MercuryComm();
            try
            {
                Reader.Connect(ComPort);
                retval = Reader.IsConnected;
                Reader.Close();
                Reader = null;
            }
            catch
            {
                retval = false;
            }
            return retval;
        }

        #region Local Utilities

        /// <summary>
        /// The process timer has elapsed.
        /// </summary>
        /// <param name="State"></param>
        private void OnProcessTimeout(object State)
        {
            // Runs on a thread-pool thread and only enqueues, leaving the handling to ThreadMain.
            _eventQueue.Enqueue(new CtrlEvent(CtrlEventId.ProcessTimeout));
        }

        /// <summary>
        /// <seealso cref="SetState" />
        /// </summary>
        /// <param name="NewState"></param>
        protected void SetState(CtrlState NewState)
        {
            // StatusChange fires only on an actual change, so repeated Idle calls from the stop
            // handlers are silent. In this class it is called from the worker thread, so handlers
            // run there and must marshal to the UI thread themselves.
            if (_currentState != NewState)
            {
                StatusChangeDelegate SCD = StatusChange;
                if (SCD != null)
                {
                    SCD(this, NewState);
                }
            }
            _currentState = NewState;
        }

        /// <summary>
        /// Start the reader and initialize the Reader to read RFID Gen2 Tags.  The connection 
        /// is made by the serial number of the reader if it is set, else by the ComPort.
        /// </summary>
        private void TryToConnect()
        {
            // BaudRate stays 115200 unless a ConnectBy method reports the rate that connected.
            string Msg = string.Empty;
            int BaudRate = 115200;

            SetState(CtrlState.Initializing);
            
            //Try to connect by Serial Number.
            if (!string.IsNullOrEmpty(_serialNumber))
            {
                Msg = ConnectBySerialNumber(_serialNumber, ref BaudRate);
            }
            //Try to connect by Comm port
            else if (!string.IsNullOrEmpty(_comPort))
            {
                Msg = ConnectByComPort(_comPort, ref BaudRate);
            }
            else
            {
                Msg = "Error, no COM port";
            }

            //Stop when there is an error and return to the idle state.
            if (!string.IsNullOrEmpty(Msg))
            {
                // A missing reader is reported as Idle; IsConnected and ConnectionStatusChanged
                // tell it apart from a connected idle reader.
                SetState(CtrlState.Idle);
                Thread.Sleep(cConnectionSleep);
                return;
            }

            //Set the baud rate when another one has been found.
            if (BaudRate != 115200)
            {
                _mercuryComm.SetTagOpBaudRate(115200);
            }

            // ConnectionStatusChanged has already fired true inside the ConnectBy method.
            // Listeners therefore see true twice on success, and true followed by false when
            // configuration fails.
            if (ConfigureReader())
            {
                //Notify that a connection has been made.
                ConnectionStatusChangedDelegate CSC = ConnectionStatusChanged;
                if (CSC != null) CSC(true);

                //Fire that the ReaderInformation has been changed.
                ReaderInformationChange?.Invoke(this, _mercuryComm.GetReaderInfo());

                IsIdle = true;
                SetState(CtrlState.Idle);
                return;
            }

            // Closing lets the next pass start over from TryToConnect.
            CloseConnection();
        }

        /// <summary>
        /// Performs a connection from scratch with the specified Comm Port.
        /// </summary>
        /// <param name="ComPort"></param>
        /// <param name="BaudRateSup">Baud rate of the connection.</param>
        /// <returns>Error text or null if connected.</returns>
        private string ConnectByComPort(string ComPort, ref int BaudRateSup)
        {
            //Create the Mercury comm object if it doesn't exist.
            if (_mercuryComm == null)
                _mercuryComm = new MercuryComm();
            else
                _mercuryComm.Close();

            // The reader object is reused and closed before each sweep. Rates are tried in
            // BaudRateList order and the first that connects wins; an empty port makes no attempt
            // and returns the not-connected text.
            if (!string.IsNullOrEmpty(ComPort))
            {
                //Open a connection to the reader using the COM PORT.
                foreach (int BaudRate in BaudRateList)
                {
                    _mercuryComm.Connect(ComPort, BaudRate);  //for USB and UART
                    if (_mercuryComm.IsConnected)
                    {
                        BaudRateSup = BaudRate;
                        break;
                    }
                }
            }

            //Notify connection status.
            ConnectionStatusChangedDelegate CSC = ConnectionStatusChanged;
            // This fires on every attempt, connected or not, so a reader that stays absent reports
            // false about twice a second through the retries of ThreadMain.
            if (CSC != null) CSC(_mercuryComm.IsConnected);

            // Null means connected, and TryToConnect treats any non-empty text as failure.
            return (_mercuryComm.IsConnected) ? null : Resources.NOT_CONNECTED;
        }

        /// <summary>
        /// Performs a connection from serial number.
        /// </summary>
        /// <param name="SerialNumber"></param>
        /// <param name="BaudRateSup">Baud rate of the connection.</param>
        /// <returns>Error text or null if connected.</returns>
        private string ConnectBySerialNumber(string SerialNumber, ref int BaudRateSup)
        {
            //Create the Mercury comm object if it doesn't exist.
            if (_mercuryComm == null)
                _mercuryComm = new MercuryComm();
            else
                _mercuryComm.Close();

            if (!string.IsNullOrEmpty(SerialNumber))
            {
                //Open a connection to the reader using the USB Serial Number.
                foreach (int BaudRate in BaudRateList)
                {
                    // A new FTDI connection is opened for each rate, addressed by the USB serial
                    // number.
                    FTDIUSBConnection FTDIConn = new FTDIUSBConnection(SerialNumber, BaudRate, FTDI.Data_Bits.Eight, FTDI.Parity.None, FTDI.Stop_Bits.One);
                    _mercuryComm.Connect(FTDIConn);
                    if (_mercuryComm.IsConnected)
                    {
                        BaudRateSup = BaudRate;
                        break;
                    }
                }
            }

            ConnectionStatusChangedDelegate CSC = ConnectionStatusChanged;
            if (CSC != null) CSC(_mercuryComm.IsConnected);

            return (_mercuryComm.IsConnected) ? null : Resources.NOT_CONNECTED;
        }

        /// <summary>
        /// Close the connection to the comm port.
        /// </summary>
        /// <returns></returns>
        private int CloseConnection()
        {
            if (_mercuryComm != null)
            {
                if (_mercuryComm.IsConnected)
                {
                    //Close the reader.
                    _mercuryComm.Close();
                }
            }

            //Notify connection status.
            ConnectionStatusChangedDelegate CSC = ConnectionStatusChanged;
            // Fires false even when nothing was connected.
            if (CSC != null) CSC(false);

            return 0;
        }

        /// <summary>
        /// Configure the RFID reader.
        /// </summary>
        /// <returns>True if configured.</returns>
        private bool ConfigureReader()
        {
            var retval = false;
            var RegionCode = RegionCodes.NA;
            _mercuryComm.GetSupportedRegion(out RegionCode);
            // Each step runs only if the previous one succeeded, and the first failure makes
            // TryToConnect close the connection and retry. The region applied is the one the
            // reader reports.
            retval = _mercuryComm.SetCurrentTagProtocol((ushort)ProtocolValue.Gen2);

            if (retval == true)
            {
                retval = _mercuryComm.SetRegion(RegionCode);
            }

            if (retval == true)
            {
                retval = _mercuryComm.SetReaderConfig(ReaderConfigCode.RigolTemperature, 0x00);
            }

            if (retval == true)
            {
                retval = _mercuryComm.SetReaderConfig(ReaderConfigCode.UARTPinControl, 0x00);
            }

            if (retval == true)
                retval = ConfigureRfidGen2Parameters();

            return retval;
        }

        /// <summary>
        /// Configure the RFID Gen 2 parameters.
        /// </summary>
        /// <returns>True if configured.</returns>
        private bool ConfigureRfidGen2Parameters()
        {
            // Power is sent in hundredths of a dBm and truncated by the cast, so 26.5 dBm becomes
            // 2650 and 26.509 also becomes 2650. Read and write power get the same value, and
            // Antenna serves as both transmit and receive antenna.
            bool retval = false;

            //Set the Tx Antenna Power.
            retval = _mercuryComm.SetTransmitPower((ushort)(_txPower_dBm * 100));

            if (retval == true)
                retval = _mercuryComm.SetWriteTransmitPower((ushort)(_txPower_dBm * 100));

            if (retval == true)
                retval = _mercuryComm.SetTxRxAntennas(Antenna, Antenna);

            if (retval == true)
                retval = _mercuryComm.SetGen2ProtocolParam(ProtocolValue.Gen2, (byte)0x00, null, (byte)Gen2Session);

            if (retval == true)
                retval = _mercuryComm.SetGen2ProtocolParam(ProtocolValue.Gen2, (byte)0x02, (byte)0x00, null);

            if (retval == true)
                retval = _mercuryComm.SetGen2ProtocolParam(ProtocolValue.Gen2, (byte)0x01, (byte)0x01, (byte)Gen2Target);

            if (retval == true)
                retval = _mercuryComm.SetGen2ProtocolParam(ProtocolValue.Gen2, (byte)0x12, null, (byte)0x01);

            return retval;
        }

        /// <summary>
        /// Retrieves a list of tags that are visible.
        /// </summary>
        /// <param name="Antenna"></param>
        /// <param name="Timeout_ms"></param>
        /// <param name="TagList"></param>
        /// <returns>True if the inventory has succeeded.</returns>
        private bool GetTagList(byte Antenna, ushort Timeout_ms, out List<RFIDTag> TagList)
        {
            // Reads the TID bank and keeps only tags that EPCIdentifier recognises as an EPC
            // encoding, so an unrecognised tag counts as no tag in the write and kill checks.
            // TagList is never null on return. The return value comes from the last reader call,
            // so true can come with an empty list.
            TagList = new List<RFIDTag>();
            List<RFIDTag> TempList = new List<RFIDTag>();

            byte TotalTagsFound = 0;
            bool TagDataFound = false;
            int TagsRemaining = 0;
            try
            {
                TagDataFound = _mercuryComm.ClearTagBuffer();
                TagDataFound = _mercuryComm.ReadTagMultiple(AntennaSelection.Auto, MemoryBank.TID, 0, Antenna, Timeout_ms, out TotalTagsFound);

                if (TagDataFound)
                {
                    if (TotalTagsFound > 0)
                    {
                        //Read the available data.
                        do
                        {
                            // Drains the reader's buffer in batches until it reports none
                            // remaining.
                            TagDataFound = _mercuryComm.GetNextTag(MetaDataFlags.TagData, out TempList);

                            foreach (var TA in TempList)
                            {
                                if (EPCIdentifier.IsEPCEncoding(TA.TagData))
                                {
                                    TagList.Add(TA);
                                }
                            }
                            TagDataFound = _mercuryComm.GetTagsRemaining(out TagsRemaining);
                        } while (TagsRemaining > 0);
                    }
                }

                if (TagDataFound == false)
                {
                    if (_mercuryComm.GetLastErrorCode() != 0)
                    {
                        if (_mercuryComm.GetLastErrorCode() != 0x400)
                        {
                            SetState(CtrlState.Faulted);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevel.ERROR, "Exception={0}", ex);
                SetState(CtrlState.Faulted);
            }

            return TagDataFound;
        }

        /// <summary>
        /// Retrieve the list of tags from the inventory command.
        /// </summary>
        /// <param name="Antenna"></param>
        /// <param name="Timeout_ms"></param>
        private void DoInventory(byte Antenna, ushort Timeout_ms)
        {
            List<RFIDTag> TagList = new List<RFIDTag>();
            List<RFIDTag> TempList = new List<RFIDTag>();

            byte TotalTagsFound = 0;
            bool TagDataFound = false;
            int TagsRemaining = 0;
            try
            {
                TagDataFound = _mercuryComm.ClearTagBuffer();
                TagDataFound = _mercuryComm.ReadTagMultiple(AntennaSelection.Auto, MemoryBank.TID, 0, Antenna, Timeout_ms, out TotalTagsFound);

                // Unlike GetTagList, this neither filters the tags nor checks the read result
                // before draining; whatever the reader buffered is collected.
                if (TotalTagsFound > 0)
                {
                    //Read the available data.
                    do
                    {
                        TagDataFound = _mercuryComm.GetNextTag(MetaDataFlags.TagData, out TempList);
                        TagDataFound = _mercuryComm.GetTagsRemaining(out TagsRemaining);
                        TagList.AddRange(TempList);
                    } while (TagsRemaining > 0);
                }

                if (TagDataFound == false)
                {
                    if (_mercuryComm.GetLastErrorCode() != 0)
                    {
                        SetState(CtrlState.Faulted);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevel.ERROR, "DoInventory has failed e={0}", ex);
                SetState(CtrlState.Faulted);
            }

            // RFIDTagsRead fires only with at least one tag, so an empty read raises no event.
            // Tags collected before an exception are still reported.
            if (TagList.Count > 0)
            {
                RFIDTagsReadDelegate TRD = RFIDTagsRead;
                if (TRD != null)
                    TRD(this, TagList);
            }
        }

        /// <summary>
        /// Retrieve the list of tags from the Gen2 inventory command.
        /// </summary>
        /// <param name="Timeout_ms"></param>
        private void DoGen2Inventory(ushort Timeout_ms)
        {
            List<RFIDTag> TempList = new List<RFIDTag>();
            List<RFIDTag> TagList = new List<RFIDTag>();

            byte TotalTagsFound = 0;
            bool TagDataFound = false;
            int TagsRemaining = 0;
            try
            {
                TagDataFound = _mercuryComm.ClearTagBuffer();
                // Called on every pass while polling is on, so each pass that finds tags raises
                // RFIDTagsRead again with the tags of that pass.
                TagDataFound = _mercuryComm.Gen2TagInventory(Timeout_ms, out TotalTagsFound);

                if (TagDataFound)
                {
                    if (TotalTagsFound > 0)
                    {
                        //Read the available data.
                        do
                        {
                            TagDataFound = _mercuryComm.GetNextTag(MetaDataFlags.TagData, out TempList);
                            TagDataFound = _mercuryComm.GetTagsRemaining(out TagsRemaining);
                            TagList.AddRange(TempList);
                        } while (TagsRemaining > 0);
                    }
                }

                if (TagDataFound == false)
                {
                    if (_mercuryComm.GetLastErrorCode() != 0)
                    {
                        SetState(CtrlState.Faulted);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevel.ERROR, "DoGen2Inventory has failed e={0}", ex);
                SetState(CtrlState.Faulted);
            }

            if (TagList.Count > 0)
            {
                RFIDTagsReadDelegate TRD = RFIDTagsRead;
                if (TRD != null)
                    TRD(this, TagList);
            }
        }

        #endregion

        #region Local Support Classes/Enumerations/Delegates
        /// <summary>
        /// State of Mercury X controller.
        /// </summary>
        public enum CtrlState
        {
            Idle,
            Initializing,
            ReadingTag,
            WritingTag,
            Gen2Inventory,
            Gen2AutoInventory,
            GetReaderStatus,
            Gen2WriteEPC,
            KillingTag,
            Stopped,
            Faulted
        }

        /// <summary>
        /// Delegate for the ConnectionStatusChanged delegate.
        /// </summary>
        /// <param name="IsConnected"></param>
        public delegate void ConnectionStatusChangedDelegate(Boolean IsConnected);

        /// <summary>
        /// State change of the controller.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="Status"></param>
        public delegate void StatusChangeDelegate(MXeControl sender, CtrlState Status);

        /// <summary>
        /// Result of a tag write.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="TagRec"></param>
        public delegate void TagWriteResponseDelegate(object sender, WriteTagRecord TagRec);

        /// <summary>
        /// Tag Read Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="AWCTag"></param>
        public delegate void RFIDTagReadDelegate(MXeControl sender, IAWCTag AWCTag);

        /// <summary>
        /// Recode Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="Status"></param>
        /// <param name="TagRec"></param>
        /// <param name="FailedMsg"></param>
        public delegate void RecodeResponseDelegate(MXeControl sender, bool Status, WriteTagRecord TagRec, String FailedMsg);

        /// <summary>
        /// Tags Read Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="TagList"></param>
        public delegate void RFIDTagsReadDelegate(MXeControl sender, List<RFIDTag> TagList);

        /// <summary>
        /// Kill Tag Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="TagKilled"></param>
        /// <param name="Status"></param>
        /// <param name="FailedMsg"></param>
        public delegate void KillTagResponseDelegate(MXeControl sender, EPCEncoding TagKilled, bool Status, String FailedMsg);

        /// <summary>
        /// Process Timeout Event Handler
        /// </summary>
        /// <param name="sender"></param>
        public delegate void RFIDProcessTimeoutDelegate(MXeControl sender);

        /// <summary>
        /// Reader Information Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ReaderInfo"></param>
        public delegate void ReaderInformationChangeDelegate(MXeControl sender, ReaderInformation ReaderInfo);

        /// <summary>
        /// CtrlEvent.
        /// </summary>
        public class CtrlEvent
        {
            /// <summary>
            /// EventId.
            /// </summary>
            public CtrlEventId EventId;

            /// <summary>
            /// Event data.
            /// </summary>
            public Object Data;

            public CtrlEvent(CtrlEventId EventId)
                : this(EventId, null)
            {
            }

            /// <summary>
            /// The type of Data depends on EventId: a boxed ushort for ReadTag, EPCEncoding for the
            /// write starts and TagKilled, RecodeTagRequest for RecodeTagStart, RFIDTag for
            /// KillTagStart and string for TagKillFailed.
            /// </summary>
            public CtrlEvent(CtrlEventId EventId, Object Data)
            {
                this.EventId = EventId;
                this.Data = Data;
            }

            public override string ToString()
            {
                String EventTxt = EventId.ToString();
                if (Data != null)
                    EventTxt = EventTxt + Formatter.Format(", Data={0}", Data);
                return EventTxt;
            }
        }

        /// <summary>
        /// Tag Event Enumeration
        /// </summary>
        public enum CtrlEventId
        {
            /// <summary>
            /// Start reading tags.
            /// </summary>
            ReadTagStart,

            /// <summary>
            /// Stop reading tags.
            /// </summary>
            ReadTagStop,

            /// <summary>
            /// Initiate a Gen2 inventory.
            /// </summary>
            ReadTag,

            /// <summary>
            /// Tag has been read notification.
            /// </summary>
            TagRead,

            /// <summary>
            /// Start writing tags.
            /// </summary>
            WriteTagStart,

            /// <summary>
            /// Stop writing tags.
            /// </summary>
            WriteTagStop,

            /// <summary>
            /// Start re-writing tags.
            /// </summary>
            ReWriteTagStart,

            /// <summary>
            /// Stop re-writing tags.
            /// </summary>
            ReWriteTagStop,

            /// <summary>
            /// Start the recode process.
            /// </summary>
            RecodeTagStart,

            /// <summary>
            /// Stop the recode process.
            /// </summary>
            RecodeTagStop,

            /// <summary>
            /// Start the finish recode process.
            /// </summary>
            FinishRecodeStart,

            /// <summary>
            /// Stop the finish recode process.
            /// </summary>
            FinishRecodeStop,

            /// <summary>
            /// Start to kill a tag.
            /// </summary>
            KillTagStart,

            /// <summary>
            /// Stop the kill the tag process.
            /// </summary>
            KillTagStop,

            /// <summary>
            /// Tag Killed Notification.
            /// </summary>
            TagKilled,

            /// <summary>
            /// Tag Kill Failed.
            /// </summary>
            TagKillFailed,

            /// <summary>
            /// Internal process timeout to prevent stuckage.
            /// </summary>
            ProcessTimeout,

            /// <summary>
            /// Get The Reader Status
            /// </summary>
            GetReaderStatus,

        }

        /// <summary>
        /// Details of a single tag read.
        /// </summary>
        public class TagActivity
        {
            public EPCEncoding EPCTag;
            public int Antenna;
            public sbyte RSSI;
            public List<ushort> SerializedTID;
            public int ReadCount;
            public uint Frequency;
            public uint TimeStamp;
            public ushort Phase;
            public byte ProtocolID;
            public ushort TagDataLength;
            public ushort[] TagData;
            public byte GPIO;
            public NorthernApex.RFID.ThingMagic.C1G2.AccessStatus Gen2TagAccessStatus;
            public NorthernApex.RFID.ThingMagic.C1G2.ErrorCodes Gen2AccessDataError;
            public NorthernApex.RFID.ThingMagic.C1G2.WriteResult Gen2WriteResult;
            public ushort Gen2Handle;

            public TagActivity(EPCMemory Tag, int Ant, sbyte RSSI)
            {
                EPCTag = EPCIdentifier.Identify(Tag);
                Antenna = Ant;
                this.RSSI = RSSI;
            }

            public TagActivity(EPCMemory Tag, int Ant, sbyte RSSI, List<ushort> SerializedTID)
                : this(Tag, Ant, RSSI)
            {
                // Copied into a list of its own, so later changes to the caller's list don't show
                // here; null stays null.
                if (SerializedTID != null)
                {
                    this.SerializedTID = new List<ushort>();
                    this.SerializedTID.AddRange(SerializedTID);
                }
            }

            /// <summary>
            /// Serialized TID converted to String.
            /// </summary>
            public string SerializedTIDString
            {
                get
                {
                    // Null for a missing or empty TID.
                    if (SerializedTID == null || SerializedTID.Count == 0)
                        return null;

                    return ArrayEx.AsString(SerializedTID.ToArray(), Resources.TID_WORD_FORMAT, "");
                }
            }

            public override string ToString()
            {
                string TagTxt = "";
                try
                {
                    if (EPCTag != null)
                    {
                        TagTxt = string.Format("EPC={0}, Antenna={1}, RSSI={2}", EPCTag, Antenna, RSSI);
                        if (SerializedTID != null)
                            TagTxt = string.Concat(TagTxt, ", TID=[", ArrayEx.AsString(SerializedTID.ToArray(), Resources.TID_WORD_FORMAT, ""), "]");
                    }
                    else
                    {
                        TagTxt = "No Tag";
                    }
                }
                catch
                {
                    // Any failure while formatting yields "No Tag", so ToString doesn't throw.
                    TagTxt = "No Tag";
                }
                return TagTxt;
            }
        }

        /// <summary>
        /// One entry per TID in WriteTagManager. It carries a write from Read through WriteError or
        /// WriteSuccess to Verified, or to a refusal status.
        /// </summary>
        public class WriteTagRecord
        {
            /// <summary>
            /// Amount of time to retain the tag record before allowing the tag to be overwritten.
            /// </summary>
            const int CMaxSecondsBeforeExpiring = 2500;

            /// <summary>
            /// Original tag.
            /// </summary>
            private EPCEncoding _originalTag;

            /// <summary>
            /// New tag.
            /// </summary>
            private EPCEncoding _newTag;

            /// <summary>
            /// TID read from the tag.
            /// </summary>
            private ushort[] _tid;

            /// <summary>
            /// First date/time the tag is seen.
            /// </summary>
            private DateTime _firstSeen;

            /// <summary>
            /// Last date/time the tag is seen.
            /// </summary>
            private DateTime _lastSeen;

            /// <summary>
            /// Error Code.
            /// </summary>
            private TagError _errorCode;

            /// <summary>
            /// Last Error.
            /// </summary>
            private String _lastError;

            /// <summary>
            /// Status of the Write Operation.
            /// </summary>
            private TagStatus _status;

            public WriteTagRecord()
            {
                _originalTag = null;
                _newTag = null;
                _firstSeen = DateTime.Now;
                _lastSeen = DateTime.Now;
                _status = TagStatus.None;
            }

            /// <summary>
            /// Error-only record: no TID, tags or dates, and Status None. TIDAsString and
            /// TIDAsBytes are null, so it can't be keyed in WriteTagManager.
            /// </summary>
            public WriteTagRecord(String ErrMsg, TagError ErrorCode)
            {
                _errorCode = ErrorCode;
                _lastError = ErrMsg;
            }

            public WriteTagRecord(EPCEncoding OriginalTag, UInt16[] TagTID)
            {
                _originalTag = OriginalTag.Clone();
                _tid = ArrayEx.Clone(TagTID);
                _newTag = null;
                _firstSeen = DateTime.Now;
                _lastSeen = DateTime.Now;
                _status = TagStatus.Read;
            }

            public WriteTagRecord(EPCEncoding OriginalTag, UInt16[] TagTID, EPCEncoding NewTag)
            {
                _originalTag = OriginalTag.Clone();
                _tid = ArrayEx.Clone(TagTID);
                _newTag = NewTag.Clone();
                _firstSeen = DateTime.Now;
                _lastSeen = DateTime.Now;
                _status = TagStatus.Read;
            }

            public void Update(TagStatus NewStatus)
            {
                _lastSeen = DateTime.Now;
                _status = NewStatus;
            }

            /// <summary>
            /// Was the last tag verified and is the record still current?
            /// </summary>
            public bool IsSuccess
            {
                // Verified, and seen within the expiry window.
                get { return (_status == TagStatus.Verified) && (IsExpired == false); }
            }

            /// <summary>
            /// True if the record is expired.  Meaning a lot of time has passed and we want to check the tag again.
            /// </summary>
            public bool IsExpired
            {
                get
                {
                    DateTime Now = DateTime.Now;
                    TimeSpan Diff = Now - _lastSeen;

                    // CMaxSecondsBeforeExpiring is 2500 seconds, which is 41 minutes 40 seconds
                    // since LastSeen. LastSeen moves only through Update or its setter, not when
                    // Status is assigned. A record made by the error constructor has LastSeen at
                    // DateTime.MinValue and is always expired.
                    return Diff.TotalSeconds > CMaxSecondsBeforeExpiring;
                }
            }

            /// <summary>
            /// Current status of the tag.
            /// </summary>
            public TagStatus Status
            {
                get { return _status; }
                set { _status = value; }
            }


            /// <summary>
            /// Error Code of the last operation.
            /// </summary>
            public TagError ErrorCode
            {
                get { return _errorCode; }
                set { _errorCode = value; }
            }

            /// <summary>
            /// First time the tag is seen.
            /// </summary>
            public DateTime FirstSeen
            {
                get { return _firstSeen; }
            }

            /// <summary>
            /// Last time the tag is seen.
            /// </summary>
            public DateTime LastSeen
            {
                get { return _lastSeen; }
                set { _lastSeen = value; }
            }

            /// <summary>
            /// Last Error string.
            /// </summary>
            public String LastError
            {
                get { return _lastError; }
                set { _lastError = value; }
            }

            /// <summary>
            /// TID converted to String.
            /// </summary>
            public String TIDAsString
            {
                get
                {
                    if (_tid == null || _tid.Length == 0)
                        return null;

                    return ArrayEx.AsString(_tid, Resources.TID_WORD_FORMAT, "");
                }
            }

            /// <summary>
            /// TID as Bytes.
            /// </summary>
            public Byte[] TIDAsBytes
            {
                get
                {
                    // Null when the record has no TID.
                    if (_tid == null) return null;
                    ByteWriter BW = new ByteWriter();
                    BW.Write(_tid);
                    return BW.GetBytes();
                }
            }

            /// <summary>
            /// Original tag.
            /// </summary>
            public EPCEncoding OriginalTag
            {
                get { return _originalTag; }
            }

            /// <summary>
            /// New tag.
            /// </summary>
            public EPCEncoding NewTag
            {
                get { return _newTag; }
            }

            /// <summary>
            /// Error of the last tag write operation.
            /// </summary>
            public enum TagError
            {
                None,
                Success,
                NewTagError,
                MultiTagError,
                AlreadyVerified,
                NotAWCTag,
                WrongItemNumber,
                RecodeLookupFailed
            }

            public enum TagStatus
            {
                None,
                Read,
                WriteError,
                WriteSuccess,
                Verified,
                AlreadyAWCTag,
                NotAWCTag,
                Visibility,  //"Tag visible" means a tag is visible, but it isn't a project tag.
                WrongItemNumber,
                RecodeLookupFailed,
                TooManyTagsPresented,
                Expired,
                AWCEncodingMismatch
            }
        }


        /// <summary>
        /// Simple class to hold the results of a write operation.
        /// </summary>
        public class WriteTagResult
        {
            public EPCEncoding OriginalTag;

            public EPCEncoding NewTag;

            public WriteTagResult()
            {
            }

            public WriteTagResult(EPCEncoding OriginalTag, EPCEncoding NewTag)
            {

                this.OriginalTag = OriginalTag.Clone();
                this.NewTag = NewTag.Clone();
            }

        }

        /// <summary>
        /// Wrapper for the FinishRecode Action.
        /// </summary>
        public class FinishTagRequest
        {
            public bool IsUnRecode;
            public bool IsGlaze;
            public bool IsSPCCHRChange;
            public Int32 NumTagsToProcess;
            public String ColorCode;
            public SortedList<string, string> FinishRecodeList;

            public FinishTagRequest(Int32 NumTagsToProcess, bool IsGlaze, bool IsUnRecode, bool IsSPCCHRChange)
            {
                this.NumTagsToProcess = NumTagsToProcess;
                this.IsGlaze = IsGlaze;
                this.IsUnRecode = IsUnRecode;
                this.IsSPCCHRChange = IsSPCCHRChange;
                FinishRecodeList = new SortedList<String, string>();
            }
        }

        /// <summary>
        /// Wrapper for the Recode Action.
        /// </summary>
        public class RecodeTagRequest
        {
            public String CurrentItemNumber;
            public String NewItemNumber;
            public ProcessCodes NewProcessCode;
            public Int32 NumberTagsToRecode;
            private Int32 _tagsInProcess;
            private Int32 _tagsCompleted;
            public RecodeTagRequest(String CurrentItemNumber, String NewItemNumber, ProcessCodes NewProcessCode, Int32 NumberTagsToRecode)
            {
                this.CurrentItemNumber = CurrentItemNumber;
                this.NewItemNumber = NewItemNumber;
                this.NewProcessCode = NewProcessCode;
                this.NumberTagsToRecode = NumberTagsToRecode;
                this._tagsInProcess = 0;
                this._tagsCompleted = 0;
            }

            public RecodeTagRequest(RecodeTagRequest NewValue)
            {
                // Copies the counters too, so the copy continues where the source stood.
                CurrentItemNumber = NewValue.CurrentItemNumber;
                NewItemNumber = NewValue.NewItemNumber;
                NewProcessCode = NewValue.NewProcessCode;
                NumberTagsToRecode = NewValue.NumberTagsToRecode;
                this._tagsCompleted = NewValue._tagsCompleted;
                this._tagsInProcess = NewValue._tagsInProcess;
            }

            public void IncrementTagsComplete()
            {
                // Expects a matching IncrementTagsInProcess first. Without one, the in-process
                // count goes negative and CanProcessMoreTags admits extra tags.
                _tagsInProcess -= 1;
                _tagsCompleted += 1;
            }

            public void IncrementTagsInProcess()
            {
                _tagsInProcess += 1;
            }

            public Boolean IsComplete()
            {
                // Parses as (_tagsCompleted < NumberTagsToRecode) == false, that is, completed >=
                // requested. With 3 requested, it is false at 2 and true at 3; a request for 0
                // tags is complete from the start.
                return _tagsCompleted < NumberTagsToRecode == false;
            }

            public Boolean CanProcessMoreTags()
            {
                // Tags in process count against the total: with 3 requested, 1 completed and 2 in
                // process, no more tags are taken.
                return _tagsCompleted + _tagsInProcess < NumberTagsToRecode;
            }
        }

        /// <summary>
        /// A helper class to keep track of the writing of tags.
        /// </summary>
        public class WriteTagManager : SortedDictionary<String, WriteTagRecord>
        {
            public WriteTagManager()
            {
            }
                        
            public void UpsertTagRecord(WriteTagRecord TagRec)
            {
                try
                {
                    //Update existing record status.  Don't overwrite the previous record just the status.
                    if (ContainsKey(TagRec.TIDAsString))
                        this[TagRec.TIDAsString].Status = TagRec.Status;
                    else
                        this[TagRec.TIDAsString] = TagRec;
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevel.ERROR, Formatter.Format(Resources.UPSERT_TAG_RECORD_FAILED, ex));
                }
            }

        }
        #endregion
    }
}
