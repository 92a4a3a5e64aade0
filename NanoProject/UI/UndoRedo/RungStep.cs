/*
 * Records one rung-level undo/redo step: the rung's starting row, its height and whether rows were
 * inserted. It can be built from a Rung, copying FirstRow and Height with RowsInserted false, or
 * from explicit values.
 */
using System;
using System.Diagnostics;

namespace NanoProject.UI.UndoRedo
{
    public sealed class RungStep : RecorderStep
    {
        int _Row;
        int _Height;
        bool _RowsInserted;

        internal int Row
        {
            [DebuggerStepThrough]
            get { return _Row; }
        }

        public bool RowsInserted
        {
            [DebuggerStepThrough]
            get { return _RowsInserted; }
        }

        internal int Height
        {
            [DebuggerStepThrough]
            get { return _Height; }
        }



        public RungStep( RecorderStepActions operation , Rung rung )
            : base(FlowChartObjectTypes.Rung, operation)
        {
            // These are ints copied now, so later changes to the rung leave this step unchanged.
            _Row = rung.FirstRow;
            _Height = rung.Height;
            _RowsInserted = false;
        }

        /// <summary>
        /// Lets callers describe a row range directly, for example row 3 with height 2.
        /// </summary>
        public RungStep(RecorderStepActions operation, int row,int height,bool insertRow)
             : base(FlowChartObjectTypes.Rung, operation)
        {
            _Row = row;
            _Height = height;
            _RowsInserted = insertRow;
        }
        public override string ToString()
        {
            // For row 5 this yields "Rung.", the action name, then ": Row# 5".
            return string.Format("Rung.{0}: Row# {1}", Action.ToString(), _Row);
        }
        public override void Dump()
        {
        }
    }
}
