// Stand-in for the maker's FTDI USB library (NorthernApex.FTDI, not available here): FTDI lists the USB serial
// devices attached (here only the simulated RFID reader of MercuryReader.cs, when its field file names it by a
// serial number rather than a port) and FTDIUSBConnection addresses one of them by serial number for
// MercuryComm.Connect. Only the members that src/ calls.

using System.Collections.Generic;
using NorthernApex.RFID.ThingMagic;

namespace NorthernApex.FTDI
{
    public class FTDI
    {
        /// <summary>USB vendor and product id (FTDI FT232R) that the simulated reader reports.</summary>
        private const uint SimulatedDeviceId = 0x04036001;

        public enum StatusCode { OK = 0 }
        public enum Data_Bits { Eight = 8 }
        public enum Parity { None = 0 }
        public enum Stop_Bits { One = 1 }

        public struct DeviceInfo
        {
            public uint ID;
            public string SerialNumber;
        }

        public static bool ListDevices(ref List<DeviceInfo> devices, ref StatusCode status)
        {
            devices = new List<DeviceInfo>();
            FieldFile field = FieldFile.Read();
            if (field != null && field.ReaderName != null && !FieldFile.IsPortName(field.ReaderName))
                devices.Add(new DeviceInfo { ID = SimulatedDeviceId, SerialNumber = field.ReaderName });
            status = StatusCode.OK;
            return true;
        }
    }

    public class FTDIUSBConnection
    {
        public FTDIUSBConnection(string serialNumber, int baudRate, FTDI.Data_Bits dataBits, FTDI.Parity parity, FTDI.Stop_Bits stopBits)
        {
            SerialNumber = serialNumber;
            BaudRate = baudRate;
            DataBits = dataBits;
            Parity = parity;
            StopBits = stopBits;
        }

        public string SerialNumber { get; private set; }
        public int BaudRate { get; private set; }
        public FTDI.Data_Bits DataBits { get; private set; }
        public FTDI.Parity Parity { get; private set; }
        public FTDI.Stop_Bits StopBits { get; private set; }
    }
}
