/*
 * Builds and starts the main MDI window. The constructor creates the error list and focus-dialog
 * stack, picks a language-specific help file if one exists, and builds the designer controls. It
 * then watches the MDI client for removed children, prepares the EasyTrac timer and parses the
 * command line. Finally it clears listeners from disabled trace sources and writes a startup entry
 * to every source. The Load handler subscribes form methods to static editor and project-info
 * events and restores window placement from the user preferences, rebuilding them from the shipped
 * defaults if the saved size can't be read. It then opens or uploads the command-line project, or
 * shows the startup dialog when no project came from the command line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Utilities;
using NanoProject;
using CysaTor;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using NanoBaseComm;
using NanoSimulatorNS;
using RenbeTo.NanoNavigator.Resources;
using RenbeTo.NanoNavigator.Properties;
using System.ComponentModel;
using System.Reflection.Emit;

namespace RenbeTo.NanoNavigator
{
    public sealed partial class FrmMain : Form, IHost
    {
        #region "Events"

        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChangeEvent;

        #endregion

        #region "Dependencies"

        /// <summary>
        /// These service properties start out null until something assigns them. IsOnline reads
        /// BaseCommService on every get and set, so that service must be assigned before IsOnline
        /// is used.
        /// </summary>
        [ServiceDependency]
        public ICommandService CommandService { get; set; }
        [ServiceDependency]
        public IProjectService ProjectService { get; set; }
        [ServiceDependency]
        public ICompilerService CompilerService { get; set; }
        [ServiceDependency]
        public IProjectUIService ProjectUIService { get; set; }
        [ServiceDependency]
        public IBaseCommService BaseCommService { get; set; }
        [ServiceDependency]
        public ISimulatorService SimulatorService { get; set; }
        #endregion "Dependencies"
        #region "Constructors"

        public FrmMain(string[] args)
        {
            _Errors = new ErrorList();
            _FocusDialogStack = new Stack<Component>();

            // Just before the InitializeComponent, if the CurrentUICulture is NOT 
            //  iv ("Insert Variant"), modify the name of the help file to 
            //  correspond to the correct language file and change
            //  Utilities.ProductHelp.HelpFile to the new name.
            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName != "iv")
            {
                // Worked example: for culture "de" and a HelpFile of "Help.chm", helpAdd is
                // "_de.chm" and namedHelpFile is "Help_de.chm". Replace changes every ".chm" in
                // the path, not just the extension.
                var helpAdd = "_" + Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + ".chm";
                var namedHelpFile = ProductHelp.HelpFile.Replace(".chm", helpAdd);
                // A relative HelpFile path is resolved against the current directory. If no
                // localized file is found, HelpFile keeps its default name.
                var fileInformation = new FileInfo(namedHelpFile);
                if (fileInformation.Exists)
                {
                    ProductHelp.HelpFile = namedHelpFile;
                }
            }

            // InitializeComponent fills Controls, including the MDI client. That is why the loop
            // below must run after it, or it would find nothing to hook.
            InitializeComponent();

            _LogicEditorSessions = new List<FrmLogicEditorBase>();
            // Mono raises no MdiChildActivate when an MDI child closes, so the MDI client's
            // ControlRemoved brings the toolbars and menus in step with the child that is left.
            foreach (Control client in Controls)
            {
                if (client is MdiClient)
                {
                    // FrmMain_MdiChildActivate also takes a plain EventArgs (see its call in
                    // Load). It fits a ControlEventHandler because ControlEventArgs derives from
                    // EventArgs.
                    client.ControlRemoved += new ControlEventHandler(FrmMain_MdiChildActivate);
                }
            }

            // Set the Min Size of the Main application
            MinimumSize = new Size(960, 720);
            _NoSaveClose = false;
            _CloseOption = CloseOptions.Unknown;

            // easy-trac init
            _CurrentEasyTracSession = null;
            _PreviousEasyTracSession = null;
            _EasyTracLock = new object();
            _CurrentEasyTracSession = null;
            // The timer is always created, but it is set up only when the configured interval is
            // positive. With zero or less it keeps its defaults and has no Elapsed handler, so
            // EasyTrac_TimerTick is never reached through it.
            _EasyTracTimer = new System.Timers.Timer();
            if (App.Config_EasyTracUpdateInterval > 0)
            {
                _EasyTracTimer.Interval = App.Config_EasyTracUpdateInterval;
                // With AutoReset off, each Start gives a single tick. For example, an interval of
                // 500 fires once, 500 ms after Start, and the timer must be started again for the
                // next tick.
                _EasyTracTimer.AutoReset = false;
                // SynchronizingObject marshals Elapsed onto this form's UI thread, so the tick
                // handler can touch controls directly.
                _EasyTracTimer.SynchronizingObject = this;
                _EasyTracTimer.Elapsed += new ElapsedEventHandler(EasyTrac_TimerTick);
            }

            //Check for command line arguments
            ParseCommandLineArgs(args);

            // The values are ORed, so either source set to true turns block numbers on. A saved
            // setting of false never turns off a true value App already holds.
            App.Config_DisplayBlockNumbers = App.Config_DisplayBlockNumbers || Settings.Default.DisplayBlockNumbers;

            // The timestamp is local time in year-month-day hour:minute:second order, zero-padded.
            // The same DateTime is reused for every {0} field.
            var info = string.Format(
                                @"Startup at {0:yyyy}-{0:MM}-{0:dd} {0:HH}:{0:mm}:{0:ss}. " +
                                "User '{1}' on '{2}'",
                                DateTime.Now, App.UserName, App.MachineName);

            //ignore / suppress all trace destinations that will be unused
            if (!Tracer.AppTraceEnabled)
            {
                // Clearing a source's listeners makes later writes to it go nowhere. This pruning
                // happens before the startup entry below, so disabled sources don't receive it.
                Tracer.AppTrace.Listeners.Clear();
            }
            if (!Tracer.AutoRouteTraceEnabled)
            {
                Tracer.AutoRouteTrace.Listeners.Clear();
            }
            if (!Tracer.DebugEventsTraceEnabled)
            {
                Tracer.DebugEventsTrace.Listeners.Clear();
            }
            if (!Tracer.EditEventsTraceEnabled)
            {
                Tracer.EditEventsTrace.Listeners.Clear();
            }
            if (!Tracer.MouseTraceEnabled)
            {
                Tracer.MouseTrace.Listeners.Clear();
            }
            if (!Tracer.NanoComTraceEnabled)
            {
                Tracer.NanoComTrace.Listeners.Clear();
            }
            if (!Tracer.PaintTraceEnabled)
            {
                Tracer.PaintTrace.Listeners.Clear();
            }
            if (!Tracer.SimulatorTraceEnabled)
            {
                Tracer.SimulatorTrace.Listeners.Clear();
            }

            // A blank line first separates this run from earlier output. Then an Information event
            // with id 1 carries the startup text to every source that still has listeners.
            Tracer.TraceWriteLineToAll(string.Empty);
            Tracer.TraceEventToAll(TraceEventType.Information, 1, info);
        }
        #endregion "Constructors"
        #region "Properties"

        public bool ShowNotes { get { return _ShowNotes; } set { _ShowNotes = value; } }
        public ToolStrip BlockToolStrip { get { return _BlockToolStrip; } }
        public ToolStripButton NoteButton { get { return _NoteButton; } }
        public BlockBase CurrentEasyTracBlock { get { return _CurrentEasyTracBlock; } }
        public FrmLogicEditorBase CurrentEasyTracSession { get { return _CurrentEasyTracSession; } }

        /// <summary>
        /// This is a reference comparison. Passing null returns true while no EasyTrac session is
        /// current.
        /// </summary>
        public bool IsCurrentEasyTracSession(FrmLogicEditorBase editor)
        {
            return editor == _CurrentEasyTracSession;
        }

        public bool IsActiveEditor(FrmLogicEditorBase editor)
        {
            // ActiveMdiChild is null when no child is open, so a null editor counts as active in
            // that state.
            return editor == this.ActiveMdiChild;
        }

        public bool IsMonitoring { get; internal set; }
        /// <summary>
        /// No state is kept on the form; both the getter and the setter go straight to
        /// BaseCommService.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return BaseCommService.IsOnline;
            }
            set
            {
                BaseCommService.IsOnline = value;
            }
        }

        public bool HasUnhandledExceptionOccured { get; internal set; }
        #region "BlockMagnifierForm Properties"
        public FrmBlockMagnifier BlockMagnifierForm { get { return _BlockMagnifierForm; } }
        #endregion "BlockMagnifierForm Properties"

        // BlockMagnifierForm events
        private void _BlockMagnifierForm_Activated(object sender, EventArgs e)
        {
            // Activating the magnifier window hands focus straight back to the main form.
            this.Focus();
        }
        private void _BlockMagnifierForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            BlockMagnifierClosed();
        }

        public Control DialogOwner { get { return this; } } //implements IHost
        public DoNotShowDialogOptions DoNotShowAgainOption
        {
            get { return _DoNotShowAgain; }
            set { _DoNotShowAgain = value; }
        }
        
        /// <summary>
        /// This returns the object created in the constructor, so every caller locks on one shared
        /// instance.
        /// </summary>
        public object EasyTracLock { get { return _EasyTracLock; } }

        #endregion "Properties"
        #region chart events
        /// <summary>
        /// Each subscription is also stored in a field, and UnhookChartEvents removes those stored
        /// delegates. The events are static, so the subscriptions belong to the editor classes
        /// rather than to any one editor window, and they stay until unhooked. Calling this twice
        /// without unhooking would subscribe every handler twice, so each event would then run its
        /// handler twice.
        /// </summary>
        private void HookChartEvents()
        {
            FrmLogicEditorBase.StatusChanged += _FrmLogicEditorBase_StatusChangedDelegate =
                new FrmLogicEditorBase.StatusChangedDelegate(FrmLogicEditorBase_StatusChanged);
            FrmLogicEditorBase.CellChanged += _FrmLogicEditorBase_CellChangedDelegate =
                new FrmLogicEditorBase.CellChangedDelegate(FrmLogicEditorBase_CellChanged);
            FrmLogicEditorBase.DebugBlockChanged += _FrmLogicEditorBase_DebugBlockChangedDelegate =
                new FrmLogicEditorBase.DebugBlockChangedDelegate(FrmLogicEditorBase_DebugBlockChanged);
            FrmLogicEditorBase.LogicEditorClosed += _FrmLogicEditorBase_LogicEditorClosedDelegate =
                new FrmLogicEditorBase.LogicEditorClosedDelegate(FrmLogicEditorBase_LogicEditorClosed);
            FrmLogicEditorBase.ZoomChanged += _FrmLogicEditorBase_ZoomChangedDelegate =
                new FrmLogicEditorBase.ZoomChangedDelegate(FrmLogicEditorBase_ZoomChanged);
            FrmLogicEditorBase.EditStateChanged += _FrmLogicEditorBase_EditStateChangedDelegate =
                new FrmLogicEditorBase.EditStateChangedDelegate(FrmLogicEditorBase_EditStateChanged);
            FrmLogicEditorBase.DrawingModeReset += _FrmLogicEditorBase_DrawingModeResetDelegate =
                new FrmLogicEditorBase.DrawingModeResetDelegate(FrmLogicEditorBase_DrawingModeReset);
            FrmLogicEditorBase.KeyLocksChanged +=
                _FrmLogicEditorBase_KeyLocksChangedDelegate =
                new FrmLogicEditorBase.KeyLocksChangedDelegate(
                    FrmLogicEditorBase_KeyLocksChanged);
            FrmLadderDiagramEditor.LadderDiagramSavedAs +=
                _FrmLadderDiagramEditor_LadderDiagramSavedAsDelegate =
                new FrmLadderDiagramEditor.LadderDiagramSavedAsDelegate(FrmLadderDiagramEditor_LadderDiagramSavedAs);
            FrmFlowChartEditor.FlowChartSavedAs +=
                _FrmFlowChartEditor_FlowChartSavedAsDelegate =
                new FrmFlowChartEditor.FlowChartSavedAsDelegate(FrmFlowChartEditor_FlowChartSavedAs);
            FrmLogicEditorBase.ChartSaved +=
                _FrmLogicEditorBase_ChartSavedDelegate =
                new FrmLogicEditorBase.ChartSavedDelegate(FrmLogicEditorBase_ChartSaved);
            FrmLogicEditorBase.EditorClosing +=
                _FrmLogicEditorBase_EditorClosingDelegate =
                new FrmLogicEditorBase.EditorClosingDelegate(FrmLogicEditorBase_EditorClosing);
            FrmLadderDiagramEditor.LadderBlockViewChanged +=
                _FrmLadderDiagramEditor_LadderBlockViewChangedDelegate =
                new FrmLadderDiagramEditor.LadderBlockViewChangedDelegate(FrmLadderDiagramEditor_LadderBlockViewChanged);
            FrmDataItemEditor.XRefSelected +=
                _FrmDataItemEditor_XRefSelectedDelegate =
                new FrmDataItemEditor.XRefSelectedDelegate(FrmDataItemEditor_XRefSelected);
            FrmDataItemEditor.EditStateChanged +=
                _FrmDataItemEditor_EditStateChangedDelegate =
                new FrmDataItemEditor.EditStateChangedDelegate(FrmDataItemEditor_EditStateChanged);
            FrmDataItemEditor.EditorClosed +=
                _FrmDataItemEditor_EditorClosedDelegate =
                new FrmDataItemEditor.EditorClosedDelegate(FrmDataItemEditor_EditorClosed);
            FrmMessageEditor.StatusChanged +=
                _FrmMessageEditor_StatusChangedDelegate =
                new FrmMessageEditor.StatusChangedDelegate(FrmMessageEditor_StatusChanged);
            FrmMessageEditor.MessageChanged +=
                _FrmMessageEditor_MessageChangedDelegate =
                new FrmMessageEditor.MessageChangedDelegate(FrmMessageEditor_MessageChanged);
            FrmMessageEditor.EditStateChanged +=
                _FrmMessageEditor_EditStateChangedDelegate =
                new FrmMessageEditor.EditStateChangedDelegate(FrmMessageEditor_EditStateChanged);
            FrmMessageEditor.EditorClosed +=
                _FrmMessageEditor_EditorClosedDelegate =
                new FrmMessageEditor.EditorClosedDelegate(FrmMessageEditor_EditorClosed);
            DlgProjectInfo.JumpToChart +=
                _FrmProjectInfo_JumpToChartDelegate =
                new DlgProjectInfo.JumpToChartDelegate(FrmProjectInfo_JumpToChart);
            DlgProjectInfo.JumpToBlock +=
                _FrmProjectInfo_JumpToBlockDelegate =
                new DlgProjectInfo.JumpToBlockDelegate(FrmProjectInfo_JumpToBlock);
            DlgProjectInfo.JumpToMessage +=
                _FrmProjectInfo_JumpToMessageDelegate =
                new DlgProjectInfo.JumpToMessageDelegate(FrmProjectInfo_JumpToMessage);
            DlgProjectInfo.JumpToDataItem +=
                _FrmProjectInfo_JumpToDataItemDelegate =
                new DlgProjectInfo.JumpToDataItemDelegate(FrmProjectInfo_JumpToDataItem);
            DlgProjectInfo.ProjectInfoClosed +=
                _FrmProjectInfo_ProjectInfoClosedDelegate =
                new DlgProjectInfo.ProjectInfoClosedDelegate(FrmProjectInfo_ProjectInfoClosed);
        }

        /// <summary>
        /// This removes each delegate HookChartEvents added; the order of removal doesn't matter.
        /// It must run before the form goes away, because the static events would otherwise keep
        /// the form reachable and keep calling it.
        /// </summary>
        private void UnhookChartEvents()
        {
            FrmLogicEditorBase.StatusChanged -= _FrmLogicEditorBase_StatusChangedDelegate;
            FrmLogicEditorBase.KeyLocksChanged -= _FrmLogicEditorBase_KeyLocksChangedDelegate;
            FrmLogicEditorBase.CellChanged -= _FrmLogicEditorBase_CellChangedDelegate;
            FrmLogicEditorBase.DebugBlockChanged -= _FrmLogicEditorBase_DebugBlockChangedDelegate;
            FrmLogicEditorBase.ZoomChanged -= _FrmLogicEditorBase_ZoomChangedDelegate;
            FrmLogicEditorBase.EditStateChanged -= _FrmLogicEditorBase_EditStateChangedDelegate;
            FrmLogicEditorBase.DrawingModeReset -= _FrmLogicEditorBase_DrawingModeResetDelegate;
            FrmLogicEditorBase.ChartSaved -= _FrmLogicEditorBase_ChartSavedDelegate;
            FrmLadderDiagramEditor.LadderDiagramSavedAs -= _FrmLadderDiagramEditor_LadderDiagramSavedAsDelegate;
            FrmFlowChartEditor.FlowChartSavedAs -= _FrmFlowChartEditor_FlowChartSavedAsDelegate;
            FrmLogicEditorBase.LogicEditorClosed -= _FrmLogicEditorBase_LogicEditorClosedDelegate;
            FrmLogicEditorBase.EditorClosing -= _FrmLogicEditorBase_EditorClosingDelegate;
            FrmLadderDiagramEditor.LadderBlockViewChanged -= _FrmLadderDiagramEditor_LadderBlockViewChangedDelegate;
            FrmDataItemEditor.XRefSelected -= _FrmDataItemEditor_XRefSelectedDelegate;
            FrmDataItemEditor.EditStateChanged -= _FrmDataItemEditor_EditStateChangedDelegate;
            FrmDataItemEditor.EditorClosed -= _FrmDataItemEditor_EditorClosedDelegate;
            FrmMessageEditor.StatusChanged -= _FrmMessageEditor_StatusChangedDelegate;
            FrmMessageEditor.MessageChanged -= _FrmMessageEditor_MessageChangedDelegate;
            FrmMessageEditor.EditStateChanged -= _FrmMessageEditor_EditStateChangedDelegate;
            FrmMessageEditor.EditorClosed -= _FrmMessageEditor_EditorClosedDelegate;
            DlgProjectInfo.JumpToChart -= _FrmProjectInfo_JumpToChartDelegate;
            DlgProjectInfo.JumpToBlock -= _FrmProjectInfo_JumpToBlockDelegate;
            DlgProjectInfo.JumpToMessage -= _FrmProjectInfo_JumpToMessageDelegate;
            DlgProjectInfo.JumpToDataItem -= _FrmProjectInfo_JumpToDataItemDelegate;
            DlgProjectInfo.ProjectInfoClosed -= _FrmProjectInfo_ProjectInfoClosedDelegate;
        }
        /// <summary>
        /// Logic editors and the message editor both report through this.Status, so the last report
        /// from either kind wins.
        /// </summary>
        private void FrmLogicEditorBase_StatusChanged(string status)
        {
            this.Status = status;
        }

        private void FrmLogicEditorBase_CellChanged(string cell)
        {
            this.Cell = cell;
        }

        private void FrmLogicEditorBase_DebugBlockChanged(BlockBase block)
        {
            DebugBlock(block);
        }

        private void FrmLogicEditorBase_LogicEditorClosed(FrmLogicEditorBase form)
        {
            LogicEditorClosed(form);
        }

        /// <summary>
        /// The SelectedIndexChanged handler is detached while SelectedItem is set, so reporting the
        /// editor's zoom doesn't re-enter the combo box handler. Removing with a new delegate works
        /// because delegates to the same method on the same target compare equal.
        /// </summary>
        private void FrmLogicEditorBase_ZoomChanged(string zoomPercentage)
        {
            tscboZoom.SelectedIndexChanged -= new EventHandler(tbcboZoom_SelectedIndexChanged);
            tscboZoom.SelectedItem = zoomPercentage;
            tscboZoom.SelectedIndexChanged += new EventHandler(tbcboZoom_SelectedIndexChanged);
        }

        /// <summary>
        /// Logic, data-item and message editors all funnel their edit-menu state into
        /// EditItemEnable.
        /// </summary>
        private void FrmLogicEditorBase_EditStateChanged(bool enableState, EditMenuItems items)
        {
            EditItemEnable(enableState, items);
        }

        private void FrmLogicEditorBase_DrawingModeReset()
        {
            ToolBar_UncheckAll();
        }

        private void FrmLogicEditorBase_KeyLocksChanged(bool capsLock, bool numLock)
        {
            this.CapsLock = capsLock;
            this.NumLock = numLock;
        }

        /// <summary>
        /// The editor treats cancel as true when Save As returns false, for example when the user
        /// backs out of it.
        /// </summary>
        private void FrmLadderDiagramEditor_LadderDiagramSavedAs(out bool cancel)
        {
            cancel = !SaveActiveLadderDiagramAs();
        }

        private void FrmFlowChartEditor_FlowChartSavedAs(out bool cancel)
        {
            cancel = !SaveActiveFlowChartAs();
        }

        private void FrmLogicEditorBase_ChartSaved()
        {
            SaveActiveChart();
        }

        private void FrmLogicEditorBase_EditorClosing()
        {
            ShowSaveProjectPrompt();
        }

        private void FrmLadderDiagramEditor_LadderBlockViewChanged(bool enabled)
        {
            // The flag is inverted: when the block view is enabled, the ladder toolbar is
            // disabled, and the reverse.
            ToolBar_EnableLadderToolbar(!enabled);
        }

        private void FrmDataItemEditor_XRefSelected(string logicalID)
        {
            OpenProjectInformationForXref(logicalID);
        }

        private void FrmDataItemEditor_EditStateChanged(bool enableState, EditMenuItems items)
        {
            EditItemEnable(enableState, items);
        }

        private void FrmDataItemEditor_EditorClosed()
        {
            DataItemEditorClosed();
        }

        private void FrmMessageEditor_StatusChanged(string status)
        {
            this.Status = status;
        }

        private void FrmMessageEditor_MessageChanged(long messageId)
        {
            MessageChanged(messageId);
        }

        private void FrmMessageEditor_EditStateChanged(bool enableState, EditMenuItems items)
        {
            EditItemEnable(enableState, items);
        }

        private void FrmMessageEditor_EditorClosed()
        {
            MessageEditorClosed();
        }

        private void FrmProjectInfo_JumpToChart(string chartName)
        {
            OpenChart(chartName);
        }

        private void FrmProjectInfo_JumpToBlock(BlockBase block)
        {
            OpenFlowChartAtBlockSelected(block);
        }

        private void FrmProjectInfo_JumpToMessage(int messageIndex)
        {
            OpenMessage(messageIndex);
        }

        private void FrmProjectInfo_JumpToDataItem(DataItem dataItem)
        {
            OpenDataItem(dataItem);
        }

        private void FrmProjectInfo_ProjectInfoClosed()
        {
            ProjectInformationClosed();
        }
        #endregion chart events
        #region "Event Handlers"

        private void FrmMain_Load(object sender, EventArgs e)
        {
            // InitToolstrips runs before HookChartEvents, so toolbar controls such as tscboZoom
            // exist before any editor event can reach them.
            _DefaultControlerType = NanoDeviceTypes.nanoLC;

            InitToolstrips();
            HookChartEvents();

            Icon = Nano_Resources.FrmMain_Icon_32x32;

            LoadMRU();

            // Prefix is set to "User" on each Preferences object before its items are read or
            // updated: here, on oldPrefs, and again after the reload below.
            App.PrefMgr[PrefType.User].Prefix = "User";
            // Only the Height and Width reads are inside the try. A bad Top or Left value throws
            // out of Load rather than triggering the rebuild.
            Top = Convert.ToInt32(App.PrefMgr[PrefType.User].Item("Top"));
            Left = Convert.ToInt32(App.PrefMgr[PrefType.User].Item("Left"));
            // "0" restores Normal and "1" restores Maximized. Any other value leaves WindowState
            // as the designer set it.
            switch (App.PrefMgr[PrefType.User].Item("WindowState"))
            {
                case "0":
                    WindowState = FormWindowState.Normal;
                    break;
                case "1":
                    WindowState = FormWindowState.Maximized;
                    break;
            }
            try
            {
                Height = Convert.ToInt32(App.PrefMgr[PrefType.User].Item("Height"));
                Width = Convert.ToInt32(App.PrefMgr[PrefType.User].Item("Width"));
            }
            catch
            {
                // Recovery keeps a copy of the current user preferences as UserPreferences.bak. It
                // replaces the live file with the one shipped in AppPath, then copies selected
                // keys back from the copy. Height and Width are not among them, so the rebuilt
                // file takes its sizes from the shipped defaults. The form keeps the size it had,
                // since the sizes are not read again.
                var restoreFile = Path.Combine(App.PreferencesPath, "UserPreferences.bak");
                var backupFileInfo = new FileInfo(restoreFile);
                // Any earlier backup is removed first, so the file written next holds only this
                // run's preferences.
                if (backupFileInfo.Exists) File.Delete(restoreFile);
                App.PrefMgr[PrefType.User].SaveAs(restoreFile);

                var oldPrefs = new Preferences(App.PrefMgr, "oldPrefs");
                oldPrefs.Load(App.PreferencesPath, "UserPreferences.bak", false);
                oldPrefs.Prefix = "User";

                var currentFile = Path.Combine(App.PreferencesPath, App.UserPreferencesFile);
                // File.Copy without overwrite throws if the target exists, so the live file is
                // deleted first. File.Delete does nothing if the file is already gone.
                File.Delete(currentFile);
                File.Copy(Path.Combine(App.AppPath, App.UserPreferencesFile), currentFile);
                App.PrefMgr[PrefType.User].Load(App.PreferencesPath, App.UserPreferencesFile, false);

                App.PrefMgr[PrefType.User].Prefix = "User";
                App.PrefMgr[PrefType.User].UpdateDataElement("Top", oldPrefs.Item("Top"));
                App.PrefMgr[PrefType.User].UpdateDataElement("Left", oldPrefs.Item("Left"));
                App.PrefMgr[PrefType.User].UpdateDataElement("WindowState", oldPrefs.Item("WindowState"));
                App.PrefMgr[PrefType.User].UpdateDataElement("Prefs", oldPrefs.Item("Prefs"));
                App.PrefMgr[PrefType.User].UpdateDataElement("LastDirectory", oldPrefs.Item("LastDirectory"));
                App.PrefMgr[PrefType.User].UpdateDataElement("LastProject", oldPrefs.Item("LastProject"));
                App.PrefMgr[PrefType.User].UpdateDataElement("LastFlowChart", oldPrefs.Item("LastFlowChart"));
                App.PrefMgr[PrefType.User].UpdateDataElement("ToolBarLabels", oldPrefs.Item("ToolBarLabels"));
                App.PrefMgr[PrefType.User].UpdateDataElement("ToolBarIcons", oldPrefs.Item("ToolBarIcons"));
                App.PrefMgr[PrefType.User].UpdateDataElement("Communications/Primary", oldPrefs.Item("Communications/Primary"));
                App.PrefMgr[PrefType.User].UpdateDataElement("Communications/Memory", oldPrefs.Item("Communications/Memory"));

                // The MRU list read by LoadMRU earlier is saved before Save writes the rebuilt
                // preferences.
                SaveMRU();
                App.PrefMgr[PrefType.User].Save();
            }
            _IsShuttingDown = false;

            SetToolbarPreferences();
            // With no MDI child yet, this one direct call brings the toolbars and menus in line
            // with the empty workspace.
            FrmMain_MdiChildActivate(this, new EventArgs());
            _ShowNotes = true;
            
            // The simulator items are removed rather than hidden. They still exist as fields but
            // never appear in the menu or the toolstrip.
            if (!App.Config_SimulatorEnabled)
            {
                mnuController.DropDownItems.Remove(mnuSimulator);
                tsMain.Items.Remove(tsbtnSimulator);
                tsMain.Items.Remove(btnSimulatorSeparator);
            }

            if (_CmdLineFile != string.Empty)
            {
                FileInfo fileInfo;
                // The FileInfo constructor throws on malformed paths. Those are mapped to null so
                // they take the same error path as a missing file.
                try
                {
                    fileInfo = new FileInfo(_CmdLineFile);
                }
                catch
                {
                    fileInfo = null;
                }

                if (fileInfo == null || !fileInfo.Exists)
                {
                    MessageBox.Show(string.Format(Nano_Resources.Error_UnableToOpenCommandLineProject, _CmdLineFile));
                    // Clearing the name here makes the startup dialog run below instead of leaving
                    // the user with no project.
                    _CmdLineFile = string.Empty;
                }
                else if (_UploadFromFile)
                {
                    // The upload path does not open the project. _CmdLineFile stays set, so the
                    // startup dialog is skipped.
                    UploadProject();
                    _UploadFromFile = false;
                }
                else if (!OnExecuteProjectOpenCommand(_CmdLineFile))
                {
                    // A file that fails to load leaves no project, so the startup dialog runs as
                    // it does after a failed File > Open.
                    _CmdLineFile = string.Empty;
                }
            }
            // The upload flag is cleared on every path, including the error path, so it never
            // outlives Load.
            _UploadFromFile = false;

            InitBlockMagnifier(); // BlockMagnifier Updates
            UpdateControllerUIStatus();

            // The startup dialog runs when no file was given, when the file was missing or
            // invalid, or when it failed to open.
            if (_CmdLineFile == string.Empty)
            {
                LaunchStartup();
            }
        }
        #endregion "Event Handlers"
    }
}
