/*
 * Runs a pallet verification screen: a badge is checked against a pattern and the core client, a
 * scan is started, and each batch of RFID reads is matched against a PalletGroup. New serial
 * numbers go into sessionTags and the pallet group, and each item code gets one grid row. Every
 * accepted tag flashes the indicator and sends an observation. The scan state, sessionTags,
 * palletGroup and rowIndex are shared across these handlers. OnFormLoad must build palletGroup
 * before any read is processed, and reads only count after OnStartClicked sets the Scanning state.
 */
using System;
using static Tl50UsbDotNet.Tl50UsbDotNet;
using NorthernApex.RFID.ThingMagic;
using NorthernApex.RFID.EPCglobal.TDS;
using NorthernApex.RFID.ThingMagic.C1G2;
using NorthernApex.CabineTRACK.CWS.Comm;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using NorthernApex.CabineTRACK.AWC;
using NorthernApex.Logger;
using Singletons;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Returns true only when the text is not blank, the trimmed text matches the pattern from
        /// the string table, and BadgeRead succeeds. Every other case returns false without logging
        /// why.
        /// </summary>
        private bool TryAuthenticate(Control control)
        {
            if(string.IsNullOrWhiteSpace(control.Text))
            {
                return false;
            }

            // Trimming first means whitespace around a scanned badge affects neither the pattern
            // match nor the lookup.
            string userBadgeStr = control.Text.Trim();
            Logger.Log((LogLevel)ResourceBlob.ReadInt32(808), string.Format(StringTable.ReadString(2230), userBadgeStr));
            if(Regex.IsMatch(userBadgeStr, StringTable.ReadString(2273)))
            {
                // BadgeRead assigns currentUser through its out argument whatever it returns, so
                // the field never keeps the previous user after this call.
                currentUser = null;
                var updated = false;
                var updatedWhen = DateTime.MinValue;
                if(coreClient.BadgeRead(userBadgeStr, out currentUser, out updated, out updatedWhen))
                {
                    Logger.Log(LogLevel.DEBUG, string.Format("CWS User {0} - {1} loaded.", currentUser.EmployeeNumber, currentUser.EmployeeName));
                    return true;
                }
            }
            return false;
        }
        private void OnResetClicked(object sender, EventArgs e)
        {
            ResetScreen();
        }
        /// <summary>
        /// Empties the grid and sessionTags and creates a fresh PalletGroup before the state goes
        /// Idle, so the first scan starts from an empty pallet.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            ClearTagGrid();
            sessionTags.Clear();
            palletGroup = new PalletGroup();
            coreClient.UpdateStatus(ResourceBlob.ReadInt32(828) != 0, ResourceBlob.ReadInt32(832) != 0, reader.IsConnected);
            SetScanState(ScanState.Idle);
            UpdatePalletCount();
            mainTabs.SelectedIndex = ResourceBlob.ReadInt32(840);
            reader.SetMode(ResourceBlob.ReadInt32(844));
            Activate();
        }
        /// <summary>
        /// The reader command and tab switch happen first. ProcessTagReads ignores reads until the
        /// state is Scanning.
        /// </summary>
        private void OnStartClicked(object sender, EventArgs e)
        {
            reader.SendCommand(ResourceBlob.ReadInt32(848));
            mainTabs.SelectedIndex = ResourceBlob.ReadInt32(852);
            SetScanState(ScanState.Scanning);
        }
        /// <summary>
        /// Logs the user out and returns to Idle. It leaves sessionTags, the grid rows and
        /// palletGroup as they are; in this code only OnFormLoad clears them.
        /// </summary>
        private void ResetScreen()
        {
            SetScanState(ScanState.Idle);
            mainTabs.SelectedIndex = ResourceBlob.ReadInt32(864);
            EmployeeNameLabel.Text = null;
            badgeControl.LogOutUser();
            BadgeTextBox.Text = "";
            errorProvider.Clear();
            UpdateReaderState();
            ActionPanel.Enabled = ResourceBlob.ReadInt32(868) != 0;
            coreClient.UpdateStatus(ResourceBlob.ReadInt32(872) != 0, ResourceBlob.ReadInt32(876) != 0, IsCaptureEnabled);
        }
        /// <summary>
        /// Clears both together because rowIndex holds grid row positions. Stale entries would make
        /// ProcessItemCode write into rows that no longer exist.
        /// </summary>
        private void ClearTagGrid()
        {
            TagGrid.Rows.Clear();
            rowIndex.Clear();
        }
        /// <summary>
        /// Only stores the state. Callers handle the reader, the light and the tab themselves.
        /// </summary>
        private void SetScanState(ScanState state)
        {
            scanState = state;
        }
        private void UpdateReaderState()
        {
            reader.Refresh();
            if(scanState == ScanState.Matched)
            {
                reader.Refresh();
            }
        }
        /// <summary>
        /// Handles one batch in order. Example: in a batch of three new tags where AddTag rejects
        /// the second, the first gets a grid row, an observation and a flash. The second sets the
        /// state to Mismatched and the method returns, so the third is never looked at.
        /// </summary>
        private void ProcessTagReads(List<RFIDTag> tags)
        {
            bool mismatch = false;
            // Reads that arrive in any state other than Scanning are dropped. After a mismatch,
            // later batches are ignored until Start is pressed again.
            if(scanState != ScanState.Scanning)
            {
                return;
            }

            foreach(var tag in tags)
            {
                string tagStatus = null;
                string itemCode = null;
                // A serial number already in the session is not checked against the group again.
                // Only a repeat read of a record flagged as expired can raise a mismatch here.
                if(sessionTags.ContainsKey(tag.SerialNumber))
                {
                    TagRecord currentTagRecord = sessionTags[tag.SerialNumber];
                    if(currentTagRecord.IsExpired)
                    {
                        // For an expired repeat, an AWC tag only flashes the indicator, while any
                        // other encoding counts as a mismatch.
                        if(currentTagRecord.EPCData is IAWCTag)
                        {
                            indicatorLight.FlashOn((Color)ResourceBlob.ReadInt32(888), ResourceBlob.ReadInt32(892));
                        }
                        else
                        {
                            mismatch = true;
                        }
                    }
                    // Every repeat read is marked Duplicate, expired or not.
                    currentTagRecord.Status = TagRecord.TagStatus.Duplicate;
                }
                else
                {
                    // The serial is recorded before AddTag runs, so a tag that AddTag rejects is
                    // still treated as a repeat when it is read again.
                    sessionTags.Add(tag.SerialNumber, new TagRecord(tag.EPCData));
                    if(palletGroup.AddTag(tag.EPCData, ref tagStatus, ref itemCode))
                    {
                        ProcessItemCode(itemCode);
                        RecordObservation(tag.EPCData);
                        indicatorLight.FlashOn((Color)ResourceBlob.ReadInt32(904), ResourceBlob.ReadInt32(908));
                    }
                    else
                    {
                        mismatch = true;
                    }
                }
                // The count is refreshed after each tag, so it includes tags up to and including
                // the one that mismatched.
                UpdatePalletCount();
                // Stops the reader, lights the segment solid and switches tab, then returns so the
                // rest of the list goes unprocessed.
                if(mismatch)
                {
                    SetScanState(ScanState.Mismatched);
                    reader.SendCommand(ResourceBlob.ReadInt32(920));
                    indicatorLight.SetSegmentSolid((Color)ResourceBlob.ReadInt32(924));
                    mainTabs.SelectedIndex = ResourceBlob.ReadInt32(928);
                    return;
                }
            }
        }
        /// <summary>
        /// Each item code gets one grid row. A repeat read only rewrites the quantity cell of the row
        /// stored in rowIndex.
        /// </summary>
        private void ProcessItemCode(string itemCode)
        {
            // For a known item the cell shows palletGroup's current quantity rather than adding
            // one to the old cell value.
            if(rowIndex.ContainsKey(itemCode))
            {
                DataGridViewCell cell = TagGrid.Rows[rowIndex[itemCode]].Cells[ResourceBlob.ReadInt32(932)];
                int quantity = palletGroup.GetPalletLineItem(itemCode).Qty;
                cell.Value = quantity.ToString();
            }
            else
            {
                // The default description and quantity are replaced by the CWS description when
                // RFIDRead succeeds and by the line item's quantity when the line item exists.
                string description = StringTable.ReadString(2343);
                int quantity = ResourceBlob.ReadInt32(936);
                PalletLineItem lineItem = palletGroup.GetPalletLineItem(itemCode);
                CWSRFIDRecord rfidRecord = null;
                var updated = false;
                var updatedWhen = DateTime.MinValue;
                if(coreClient.RFIDRead(itemCode, out rfidRecord, out updated, out updatedWhen))
                {
                    description = rfidRecord.Description;
                }
                if(lineItem != null)
                {
                    quantity = lineItem.Qty;
                }
                // The array length and column positions come from the resource blob and must match
                // the grid's column layout.
                var values = new object[ResourceBlob.ReadInt32(944)];
                values[ResourceBlob.ReadInt32(948)] = itemCode;
                values[ResourceBlob.ReadInt32(952)] = description;
                values[ResourceBlob.ReadInt32(956)] = quantity;
                int index = TagGrid.Rows.Add(values);
                // The row index that Rows.Add returns is kept, so later reads of this item code
                // update this row.
                rowIndex.Add(itemCode, index);
            }
            TagGrid.Refresh();
        }
        /// <summary>
        /// Any keystroke clears the badge error. The configured key also clears all errors and
        /// moves focus to the reset button.
        /// </summary>
        private void OnBadgeKeyPress(object sender, KeyPressEventArgs e)
        {
            errorProvider.SetError(BadgeTextBox, string.Empty);
            if(e.KeyChar == ResourceBlob.ReadInt32(960))
            {
                errorProvider.Clear();
                resetButton.Focus();
            }
        }
        private void OnRunNumberKeyPress(object sender, KeyPressEventArgs e)
        {
            errorProvider.SetError(LicensePlateTextBox, string.Empty);
            if(e.KeyChar == ResourceBlob.ReadInt32(964))
            {
                errorProvider.Clear();
                resetButton.Focus();
            }
        }
        private void OnFormValidated(Control control, bool isValid, string message)
        {
            errorProvider.SetError(control, isValid ? string.Empty : message);
        }
        /// <summary>
        /// Stamps the local time and an empty string, takes the remaining values from the resource
        /// blob, and then passes the observation to the overload that fills in the context.
        /// </summary>
        private void RecordObservation(EPCEncoding encoding)
        {
            TagObservation observation = new TagObservation(DateTime.Now, encoding, "", ResourceBlob.ReadInt32(968), ResourceBlob.ReadInt32(972), (TagObservation.ObservationType)ResourceBlob.ReadInt32(976));
            RecordObservation(observation);
        }
        /// <summary>
        /// Warehouse and run number are always overwritten. UserId is set only while a user is
        /// logged in and otherwise keeps what the constructor gave it.
        /// </summary>
        private void RecordObservation(TagObservation observation)
        {
            observation.Warehouse = App.Configuration.Warehouse;
            observation.RunNumber = badgeControl.CurrentStationNumber;
            if(badgeControl.CurrentUser != null)
            {
                observation.UserId = badgeControl.CurrentUser.EmployeeNumber.ToString();
            }
            coreClient.SendObservation(observation);
        }
        /// <summary>
        /// Going Idle here makes any reads that arrive during shutdown get ignored by
        /// ProcessTagReads.
        /// </summary>
        private void OnReaderClosing(object sender, EventArgs e)
        {
            SetScanState(ScanState.Idle);
            indicatorLight.SetSegmentOff();
            mainTabs.SelectedIndex = ResourceBlob.ReadInt32(984);
            reader.SetMode(ResourceBlob.ReadInt32(988));
        }
        /// <summary>
        /// Components are released only on the disposing path, and base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
