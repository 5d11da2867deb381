/*
 * Drives the indicator light and the badge control on their own, without the main window. The
 * light is checked through the log the simulated light writes, one command per line: a test notes
 * where the log ends, gives commands, then waits with Station.PumpUntil until enough new commands
 * appear and compares them in order. The badge tests move the private last-activity time into the
 * past by reflection and then wake the worker, so the Inactivity event fires without waiting out
 * the real timeout. Each test instance starts from Station.Ensure.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using CabineTrack.Talvonia.WarehouseRFIDVerification;
using NorthernApex.CabineTRACK.CWS.Comm;
using Xunit;
using Light = Tl50UsbDotNet.Tl50UsbDotNet;

namespace WarehouseRFIDVerification.Tests
{
    /// <summary>
    /// The TL50 light, followed through the log of the simulated light, and the badge control.
    /// </summary>
    public class DeviceTests
    {
        /// <summary>
        /// The simulated light appends each command it receives to this file in the station root,
        /// so the tests read it back instead of asking the light.
        /// </summary>
        private static string LightLog => Path.Combine(Station.Root, "tl50.log");

        public DeviceTests()
        {
            // xUnit builds a new instance for every test, so this runs before each one.
            Station.Ensure();
        }

        /// <summary>The light's own log (tl50.log in WRV_LOG_FOLDER), one command a line.</summary>
        private static string[] LogLines()
        {
            // Splitting on '\n' leaves an empty last entry when the file ends with a newline, so
            // Length - 1 is the number of complete lines. A missing file gives one empty entry, so
            // Length - 1 is 0 and callers can use it as a start offset either way.
            return File.Exists(LightLog) ? File.ReadAllText(LightLog).Split('\n') : new[] { "" };
        }

        /// <summary>The commands the simulated light on COM3 has received since the given log line.</summary>
        private static string[] LightCommands(int fromLine)
        {
            // Only lines for segment 0 of the light on COM3 count. The command is the text after
            // the marker, and TrimEnd drops the '\r' that a CRLF line keeps after splitting on
            // '\n' alone.
            const string marker = "COM3 segment 0: ";
            return LogLines().Skip(fromLine).Where(l => l.Contains(marker))
                .Select(l => l.Substring(l.IndexOf(marker) + marker.Length).TrimEnd('\r')).ToArray();
        }

        /// <summary>Waits until the light has received this many commands since fromLine, and returns the last one.</summary>
        private static string NthCommand(int fromLine, int count)
        {
            // The log is read again on every poll, so commands the light's worker writes later are
            // found. The count is one-based: the first command since fromLine is count 1.
            Assert.True(Station.PumpUntil(() => LightCommands(fromLine).Length >= count, 5000), "the light got no command " + count);
            return LightCommands(fromLine)[count - 1];
        }

        [Fact]
        public void Light_ConnectsByScanning_AndShowsEachCommand_AndTheLatestFlashGoesOffAfterItsTime()
        {
            // Earlier tests' commands are already in the log, so counting starts after them. For
            // example, a log of two complete lines splits into three entries, and from is 2.
            int from = LogLines().Length - 1;
            // Connection events can arrive on the light's worker thread, hence the concurrent
            // queue.
            var connections = new ConcurrentQueue<bool>();
            TL50USBLight light = TL50USBLight.GetDefaultTL50USBLight();
            // Subscribing before Initialize ensures the first connection event is not missed.
            light.ConnectionStatusChanged += connected => connections.Enqueue(connected);
            light.Initialize();
            try
            {
                Assert.True(Station.PumpUntil(() => connections.Contains(true), 5000));
                Assert.True(light.IsConnected);
                // No port was set, so the light found its port by scanning, and the simulated
                // light answers on COM3.
                Assert.Equal(3, light.ComPortNumber);
                // The first command after connecting is Off.
                Assert.Equal("Off", NthCommand(from, 1));
                // Commands are given only once the light reports Running.
                Assert.True(Station.PumpUntil(() => light.Status == TL50USBLight.CtrlState.Running, 2000));

                light.SetSegment(Light.SegmentAnimation.Steady, Light.Color.Green, Light.Intensity.High, Light.Speed.Standard,
                    Light.FlashPattern.Normal, Light.Color.Off, Light.Intensity.Low, Light.RotationalDirection.Clockwise);
                Assert.Equal("Steady Green High, second colour Off Low, speed Standard, pattern Normal, Clockwise", NthCommand(from, 2));

                // A command given while the light still takes the one before comes after it; holding the
                // simulated light's log lock keeps the worker inside that send.
                lock (typeof(Light))
                {
                    light.SetSegmentSolid(Light.Color.Red);
                    // The pause lets the worker take Red and block on the held lock, so Blue is
                    // given while Red is still being sent. The log must still show Red before
                    // Blue.
                    System.Threading.Thread.Sleep(300);
                    light.SetSegmentSolid(Light.Color.Blue);
                }
                Assert.Equal("Solid Red", NthCommand(from, 3));
                Assert.Equal("Solid Blue", NthCommand(from, 4));

                // A second flash within the first one's time keeps the light on for its own time.
                light.FlashOn(Light.Color.Yellow, 300);
                Assert.Equal("Solid Yellow", NthCommand(from, 5));
                // Timing starts at the second flash, whose 900 ms decides when Off comes, not the
                // first flash's 300 ms.
                DateTime flashed = DateTime.Now;
                light.FlashOn(Light.Color.Red, 900);
                Assert.Equal("Solid Red", NthCommand(from, 6));
                Assert.Equal("Off", NthCommand(from, 7));
                // There is 50 ms of slack below 900 ms. An Off that came after the yellow flash's
                // 300 ms would fail here.
                Assert.True(DateTime.Now - flashed >= TimeSpan.FromMilliseconds(850));

                light.SetSegmentSolid(Light.Color.Green);
                Assert.Equal("Solid Green", NthCommand(from, 8));
                light.SetSegmentOff();
                Assert.Equal("Off", NthCommand(from, 9));
            }
            finally
            {
                // Destroy is in finally so the light is released even when an assertion fails.
                light.Destroy();
            }
            // Destroy reports a disconnect, so the last connection event is false.
            Assert.False(connections.Last());
        }

        [Fact]
        public void Light_ConnectsOnItsKnownPort_ReconnectsAfterAFailedCall_AndIsAbsentWhenNoPortIsSet()
        {
            var connections = new ConcurrentQueue<bool>();
            TL50USBLight light = TL50USBLight.GetDefaultTL50USBLight();
            light.ConnectionStatusChanged += connected => connections.Enqueue(connected);
            // With the port set before Initialize, the light connects on port 3 rather than
            // scanning.
            light.ComPortNumber = 3;
            light.Initialize();
            try
            {
                Assert.True(Station.PumpUntil(() => light.IsConnected, 5000));

                // A driver call that throws (here the simulated light's log cannot be written) drops the
                // connection, and the light is connected again once calls work.
                Environment.SetEnvironmentVariable("WRV_LOG_FOLDER", Path.Combine(Station.Root, "missing"));
                light.SetSegmentSolid(Light.Color.Red);
                Assert.True(Station.PumpUntil(() => !light.IsConnected, 5000));
                // Restoring the folder lets calls succeed again, so the light reconnects on its
                // own.
                Environment.SetEnvironmentVariable("WRV_LOG_FOLDER", Station.Root);
                Assert.True(Station.PumpUntil(() => light.IsConnected && light.Status == TL50USBLight.CtrlState.Running, 5000));
            }
            finally
            {
                // The folder is restored again here in case an assertion failed before the restore
                // above, so later tests can log.
                Environment.SetEnvironmentVariable("WRV_LOG_FOLDER", Station.Root);
                light.Destroy();
            }

            // The port variable is kept so the finally block can restore it. Passing back a null
            // restores it as unset.
            string port = Environment.GetEnvironmentVariable("TL50_PORT");
            TL50USBLight absent = TL50USBLight.GetDefaultTL50USBLight();
            try
            {
                Environment.SetEnvironmentVariable("TL50_PORT", "");
                // This drains the first light's events, so only the absent light's events are
                // checked below.
                while (connections.TryDequeue(out bool _)) { }
                absent.ConnectionStatusChanged += connected => connections.Enqueue(connected);
                absent.Initialize();
                Assert.True(Station.PumpUntil(() => absent.Status == TL50USBLight.CtrlState.Faulted, 5000));
                // Exactly one event, a disconnect, and never a connect.
                Assert.Equal(new[] { false }, connections);
                Assert.False(absent.IsConnected);
            }
            finally
            {
                absent.Destroy();
                Environment.SetEnvironmentVariable("TL50_PORT", port);
            }
        }

        [Fact]
        public void BadgeTimeout_IsKeptBetween30SecondsAnd5Minutes()
        {
            // The configured 3 s becomes 30 s, as the main window creates its badge control.
            Assert.Equal(TimeSpan.FromSeconds(3), App.Configuration.InactivityTimeout);
            BadgeControl badge = BadgeControl.GetDefaultBadgeControl(Settings.BADGE_READER_NAME);
            Assert.Equal(TimeSpan.FromSeconds(30), badge.ActivityTimeout);

            // The setter clamps its value: one hour is above the upper bound and becomes 5
            // minutes, while 90 s lies inside the range and is kept.
            badge.ActivityTimeout = TimeSpan.FromHours(1);
            Assert.Equal(TimeSpan.FromMinutes(5), badge.ActivityTimeout);
            badge.ActivityTimeout = TimeSpan.FromSeconds(90);
            Assert.Equal(TimeSpan.FromSeconds(90), badge.ActivityTimeout);

            // Each pair is an input and its normalized result. Anything under 30 s, a negative
            // value included, rises to 30 s. Anything over 5 minutes falls to 5 minutes. The
            // bounds themselves are kept.
            foreach (var pair in new[]
            {
                Tuple.Create(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(30)),
                Tuple.Create(TimeSpan.FromSeconds(-5), TimeSpan.FromSeconds(30)),
                Tuple.Create(TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(5)),
                Tuple.Create(TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(5)),
                // MinValue means no timeout at all.
                Tuple.Create(TimeSpan.MinValue, TimeSpan.MinValue),
            })
            {
                TimeSpan value = pair.Item1;
                // The value is changed in place through ref.
                BadgeControl.NormalizeInactivityTimespan(ref value);
                Assert.Equal(pair.Item2, value);
            }
        }

        /// <summary>Makes the last activity older than the timeout and wakes the worker (the timeout setter does).</summary>
        private static void Age(BadgeControl badge)
        {
            // Reflection puts the private last-activity time one second beyond the timeout. With a
            // 30 s timeout, for example, it becomes 31 s ago.
            typeof(BadgeControl).GetField("mLastActivityTime", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(badge, DateTime.Now - badge.ActivityTimeout - TimeSpan.FromSeconds(1));
            // Assigning the timeout to itself leaves its value unchanged, but the setter wakes the
            // worker so it checks at once.
            badge.ActivityTimeout = badge.ActivityTimeout;
        }

        [Fact]
        public void Badge_LogsInAndOut_AndReportsInactivityOncePerPeriodOfActivity()
        {
            BadgeControl badge = BadgeControl.GetDefaultBadgeControl(Settings.BADGE_READER_NAME);
            // The handler may run on the worker thread, so the count is raised with Interlocked.
            int inactivity = 0;
            badge.Inactivity += sender => System.Threading.Interlocked.Increment(ref inactivity);
            badge.Initialize();
            try
            {
                var user = new CWSUser { EmployeeNumber = 1001, EmployeeName = "Ada Operator" };
                // Logging in starts a period of activity.
                badge.LogInUser(user, "LP-0042");
                Assert.True(badge.UserLoggedIn);
                Assert.Same(user, badge.CurrentUser);
                Assert.Equal("LP-0042", badge.CurrentStationNumber);
                Assert.True(badge.IsActive);

                Age(badge);
                Assert.True(Station.PumpUntil(() => inactivity == 1, 3000));
                // The Inactivity event also ends the active state.
                Assert.False(badge.IsActive);
                Age(badge);
                // PumpUntil returns false when the condition never held within the time, so no
                // second event came while no new activity happened.
                Assert.False(Station.PumpUntil(() => inactivity > 1, 500), "Inactivity came twice for one period");

                // New activity starts a fresh period, so aging again raises a second event.
                badge.ActivityOccured();
                Assert.True(badge.IsActive);
                Age(badge);
                Assert.True(Station.PumpUntil(() => inactivity == 2, 3000));

                // Signed out, activity no longer makes the station active, and no Inactivity follows.
                badge.LogOutUser();
                Assert.False(badge.UserLoggedIn);
                Assert.Null(badge.CurrentUser);
                // The station number becomes empty, not null.
                Assert.Equal("", badge.CurrentStationNumber);
                badge.ActivityOccured();
                Assert.False(badge.IsActive);
                Age(badge);
                Assert.False(Station.PumpUntil(() => inactivity > 2, 500));
            }
            finally
            {
                badge.Destroy();
            }
        }

        [Fact]
        public void Badge_LogInAfterALogOut_StartsAPeriodOfActivityAgain()
        {
            BadgeControl badge = BadgeControl.GetDefaultBadgeControl(Settings.BADGE_READER_NAME);
            int inactivity = 0;
            badge.Inactivity += sender => System.Threading.Interlocked.Increment(ref inactivity);
            badge.Initialize();
            try
            {
                badge.LogInUser(new CWSUser { EmployeeNumber = 1001, EmployeeName = "Ada Operator" }, "LP-0042");
                badge.LogOutUser();
                // The next operator signs in (frmMain.StatusAndMenu.cs:309 after the reset's LogOutUser, frmMain.PalletScan.cs:76).
                badge.LogInUser(new CWSUser { EmployeeNumber = 1002, EmployeeName = "Bo Supervisor" }, "LP-0043");
                // Signing in alone, without ActivityOccured, makes the badge active again.
                Assert.True(badge.IsActive);
                Age(badge);
                Assert.True(Station.PumpUntil(() => inactivity == 1, 3000));
            }
            finally
            {
                badge.Destroy();
            }
        }
    }
}
