using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using RenbeTo.NanoNavigator.Properties;
using Utilities;
using NanoBaseComm;
using NanoBaseComm.UI;
using CysaTor;
using NanoFlashUpdater;
using NanoProject;
using NanoProject.UI;
using NanoSimulatorNS;


namespace RenbeTo.NanoNavigator
{
    static class Startup
    {
        #region Fields

        static FrmMain _mainForm = null;

        private const uint GW_HWNDNEXT = 2;
        private const int SW_RESTORE = 9;
        #endregion

        #region Start Application
        /// <summary>
        /// Startup object to accomplish process management.
        /// Entry point for this application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string windowTitle;
            windowTitle = windowTitle = "nanoNavigator";

            // Check if application already lauched, if yes bring it to focus and exit
            string mutexName = windowTitle + ".SingletonMutex";

            // The mutex name ends up with the suffix twice
            // ("nanoNavigator.SingletonMutex.SingletonMutex"). Every instance builds the same
            // string, so they all contend for one named mutex. The using block holds it until
            // Application.Run returns.
            // Mono keeps a named mutex inside its own process, so a lock on a file in the temp
            // folder (one per user) is held beside it; the lock is released when the process ends.
            using (Mutex mutex = new Mutex(false, mutexName + ".SingletonMutex"))
            using (FileStream instanceLock = new FileStream(Path.Combine(Path.GetTempPath(), mutexName + "." + Environment.UserName), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                // A zero timeout makes this a non-blocking probe. A second launch gets false at
                // once, focuses the first window and exits without starting any UI.
                if (!mutex.WaitOne(0, false) || !LockInstanceFile(instanceLock)) // Already running
                {
                    FocusPreviousInstance(windowTitle);
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // The culture must be set before any form or resource is created, because forms
                // pick up the thread's UI culture when they are built. A fatal error while loading
                // the language resources stops startup before anything else runs.
                if (SetLanguage() == false)
                {
                    return;
                }

                InitAppSettings();
                // The handler is attached only after the settings are loaded. Exceptions thrown
                // earlier during startup are not shown in the crash dialog.
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

                // Add Services available in nanoNavigator
                ServiceInjector.AddService(new ProjectService());
                ServiceInjector.AddService(new CompilerService());
                ServiceInjector.AddService(new BaseCommService());
                ServiceInjector.AddService(new BaseCommUIService());
                ServiceInjector.AddService(new FlashUpdaterService());
                ServiceInjector.AddService(new ProjectUIService());
                ServiceInjector.AddService(new SimulatorService());

                // The main form is created after all the non-UI services are registered.
                // CommandService needs the form instance, so it has to be added after this line.
                _mainForm = new FrmMain(args);

                ServiceInjector.AddService(new CommandService(_mainForm));

                // Injection runs once, after every service, CommandService included, is
                // registered.
                ServiceInjector.Inject(_mainForm);

                // Run the main application loop
                Application.Run(_mainForm);

                // The form is disposed explicitly once the message loop ends. The field is cleared
                // so the exception handler no longer sees a stale form.
                _mainForm.Dispose();
                _mainForm = null;
            }
        }

        /// <summary>
        /// Locks the first byte of the instance file; false when another process holds it.
        /// </summary>
        private static bool LockInstanceFile(FileStream instanceLock)
        {
            try
            {
                instanceLock.Lock(0, 1);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Brings the previous instance of nanoNavigator application to front
        /// </summary>
        /// <param name="windowTitle">Title of the active window</param>
        private static void FocusPreviousInstance(string windowTitle)
        {
            // The main windows of the running processes are searched for the first whose title
            // starts with windowTitle, so a window whose title is "nanoNavigator - <project>"
            // still counts. Any other window whose title starts with the same text is found just
            // as well. Where the runtime gives no window titles, nothing is found.
            foreach (Process process in Process.GetProcesses())
            {
                if ((process.MainWindowTitle ?? string.Empty).StartsWith(windowTitle))
                {
                    Microsoft.VisualBasic.Interaction.AppActivate(process.Id);
                    break;
                }
            }
        }

        /// <summary>
        /// Init Application App Settings with settings obtained from user.config file.
        /// </summary>
        private static void InitAppSettings()
        {
            // Tracer Settings
            Tracer.AppTraceEnabled = Settings.Default.Trace_App;
            Tracer.AutoRouteTraceEnabled = Settings.Default.Trace_AutoRoute;
            Tracer.DebugEventsTraceEnabled = Settings.Default.Trace_DebugEvents;
            Tracer.EditEventsTraceEnabled = Settings.Default.Trace_EditEvents;
            Tracer.MouseTraceEnabled = Settings.Default.Trace_Mouse;
            Tracer.NanoComTraceEnabled = Settings.Default.Trace_NanoCom;
            Tracer.PaintTraceEnabled = Settings.Default.Trace_Paint;
            Tracer.SimulatorTraceEnabled = Settings.Default.Trace_Simulator;
            Tracer.UpdaterTraceEnabled = Settings.Default.Trace_Updater;

            // Write App config settings to App Settings
            App.Config_EasyTracUpdateInterval = Settings.Default.Interval_EasyTracUpdate;
            App.Config_DataItemUpdateInterval = Settings.Default.Interval_DataItemUpdate;
            App.Config_HeartBeatInterval = Settings.Default.Interval_HeartBeat;
            App.Config_HeartBeatTimeout = Settings.Default.Timeout_HeartBeat;
            App.Config_NormalTimeout = Settings.Default.Timeout_Normal;
            App.Config_RunCommandTimeout = Settings.Default.Timeout_RunStop;
            App.Config_DownloadTimeout = Settings.Default.Timeout_Download;
            App.Config_BootLoaderConnectTimeout = Settings.Default.Timeout_BootLoaderConnect;
            App.Config_DisplayBlockNumbers = Settings.Default.DisplayBlockNumbers;
            App.Config_DisplayBlockNumbersInMagnifier = Settings.Default.DisplayBlockNumbersInMagnifier;
            App.Config_AutomationLoggingEnabled = Settings.Default.Log_Automation;
            App.Config_CompileLogsEnabled = Settings.Default.Log_Compile;
            App.Config_AutoRouteAllConnections = Settings.Default.AutoRouteAllConnections;
            App.Config_DeleteConnectionWithConnector = Settings.Default.DeleteConnectionWithConnector;
            App.Config_ModbusTCPRestrictedWrite = Settings.Default.ModbusTCPRestrictedWriteEnabled;
            App.Config_ModbusRTURestrictedWrite = Settings.Default.ModbusRTURestrictedWriteEnabled;
            App.Config_BootLoadModeEnabled = Settings.Default.BootLoadModeEnabled;
            App.Config_SimulatorEnabled = Settings.Default.SimulatorEnable;
            App.Config_SimulatorScanInterval = Settings.Default.SimulatorScanInterval;
            App.Config_ProgrammingBaudRate = Settings.Default.ProgrammingBaudRate;
            App.Config_SplashScreenDuration = Settings.Default.SplashScreen;

            App.Config_GSMSettings = Settings.Default.GSMSettings;
        }

        /// <summary>
        /// Set Language of the Forms based on User Settings
        /// </summary>
        private static bool SetLanguage()
        {
            string lang = Settings.Default.Language;

            switch (lang)
            {
                // Follow OS language – don’t override the thread's CurrentUICulture
                case "none":
                    break;

                // Invariant (English) culture
                case "en":
                    // Setting Thread.CurrentThread.CurrentUICulture to the invariant culture makes
                    // the default (neutral) resources load. CurrentCulture is changed too, so
                    // numbers and dates format culture-neutrally.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(CultureInfo.InvariantCulture.LCID);
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(CultureInfo.InvariantCulture.LCID);
                    break;
                    
                // Any other explicit language that the user chose
                default:
                    // Any value other than "none" or "en" uses the separate Culture setting, not
                    // Language itself. An invalid culture name throws here, before the exception
                    // handler is hooked up.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(Settings.Default.Culture);
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.Default.Culture);
                    break;
            }

            // Check for Fatal Errors while initializing the language resources
            if (App.Product.FatalError)
            {
                Tracer.TraceShutDown();
                return false;
            }

            return true;
        }

        #endregion

        #region Event Handlers

        private static void OnUnexpectedException(Exception e)
        {
            using (DlgException exceptionDlg = new DlgException())
            {
                exceptionDlg.Setup(e);
                exceptionDlg.ShowDialog();
                // The flag is set only when the main form exists. Exceptions thrown before the
                // form is created just show the dialog and exit.
                if (_mainForm != null)
                {
                    _mainForm.HasUnhandledExceptionOccured = true;
                }
                // The dialog is modal, so exit is requested only after the user dismisses it.
                Application.Exit();
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            OnUnexpectedException(e.Exception);
        }

        #endregion
    }
}
