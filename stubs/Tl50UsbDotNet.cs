// Stand-in for Banner's Tl50UsbDotNet driver of the TL50 USB tower light (not available here).
// It simulates one light: the light is attached on the COM port whose number the environment
// variable TL50_PORT holds (absent or empty: no light is attached). Every segment command the light
// takes is written to its own log, tl50.log (segment, animation, colours), so a tester can follow it.
// Only the members that src/ calls are here.
using System;
using System.IO;
using NorthernApex.Logger;

namespace Tl50UsbDotNet
{
    public class Tl50UsbDotNet
    {
        public enum SegmentAnimation { Steady, Flash, Pulse, Rotate }

        public enum Color { Off, Green, Red, Yellow, Blue, White, GreenDim, RedDim }

        public enum Intensity { High, Low }

        public enum Speed { Standard, Fast, Slow }

        public enum FlashPattern { Normal, Strobe }

        public enum RotationalDirection { Clockwise, CounterClockwise }

        /// <summary>Return value of a command that failed (light not connected, bad argument).</summary>
        private const int Failed = -1;

        /// <summary>The port this object is connected on, 0 while disconnected.</summary>
        private int port;

        /// <summary>The COM port the simulated light is attached on, 0 when none is attached.</summary>
        private static int AttachedPort
        {
            get
            {
                int value;
                return int.TryParse(Environment.GetEnvironmentVariable("TL50_PORT"), out value) && value > 0 ? value : 0;
            }
        }

        /// <summary>True while this object is connected and the light is still on its port.</summary>
        private bool IsOpen => port > 0 && port == AttachedPort;

        /// <summary>Connects to the light on COM port comPort; returns comPort when the light is there.</summary>
        public int Connect(int comPort)
        {
            port = comPort > 0 && comPort == AttachedPort ? comPort : 0;
            Log.Write(LogLevel.Info, "TL50 light: connect on COM{0} {1}", comPort, port > 0 ? "succeeded" : "failed, no light on this port");
            return port > 0 ? port : Failed;
        }

        /// <summary>Closes the connection; returns 0.</summary>
        public int Disconnect()
        {
            if (port > 0)
            {
                Log.Write(LogLevel.Info, "TL50 light: disconnected from COM{0}", port);
            }
            port = 0;
            return 0;
        }

        /// <summary>Looks for the light on the COM ports and connects to it; returns its port, 0 when none is found.</summary>
        public int ScanForDevice()
        {
            port = AttachedPort;
            Log.Write(LogLevel.Info, "TL50 light: scan {0}", port > 0 ? "found the light on COM" + port : "found no light");
            return port;
        }

        /// <summary>Turns the segment off; returns 0 when the light took the command.</summary>
        public static int SetSegmentAnimationSolid(Tl50UsbDotNet light, int segment)
        {
            return Send(light, segment, "Off");
        }

        /// <summary>Shows the colour (a Color value) steadily on the segment; returns 0 when the light took it.</summary>
        public static int SetSegmentAnimationSolid(Tl50UsbDotNet light, int segment, int color)
        {
            return Send(light, segment, Enum.IsDefined(typeof(Color), color) ? "Solid " + (Color)color : null);
        }

        /// <summary>Sets the segment's animation, colours, intensities, speed, flash pattern and direction.</summary>
        public static int SetSegmentAnimation(Tl50UsbDotNet light, int segment, SegmentAnimation animation,
            Color color1, Intensity intensity1, Speed speed, FlashPattern flashPattern,
            Color color2, Intensity intensity2, RotationalDirection direction)
        {
            return Send(light, segment, string.Format("{0} {1} {2}, second colour {3} {4}, speed {5}, pattern {6}, {7}",
                animation, color1, intensity1, color2, intensity2, speed, flashPattern, direction));
        }

        /// <summary>Logs the command the light receives; a light that is not connected refuses it.</summary>
        private static int Send(Tl50UsbDotNet light, int segment, string command)
        {
            if (light == null || !light.IsOpen || segment < 0 || command == null)
            {
                Log.Write(LogLevel.Error, "TL50 light: segment {0} command refused ({1})", segment,
                    light == null || !light.IsOpen ? "not connected" : "bad argument");
                return Failed;
            }
            LightLog(string.Format("COM{0} segment {1}: {2}", light.port, segment, command));
            return 0;
        }

        /// <summary>
        /// The light's own record of the commands it took: tl50.log in the folder of WRV_LOG_FOLDER, else
        /// the temp folder. The program's log level does not filter it.
        /// </summary>
        private static void LightLog(string text)
        {
            string folder = Environment.GetEnvironmentVariable("WRV_LOG_FOLDER");
            lock (typeof(Tl50UsbDotNet))
            {
                File.AppendAllText(Path.Combine(string.IsNullOrEmpty(folder) ? Path.GetTempPath() : folder, "tl50.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + text + Environment.NewLine);
            }
        }
    }
}
