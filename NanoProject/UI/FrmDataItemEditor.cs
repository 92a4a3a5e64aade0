using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using Utilities;

using NanoProject.UI.CustomControls;
using NanoProject.UI.Resources;

namespace NanoProject.UI
{
	/// <summary>
	/// Data item editor
	/// </summary>
	public sealed partial class FrmDataItemEditor : Form, IToolBarButtonHandler
	{
		#region Private Data
		/// <summary>
		/// Call back for picking the XReference item
		/// </summary>
		/// <param name="logicalID">String containing the logical ID</param>
		public delegate void XRefSelectedDelegate(string logicalID);

		/// <summary>
		/// Call back for picking the XReference item
		/// </summary>
		public static event XRefSelectedDelegate XRefSelected;

		/// <summary>
		/// Invoker function for the Call back
		/// </summary>
		/// <param name="logicalID">String containing the logical ID</param>
		internal static void OnXRefSelected(string logicalID)
		{
			// These events are static, so every editor instance raises them to the same
			// subscribers. With no subscriber the event is null, hence the check.
			if (XRefSelected != null)
				XRefSelected(logicalID);
		}

		/// <summary>
		/// Call back for when the data item editor is closed
		/// </summary>
		public delegate void EditorClosedDelegate();

		/// <summary>
		/// Call back for when the data item editor is closed
		/// </summary>
		public static event EditorClosedDelegate EditorClosed;

		/// <summary>
		/// Invoker function for the Call back
		/// </summary>
		private void OnEditorClosed()
		{
			if (EditorClosed != null)
				EditorClosed();
		}

		/// <summary>
		/// Call back for when the edit state changes
		/// </summary>
		public delegate void EditStateChangedDelegate(bool enableState, EditMenuItems items);

		/// <summary>
		/// Call back for when the edit state changes
		/// </summary>
		public static event EditStateChangedDelegate EditStateChanged;

		/// <summary>
		/// Invoker function for the Call back
		/// </summary>
		private void OnEditStateChanged(bool enableState, EditMenuItems items)
		{
			if (EditStateChanged != null)
				EditStateChanged(enableState, items);
		}

		/// <summary>
		/// Number of data items that exist in the group
		/// </summary>
		private int _DataItemCount = 0;

		/// <summary>
		/// Host
		/// </summary>
		private IHost _Host;

		/// <summary>
		/// Project manager
		/// </summary>
		private IProject _Project;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		internal FrmDataItemEditor()
		{
			InitializeComponent();
		}
		#endregion

		#region Setup methods
		/// <summary>
		/// Sets up all information that this editor needs
		/// </summary>
		/// <param name="host">Host in case any services are needed</param>
		/// <param name="project">Project manager</param>
		internal void Setup(IHost host, IProject project)
		{
			_Host = host;
			_Project = project;

			// Clear any edit events
			OnEditStateChanged(false, EditMenuItems.All);

			// Loop through the data item types
			int rel1Pos = 0;
			// This counts the panels added so far and is also the child index of the next panel.
			int itemNum = 0;

			// Sorting by Sequence keeps panel order stable between sessions, which the positional
			// saved state relies on.
			using (DataView types = new DataView(_Project.DataTypeDT,
				string.Empty, "Sequence", DataViewRowState.CurrentRows))
			{
				foreach (DataRowView dr in types)
				{
					// The ID column is converted through Int64 before the cast to DITypes.
					DITypes itemType = (DITypes)Convert.ToInt64((dr)["ID"]);

					// Get the item (only add if the item actually has entries in it)
					DataView dv = _Project.GetDataItemView(itemType);
					// Types with no entries get no panel. So the panel index, which is also the
					// position in the saved state string, depends on which types currently have
					// items.
					if (dv.Count > 0)
					{
						// Create a control and add to panel
						// Create a new data item panel
						this.DataItemsPanel.Controls.Add(
							new DataItemPanel(this.DataItemsPanel, _Host, _Project, itemNum,
							itemType, new DataItemPanel.DataItemsPanelManager(DataItemsPanelLayout)));

						// Cast panel
						DataItemPanel DataItemHandler = (DataItemPanel)(this.DataItemsPanel.Controls[itemNum]);
						// Panels are stacked with a 2 pixel gap. For example, heights 100 and 60
						// give Tops 0, 102 and 164.
						DataItemHandler.Name = "DataItemPanel" + itemNum;

						// Set its position
						DataItemHandler.Location = new Point(0, rel1Pos);

						// Adjust for its height
						rel1Pos += (DataItemHandler.Height + 2);

						// Count the number of entries
						itemNum++;
					}

					// After the loop this holds the number of panels added. Every index loop in
					// this form treats 0 to _DataItemCount - 1 as valid child indexes of
					// DataItemsPanel.
					this._DataItemCount = itemNum;
				}
			}

			// register with project manager for the High speed counter changed events
			_Project.RegisterHSCCallBackSubscriber(new HighSpeedCounterChanged(HighSpeedCountersChanged));

			// Adjust title if we are connected or not
			if (_Host.IsOnline)
				this.Text = Resources.Resources.DataItemEditor_ReadOnlyCaption;
			else
				this.Text = Resources.Resources.DataItemEditor_DefaultCaption;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Sets the owner data item panel to expanded state and sets the focus to the
		/// selected cell corresponding to the given data item
		/// </summary>
		/// <param name="di"></param>
		public void SelectDataItem(DataItem di)
		{
			foreach (Control dip in DataItemsPanel.Controls)
			{
				DataItemPanel dp = dip as DataItemPanel;
				if (dp != null && dp.Type == di.Type)
				{
					dp.State = DataItemPanel.DataItemPanelStates.Expanded;
					DataItemsPanel.ScrollControlIntoView(dp);

					// The grid is found by name through nested children. SelectDataItem relies on
					// each panel containing a control named "dataGrid1".
					Control[] dgvArr = dp.Controls.Find("dataGrid1", true);
					DataGridView dgv = dgvArr[0] as DataGridView;

					foreach (DataGridViewRow dgvr in dgv.Rows)
					{
						// Check for the logical ID column first. In the case of PLC, 
						// there is no logical ID
						string logId = dgvr.Cells["Logical_ID"].Value as string;
						// The "as string" cast gives null for a non-string or empty cell, so such
						// rows match only a data item whose Logical_ID is null.
						if (logId == di.Logical_ID)
						{
							dgv.CurrentCell = dgvr.Cells["Initial_Value"];
							break;
						}
					}
					// Only the first panel of the matching type is expanded and searched.
					break;
				}
			}
		} 
		#endregion

		#region IToolBarButtonInterface
		/// <summary>
		/// Perform cut data command
		/// </summary>
		public void ToolBar_Cut() { }

		/// <summary>
		/// Perform copy data command
		/// </summary>
		public void ToolBar_Copy() { }

		/// <summary>
		/// Perform paste data command
		/// </summary>
		public void ToolBar_Paste() { }

		/// <summary>
		/// Perform Undo data command
		/// </summary>
		public void ToolBar_UnDo() { }

		/// <summary>
		/// Perform Redo data command
		/// </summary>
		public void ToolBar_ReDo() { }

		/// <summary>
		/// Zoom In
		/// </summary>
		public void ToolBar_ZoomIn() { }

		/// <summary>
		/// Zoom Out
		/// </summary>
		public void ToolBar_ZoomOut() { }

		/// <summary>
		/// Zoom
		/// </summary>
		public void ToolBar_Zoom() { }
		#endregion

		#region Event handlers

		/// <summary>
		/// On Form Closing
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arguments</param>
		private void FrmDataItemEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancel if certain close reasons are passed in
			if (e.CloseReason == CloseReason.TaskManagerClosing ||
				e.CloseReason == CloseReason.WindowsShutDown ||
				e.CloseReason == CloseReason.MdiFormClosing ||
				_Host.HasUnhandledExceptionOccured)
				return;

			// Check if the existing data is valid first
			if (checkValues())
				e.Cancel = true;
		}

		/// <summary>
		/// On Form Closed
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arguments</param>
		/// <remarks>Handles Closed, raised before FormClosed: under Mono the MDI parent disposes a
		/// closed child, panels included, from its own Closed handler.</remarks>
		private void FrmDataItemEditor_FormClosed(object sender, EventArgs e)
		{
			// If project manager becomes null then project has been closed,
			// so skip.
			if (_Project != null)
			{
				// Save the current state needed to be of each panel
				// Set prefs prefix first
				App.PrefMgr[PrefType.Project].Prefix = "Nano.DataItemEditor";
                	
				// Get panel state information
				string oldPanelState = App.PrefMgr[PrefType.Project].Item("PanelState");

				// Save panels state
				StringBuilder panelState = new StringBuilder();

				int j;
				// The loop writes one entry per panel, in panel order. RestoreState reads the
				// entries back by the same index.
				for(j = 0; j < _DataItemCount; j++)
				{
					// Controls[0] is DataItemsPanel only because InitializeComponent adds it
					// first. Reordering those Controls.Add calls breaks this cast. The panels must
					// also be the only children, in creation order.
					DataItemPanel dip = (DataItemPanel)this.Controls[0].Controls[j];
					switch (dip.State)
					{
						case DataItemPanel.DataItemPanelStates.Collapsed:
							panelState.Append("Collapsed;");
							break;

						case DataItemPanel.DataItemPanelStates.Expanded:
							panelState.Append("Expanded;");
							break;
					}
				}
				// This drops the trailing separator. For example, two panels give
				// "Collapsed;Expanded;", which is stored as "Collapsed;Expanded". That is the
				// format RestoreState splits.
				if (panelState.Length > 0)
					panelState.Length = panelState.Length - 1;
				string newPanelState = panelState.ToString();
				// Preferences are written only when the state string differs from the stored one.
				if (newPanelState != oldPanelState)
					App.PrefMgr[PrefType.Project].UpdateDataElement("PanelState", newPanelState);
			}

			// Unhook project from knowing if a high speed counter has changed
			_Project.RemoveHSCCallBackSubscriber(new HighSpeedCounterChanged(HighSpeedCountersChanged));

			// Dispose panels
			foreach (DataItemPanel dip in DataItemsPanel.Controls)
			{
				dip.Dispose();
			}

			// Fire off the closed event
			OnEditorClosed();
		}

		/// <summary>
		/// On button click
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arguments</param>
		private void btnCollapseAll_Click(object sender, EventArgs e)
		{
			// AutoScroll stays off while panel heights change and is turned back on afterwards.
			DataItemsPanel.AutoScroll = false;
			// Application.DoEvents runs queued window messages. Other handlers, including another
			// button click, can therefore run before the panels collapse.
			Application.DoEvents();

			// Collapse each of the panels
			foreach (DataItemPanel dip in DataItemsPanel.Controls)
			{
				dip.State = DataItemPanel.DataItemPanelStates.Collapsed;
			}
			DataItemsPanel.AutoScroll = true;
		}

		/// <summary>
		/// On button click
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arguments</param>
		private void btnExpandAll_Click(object sender, EventArgs e)
		{
			DataItemsPanel.AutoScroll = false;

			// Expand each of the panels
			foreach (DataItemPanel dip in DataItemsPanel.Controls)
			{
				dip.State = DataItemPanel.DataItemPanelStates.Expanded;
			}
			DataItemsPanel.AutoScroll = true;
		}

		/// <summary>
		/// On close button pressed
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arguments</param>
		private void btnClose_Click(object sender, EventArgs e)
		{
			// Close goes through FormClosing, so value errors can still cancel it.
			Close();
		}
		#endregion

		#region Preferences
		/// <summary>
		/// Restores the state of the panels (makes it default to its last state of
		/// expanded or collapsed
		/// </summary>
		public void RestoreState()
		{
			// Set prefs prefix first
			App.PrefMgr[PrefType.Project].Prefix = "Nano.DataItemEditor";
                	
			// Look at state of each panel, or set to default
			string panelState = App.PrefMgr[PrefType.Project].Item("PanelState");

			string[] states = panelState.Split(new string[] { ";" }, StringSplitOptions.None);
			// An upper bound of 0 means the stored string has no separator. Such a string,
			// including the state saved for a single panel, leaves every panel in its default
			// state.
			if (states.GetUpperBound(0) != 0)
			{
				// States are matched to panels by position only. A saved count that differs from
				// the current panel count is discarded. For example, "Collapsed;Expanded" splits
				// into 2 entries and needs exactly 2 panels.
				if (states.GetUpperBound(0) + 1 != _DataItemCount)
					// Ignore this restore, because project configuration has changed because
					// of different level
					return;

				for (int j = 0; j < _DataItemCount; j++)
				{
					// Only "Expanded" is applied. Any other entry leaves the panel in the state it
					// was created with.
					if (states[j] == "Expanded")
					{
						DataItemPanel dip = (DataItemPanel)this.Controls[0].Controls[j];
						dip.State = DataItemPanel.DataItemPanelStates.Expanded;
					}
				}
			}
		}
		#endregion

		#region Updates from resize
		/// <summary>
		/// On form resize
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arguments</param>
		public void FrmDataItemEditor_Resize(object sender, EventArgs e)
		{
			// On a resize, update subcontrols but not on the intial construct
			for (int j = 0; j < _DataItemCount; j++)
			{
				DataItemPanel dip = (DataItemPanel)(this.DataItemsPanel.Controls[j]);
				dip.Resize();
			}
			// Redraw panel manually
			this.DataItemsPanel.Invalidate();
		}
		#endregion

		#region Preferences
		/// <summary>
		/// Sets the preferences
		/// </summary>
		public void SetPreferences()
		{
			for (int j = 0; j < _DataItemCount; j++)
			{
				DataItemPanel dip = (DataItemPanel)this.Controls[0].Controls[j];
				dip.SetPreferences();
			}
		}
		#endregion

		#region HSC related events

		/// <summary>
		/// High speed counters changed
		/// </summary>
		/// <param name="CounterNumber">The number (1 or 2) of the counter that sent the event</param>
		private void HighSpeedCountersChanged(int CounterNumber)
		{
			DataGridViewRow LocalHSC1DataRow = null;
			DataGridViewRow LocalHSC2DataRow = null;
			DataGridViewRow LocalHSC1InputRow = null;
			DataGridViewRow LocalHSC2InputRow = null;
			DataGridViewRow LocalHSC1OutputRow = null;
			DataGridViewRow LocalHSC2OutputRow = null;

			// go through the list of control and find out where HSC or fast input is installed. 
			// Fast input are installed always independently.
			foreach (DataItemPanel dip in this.Controls[0].Controls)
			{
				// Every panel is scanned on each event. If several rows share a logical ID, the
				// last one found is used.
				if (dip.Type == DITypes.DIHSC)
				{
					// The other HSC and save methods instead take the grid as the panel's first
					// child control.
					DataGridView dgv = (DataGridView)dip.Controls[0];
					for (int j = 0; j < dgv.Rows.Count; j++)
					{
						// 2 rows to process on this dataitem -> LocalHSC1DataRow and LocalHSC2DataRow
						if (Convert.ToString(dgv.Rows[j].Cells[DataItemPanel.LogicalIDColumn].Value) == Resources.Resources.DataItem_HSC1_LogicalID)
							LocalHSC1DataRow = dgv.Rows[j];
						if (Convert.ToString(dgv.Rows[j].Cells[DataItemPanel.LogicalIDColumn].Value) == Resources.Resources.DataItem_HSC2_LogicalID)
							LocalHSC2DataRow = dgv.Rows[j];
					}
				}
				if (dip.Type == DITypes.DIINPUT)
				{
					// we will alway try to grab those rows. This is not a mistake. It really doesn't matter if the dataitem is not shown on an editor
					DataGridView dgv = (DataGridView)dip.Controls[0];
					for (int j = 0; j < dgv.Rows.Count; j++)
					{
						if (Convert.ToString(dgv.Rows[j].Cells[DataItemPanel.LogicalIDColumn].Value) == Resources.Resources.DataItem_Input0_LogicalID)
							LocalHSC1InputRow = dgv.Rows[j];
						if (Convert.ToString(dgv.Rows[j].Cells[DataItemPanel.LogicalIDColumn].Value) == Resources.Resources.DataItem_Input1_LogicalID)
							LocalHSC2InputRow = dgv.Rows[j];
					}
					
				}
				if (dip.Type == DITypes.DIOUTPUT)
				{
					// we will alway try to grab those rows. This is not a mistake. It really doesn't matter if the dataitem is not shown on an editor
					DataGridView dgv = (DataGridView)dip.Controls[0];
					for (int j = 0; j < dgv.Rows.Count; j++)
					{
						// 2 rows to process on this dataitem -> LocalHSC1OutputRow and LocalHSC2OutputRow
						if (Convert.ToString(dgv.Rows[j].Cells[DataItemPanel.LogicalIDColumn].Value) == Resources.Resources.DataItem_Output0_LogicalID)
							LocalHSC1OutputRow = dgv.Rows[j];
						if (Convert.ToString(dgv.Rows[j].Cells[DataItemPanel.LogicalIDColumn].Value) == Resources.Resources.DataItem_Output1_LogicalID)
							LocalHSC2OutputRow = dgv.Rows[j];
					}
				}
			}

			// Counter 1 maps to HSC[0] and counter 2 to HSC[1]. Any other number changes nothing.
			switch (CounterNumber)
			{
				case 1:
					// if we are running in fast input mode, we want to make the set/reset/Enable read-only
					if (this._Project.Configuration.HSC[0].Mode == NanoConfig.HSCModes.Disabled)
					{
						// In Input mode the counter's data row is locked, and the matching input
						// and output rows become editable. Any other mode reverses this.
						LocalHSC1DataRow.ReadOnly = true;
						LocalHSC1OutputRow.ReadOnly = false;
						LocalHSC1InputRow.ReadOnly = false;
					}
					else 
					{
						LocalHSC1DataRow.ReadOnly = false;
						LocalHSC1OutputRow.ReadOnly = true;
						LocalHSC1InputRow.ReadOnly = true;
					}
					break;
				case 2:
					if (this._Project.Configuration.HSC[1].Mode == NanoConfig.HSCModes.Disabled)
					{
						LocalHSC2DataRow.ReadOnly = true;
						LocalHSC2OutputRow.ReadOnly = false;
						LocalHSC2InputRow.ReadOnly = false;
					}
					else
					{
						LocalHSC2DataRow.ReadOnly = false;
						LocalHSC2OutputRow.ReadOnly = true;
						LocalHSC2InputRow.ReadOnly = true;
					}
					break;
			}
		}


		#endregion

		#region Save/Check data changed

		/// <summary>
		/// Saves the current edit cell if it is active to the DataTable
		/// </summary>
		/// <returns>True if data is clean, false if data contains errors</returns>
		public bool SaveCurrentEditCell()
		{
			// Get topmost form (this one)
			foreach (DataItemPanel dip in this.DataItemsPanel.Controls)
			{
				// Check if in edit mode, if so force DataGridView to save the
				// content in the edit control to the Data Table
				if (((DataGridView)dip.Controls[0]).IsCurrentCellInEditMode)
					((DataGridView)dip.Controls[0]).EndEdit();
			}

			// Check if the existing data is valid first
			return !checkValues();
		}

		/// <summary>
		/// Checks all values in the tree controls and makes sure that they adhere to RI checking. If they
		/// do not, an error box is shown
		/// </summary>
		/// <returns>False if successful and true if 
		/// values are still bad</returns>
		private bool checkValues()
		{
			// Process to see if any are in error, which would make us not close
			bool abort = false;

			// Loop through each type of data type panel
			foreach (DataItemPanel dip in this.DataItemsPanel.Controls)
			{
				// Get all rows (read-only included in attempt to show some sort of feedback when not
				// being able to edit OR press OK if read-only field is in error)
				DataView dv = this._Project.GetDataItemView(dip.Type);
				// Read-only rows are checked too, so an error the user cannot edit still blocks
				// closing.
				foreach (DataRowView drv in dv)
				{
					// Does row have an error?
					if (drv.Row.HasErrors)
					{
						// Go through each column that has an error
						DataColumn[] errCols = drv.Row.GetColumnsInError();
						// The loop exits on the first error column, so any one column error blocks
						// closing. A row whose HasErrors comes only from a row-level error, with
						// no column in error, does not set abort.
						for (int j = 0; j <= errCols.GetUpperBound(0); j++)
						{
							abort = true;
							break;
						}
					}
				}
			}
			// Are there any errors?
			if (abort)
			{
				MessageBox.Show(Resources.Resources.DataItemEditor_Error,
					Resources.Resources.MsgBox_DataItemEditor,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			// True means errors remain. SaveCurrentEditCell inverts this value.
			return abort;
		}
		#endregion

		#region Panel layout
		/// <summary>
		/// Layout the child panels
		/// </summary>
		/// <param name="Index">Index to start at when setting rows in panel</param>
		private void DataItemsPanelLayout(int Index)
		{
			// Get last element
			int rel1Pos = 0;
			// Index 0 restarts the stack at the top of the container.
			if (Index > 0)
			{
				// Get last element
				Panel lastDIP = (Panel)this.DataItemsPanel.Controls[Index - 1];
				// A relayout continues directly below the previous panel with no gap. For example,
				// Top 40 and Height 100 put the next panel at 140.
				rel1Pos = lastDIP.Top + lastDIP.Height;
			}

			// Loop through the data item types
			for (int itemNum = Index; itemNum < _DataItemCount; itemNum++)
			{
				// Set panel
				Panel dip = (Panel)this.DataItemsPanel.Controls[itemNum];
			
				// Set its position
				dip.Top = rel1Pos;

				// Adjust for its height
				rel1Pos += dip.Height;
			}
		}
		#endregion
	}
}
