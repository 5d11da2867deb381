// Stand-in for the CabineTRACK core service client (NorthernApex.CabineTRACK.CWS.Comm: CoreClientControl,
// CWSUser, CWSRFIDRecord, TagObservation), which is not available here. The core service is simulated by
// one folder on this machine: the local path of the base URL handed to With (a file URI), or the folder
// that the environment variable CWS_CORE_FOLDER names. Layout:
//   users/<badge>.txt       first line the employee number, second line the employee name
//   items/<itemcode>.txt    first line the item's description
//   observations.txt        one tab-separated line appended per observation sent
//   status.txt              one timestamped line appended per status or user-options update
// The client is connected while Connect has been called and the folder exists. Its own background thread
// makes and watches the connection and sends the pending observations, and raises the events, as a
// network client's would. Only the members that src/ calls are here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using NorthernApex.Logger;
using NorthernApex.RFID.EPCglobal.TDS;
using NorthernApex.Threading;

namespace NorthernApex.CabineTRACK.CWS.Comm
{
    public class CoreClientControl : ThreadManager
    {
        public delegate void ConnectionStatusChangedDelegate(object sender, bool status);
        public delegate void TagObservationSentDelegate(object sender, int numSent);
        public delegate void TagObservationStoredDelegate(object sender, int numStored);

        public event ConnectionStatusChangedDelegate ConnectionStatusChanged;
        public event TagObservationSentDelegate TagObservationSent;
        public event TagObservationStoredDelegate TagObservationStored;

        /// <summary>How often the thread looks whether the folder is (still) there.</summary>
        private const int WatchIntervalMs = 500;
        private const int HandshakeMs = 1000;

        private readonly string clientName;
        private readonly string folder;
        private string schema;
        private readonly Queue<TagObservation> pending = new Queue<TagObservation>();
        private readonly AutoResetEvent wakeEvent = new AutoResetEvent(false);
        private volatile bool wanted;
        private volatile bool connected;
        private int newlyStored;
        private int reconnectRequested;
        private bool logDatagrams, logStatistics, logMeasurements;
        private int totalSent;

        private CoreClientControl(string clientName, string connectionString, string baseUrl)
        {
            // The connection string names the core's database; here the folder stands for the whole service.
            this.clientName = clientName;
            string overrideFolder = Environment.GetEnvironmentVariable("CWS_CORE_FOLDER");
            folder = string.IsNullOrEmpty(overrideFolder) ? new Uri(baseUrl).LocalPath : overrideFolder;
        }

        public static CoreClientControl With(string clientName, string connectionString, string baseUrl)
        {
            return new CoreClientControl(clientName, connectionString, baseUrl);
        }

        public override string Name => "CoreClientControl " + clientName;

        public bool IsConnected => connected;

        public int PendingTagObservations
        {
            get { lock (pending) { return pending.Count; } }
        }

        public void WithLogging(bool datagrams, bool statistics, bool measurements)
        {
            logDatagrams = datagrams;
            logStatistics = statistics;
            logMeasurements = measurements;
        }

        /// <summary>Asks the client's thread to connect; true when the core service can be reached now.</summary>
        public bool Connect()
        {
            wanted = true;
            wakeEvent.Set();
            return Directory.Exists(folder);
        }

        /// <summary>Takes the new schema and connects again (the folder stays the same).</summary>
        public void ChangeSchema(string schema, string connectionString)
        {
            this.schema = schema;
            Interlocked.Exchange(ref reconnectRequested, 1);
            wakeEvent.Set();
        }

        public bool BadgeRead(string badge, out CWSUser user, out bool updated, out DateTime updatedWhen)
        {
            user = null;
            string[] lines = ReadRecord("users", badge, out updatedWhen);
            int number;
            if (lines != null && lines.Length >= 2 && int.TryParse(lines[0].Trim(), out number))
            {
                user = new CWSUser { EmployeeNumber = number, EmployeeName = lines[1].Trim() };
            }
            updated = user != null;
            return updated;
        }

        public bool RFIDRead(string itemCode, out CWSRFIDRecord record, out bool updated, out DateTime updatedWhen)
        {
            record = null;
            string[] lines = ReadRecord("items", itemCode, out updatedWhen);
            if (lines != null && lines.Length >= 1)
            {
                record = new CWSRFIDRecord { Description = lines[0].Trim() };
            }
            updated = record != null;
            return updated;
        }

        public void UpdateStatus(bool status1, bool status2, bool readerStatus)
        {
            AppendStatus("status", status1, status2, readerStatus);
        }

        public void SetUserOptions(bool option1, bool option2, bool option3)
        {
            AppendStatus("user-options", option1, option2, option3);
        }

        /// <summary>Stores the observation as pending; the client's thread reports it stored and sends it.</summary>
        public void SendObservation(TagObservation observation)
        {
            lock (pending)
            {
                pending.Enqueue(observation);
            }
            Interlocked.Increment(ref newlyStored);
            wakeEvent.Set();
        }

        protected override void ThreadMain()
        {
            do
            {
                try
                {
                    if (Interlocked.Exchange(ref reconnectRequested, 0) != 0 && connected)
                    {
                        SetConnected(false);
                    }
                    bool reachable = wanted && Directory.Exists(folder);
                    // Connecting takes a handshake's time, as over a network; a lost folder is seen at once.
                    if (reachable && !connected && ShutdownHandle.WaitOne(HandshakeMs))
                    {
                        break;
                    }
                    if (reachable != connected)
                    {
                        SetConnected(reachable);
                    }
                    if (Interlocked.Exchange(ref newlyStored, 0) > 0)
                    {
                        TagObservationStored?.Invoke(this, PendingTagObservations);
                    }
                    if (connected)
                    {
                        SendPending();
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevel.Error, "Core client: {0}", ex.Message);
                }
            }
            while (WaitHandle.WaitAny(new[] { ShutdownHandle, wakeEvent }, WatchIntervalMs) != 0);

            if (connected)
            {
                SetConnected(false);
            }
        }

        private void SetConnected(bool value)
        {
            connected = value;
            Log.Write(LogLevel.Info, "Core client {0}: {1} {2}{3}", clientName,
                value ? "connected to" : "disconnected from", folder, schema == null ? "" : " (schema " + schema + ")");
            ConnectionStatusChanged?.Invoke(this, value);
        }

        /// <summary>Appends the pending observations to observations.txt, oldest first; what fails stays pending.</summary>
        private void SendPending()
        {
            int sent = 0;
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                TagObservation observation;
                lock (pending)
                {
                    if (pending.Count == 0)
                    {
                        break;
                    }
                    observation = pending.Peek();
                }
                string line = clientName + "\t" + observation;
                try
                {
                    File.AppendAllText(Path.Combine(folder, "observations.txt"), line + Environment.NewLine);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Log.Write(LogLevel.Error, "Core client: observation kept pending: {0}", ex.Message);
                    break;
                }
                lock (pending)
                {
                    pending.Dequeue();
                }
                sent++;
                if (logDatagrams)
                {
                    Log.Write(LogLevel.Debug, "Core client sent: {0}", line);
                }
            }
            if (sent > 0)
            {
                totalSent += sent;
                if (logMeasurements)
                {
                    Log.Write(LogLevel.Debug, "Core client: {0} observation(s) sent in {1} ms", sent, watch.ElapsedMilliseconds);
                }
                if (logStatistics)
                {
                    Log.Write(LogLevel.Debug, "Core client: {0} observation(s) sent in all, {1} pending", totalSent, PendingTagObservations);
                }
                TagObservationSent?.Invoke(this, sent);
            }
        }

        /// <summary>Reads kind/key.txt from the core service; null when not connected or the record is unknown.</summary>
        private string[] ReadRecord(string kind, string key, out DateTime updatedWhen)
        {
            updatedWhen = DateTime.MinValue;
            bool known = connected && !string.IsNullOrEmpty(key) && key.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
            string path = known ? Path.Combine(folder, kind, key + ".txt") : null;
            if (!known || !File.Exists(path))
            {
                Log.Write(LogLevel.Info, "Core client: {0} record '{1}' {2}", kind, key, connected ? "unknown" : "not read, not connected");
                return null;
            }
            try
            {
                string[] lines = File.ReadAllLines(path);
                updatedWhen = File.GetLastWriteTime(path);
                if (logDatagrams)
                {
                    Log.Write(LogLevel.Debug, "Core client read {0}/{1}: {2}", kind, key, string.Join(" | ", lines));
                }
                return lines;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Log.Write(LogLevel.Error, "Core client: {0} record '{1}' not read: {2}", kind, key, ex.Message);
                return null;
            }
        }

        private void AppendStatus(string what, bool value1, bool value2, bool value3)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}\t{4}\t{5}", DateTime.Now, clientName, what, value1, value2, value3);
            try
            {
                File.AppendAllText(Path.Combine(folder, "status.txt"), line + Environment.NewLine);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Log.Write(LogLevel.Error, "Core client: {0} not sent: {1}", what, ex.Message);
            }
        }
    }

    /// <summary>A user of the core service, found by badge.</summary>
    public class CWSUser
    {
        public int EmployeeNumber { get; set; }
        public string EmployeeName { get; set; }
    }

    /// <summary>The core service's record of an item code.</summary>
    public class CWSRFIDRecord
    {
        public string Description { get; set; }
    }

    /// <summary>One sighting of a tag, sent to the core service.</summary>
    public class TagObservation
    {
        /// <summary>The kind of observation; the code names no member, it casts a number.</summary>
        public enum ObservationType { }

        private readonly DateTime observedAt;
        private readonly EPCEncoding encoding;
        private readonly string source;
        private readonly int number1;
        private readonly int number2;
        private readonly ObservationType type;

        public TagObservation(DateTime observedAt, EPCEncoding encoding, string source, int number1, int number2, ObservationType type)
        {
            this.observedAt = observedAt;
            this.encoding = encoding;
            this.source = source;
            this.number1 = number1;
            this.number2 = number2;
            this.type = type;
        }

        public string Warehouse { get; set; }
        public string RunNumber { get; set; }
        public string UserId { get; set; }

        /// <summary>The observation as one tab-separated line: time, EPC, source, numbers, type, warehouse, run, user.</summary>
        public override string ToString()
        {
            return string.Join("\t", observedAt.ToString("yyyy-MM-dd HH:mm:ss.fff"), encoding?.ValueHex, source,
                number1, number2, (int)type, Warehouse, RunNumber, UserId);
        }
    }
}
