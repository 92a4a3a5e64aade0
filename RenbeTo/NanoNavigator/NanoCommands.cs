namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// The main window's commands as they are written to and read from the automation log
    /// ("ACmd.Nano.&lt;command&gt;(...)"). Not the controller's command codes (NanoBaseComm.NanoCommands).
    /// </summary>
    internal enum NanoCommands
    {
        ProjectNew,
        ProjectOpen,
        ProjectSave,
        ProjectSaveAs,
        ProjectClose,
        ChartNew,
        ChartOpen
    }
}
