/*
 * Manages the controller connection for the main form. It decides whether a connection may proceed
 * from the match state, saves and reopens the project before connecting, rejects old firmware and
 * tears the link down. It redraws every online or offline control from BaseCommService.IsOnline
 * and the controller status. Heartbeat events raised off the UI thread are passed to it with
 * Invoke. A System.Timers tick keeps live tracing registered for whichever logic editor is current
 * and reports a newly stopped run mode once. DisconnectLock.DisconnectProcessed makes teardown run
 * once, and _EasyTracLock serialises tracing changes between ticks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.Linq;
using System.Security.AccessControl;
using System.Diagnostics;

using NanoBaseComm;
using NanoProject;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using RenbeTo.NanoNavigator.Resources;
using Utilities;
using CommResources = NanoBaseComm.UI.Resources.Resources;

namespace RenbeTo.NanoNavigator
{
	public sealed partial class FrmMain : Form, IHost
	{
		#region Class Methods
		/// <summary>
		/// Returns false at the first failed check, after showing one message box for it. Normal
		/// checks compare project identity (Guid, BaseID), flowcharts, messages and missing
		/// modules. Any other check type skips all of these and enforces only hardware sufficiency.
		/// </summary>
		bool CheckConnectPermissives (PermissiveCheckType checkType)
		{
			if (!this._nanoLC.MatchState.Guid && checkType == PermissiveCheckType.Normal) {
				string message = RichText.Format (CommResources.nanoLC_Connect_DifferentProject);
				MessageBox.Show (message, CommResources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			if (!this._nanoLC.MatchState.BaseID && checkType == PermissiveCheckType.Normal) {
				string message = RichText.Format (CommResources.nanoLC_Connect_DifferentBase);
				MessageBox.Show (message, CommResources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			// Once hardware is insufficient the result is always false. An I/O count mismatch is
			// reported before missing modules, and if neither list is non-empty the method returns
			// false without showing a message.
			if (!this._nanoLC.MatchState.HWSufficient) {
				if (!this._nanoLC.MatchState.IOCounts) {
					// Builds the list inserted into the resource format string: one leading token,
					// then each entry wrapped in the same pair, so entries A and B give
					// "~t~bA~n~bB~n".
					StringBuilder outString = new StringBuilder ();
					outString.Append ("~t");
					for (int i = 0; i < this._nanoLC.MatchState.MismatchIOCountList.Count; i++) {
						outString.Append ("~b");
						outString.Append (this._nanoLC.MatchState.MismatchIOCountList[i]);
						outString.Append ("~n");
					}
					string message = string.Format (CommResources.nanoLC_Connect_MismatchIOCount, outString);
					MessageBox.Show (RichText.Format (message), CommResources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
				if (this._nanoLC.MatchState.MissingModuleList.Count > 0) {
					StringBuilder outString = new StringBuilder ();
					outString.Append ("~t");
					for (int i = 0; i < this._nanoLC.MatchState.MissingModuleList.Count; i++) {
						outString.Append ("~b");
						outString.Append (this._nanoLC.MatchState.MissingModuleList[i]);
						outString.Append ("~n");
					}
					string message = string.Format (CommResources.nanoLC_Connect_InsufficientHardware, outString);
					MessageBox.Show (RichText.Format (RichText.Format (message)), CommResources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				return false;
			}

			//We have cleared the critical checks.
			//Now, consider the non-critical

			//No Critical issues, but is the project open different? 
			//Ask the user to download rather than auto-launch
			if (checkType == PermissiveCheckType.Normal) {
				// These mismatches are treated as warnings rather than errors, yet they still
				// refuse the connection so the user downloads instead of running against different
				// logic.
				if (!this._nanoLC.MatchState.Flowcharts) {
					string message = RichText.Format (CommResources.nanoLC_Connect_ProjectMismatch_Flowcharts);
					MessageBox.Show (message, CommResources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
				if (!this._nanoLC.MatchState.Messages) {
					string message = RichText.Format (CommResources.nanoLC_Connect_ProjectMismatch_Messages);
					MessageBox.Show (message, CommResources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}

			// Reached only when the hardware is sufficient. The missing modules are listed in an
			// error box, but the method returns true, so the connection continues.
			if (this._nanoLC.MatchState.MissingModuleList.Count > 0 && checkType == PermissiveCheckType.Normal) {
				StringBuilder outString = new StringBuilder ();
				outString.Append ("~t");
				for (int i = 0; i < this._nanoLC.MatchState.MissingModuleList.Count; i++) {
					outString.Append ("~b");
					outString.Append (this._nanoLC.MatchState.MissingModuleList[i]);
					outString.Append ("~n");
				}
				string message = string.Format (CommResources.nanoLC_Connect_InsufficientHardware, outString);
				MessageBox.Show (RichText.Format (RichText.Format (message)), CommResources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return true;
			}
			return true;
		}

		/// <summary>
		/// Labels the caller generically in the trace output.
		/// </summary>
		private void DisconnectFromNanoLC ()
		{
			DisconnectFromNanoLC ("An Unidentified source.");
		}
		/// <summary>
		/// Sets the DisconnectProcessed flag inside the lock before any teardown. Any later call,
		/// from another thread or from the same thread during the steps below, then only traces and
		/// returns, so a heartbeat error and a user disconnect never tear down twice.
		/// </summary>
		private void DisconnectFromNanoLC (string disconnectSource)
		{
			lock (this._nanoLC.DisconnectLock) {
				if (this._nanoLC.DisconnectLock.DisconnectProcessed) {
					Tracer.NanoComTrace.TraceEvent (TraceEventType.Verbose, 0, disconnectSource + " called DisconnectFromNanoLC but nanoLC is already disconnected");
					return;
				} else {
					this._nanoLC.DisconnectLock.DisconnectProcessed = true;
					Tracer.NanoComTrace.TraceEvent (TraceEventType.Verbose, 0, disconnectSource + " called DisconnectFromNanoLC.");
				}

				// Monitoring is stopped while the link may still be open; the link is closed only
				// if it still reports connected.
				if (this.IsMonitoring) {
					StopDebugging (true);
				}
				if (this._nanoLC.Connected) {
					this._nanoLC.Disconnect ();
				}

				// Unsubscribing stops further heartbeat updates or error disconnects for this
				// session. Setting IsOnline to false makes UpdateControllerUIStatus below take its
				// offline branch.
				this._nanoLC.HeartBeatEvent -= new EventHandler<NanoHeartBeatEventArgs> (HeartBeat_EventHandler);
				this._nanoLC.HeartBeatErrorEvent -= new EventHandler<NanoHeartBeatEventArgs> (HeartBeatError_EventHandler);
				this.BaseCommService.IsOnline = false;

				Tracer.DebugEventsTrace.TraceEvent (TraceEventType.Verbose, 0, "FrmMain.DisconnectFrom NanoLC");

			}
			// The UI refresh, editor cleanup and state-change event run outside the lock, after
			// the teardown has been recorded.
			this.UpdateControllerUIStatus ();
			foreach (FrmLogicEditorBase session in this._LogicEditorSessions) {
				session.EasyTracCleanUp ();
				session.Invalidate (RedrawModes.All);
			}
			this.OnConnectionStateChanged (new ConnectionStateEventArgs (false));
			this.FrmMain_MdiChildActivate (null, null);

			// Errors gathered by the connection object during the session are shown once the UI is
			// already offline.
			if (this._nanoLC.Errors.HasErrors) {
				MessageBox.Show (this._nanoLC.Errors.ToFormattedList (), Nano_Resources.MsgBox_nanoLC_CommError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		private void DisconnectFromNanoMM ()
		{
			Tracer.DebugEventsTrace.TraceEvent (TraceEventType.Verbose, 0, "FrmMain.DisconnectFromNanoMM");
			this._nanoMM.Disconnect ();
			if (this._nanoMM.Errors.HasErrors) {
				MessageBox.Show (this._nanoMM.Errors.ToFormattedList (), Nano_Resources.MsgBox_nanoMM_CommError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// If QueryStatus fails, the method returns false and leaves the UI untouched. On success
		/// the controls are redrawn from the fresh Status.
		/// </summary>
		private bool GetNanoStatus ()
		{
			bool success = this._nanoLC.QueryStatus ();

			if (success == false) {
				return false;
			}
			this.UpdateControllerUIStatus ();

			return true;
		}

		/// <summary>
		/// Online, editing palettes are hidden when auto-hide is checked and disabled otherwise.
		/// Save/open, download, lock, password, verify and memory-module actions are off, and the
		/// monitor toggle shows as stop. Offline restores these, and run/lock indicators show as
		/// disabled.
		/// </summary>
		private void UpdateControllerUIStatus ()
		{
			if (this.BaseCommService.IsOnline) {
				if (this.mnuAutoHideBlockToolbar.Checked) {
					this._FlowchartBlockToolStrip.Visible = false;
					this.tsLadder.Visible = false;
				} else {
					this._FlowchartBlockToolStrip.Enabled = false;
					this.tsLadder.Enabled = false;
				}
				this.tsbtnSaveProject.Enabled = false;
				this.tsbtnOpenProject.Enabled = false;

				this.mnuMonitor.Enabled = true;
				this.mnuMonitor.Text = Nano_Resources.nanoLC_MonitorMenu_StopMonitoring;
				this.tsbtnMonitor.Enabled = true;
				this.tsbtnMonitor.Checked = true;
				this.tsbtnMonitor.Image = this._MainToolBarImages.Images[11];
				this.tsbtnMonitor.ToolTipText = Nano_Resources.ToolTip_ToolBar_StopMonitoring;

				StatusBar.Items["NanoConnectionStatus"].BackgroundImage = this.StatusBarImageList.Images[0];
				this.StatusBar.Items["NanoConnectionStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Connection_Connected;

				if (!this._nanoLC.Status.Locked) {
					// Run is enabled only in Stopped mode and Stop only in Running mode, so any
					// other mode disables both.
					this.mnuRun.Enabled = (this._nanoLC.Status.Mode == NanoModes.Stopped);
					this.mnuStop.Enabled = (this._nanoLC.Status.Mode == NanoModes.Running);
					this.tsbtnRun.Enabled = this.mnuRun.Enabled;
					this.tsbtnStop.Enabled = this.mnuStop.Enabled;

					if (this._nanoLC.Status.Mode == NanoModes.Running) {
						this.StatusBar.Items["NanoRunStatus"].BackgroundImage = this.StatusBarImageList.Images[4];
						this.StatusBar.Items["NanoRunStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Run_Running;
					} else {
						this.StatusBar.Items["NanoRunStatus"].BackgroundImage = this.StatusBarImageList.Images[3];
						this.StatusBar.Items["NanoRunStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Run_Stopped;
					}
				} else {
					this.mnuRun.Enabled = false;
					this.mnuStop.Enabled = false;
					this.tsbtnRun.Enabled = false;
					this.tsbtnStop.Enabled = false;
					this.StatusBar.Items["NanoRunStatus"].BackgroundImage = this.StatusBarImageList.Images[2];
					this.StatusBar.Items["NanoRunStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Run_Disabled;
				}

				this.mnuDownload.Enabled = false;
				this.mnuDownloadAndGo.Enabled = false;
				this.tsbtnDownloadAndGo.Enabled = false;
				this.mnuLockUnlock.Enabled = false;
				if (this._nanoLC.Status.Locked) {
					this.StatusBar.Items["NanoLockStatus"].BackgroundImage = this.StatusBarImageList.Images[7];
					this.StatusBar.Items["NanoLockStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Lock_Locked;
				} else {
					this.StatusBar.Items["NanoLockStatus"].BackgroundImage = this.StatusBarImageList.Images[6];
					this.StatusBar.Items["NanoLockStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Lock_Unlocked;
				}

				this.mnuSetPassword.Enabled = false;
				// Date and time can be set only on a real device that is not locked.
				this.mnuSetDateTime.Enabled = (this._nanoLC.Device != NanoDeviceTypes.nanoSimulator) && !this._nanoLC.Status.Locked;
				// The simulator item and button are enabled and checked only when the selected
				// device is the simulator.
				this.mnuSimulator.Enabled = this.SelectedDevice == NanoDeviceTypes.nanoSimulator;
				this.mnuSimulator.Checked = this.SelectedDevice == NanoDeviceTypes.nanoSimulator;
				this.tsbtnSimulator.Enabled = this.SelectedDevice == NanoDeviceTypes.nanoSimulator;
				this.tsbtnSimulator.Checked = this.SelectedDevice == NanoDeviceTypes.nanoSimulator;

				this.mnuNanoVerifyProgram.Enabled = false;
				this.mnuNanoMemoryModule.Enabled = false;
			} else {
				this._FlowchartBlockToolStrip.Enabled = true;
				this.tsLadder.Enabled = true;

				// Only the palette that matches the active editor type is made visible again. A
				// palette hidden by auto-hide for another editor type stays hidden.
				FrmLogicEditorBase actSession = this.ActiveMdiChild as FrmLogicEditorBase;
				if (actSession is FrmFlowChartEditor) {
					this._FlowchartBlockToolStrip.Visible = true;
				} else if (actSession is FrmLadderDiagramEditor) {
					this.tsLadder.Visible = true;
				}

				this.tsbtnSaveProject.Enabled = true;
				this.tsbtnOpenProject.Enabled = true;

				this.mnuMonitor.Enabled = true;
				this.mnuMonitor.Text = Nano_Resources.nanoLC_MonitorMenu_StartMonitoring;
				this.tsbtnMonitor.Enabled = true;
				this.tsbtnMonitor.Checked = false;
				this.tsbtnMonitor.Image = this._MainToolBarImages.Images[10];
				this.tsbtnMonitor.ToolTipText = Nano_Resources.ToolTip_ToolBar_StartMonitoring;

				this.StatusBar.Items["NanoConnectionStatus"].BackgroundImage = StatusBarImageList.Images[1];
				this.StatusBar.Items["NanoConnectionStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Connection_Disconnected;
				this.mnuRun.Enabled = true;
				this.mnuStop.Enabled = true;
				this.tsbtnRun.Enabled = true;
				this.tsbtnStop.Enabled = true;

				this.StatusBar.Items["NanoRunStatus"].BackgroundImage = StatusBarImageList.Images[2];
				this.StatusBar.Items["NanoRunStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Run_Disabled;
				this.mnuDownload.Enabled = true;
				this.mnuDownloadAndGo.Enabled = true;
				this.tsbtnDownloadAndGo.Enabled = true;
				this.mnuLockUnlock.Enabled = true;

				this.StatusBar.Items["NanoLockStatus"].BackgroundImage = this.StatusBarImageList.Images[5];
				this.StatusBar.Items["NanoLockStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Lock_Disabled;

				this.mnuSetPassword.Enabled = true;
				this.mnuSetDateTime.Enabled = true;
				this.mnuSimulator.Enabled = true;
				this.mnuSimulator.Checked = false;
				this.tsbtnSimulator.Enabled = true;
				this.tsbtnSimulator.Checked = false;

				this.mnuNanoVerifyProgram.Enabled = true;
				this.mnuNanoMemoryModule.Enabled = true;
			}
		}

		/// <summary>
		/// Copying the delegate to a local avoids a subscriber removing itself between the null
		/// check and the call.
		/// </summary>
		private void OnConnectionStateChanged (ConnectionStateEventArgs e)
		{
			EventHandler<ConnectionStateEventArgs> handler = this.ConnectionStateChangeEvent;
			if (handler != null) {
				handler (this, e);
			}
		}

		/// <summary>
		/// Returns true only when the project has no unsaved changes afterwards. The method saves a
		/// pending message edit and every changed chart, closes all editor sessions, saves the
		/// project if needed, then reopens the charts. A false result means the user cancelled the
		/// project save.
		/// </summary>
		private bool PreConnectProcessing ()
		{
			FrmLogicEditorBase curActiveSession = this.ActiveMdiChild as FrmLogicEditorBase;

			if (curActiveSession != null) {
				curActiveSession.ResetDrawMode ();
			}
			if (this._MessageEditor != null) {
				if (this._MessageEditor.HasPendingChange) {
				}
			}
			if (this._MessageEditor != null && this._MessageEditor.HasPendingChange) {
				this._MessageEditor.SaveOpenMessage ();
			}

			// With no open editors, the project save is requested unconditionally.
			if (this._LogicEditorSessions == null || this._LogicEditorSessions.Count == 0) {
				this.mnuFileSaveProject_Click (null, null);
			} else {
				FlowChart curActiveChart = null;

				if (curActiveSession != null)
					curActiveChart = curActiveSession.FlowChart;

				// The names of the other open charts are captured before the sessions are closed
				// so they can be reopened. The list is filled only when there is an active chart,
				// so with no active chart nothing is reopened.
				List<string> AllowEmptyFlowchartsNames = new List<string> ();
				foreach (FrmLogicEditorBase session in this._LogicEditorSessions) {
					if (curActiveChart != null && session.FlowChart.Name != curActiveChart.Name) {
						AllowEmptyFlowchartsNames.Add (session.FlowChart.Name);
					}
				}
				foreach (FrmLogicEditorBase session in this._LogicEditorSessions) {
					if (session.FlowChart.ChangesMade) {
						session.Save ();
					}
				}
				this.TerminateAllLogicEditorSessions ();
				// Charts are saved first, because chart saves can leave project-level changes that
				// this save then writes.
				if (this._Project.ChangesMade == ChangeTypes.Changes) {
					this.mnuFileSaveProject_Click (null, null);
				}
				foreach (string chartName in AllowEmptyFlowchartsNames) {
					this.OpenChart (chartName);
				}
				// The previously active chart is reopened after the others.
				if (curActiveChart != null) {
					this.OpenChart (curActiveChart.Name);
				}
			}
			if (this._Project.ChangesMade == ChangeTypes.Changes) {
				//Project save was cancelled by the user
				return false;
			}

			return true;
		}

		private bool CheckFirmwareCompatibility ()
		{
			// Versions are compared as major*100+minor, so 2.5 gives 205 and 3.1 gives 301, and
			// 205 < 301 means too old. The ordering holds while minor revisions stay below 100.
			int minRequired = NanoConfig.MinRequiredFW_MajorRev * 100 + NanoConfig.MinRequiredFW_MinorRev;
			int current = this._nanoLC.Revision.BaseFW_MajorRev * 100 + this._nanoLC.Revision.BaseFW_MinorRev;
			if (current < minRequired) {
				// The disconnect happens before the message, so the UI is already offline while
				// the warning is shown.
				DisconnectFromNanoLC ();
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				string message = string.Format (Nano_Resources.nanoLC_Download_MismatchFirmwareRevision, NanoConfig.MinRequiredFW_MajorRev, NanoConfig.MinRequiredFW_MinorRev);
				MessageBox.Show (message, CommResources.MsgBox_nanoLC_Download, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}
		#endregion

		#region Event Handlers
		//delegates so that HeartBeat Error event handler can run on the UI thread;
		private delegate void HeartBeatErrorDelegate ();
		/// <summary>
		/// Runs on the UI thread through the delegate below.
		/// </summary>
		private void HeartBeatError ()
		{
			DisconnectFromNanoLC ("FrmMain.HeartBeatError");
		}
		private void HeartBeatError_EventHandler (Object sender, NanoHeartBeatEventArgs e)
		{
			// Invoke is synchronous, so the heartbeat thread waits until the disconnect has
			// finished on the UI thread.
			this.Invoke ((HeartBeatErrorDelegate)HeartBeatError);
		}

		//delegates so that HeartBeat Warning event handler can run on the UI thread;
		private delegate void HeartBeatWarningDelegate ();
		private void HeartBeat ()
		{
			this.UpdateControllerUIStatus ();
		}
		private void HeartBeat_EventHandler (Object sender, NanoHeartBeatEventArgs e)
		{
			// Skipped once the form is disposed, because Invoke on a disposed control throws.
			if (!this.IsDisposed)
				this.Invoke ((HeartBeatWarningDelegate)HeartBeat);
		}
		#endregion

		/// <summary>
		/// An update interval of 0 turns tracing off but still reports success, and the timer is
		/// never started. If an editor is selected, its chart is registered by execution order. A
		/// failed registration clears the session, stops debugging and returns false.
		/// </summary>
		private bool EasyTrac_Start ()
		{
			Tracer.DebugEventsTrace.TraceEvent (TraceEventType.Verbose, 0, "FrmMain.EasyTrac_Start");
			if (App.Config_EasyTracUpdateInterval == 0) {
				return true;
			}
			if (this._CurrentEasyTracSession != null) {
				FlowChart chart = this._CurrentEasyTracSession.FlowChart;
				if (!this._nanoLC.AddEasyTracFlowchart (chart.ExecutionOrder)) {
					this._CurrentEasyTracSession = null;
					this.StopDebugging (true);
					return false;
				}
				this._CurrentEasyTracSession.EasyTracStart ();
			}
			// Making previous equal to current means the first tick sees no change and does not
			// register the chart a second time.
			this._PreviousEasyTracSession = this._CurrentEasyTracSession;
			this._EasyTracTimer.Enabled = true;
			return true;
		}

		/// <summary>
		/// Disabling the timer first keeps a tick from re-registering charts during the stop.
		/// </summary>
		private void EasyTrac_Stop ()
		{
			Tracer.DebugEventsTrace.TraceEvent (TraceEventType.Verbose, 0, "FrmMain.EasyTrac_Stop");
			this._EasyTracTimer.Enabled = false;
			if (this._CurrentEasyTracSession != null) {
				this._CurrentEasyTracSession.EasyTracStop ();
				// With errors pending, the method returns here and skips the reset of the session
				// fields and the editor cleanup.
				if (this._nanoLC.Errors.HasErrors) {
					// don't stop it cause that will generate another error
					return;
				}
				if (!this._nanoLC.RemoveEasyTracFlowchart (this._CurrentEasyTracSession.FlowChart.ExecutionOrder)) {
					this.StopDebugging (true);
				}
			}
			this._CurrentEasyTracSession = null;
			this._PreviousEasyTracSession = null;
			foreach (FrmLogicEditorBase session in this._LogicEditorSessions) {
				session.EasyTracCleanUp ();
			}
		}

		/// <summary>
		/// Runs on a timer thread. Under _EasyTracLock, a change of the current editor moves
		/// tracing from the previous chart to the current one, then the current editor is
		/// refreshed. Outside the lock, a newly stopped run mode is reported once.
		/// </summary>
		void EasyTrac_TimerTick (object sender, ElapsedEventArgs e)
		{
			Tracer.DebugEventsTrace.TraceEvent (TraceEventType.Verbose, 0, "FrmMain.EasyTrac_TimerTick");

			lock (this._EasyTracLock) {
				if (!this.IsMonitoring) { return; }

				// The current session can be changed elsewhere between ticks, so the difference
				// from the previous one is what triggers re-registration.
				if (this._CurrentEasyTracSession != this._PreviousEasyTracSession) {
					if (this._PreviousEasyTracSession != null) {
						if (!this._nanoLC.RemoveEasyTracFlowchart (this._PreviousEasyTracSession.FlowChart.ExecutionOrder)) {
							this.StopDebugging (true);
							return;
						}
						// Cleared right after a successful removal, so a failure when adding the
						// current chart leaves the fields unequal and the swap is retried.
						this._PreviousEasyTracSession = null;
					}
					if (this._CurrentEasyTracSession != null) {
						FlowChart chart = this._CurrentEasyTracSession.FlowChart;
						if (!this._nanoLC.AddEasyTracFlowchart (chart.ExecutionOrder)) {
							this.StopDebugging (true);
							return;
						}
					}
					this._PreviousEasyTracSession = this._CurrentEasyTracSession;
				}

				// Updates are skipped while the monitor view is scrolling. A failed update stops
				// both tracing and debugging.
				if (this._CurrentEasyTracSession != null && !this._MonitorForm.IsScrolling) {
					if (!this._CurrentEasyTracSession.EasyTracUpdate ()) {
						this.EasyTrac_Stop ();
						this.StopDebugging (true);
					}
				}
			}
			bool setDateTime = false;
			// Fires only on the change from None to a stop reason. For example, None then
			// BadBattery shows one message; on the next tick both values are BadBattery and
			// nothing is shown.
			if (this._LastStoppedMode == NanoStoppedModes.None && this._nanoLC.Status.StoppedMode != NanoStoppedModes.None) {
				//display a message box
				string message = string.Empty;
				switch (this._nanoLC.Status.StoppedMode) {
					case NanoStoppedModes.WrongIO:
						message = Nano_Resources.nanoLC_Stopped_Run_WrongIO;
						break;
					case NanoStoppedModes.InvalidDateTime:
						message = Nano_Resources.nanoLC_Stopped_Run_InvalidDateTime;
						break;
					case NanoStoppedModes.BadBattery:
						message = Nano_Resources.nanoLC_Stopped_Run_BadBattery;
						break;
					case NanoStoppedModes.WrongOpPanel:
						message = Nano_Resources.nanoLC_Stopped_Run_WrongOpPanel;
						break;
					case NanoStoppedModes.WrongComMod:
						message = Nano_Resources.nanoLC_Stopped_Run_WrongComMod;
						break;
					case NanoStoppedModes.BadRetMem:
						message = Nano_Resources.nanoLC_Stopped_Run_BadRetMem;
						break;
				}
				this._LastStoppedMode = this._nanoLC.Status.StoppedMode;
				this.UpdateControllerUIStatus ();
				// Only the invalid date/time reason offers OK/Cancel, and OK requests the
				// date-time dialog afterwards.
				if (message == Nano_Resources.nanoLC_Stopped_Run_InvalidDateTime) {
					DialogResult result = MessageBox.Show (RichText.Format (message), Nano_Resources.MsgBox_nanoLC_RunStop, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
					setDateTime = result == DialogResult.OK;
				} else {
					MessageBox.Show (RichText.Format (message), Nano_Resources.MsgBox_nanoLC_RunStop, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			this._LastStoppedMode = this._nanoLC.Status.StoppedMode;

			// The early returns inside the lock skip this line, so a failed add or remove, or a
			// stopped monitor, leaves the timer state as it was.
			this._EasyTracTimer.Enabled = true;

			// BeginInvoke posts the date-time dialog to the UI thread without blocking this tick.
			if (setDateTime) {
				EventHandler handler = new EventHandler (mnuSetDateTime_Click);
				this.BeginInvoke (handler, new object[] { this, new EventArgs () });
			}
		}
	}
}
