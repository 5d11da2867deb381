/*
 * Lists the scan states the main form can track, as a private nested enum.
 */
using System.Windows.Forms;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public partial class frmMain : Form
    {
        private enum ScanState : int
        {
            /// <summary>
            /// An unset ScanState defaults to zero, which is Idle.
            /// </summary>
            Idle = 0,
            Scanning = 1,
            Matched = 2,
            Mismatched = 3,
            Failed = 4
        }
    }
}
