/*
 * Entry point that enables visual styles and sets the text-rendering default before any form
 * exists, then runs frmMain until it closes.
 */
using System;
using System.Windows.Forms;
using CabineTrack.Talvonia.WarehouseRFIDVerification;

namespace Singletons
{
    internal static class Launcher
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
