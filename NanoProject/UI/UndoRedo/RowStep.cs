using System;
using NanoProject.UI.LogicEditor;
using Utilities;
using NanoProject.UI.Resources;

namespace NanoProject.UI.UndoRedo
{
    /// <summary>
    /// Undo step recording an add, remove or change on a single row of the chart.
    /// </summary>
    public sealed class RowStep : RecorderStep
    {
        /// <summary>
        /// Row index at the time of the operation, used to find the row again on undo or redo.
        /// </summary>
        private int _RowIndex; //row in the cell matrix

        /// <summary>
        /// Read-only property containing the row index
        /// </summary>
        internal int RowIndex
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this._RowIndex; }
        }

        /// <summary>
        /// Create an instance that tracks changes to a row
        /// <param name="operation">Operation that occured</param>
        /// <param name="rowIndex">Index of the row in the chart</param>
        /// </summary>
        public RowStep(RecorderStepActions operation, int rowIndex)
            : base(FlowChartObjectTypes.Row, operation)
        {
            this._RowIndex = rowIndex;
        }

        /// <summary>
        /// Override ToString to provide a string describing the row that was modified.
        /// </summary>
        /// <returns>string contatining a change description</returns>
        public override string ToString()
        {
            // Example: an action named Insert on row 4 gives "Row.Insert: Row# 4".
            return string.Format("Row.{0}: Row# {1}",this.Action.ToString(),this._RowIndex);
        }
        
        //----------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Dump the object to the debug window
        /// </summary>
        //----------------------------------------------------------------------------------------------------------
        public override void Dump()
        {
        }//Dump
    }
}
