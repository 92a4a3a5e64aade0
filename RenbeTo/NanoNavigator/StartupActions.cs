namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// The choice made in the startup dialog (DlgStartup.Action), carried out by LaunchStartup.
    /// </summary>
    internal enum StartupActions
    {
        None,
        ExitApplication,
        CreateProject,
        OpenExistingProject,
        OpenLastProject,
        ConnectToNano,
        Playback
    }
}
