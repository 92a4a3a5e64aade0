using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using NanoProject.UI.Resources;

using NanoProject.Blocks;

namespace NanoProject.UI
{
    internal sealed partial class DlgFindDataItem : Form
    {                
        #region Public interface...

        public string LogicalID
        {
            get { return _LogicalID; }
        }

        /// <summary>
        /// Receives the chosen logical ID, or String.Empty when the list is dismissed without a
        /// choice.
        /// </summary>
        public delegate void FoundDataItemCallBack_Delegate(String logicalID);

        #endregion

        /// <summary>
        /// Mirrors the order Setup adds the columns in; the selection handlers read the ID from
        /// cell 0.
        /// </summary>
        enum GridCols
        {
            LID = 0,
            SubTypeName = 1,
            TagName = 2
        }

        #region Data...

        /// <summary>
        /// Static, so the last pick per type outlives each drop-down. A read of a type not seeded
        /// in the static constructor throws KeyNotFoundException.
        /// </summary>
        private static SortedList<DITypes, int> _LastSelectedItem = new SortedList<DITypes, int>();

        private ExpressionOperand _Operand;
        private IProject _Project;
        private bool _IgnoreSubType;
        private bool _IncludeSubtypeUnconfigured;
        private bool _IncludeSubtypeNone;

        bool _ShowReadOnly;
        bool _ShowSubType;
        private List<DISubTypes> _SubTypeList;
        /// <summary>
        /// Set before hiding on a real selection, so the Deactivate that hiding causes doesn't
        /// close again and call back a second time.
        /// </summary>
        private bool _IgnoreDeactivate = false;

        // The logicalID of the item that the user selected (String.Empty if not set)
        private String _LogicalID = String.Empty;

        // The row in the grid view to scroll to after if any.
        private int _ScrollRow = 0;

        // The function to call in the main classwhen the designer is closed and 
        // a selection is made from the data items.
        private FoundDataItemCallBack_Delegate _FoundDataItemCallBack;

        #endregion


        // .................................................................................................
        static DlgFindDataItem()
        {
            // Keep track of the last-used item for each type so that we can facilitate dropping
            // down the list in the same place as last time.
            _LastSelectedItem.Add(DITypes.DIFLAG, 0);
            _LastSelectedItem.Add(DITypes.DIAIN, 0);
            _LastSelectedItem.Add(DITypes.DIOUTPUT, 0);
            _LastSelectedItem.Add(DITypes.DIAOUT, 0);
            _LastSelectedItem.Add(DITypes.DITMRCNTR, 0);
            _LastSelectedItem.Add(DITypes.DIREGISTER, 0);
            _LastSelectedItem.Add(DITypes.DIFKEY, 0);
            _LastSelectedItem.Add(DITypes.DIHSC, 0);
            _LastSelectedItem.Add(DITypes.DIMESSAGE, 0);
            _LastSelectedItem.Add(DITypes.DIINPUT, 0);
        }

        // .................................................................................................
        public DlgFindDataItem ()
        {
            InitializeComponent();

            _ShowReadOnly = true;
            // Do not auto generate the columns as this causes the tab order to be generated incorrectly
            dgvDataItems.AutoGenerateColumns = false;

            // Do not check for errors in the grid. 
            dgvDataItems.CausesValidation = false;
        }

        // .................................................................................................
        // Set up the grid & and info about the database.
        public void Setup (
            IProject project,
            ExpressionOperand operand,
            FoundDataItemCallBack_Delegate foundDICallback,
            bool ignoreSubType,
            bool includeSubtypeUnconfigured,
            bool includeSubtypeNone,
            bool showReadOnly,
            bool showSubType,
            List <DISubTypes> subTypeList)
        {
            _Operand = operand;
            _FoundDataItemCallBack = foundDICallback;
            _Project = project;
            _IgnoreSubType = ignoreSubType;
            _IncludeSubtypeUnconfigured = includeSubtypeUnconfigured;
            _IncludeSubtypeNone = includeSubtypeNone;
            _ShowReadOnly = showReadOnly;
            _ShowSubType = showSubType;
            _SubTypeList = subTypeList;

            // Each column is fetched back by index with col++, so they must be added in this
            // order. Setup adds columns on every call, so call it once per instance.
            DataGridViewTextBoxColumn txtCol = null;
            int col = 0;

            // Make the tooltips viewable cos of tag descriptions
            dgvDataItems.ShowCellToolTips = true;

            // DataItem LID column...
            dgvDataItems.Columns.Add(new DataGridViewTextBoxColumn());
            txtCol = (DataGridViewTextBoxColumn)dgvDataItems.Columns[col++];
            txtCol.HeaderText = Resources.Resources.FindDIDialog_LIDColHeader;
            txtCol.Width = 50;
            // No binding; FillGrid adds every row by hand.
            txtCol.DataPropertyName = String.Empty;
            txtCol.DisplayIndex = 0;
            txtCol.ReadOnly = true;
            txtCol.ValueType = typeof(String);

            // DataItem SubType column...
            dgvDataItems.Columns.Add(new DataGridViewTextBoxColumn());
            txtCol = (DataGridViewTextBoxColumn)dgvDataItems.Columns[col++];
            // For outputs this column holds the timer preset, not a subtype, hence its own header.
            if (operand.DiType == DITypes.DIOUTPUT)
                txtCol.HeaderText = Resources.Resources.FindDIDIalog_SubTypeColHeader_Output;
            else
                txtCol.HeaderText = Resources.Resources.FindDIDIalog_SubTypeColHeader;
            // With subtypes hidden, the column stays visible only for shift rows and outputs.
            if (_ShowSubType)
            {
                txtCol.Width = 75;
                txtCol.Visible = true;
            }
            else
            {
                txtCol.Width = 110;

                // Autosize the column if it is important
                if (operand.DiType == DITypes.DIOUTPUT)
                    txtCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

                // Hide the column for better readability if it is not important
                txtCol.Visible = (operand.DiType == DITypes.DIREGISTER) || (operand.DiType == DITypes.DIOUTPUT);
            }
            txtCol.DataPropertyName = string.Empty;
            txtCol.DisplayIndex = 1;
            txtCol.ReadOnly = true;
            txtCol.ValueType = typeof(String);

            // DataItem TagName column...
            dgvDataItems.Columns.Add(new DataGridViewTextBoxColumn());
            txtCol = (DataGridViewTextBoxColumn)dgvDataItems.Columns[col++];
            txtCol.HeaderText = Resources.Resources.FindDIDialog_TagNameColHeader;
            txtCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            txtCol.DataPropertyName = string.Empty;
            txtCol.DisplayIndex = 2;
            txtCol.ReadOnly = true;
            txtCol.ValueType = typeof(String);
        }

        // .................................................................................................
        private void DlgFindDataItem_Load (object sender, EventArgs e)
        {
            FillGrid ();
        }

        // .................................................................................................
        private void DlgFindDataItem_Shown(object sender, EventArgs e)
        {
            // Want the previously selected item to appear highlighted in the grid
            if (_ScrollRow >= 0 && _ScrollRow < dgvDataItems.Rows.Count)
                dgvDataItems.Rows[_ScrollRow].Selected = true;
        }

        // .................................................................................................
        /// <summary>
        /// Query for all the data items "of type" operand.  If ignoreSubType it true, the subtype of 
        /// the returned values will not matter,
        /// </summary>
        public static DataView QueryDataItems (
            IProject project,
            ExpressionOperand operand,
            bool ignoreSubType,
            bool includeSubtypeUnconfigured,
            bool includeSubtypeNone,
            List<DISubTypes> subTypeList)
        {
            StringBuilder sb = new StringBuilder(100);

            // Builds a DataView row filter, e.g. "DataType_ID=a AND (SubType_ID=b OR
            // SubType_ID=c)", where a is the root type and b, c are the listed subtypes.
            sb.AppendFormat("DataType_ID={0}", (int)DataItem.RootType (operand.DiType));
            if (ignoreSubType)
            {
                if (!includeSubtypeUnconfigured)
                    sb.AppendFormat(" AND SubType_ID<>{0}", (int)DISubTypes.Unconfigured);
                if (!includeSubtypeNone)
                    sb.AppendFormat(" AND SubType_ID<>{0}", (int)DISubTypes.None);
            }
            else
            { // Parentheses needed around grouping of ORs
                List<DISubTypes> arr = subTypeList;

                // A null list means only the operand's own subtype matches.
                if (subTypeList == null)
                {
                    // Set default subtypes
                    arr = new List<DISubTypes>();
                    arr.Add(operand.DiSubType);
                }
                sb.AppendFormat(" AND (");
                foreach (DISubTypes currSubType in arr)
                    sb.AppendFormat("SubType_ID={0} OR ", (int)currSubType);
                // Every subtype term ends in " OR " (4 chars): either the unconfigured term
                // completes it or it is trimmed.
                if (includeSubtypeUnconfigured)
                    sb.AppendFormat("SubType_ID={0}", (int)DISubTypes.Unconfigured);
                else
                    sb.Remove(sb.Length - 4, 4);    // remove " OR "
                sb.AppendFormat(")");
            }

            // Sorted by ID so that the count in FillGrid matches the row position of the last
            // pick.
            String sortExpr = "Logical_ID";

            // FillGrid disposes this view once the grid is filled.
            DataView dv = project.GetDataItemView(sb.ToString(), sortExpr);
            return dv;
        }

        // .................................................................................................
        private void FillGrid ()
        {
            // Make a list of details about Data Items to appear in our grid
            DataView dv = QueryDataItems (_Project, _Operand, _IgnoreSubType,
                _IncludeSubtypeUnconfigured, _IncludeSubtypeNone, _SubTypeList);
            // Counts the rows whose index is below the last pick for this root type, which gives
            // that pick's row.
            _ScrollRow = 0;

            DataItem di;
            foreach (DataRowView dr in dv)
            {
                // Each row is fetched again as a DataItem to get its type, subtype and initial
                // value.
                di = _Project.GetDataItem (Convert.ToString(dr["Logical_ID"]));
                if (di.LogicalIndex < _LastSelectedItem[DataItem.RootType (_Operand.DiType)])
                    _ScrollRow++;

                // Outputs show their preset, in msec or h:m:s by subtype; empty when there is no
                // initial value.
                if (di.Type == DITypes.DIOUTPUT)
                {
                    string sVal = string.Empty;

                    if (di.InitialValue.Length > 0)
                    {
                        if (di.SubType == DISubTypes.MSec)
                            sVal = String.Format (Resources.Resources.FindDIDIalog_OutputFormat_MSec, di.InitialValue);
                        else
                            sVal = String.Format (Resources.Resources.FindDIDIalog_OutputFormat_HMS, di.InitialValue);
                    }

                    dgvDataItems.Rows.Add (new object[]{dr["Logical_ID"], sVal, dr["Tag_Name"]});
                }
                else if (di.Type == DITypes.DIFKEY)
                {
                    // System digital items are always listed, whatever the read-only setting,
                    // under the bit label.
                    dgvDataItems.Rows.Add(new object[] { dr["Logical_ID"], DataItem.DISubTypeLocalized[DISubTypes.None], dr["Tag_Name"] });
                }
                else if (DataItem.IsReadOnly ((uint)dr["Attributes"]) == false || _ShowReadOnly)
                {
                    // A bit shift row borrows the system digital bit label.
                    if (di.Type == DITypes.DIREGISTER && di.SubType == DISubTypes.None)
                    { // Need a new label for subtype...
                        dgvDataItems.Rows.Add(new object[] { dr["Logical_ID"], DataItem.DISubTypeLocalized[DISubTypes.None], dr["Tag_Name"] });
                    }
                    else
                    {
                        dgvDataItems.Rows.Add(new object[] { dr["Logical_ID"], DataItem.DISubTypeLocalized[di.SubType], dr["Tag_Name"] });
                    }
                }
            }

            // With no rows this gives -1, which the range check in Shown skips.
            _ScrollRow = Math.Min (_ScrollRow, dgvDataItems.Rows.Count - 1);
            dv.Dispose ();

            // don't select anything to start with, otherwise arrow keys (which move the grid selection
            // might be processed by the main grid (which leaves a border round the editng cell)
            dgvDataItems.CurrentCell = null;

            // Calc the height of the combobox: the rows fill the client area, and the frame keeps
            // its own share (Mono gives this tool window a caption).
            if (dgvDataItems.Rows.Count == 0)
                Height = 100;
            else
                Height = Height - ClientSize.Height + dgvDataItems.ColumnHeadersHeight
                    + Math.Min(16, dgvDataItems.Rows.Count) * dgvDataItems.Rows[0].Height;

            // Scroll to "last" item if we can to match what the user last used - done in shown()
            if (dgvDataItems.Rows.Count != 0)
                dgvDataItems.FirstDisplayedScrollingRowIndex = Math.Max (0, _ScrollRow - 3);
        }

        // .................................................................................................
        private void dgvDataItems_CellMouseClick (object sender, DataGridViewCellMouseEventArgs e)
        {
            // Row -1 is the column header.
            if (e.RowIndex == -1)
                return;

            // MultiSelect is off and selection is full-row, so rows[0] is the clicked row.
            DataGridViewSelectedRowCollection rows = dgvDataItems.SelectedRows;

            // save the new selected data item
            _LogicalID = (String)rows[0].Cells[0].Value;

            // Keep a record of the user's last selection for each type - to facilitate spinning the
            // dropdown with the same selection as last time.
            _LastSelectedItem[_Operand.DiType] = DataItem.GetLogicalIndex (_LogicalID);

            // Close the dropped down list.
            _IgnoreDeactivate = true;
            // Hidden before the callback runs; the flag above already blocks the Deactivate this
            // raises.
            Visible = false;

            // Callback first, then Close, so the caller acts while the form still exists. Close
            // waits until the grid's click is done: Mono's grid reads the clicked cell after this
            // event, and closing here has emptied its rows.
            _FoundDataItemCallBack (_LogicalID);
            BeginInvoke (new MethodInvoker (Close));
        }

        // .................................................................................................
        private void DlgFindDataItem_KeyDown (object sender, KeyEventArgs e)
        {
            // Wired to both the form and the grid, so keys reach here whichever has focus.
            switch (e.KeyCode)
            {
                case Keys.Return:
                case Keys.Tab:
                    DataGridViewSelectedRowCollection rows = dgvDataItems.SelectedRows;
                    if (rows.Count == 0)
                        break;

                    // save the new selected data item
                    _LogicalID = (String)rows[0].Cells[0].Value;

                    // Keep a record of the user's last selection for each type - to facilitate spinning the
                    // dropdown with the same selection as last time.
                    _LastSelectedItem[_Operand.DiType] = DataItem.GetLogicalIndex(_LogicalID);

                    // Close the dropped down list.
                    _IgnoreDeactivate = true;

                    Visible = false;

                    _FoundDataItemCallBack(_LogicalID);
                    Close();
                    break;

                case Keys.Escape:
                    // Cleared so any later callback from Deactivate reports no selection.
                    _LogicalID = String.Empty;
                    // close if required...
                    Close();
                    break;

                // No action here; the grid moves its own selection.
                case Keys.Down:
                case Keys.Up:
                case Keys.Right:
                    break;
            }
        }

        // .................................................................................................
        private void DlgFindDataItem_Deactivate (object sender, EventArgs e)
        {
            // Clicking away dismisses the list and reports whatever _LogicalID holds, String.Empty
            // unless a pick was made.
            if (_IgnoreDeactivate)  
                return;
            Close ();
            _FoundDataItemCallBack (_LogicalID);
        }

    }
}
