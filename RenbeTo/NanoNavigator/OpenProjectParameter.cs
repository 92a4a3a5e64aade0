namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// Parameter of OpenProjectCommand: the project file, the backup copy made of it before it
    /// opens (empty for none) and whether the backup is opened instead of the file.
    /// </summary>
    internal class OpenProjectParameter : NanoParameter
    {
        private const string BackupTag = ", Backup=";

        public string ProjectPath;
        public string BackupPath;
        public bool OpenBackup;

        public OpenProjectParameter() { }
        public OpenProjectParameter(string projectPath, string backupPath, bool openBackup)
        {
            ProjectPath = projectPath;
            BackupPath = backupPath;
            OpenBackup = openBackup;
        }

        public override void Parse(string paramStr)
        {
            // "Path='<project>', Backup='<backup>'": each part is read as a quoted path.
            int i = paramStr.IndexOf(BackupTag);
            ProjectPath = ParseProjectPath(paramStr.Substring(0, i));
            BackupPath = ParseProjectPath(paramStr.Substring(i));
        }
        public override string ToString()
        {
            return string.Format("Path='{0}'{1}'{2}'", ProjectPath, BackupTag, BackupPath);
        }
    }
}
