/*
 * Plays the main window's role as IHost in the UI tests: it reports offline and idle, gives
 * dialogs an owner form, and hands each modal dialog to a test-supplied driver after showing it
 * modelessly. NewProject builds a project the way a new one is set up, and Raise and Field reach
 * private handlers and fields by reflection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using NanoBaseComm;
using NanoProject;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// The main window's side of IHost for the dialog tests: offline, owner form, and a modal
    /// dialog is handed to the test's own driver instead of being shown modally.
    /// </summary>
    internal sealed class UiTestHost : IHost, IDisposable
    {
        /// <summary>
        /// Owner of every dialog shown through this host; Dispose frees it.
        /// </summary>
        private readonly Form _Owner = new Form();
        /// <summary>
        /// Must be set before ShowModalDialog is reached. The driver works the shown form and
        /// returns the result that ShowModalDialog passes back.
        /// </summary>
        public Func<Form, DialogResult> ModalDriver;

        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChangeEvent;
        public Control DialogOwner { get { return _Owner; } }
        public INanoComm NanoLC { get { return null; } }
        public bool ShowNotes { get; set; }
        public ICommandService CommandService { get { return null; } }
        public FrmBlockMagnifier BlockMagnifierForm { get { return null; } }
        public DoNotShowDialogOptions DoNotShowAgainOption { get; set; }
        public CloseOptions EditorCloseOption { get { return default(CloseOptions); } }
        public bool IsShuttingDown { get { return false; } }
        public bool IsMonitoring { get { return false; } }
        public bool IsOnline { get { return false; } }
        public bool IsCurrentEasyTracSession(FrmLogicEditorBase editor) { return false; }
        public bool IsActiveEditor(FrmLogicEditorBase editor) { return false; }
        public bool HasUnhandledExceptionOccured { get { return false; } }
        public FormWindowState PreferredInitialState { get { return FormWindowState.Normal; } }
        public object EasyTracLock { get; } = new object();

        /// <summary>
        /// Showing the form modelessly means the call returns at once, so the test's driver runs
        /// while the dialog is up, and its result is what the caller receives.
        /// </summary>
        public DialogResult ShowModalDialog(Component dlg)
        {
            Form form = (Form)dlg;
            form.Show(_Owner);
            return ModalDriver(form);
        }

        public void Dispose()
        {
            _Owner.Dispose();
        }

        /// <summary>
        /// A project for a nanoLC7, set up as the program sets up a new one.
        /// </summary>
        public static IProject NewProject()
        {
            // An unset GSM setting becomes an empty string before the project is created, while a
            // value already there is kept.
            if (App.Config_GSMSettings == null)
                App.Config_GSMSettings = string.Empty;
            IProject project = new ProjectService().CreateProject(CreationMode.New);
            Assert.True(project.New());
            // The base ID is set before the base unit configuration is loaded, which happens on
            // the next line.
            project.Configuration.BaseID = 7;
            project.LoadBaseUnitConfiguration(true);
            // The row with TypeID 0 and the same HardwareID as the BaseID above supplies the base
            // module's point counts; indexing [0] throws if no row matches.
            DataRow row = project.ConfigurationDS.Tables["NanoModule"].Select("TypeID=0 AND HardwareID=7")[0];
            // A ModuleConfig built from the base module's current one gets the row's five counts.
            // It is applied with ChangeModuleConfig, then the I/O statistics are rebuilt from the
            // configuration data set.
            NanoConfig.ModuleConfig baseConfig = new NanoConfig.ModuleConfig(project.Configuration.ModuleConfigList[ModuleTypes.NanoBase]);
            baseConfig.Count[DITypes.DIINPUT] = Convert.ToInt32(row["DINCount"]);
            baseConfig.Count[DITypes.DIOUTPUT] = Convert.ToInt32(row["DOUTCount"]);
            baseConfig.Count[DITypes.DIAIN] = Convert.ToInt32(row["AINCount"]);
            baseConfig.Count[DITypes.DIHSC] = Convert.ToInt32(row["HSCCount"]);
            baseConfig.Count[DITypes.DISYSFLAG] = Convert.ToInt32(row["SystemFlagCount"]);
            project.ChangeModuleConfig(baseConfig, true);
            project.Configuration.InitializeIOStats(project.ConfigurationDS);
            // The main window gives a new project the default project preferences and loads them.
            project.Preferences = App.PrefMgr[PrefType.Project].GetPreferencesContent(App.PreferencesPath, App.DefaultProjectPreferencesFile);
            App.PrefMgr[PrefType.Project].Load(project.Preferences);
            return project;
        }

        /// <summary>
        /// Runs a private event handler of a form, as the control's event would.
        /// </summary>
        public static void Raise(object target, string handler, EventArgs e)
        {
            // Looks up the handler by name among the non-public instance methods of the target's
            // runtime type and invokes it with the target as sender. Private methods declared in a
            // base class aren't found, and a missing name makes Invoke run on null and throw.
            target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(target, new object[] { target, e });
        }

        public static T Field<T>(object target, string name)
        {
            // Reads a non-public instance field by name from the target's runtime type and casts
            // it to T; as with Raise, private fields of a base class aren't found.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }
    }
}
