using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Utilities
{
    public static class App
    {
        #region Public FileName Settings
        public static string PreferencesFolderRoot = "\\RenbeTo\\nanoNavigator";
        public static string UserPreferencesFile = "UserPreferences.xml";
        public static string DefaultProjectPreferencesFile = "DefaultProjectPreferences.xml";
        public static string ProductConfigurationsFile;
        public static string ProjectFileExtention = Resources.UIResources.SaveDialogExtension_Nano;
        public static string OpenSaveDialogFileFilter = Resources.UIResources.SaveFileDialog_Filter_Nano;
        #endregion

        #region Public Global Program Settings
        /// <summary>
        /// EasyTracUpdateInterval: Number of milliseconds between each EasyTrac update req. Minimum value of 100
        /// </summary>
        public static int Config_EasyTracUpdateInterval;
        /// <summary>
        /// DataItemUpdateInterval: Number of milliseconds between each DI update req. Minimum value of 100
        /// </summary>
        public static int Config_DataItemUpdateInterval;
        /// <summary>
        /// HeartBeatInterval: Number of milliseconds between each heartbeat. Minimum value of 1000
        /// </summary>
        public static int Config_HeartBeatInterval;
        /// <summary>
        /// HeartBeatTimeout: Number of milliseconds to wait for a response to the heartbeat before assuming the connection was lost. Minimum value of 1000
        /// </summary>
        public static int Config_HeartBeatTimeout;
        /// <summary>
        /// NormalTimeout: Number of milliseconds to wait for a response to a request before assuming the connection was lost. Minimum value of 3000
        /// </summary>
        public static int Config_NormalTimeout;
        /// <summary>
        /// RunCommandTimeout: Number of milliseconds to wait for a response to a run command request before assuming the connection was something has gone wrong.  Do not change this value.
        /// </summary>
        public static int Config_RunCommandTimeout;
        /// <summary>
        /// DownloadTimeout: Number of milliseconds to wait for a response to a download block of data request before assuming the connection was something has gone wrong.  Do not change this value.
        /// </summary>
        public static int Config_DownloadTimeout;
        public static int Config_BootLoaderConnectTimeout;
        public static bool Config_DisplayBlockNumbers;
        public static bool Config_DisplayBlockNumbersInMagnifier;
        public static bool Config_AutomationLoggingEnabled;
        public static bool Config_CompileLogsEnabled;
        public static bool Config_DumpFlowcharts;
        public static bool Config_AutoRouteAllConnections;
        public static bool Config_DeleteConnectionWithConnector;
        public static bool Config_ModbusTCPRestrictedWrite;
        public static bool Config_ModbusRTURestrictedWrite;
        public static bool Config_BootLoadModeEnabled;
        public static bool Config_SimulatorEnabled;
        public static int Config_SimulatorScanInterval;
        public static int Config_ProgrammingBaudRate;
        public static int Config_SplashScreenDuration;
        public static string Config_GSMSettings;
        #endregion

        /// <summary>
        /// Represents the folder of the nanoNavigator executable.
        /// </summary>
        public static readonly string AppPath = Application.ExecutablePath;
        /// <summary>
        /// Represents the path to the Preferences folder. This path is in a user's AppData folder,
        /// in a subfolder named after the assembly's major and minor version.
        /// </summary>
        public static readonly string PreferencesPath;
        /// <summary>
        /// Represents the name of the machine on which the current user is logged in. This value is empty if the user is logged in directly to the domain.
        /// </summary>
        public static readonly string MachineName;
        /// <summary>
        /// Represents the name of the local Windows user. This value is just the user name without any domain authority.
        /// </summary>
        public static readonly string UserName;
        /// <summary>
        /// Represents the subdirectory in which the firmware is located within the application path.
        /// </summary>
        public static readonly string FirmwareSubDirectory;

        /// <summary>
        /// Represents the PreferencesManager that manages all of the Preference XML files.
        /// </summary>
        public static PreferencesManager PrefMgr;

        public static Product Product;

        static App()
        {
            // Get the path to the Application.
            AppPath = Path.GetDirectoryName(AppPath);

            //Create the product object to hold the product configuration info
            Product = new Product(AppPath);
            if (Product.Client != Clients.Nano) { throw new Exception("Invalid Product Configuration Client Type!"); }   // Export version

            // Build the Preferences file paths.
            ProductConfigurationsFile = Path.Combine(AppPath, "nanoConfigurations.xml");
            FirmwareSubDirectory = Path.Combine("nanoLC", "firmware");
            PreferencesPath = Path.Combine(Win32API.GetApplicationDataFolder() + PreferencesFolderRoot.Replace('\\', Path.DirectorySeparatorChar), Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString());

            // Setup Folder and preferences file if they don't already exist.
            if (!Directory.Exists(PreferencesPath)) { Directory.CreateDirectory(PreferencesPath); }

            Tracer.SetSourceListLogFolder(PreferencesPath);

            if (!File.Exists(Path.Combine(PreferencesPath, UserPreferencesFile)))
            {
                File.Copy(Path.Combine(AppPath, UserPreferencesFile), Path.Combine(PreferencesPath, UserPreferencesFile));
            }
            if (!File.Exists(Path.Combine(PreferencesPath, DefaultProjectPreferencesFile)))
            {
                File.Copy(Path.Combine(AppPath, DefaultProjectPreferencesFile), Path.Combine(PreferencesPath, DefaultProjectPreferencesFile));
            }

            // Extract the current user's Machine name and User name.
            AppDomain.CurrentDomain.SetPrincipalPolicy(System.Security.Principal.PrincipalPolicy.WindowsPrincipal);
            string _User = Thread.CurrentPrincipal.Identity.Name;
            if (_User.LastIndexOf("\\") <= 0)
            {
                MachineName = String.Empty;
                UserName = _User;
            }
            else
            {
                MachineName = _User.Substring(0, _User.LastIndexOf("\\"));
                UserName = _User.Substring(_User.LastIndexOf("\\") + 1);
            }

            PrefMgr = new PreferencesManager();
            // Load the User Preferences.
            PrefMgr[PrefType.User].Load(PreferencesPath, UserPreferencesFile, false);
        }
    }
}
