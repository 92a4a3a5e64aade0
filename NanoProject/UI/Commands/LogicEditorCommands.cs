namespace NanoProject.UI.Commands
{
    /// <summary>
    /// The commands a logic editor can perform through the invoker
    /// </summary>
    public enum LogicEditorCommands
    {
        NoOp = 0,
        UnDo,
        ReDo,
        BlockEdit,
        RowInsert,
        RowDelete,
        RungInsert,
        RungDelete,
        /// <summary>
        /// Enum names appear in stored command strings, so renaming a member changes saved text.
        /// </summary>
        RungElementDrop,
        RungElementDelete,
        RungElementReplace,
        RungCut,
        RungCopy,
        RungPaste,
    }
}
