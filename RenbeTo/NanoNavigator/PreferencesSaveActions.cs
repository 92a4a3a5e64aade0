namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// Where DlgPreferences saves its changes, as chosen in DlgPreferencesSave.
    /// </summary>
    internal enum PreferencesSaveActions
    {
        ChangeNothing,
        UpdateProject,
        UpdateProjectAndDefault,
        ResetProject,
        ResetProjectTemplate
    }
}
