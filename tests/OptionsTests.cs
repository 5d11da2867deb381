using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using CabineTrack.Talvonia.WarehouseRFIDVerification;
using Xunit;
using Xunit.Abstractions;

namespace WarehouseRFIDVerification.Tests
{
    public class OptionsTests
    {
        readonly ITestOutputHelper log;
        public OptionsTests(ITestOutputHelper o) { Station.Ensure(); log = o; }

        [Fact]
        public void Probe()
        {
            Station.Field(Station.SampleTags);
            var reader = MXeControl.GetDefaultMXeControl();
            var st = reader.Initialize();
            log.WriteLine("init " + st);
            Assert.True(Station.PumpUntil(() => reader.IsConnected, 10000));
            Exception thread = null;
            ThreadExceptionEventHandler h = (s, e) => thread = e.Exception;
            Application.ThreadException += h;
            var form = new frmOptions(reader, false);
            try
            {
                try { form.Show(); log.WriteLine("show returned"); }
                catch (Exception e) { log.WriteLine("show threw " + e); }
                Station.PumpUntil(() => false, 500);
                log.WriteLine("thread ex " + thread);
                log.WriteLine("link " + form.VersionLink.Text + " loc " + form.LocationTextBox.Text + " ports " + string.Join(",", form.PortComboBox.Items.Cast<object>()));
                log.WriteLine("ports " + string.Join(",", System.IO.Ports.SerialPort.GetPortNames()));
                log.WriteLine("timeout '" + form.TimeoutTextBox.Text + "' remote '" + form.RemotePortTextBox.Text + "'");
                var boxes = Station.Answering(() => form.SaveButton.PerformClick());
                log.WriteLine("save boxes: " + string.Join(" | ", boxes) + " dr " + form.DialogResult);
                form.AllowRemoteCheckBox.Checked = true;
                boxes = Station.Answering(() => form.SaveButton.PerformClick());
                log.WriteLine("save2 boxes: " + string.Join(" | ", boxes) + " dr " + form.DialogResult);
                form.RemotePortTextBox.Text = "127.0.0.1,1";
                var t0 = DateTime.Now;
                boxes = Station.Answering(() => form.LockButton.PerformClick());
                log.WriteLine("test boxes: " + string.Join(" | ", boxes) + " in " + (DateTime.Now - t0));
                log.WriteLine("date " + form.datePicker.Value + " min " + form.datePicker.MinDate + " max " + form.datePicker.MaxDate);
            }
            finally
            {
                Application.ThreadException -= h;
                form.Dispose();
                reader.Destroy();
                Assert.Fail("dump");
            }
        }
    }
}
