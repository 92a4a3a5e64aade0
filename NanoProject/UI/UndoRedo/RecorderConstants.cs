namespace NanoProject.UI.UndoRedo
{
    /// <summary>
    /// This is the implemented RecorderIF commands supported for a chart/Undo list
    /// </summary>
    public enum RecorderOperationTypes 
    { 
        Create = 0,
        Cut,
        Delete,
        Edit,
        Insert,
        Move,
        Paste,
        Resize,
        /// <summary>
        /// Rung and element operations follow the general ones; the order sets the numeric values.
        /// </summary>
        DropRung,
        DeleteRung,
        CutRung,
        DropElement,
        DeleteElement,
        ReplaceElement,
    }

    /// <summary>
    /// These are the actual steps to be taken for a given operation
    /// </summary>
    public enum RecorderStepActions
    {
        NoOp = 0, Create, Delete, Change, SwapYesNo,
        Insert, Remove, Restore, Expand, Contract
    }

    /// <summary>
    /// Unrecording is the state while a recorded operation is being undone.
    /// </summary>
    public enum RecorderStates 
    {
        Stopped = 0,
        Recording,
        Paused,
        Unrecording
    }
}
