/*
 * Keeps the main form's status bar, settings menu and login screen in step with the core client,
 * the RFID reader and the badge control. Core-client and badge-inactivity events can arrive off
 * the UI thread, so each handler re-posts itself with BeginInvoke before touching controls, then
 * refreshes the connection label. The Options item is gated by an admin badge check, and after the
 * dialog closes it reapplies logging level, database schema and reader settings that changed. The
 * remaining helpers redraw the status labels, save and restore the window position, and switch the
 * form into the logged-in state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CabineTrack.Talvonia.WarehouseRFIDVerification.Properties;
using NorthernApex.CabineTRACK.CWS.Comm;
using NorthernApex.Logger;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
		#region ----------------------------------- CCC EVENTS -----------------------------------
		private void OnConnectionStatusChanged(object sender, bool isConnected)
		{
			try
			{
				// Off the UI thread the call is queued to the form's thread with the same
				// arguments and this pass returns, so the body below runs only on the UI thread.
				if (InvokeRequired)
				{
					BeginInvoke(new CoreClientControl.ConnectionStatusChangedDelegate(OnConnectionStatusChanged), new[] { sender, isConnected });
					return;
				}
				// Gaining a connection moves the view off tab 0 to tab 1. Losing it leaves the tab
				// unchanged and only updates the label.
				if (isConnected)
				{
					if (mainTabs.SelectedIndex == 0)
						mainTabs.SelectedIndex = 1;
				}
				UpdateConnectionStatus();
			}
			catch (Exception ex)
			{
				Logger.Log(LogLevel.Error, Resources.frmMain_CCC_ConnectionStatusChanged_ + ex);
			}

		}
		
		private void OnTagObservationSent(object sender, int numSent)
		{
			try
			{
				// The count in the event is not shown; the label re-reads the pending total from
				// the core client instead.
				if (InvokeRequired)
				{
					BeginInvoke(new CoreClientControl.TagObservationSentDelegate(OnTagObservationSent),
								new[] { sender, numSent });
				}
				else
				{
					UpdateConnectionStatus();
				}
			}
			catch (Exception ex)
			{
				Logger.Log(LogLevel.Error, Resources.frmMain_CCC_TagObservationSent + ex);
			}
		}

		private void OnTagObservationStored(object sender, int numStored)
		{
			try
			{
				if (InvokeRequired)
				{
					BeginInvoke(new CoreClientControl.TagObservationStoredDelegate(OnTagObservationStored),
					            new[] {sender, numStored});
				}
				else
				{
					UpdateConnectionStatus();
				}
			}
			catch (Exception ex)
			{
				Logger.Log(LogLevel.Error, Resources.frmMain_CCC_TagObservationStored_ + ex);
			}
		}
		#endregion CCC EVENTS


		#region -- Private routines --


		private void OnBadgeInactivity(BadgeControl sender)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new BadgeControl.InactivityDelegate(OnBadgeInactivity), new object[] { sender });
				return;
			}

			// Badge inactivity resets the screen, and the reset is queued to the UI thread when
			// raised elsewhere.
			ResetScreen();
		}
		#region Menu event handlers

		 void ShowSettingsMenu( object sender, EventArgs e )
		 {
			 // Opens the drop-down 35 pixels below the button's top-left corner, converted to
			 // screen coordinates.
			 SettingsMenu.Show( SettingsButton.PointToScreen( new Point( 0, 35 ) ), ToolStripDropDownDirection.BelowRight );
		 }

		 void OpenOptions( object sender, EventArgs e )
		 {
			 if ( !VerifyPassword( App.Configuration.AllowedAdminBadges ) )
				 return;

			 // The dialog gets the reader and whether a scan is running, which is anything other
			 // than Idle.
			 var frmOption = new frmOptions( reader, scanState != ScanState.Idle );
			 try
			 {
				 // These values are saved before the dialog opens so that only settings the user
				 // actually changed cause a reload or a schema switch.
				 var originalVerboseLogging = App.Configuration.VerboseLoggingEnabled;
				 var originalDbSchema = App.Configuration.SQLInitialCatalog;
				 frmOption.ShowDialog();

				 if ( originalVerboseLogging != App.Configuration.VerboseLoggingEnabled )
				 {
					 // The configuration is read again before the logger's minimum level is
					 // chosen: Debug when verbose logging is on, Info otherwise.
					 App.Configuration.Read();

					 if ( App.Configuration.VerboseLoggingEnabled )
					 {
						 Logger.SetMinimumLevel( new LogFilter( LogLevel.Debug ) );
					 }
					 else
					 {
						 Logger.SetMinimumLevel( new LogFilter( LogLevel.Info ) );
					 }
					 Logger.Log( LogLevel.Info,
								 "Reloaded configuration after changing to a {0} backhaul.",
								 App.Configuration.VerboseLoggingEnabled ? "3-pair" : "1-pair" );
				 }

				 if ( originalDbSchema != App.Configuration.SQLInitialCatalog )
					 coreClient.ChangeSchema( App.Configuration.SQLInitialCatalog, App.GetConnectionString() );

				 if ( reader.IsConfigured )
				 {
					 // A configured reader is released when capture is off or its serial number no
					 // longer matches the configured one.
					 if ( !IsCaptureEnabled || reader.SerialNumber != App.Configuration.RG900_SerialNumber )
					 {
						 ReleaseRfidReader();
					 }
				 }

				 // IsConfigured is read again here rather than reusing the earlier result, so it
				 // reflects any change ReleaseRfidReader made.
				 if ( !reader.IsConfigured )
				 {
					 InitializeRfidReader();
				 }

				 reader.TxPower = App.Configuration.RG900_TxPower_dBm;
			 }
			 finally
			 {
				 // The dialog is disposed even if applying a setting throws.
				 if ( frmOption != null )
					 frmOption.Dispose();
			 }
		 }

		 void ShowAboutBox( object sender, EventArgs e )
		 {
			  frmAbout.ShowAbout( this );
		 }


        #endregion Menu event handlers

		private bool VerifyPassword( string allowedBadges )
		{
			var passwordAccepted = false;
			var frmEnterPswd = new frmEnterPassword();
			try
			{
				// Cancelling the dialog returns false without a message. Only an OK with a listed
				// badge returns true.
				if ( frmEnterPswd.ShowDialog() == DialogResult.OK )
				{
					if ( IsBadgeInList( allowedBadges, frmEnterPswd.Password ) )
					{
						passwordAccepted = true;
					}
					else
					{
						MessageBox.Show( Resources.frmMain_AccessDenied,
										Resources.frmMain_AccessDeniedCaption,
										MessageBoxButtons.OK,
										MessageBoxIcon.Stop );
					}
				}
			}
			finally
			{
				frmEnterPswd?.Dispose();
			}
			return passwordAccepted;
		}

		private static bool IsBadgeInList( string allowedBadges, string badge )
		{
			if ( string.IsNullOrWhiteSpace( allowedBadges ) || string.IsNullOrWhiteSpace( badge ) )
				return false;

			// Matches whole tokens only: a hit counts when its neighbours are string edges or
			// non-alphanumeric characters. For "1234,5678", badge "234" is found at 1 after '1',
			// so it is rejected and the search from 2 finds nothing. Badge "5678" is found at 5
			// after ',' and ends at length 9, so it is accepted.
			var index = allowedBadges.IndexOf( badge, StringComparison.Ordinal );
			while ( index >= 0 )
			{
				var end = index + badge.Length;
				if ( ( index == 0 || !char.IsLetterOrDigit( allowedBadges[index - 1] ) ) &&
				     ( end == allowedBadges.Length || !char.IsLetterOrDigit( allowedBadges[end] ) ) )
					return true;
				index = allowedBadges.IndexOf( badge, index + 1, StringComparison.Ordinal );
			}
			return false;
		}

		private void UpdateConnectionStatus()
		{
			bool coreStatusIsOk = false;
			int pending = 0;
			// With no core client the label shows Not OK and no pending count.
			if ( coreClient != null )
			{
				coreStatusIsOk = coreClient.IsConnected;
				pending = coreClient.PendingTagObservations;
			}

			string statusText = "Core Tunnel: " + ( coreStatusIsOk ? "OK" : "Not OK" );
			// The pending count is appended only when observations are waiting.
			if ( pending > 0 )
			{
				statusText += Resources.frmMain_UpdateCoreStatus_ + pending;
			}
			ConnectionStatusLabel.Text = statusText;
			ConnectionStatusLabel.ForeColor = coreStatusIsOk ? Color.Black : Color.White;
			ConnectionStatusLabel.BackColor = coreStatusIsOk ? Color.LimeGreen : Color.Red;
		}

        /// <summary>
        /// UpdateReaderStatus: updates the status label with current info.
        /// </summary>
        private void UpdateReaderStatus()
		{
			bool rfidReaderIsOK = false;
			// A null reader is shown as Not OK.
			if ( reader != null )
			{
				rfidReaderIsOK = reader.IsConnected;
			}
			string statusString = "RFID Reader: " + ( rfidReaderIsOK ? "OK" : "Not OK" );
			ReaderStatusLabel.Text = statusString;
			ReaderStatusLabel.ForeColor = rfidReaderIsOK ? Color.Black : Color.White;
			ReaderStatusLabel.BackColor = rfidReaderIsOK ? Color.LimeGreen : Color.Red;
		}

		private void UpdatePalletCount()
		{
			int palletCount = palletGroup.TotalQty;
			// "N0" adds group separators and no decimals, so 1234 shows as "1,234" in an en-US
			// culture.
			PalletCountLabel.Text = palletCount.ToString( "N0" );
		}

		private void SaveWindowState()
		{
			if ( WindowState == FormWindowState.Normal )
			{
				// When the form is minimized or maximized, Location is not its normal position, so
				// RestoreBounds is saved instead. The next start then places the normal-size
				// window there.
				App.Configuration.Location = Location;
			}
			else
			{
				App.Configuration.Location = RestoreBounds.Location;
			}
			App.Configuration.WindowState = WindowState;
			// Write persists the position and state, so the saved values are not lost when the
			// form closes.
			App.Configuration.Write();
		}

		private void EnsureVisibleOnScreen()
		{
			Point savedLocation = App.Configuration.Location;
			// An empty point, or one on no attached screen, counts as no saved position, so the form
			// keeps its default location.
			if ( !savedLocation.IsEmpty && Screen.FromPoint( savedLocation ).WorkingArea.Contains( savedLocation ) )
			{
				Location = App.Configuration.Location;
			}
		}

		private void OnLicensePlateValidated( object sender, EventArgs e )
		{
			// The current badge text is passed before ApplyLoginState clears the box.
			ApplyLoginState( BadgeTextBox.Text, false );
		}

		private void ApplyLoginState( string badge, bool isRetry )
		{
			// Both currentUser and coreClient are dereferenced here without null checks. Unlike
			// the status updaters, this method expects both to be set before login.
			badgeControl.LogInUser( currentUser, LicensePlateTextBox.Text );
			BadgeTextBox.Text = "";
			EmployeeNameLabel.Text = currentUser.EmployeeName;
			mainTabs.SelectedIndex = 2;
			ActionPanel.Visible = true;
			coreClient.SetUserOptions( true, true, true );
			indicatorLight.SetSegmentOff();
		}
		#endregion // Private routines
	}
}
