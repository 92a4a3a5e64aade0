/*
 * Holds the state of the program's main window, a Form that also implements IHost: the
 * designer-built menus, toolbars, status labels and image lists, four communication objects,
 * references to the open editor windows, and delegate fields for editor callbacks. Most fields
 * start at their type's default value. Some are set to null or false explicitly, such as the focus
 * dialog and its stack, the error list, the editor session list and every callback delegate, so
 * any code that reads them must allow for null until they are assigned. Dispose releases the
 * designer's component container and then hands off to the base Form.
 */
#region Using
using System;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Utilities;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;

using NanoBaseComm;


using System.Media;
#endregion
namespace RenbeTo.NanoNavigator
{
    public sealed partial class FrmMain : Form, IHost
    {
        #region Designer controls
        /// <summary>
        /// Container for the non-control components placed on the form; Dispose releases it, and
        /// disposing a Container disposes every component it holds.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip StatusBar;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuWindow;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        /// <summary>
        /// General and CurrentCell are labels hosted on StatusBar.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel General;
        private System.Windows.Forms.ToolStripStatusLabel CurrentCell;
        private System.Windows.Forms.ToolStripMenuItem mnuFileNew;
        private System.Windows.Forms.ToolStripMenuItem mnuFileSave;
        private System.Windows.Forms.ToolStripSeparator mnuFileSep1;
        private System.Windows.Forms.ToolStripSeparator mnuFileSep3;
        private System.Windows.Forms.ToolStripMenuItem mnuFileExit;
        private System.Windows.Forms.ToolStripMenuItem mnuFileOpen;
        private System.Windows.Forms.ToolStripStatusLabel CapsLockStatus;
        private System.Windows.Forms.ToolStripStatusLabel NumLockStatus;
        private System.Windows.Forms.ToolStripMenuItem mnuViewMessages;
        private System.Windows.Forms.ToolStripMenuItem mnuViewDataItems;
        private System.Windows.Forms.ToolStripMenuItem mnuWindowCascade;
        private System.Windows.Forms.ToolStripMenuItem mnuWindowArrangeVertical;
        private System.Windows.Forms.ToolStripMenuItem mnuWindowArrangeHorizontal;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpAbout;
        private System.Windows.Forms.ToolStripMenuItem mnuFileSaveAs;
        private System.Windows.Forms.ToolStripMenuItem mnuFileOpenFlowChart;
        private System.Windows.Forms.ToolStripSeparator mnuFileSep2;
        private System.Windows.Forms.ToolStripMenuItem mnuFileProperties;
        private System.Windows.Forms.ToolStripMenuItem mnuFileConnectionSettings;
        private System.Windows.Forms.ToolStripMenuItem mnuFilePreferences;
        private System.Windows.Forms.ToolStripSeparator mnuFileSep5;
        private System.Windows.Forms.ToolStripMenuItem mnuController;
        private System.Windows.Forms.ToolStripSeparator mnuWindowSep1;
        private System.Windows.Forms.ToolStripMenuItem mnuWindowCloseAll;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpSearch;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpIndex;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpContents;
        private System.Windows.Forms.ToolStripSeparator mnuHelpSep1;
        private System.Windows.Forms.ToolStripMenuItem mnuFileNewFlowChart;
        private System.Windows.Forms.ToolStripSeparator mnuNanoSep1;
        private System.Windows.Forms.ToolStripSeparator mnuNanoSep2;
        private System.Windows.Forms.ToolStripSeparator mnuNanoSep3;
        private System.Windows.Forms.ToolStripSeparator mnuNanoSep6;
        private System.Windows.Forms.ToolStripMenuItem mnuNanoConfiguration;
        private System.Windows.Forms.ToolStripButton tsbtnNote;
        private System.Windows.Forms.ToolStripButton tsbtnCompare;
        private System.Windows.Forms.ToolStripButton tsbtnControl;
        private System.Windows.Forms.ToolStripButton tsbtnDecision;
        private System.Windows.Forms.ToolStripButton tsbtnMessage;
        private System.Windows.Forms.ToolStripButton tsbtnMove;
        private System.Windows.Forms.ToolStripButton tsbtnWait;
        private System.Windows.Forms.ToolStripSeparator tbSep2;
        private System.Windows.Forms.ToolStripMenuItem mnuNanoVerifyProgram;
        private System.Windows.Forms.ToolStripSeparator mnuNanoSep4;
        /// <summary>
        /// The connection, run and lock states each get their own status label.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel NanoConnectionStatus;
        private System.Windows.Forms.ImageList StatusBarImageList;
        private System.Windows.Forms.ToolStripSeparator tbSep1;
        private System.Windows.Forms.ToolStripStatusLabel NanoRunStatus;
        private System.Windows.Forms.ToolStripStatusLabel NanoLockStatus;
        private System.Windows.Forms.ToolStripMenuItem mnuNanoMemoryModule;
        private System.Windows.Forms.ToolStripMenuItem mnuMemoryModuleDownload;
        private System.Windows.Forms.ToolStripMenuItem mnuMemoryModuleUpload;
        /// <summary>
        /// The block toolbar images come in two sizes, each in its own list.
        /// </summary>
        private System.Windows.Forms.ImageList BlockToolBarImages_Small;
        private System.Windows.Forms.ImageList BlockToolBarImages_Large;
        private System.Windows.Forms.ToolStripMenuItem clearProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tsbtnCut;
        private System.Windows.Forms.ToolStripButton tsbtnCopy;
        private System.Windows.Forms.ToolStripButton tsbtnPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbtnChartExplorer;
        private System.Windows.Forms.ToolStripButton tsbtnMessageEditor;
        private System.Windows.Forms.ToolStripButton tsbtnDataItemEditor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbtnMonitor;
        private System.Windows.Forms.ToolStripMenuItem mnuShowMainToolBar;
        private System.Windows.Forms.ToolStripButton tsbtnOpenProject;
        private System.Windows.Forms.ToolStripButton tsbtnSaveProject;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbtnDownloadAndGo;
        private System.Windows.Forms.ToolStripButton tsbtnRun;
        private System.Windows.Forms.ToolStripButton tsbtnUnDo;
        private System.Windows.Forms.ToolStripButton tsbtnReDo;
        private System.Windows.Forms.ToolStripMenuItem mnuAutoHideBlockToolbar;
        /// <summary>
        /// The zoom combo box is public, unlike the other controls, so code outside this class can
        /// read or change the zoom selection directly.
        /// </summary>
        public System.Windows.Forms.ToolStripComboBox tscboZoom;
        private System.Windows.Forms.ToolStripButton tsbtnZoomIn;
        private System.Windows.Forms.ToolStripButton tsbtnZoomOut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem mnuSimulator;
        private System.Windows.Forms.ToolStripSeparator mnuNanoSep5;
        private System.Windows.Forms.ToolStripMenuItem mnuMonitor;
        private System.Windows.Forms.ToolStripMenuItem mnuRun;
        private System.Windows.Forms.ToolStripMenuItem mnuStop;
        private System.Windows.Forms.ToolStripMenuItem mnuDownload;
        private System.Windows.Forms.ToolStripMenuItem mnuDownloadAndGo;
        private System.Windows.Forms.ToolStripMenuItem mnuSetPassword;
        private System.Windows.Forms.ToolStripMenuItem mnuSetDateTime;
        private System.Windows.Forms.ToolStripMenuItem mnuLockUnlock;
        private System.Windows.Forms.ToolStripButton tsbtnStop;
        private System.Windows.Forms.ImageList MainToolBarImageListNN;
        private System.Windows.Forms.ToolStripSeparator btnSimulatorSeparator;
        private System.Windows.Forms.ToolStripButton tsbtnSimulator;
        private System.Windows.Forms.ToolStripMenuItem mnuFileMRU;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tsbtnContactDecision;
        private System.Windows.Forms.ToolStripButton tsbtnContactNoOp;
        private System.Windows.Forms.ToolStripButton tsbtnLDVertBar;
        /// <summary>
        /// Two image lists with different sizes, kept alongside the block toolbar lists.
        /// </summary>
        private System.Windows.Forms.ImageList ldeButtons32x32;
        private System.Windows.Forms.ImageList ldeButtons48x48;
        private System.Windows.Forms.ToolStripButton tsbtnCoilControl;
        private System.Windows.Forms.ToolStripMenuItem standardFlowChartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem relayLadderChartToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tsbtnRung;
        private System.Windows.Forms.ToolStripButton tsbtnLDViewBlocks;
        private System.Windows.Forms.ToolStripButton tsbtnContactCompare;
        private System.Windows.Forms.ToolStripButton tsbtnCoilMessage;
        private System.Windows.Forms.ToolStripButton tsbtnCoilMove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem mnuViewChartExplorer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        /// <summary>
        /// The main menu and the three toolbars use ClickThroughMenuStrip and ClickThroughToolStrip
        /// from Utilities rather than the stock WinForms strips.
        /// </summary>
        private Utilities.ClickThroughMenuStrip MainMenu;
        private Utilities.ClickThroughToolStrip tsBlocksNano;
        /// <summary>
        /// tsMain is internal, so other classes in this assembly can reach the main toolbar; the
        /// other strips stay private.
        /// </summary>
        internal Utilities.ClickThroughToolStrip tsMain;
        private Utilities.ClickThroughToolStrip tsLadder;
        private System.Windows.Forms.ToolStripButton tsbtnMath;
        private System.Windows.Forms.ToolStripButton tsbtnCoilMath;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpCheckForUpdates;
        private System.Windows.Forms.ToolStripButton tsbtnConfigure;
        private System.Windows.Forms.ToolStripButton tsbtnVerify;
        #endregion
        #region Private events
        /// <summary>
        /// delegate for firing the ConnectionStateChanged event
        /// </summary>
        private EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;
        #endregion
        #region Private member variables
        /// <summary>
        /// Starts false; a plain bool with no synchronization.
        /// </summary>
        private bool _IsShuttingDown;
        private CloseOptions _CloseOption;
        /// <summary>
        /// Starts null, so any code that reads it must allow for no file being set.
        /// </summary>
        private string _CmdLineFile;
        private bool _UploadFromFile;
#pragma warning disable 618
        private IProject _Project;
#pragma warning restore 618

        /// <summary>
        /// Four separate INanoComm references are kept side by side, so more than one connection
        /// object can exist at once. Each starts null until it is assigned.
        /// </summary>
        private INanoComm _nanoCommSimulator;
        private INanoComm _nanoCommSerial;
        private INanoComm _nanoMM;
        private INanoComm _nanoLC;

        /// <summary>
        /// The current focus component and a LIFO stack of components. Both start null, so the
        /// stack must be created before any Push or Pop.
        /// </summary>
        private Component _FocusDialog = null;
        private Stack<Component> _FocusDialogStack = null;
        /// <summary>
        /// Starts null rather than as an empty list.
        /// </summary>
        private ErrorList _Errors = null;
        /// <summary>
        /// A list of menu items that has no initializer, so it is null until it is created.
        /// </summary>
        private List<ToolStripMenuItem> _ProjectMRU;
        private FrmPlayback _FrmPlayback;
        /// <summary>
        /// A bare object with no other state. It starts null, and a C# lock statement on null
        /// throws ArgumentNullException, so it must be assigned before it is locked on.
        /// </summary>
        private object _EasyTracLock;
        /// <summary>
        /// The current block plus the current and previous editor sessions. Holding both sessions
        /// lets a change of session be detected by comparing them.
        /// </summary>
        private BlockBase _CurrentEasyTracBlock;
        private FrmLogicEditorBase _CurrentEasyTracSession;
        private FrmLogicEditorBase _PreviousEasyTracSession;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread unless SynchronizingObject
        /// is set. Handlers that touch controls or the fields next to it must marshal back to the
        /// UI thread or take the lock object above.
        /// </summary>
        private System.Timers.Timer _EasyTracTimer;
        /// <summary>
        /// Starts as Unknown, not as a real stopped mode, so the first mode reported always differs
        /// from this value.
        /// </summary>
        private NanoStoppedModes _LastStoppedMode = NanoStoppedModes.Unknown;
        #endregion
        #region Forms
        /// <summary>
        /// Each editor window has a single reference, so at most one instance of each is tracked
        /// here at a time.
        /// </summary>
        private FrmDataItemEditor _DataItemEditor;
        private FrmMessageEditor _MessageEditor;
        private DlgProjectInfo _ProjectInformation;
        private FrmMonitor _MonitorForm;
        #endregion
        #region Misc Form-Related
        /// <summary>
        /// These three flags start false.
        /// </summary>
        private bool _NoSaveClose = false;
        private bool _SplashScreenAlreadyShown = false;
        private bool _ShowNotes = false;
        /// <summary>
        /// A second main-toolbar image list, separate from the designer's MainToolBarImageListNN.
        /// </summary>
        private System.Windows.Forms.ImageList _MainToolBarImages;
        /// <summary>
        /// Two ToolStrip references in addition to the designer strips; neither has an initializer.
        /// </summary>
        private System.Windows.Forms.ToolStrip _BlockToolStrip;
        private System.Windows.Forms.ToolStrip _FlowchartBlockToolStrip;
        /// <summary>
        /// Starts false; it records mouse-down state on the block toolbar as a field rather than in
        /// an event argument.
        /// </summary>
        private bool _BlockToolBarMouseDown = false;
        private System.Windows.Forms.ToolStripButton _NoteButton;
        /// <summary>
        /// Starts null, so the magnifier form is created only on demand.
        /// </summary>
        private FrmBlockMagnifier _BlockMagnifierForm = null;
        #endregion
        #region Default/setting values
        /// <summary>
        /// Holds an enum value; with no initializer it starts at the enum's zero value.
        /// </summary>
        private NanoDeviceTypes _DefaultControlerType;
        /// <summary>
        /// Starts at None.
        /// </summary>
        private DoNotShowDialogOptions _DoNotShowAgain = DoNotShowDialogOptions.None;
        #endregion
        #region Logic diagram sessions
        /// <summary>
        /// Starts null, so the list must be created before any session is added.
        /// </summary>
        private List<FrmLogicEditorBase> _LogicEditorSessions = null;

        /// <summary>
        /// Starts at Flowchart, so Flowchart is the value in effect until another chart type is
        /// chosen.
        /// </summary>
        private ChartTypes _LastNewChartType = ChartTypes.Flowchart;
        #endregion

        /// <summary>
        /// Two FlowChartChangeDelegate fields for chart removal and renaming, both null at first.
        /// </summary>
        private FlowChartChangeDelegate _FlowChartRemovedDelegate = null;
        private FlowChartChangeDelegate _FlowChartRenamedDelegate = null;

        /// <summary>
        /// This is the standard dispose pattern. disposing is true when Dispose() is called
        /// directly and false when called from a finalizer, so managed components are released only
        /// in the first case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check covers a form whose designer container was never created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The base Form runs its own cleanup whatever the value of disposing, and also when
            // there is no container.
            base.Dispose(disposing);
        }

#region Delegates
        /// <summary>
        /// Used by FrmFlowChartEditor for updating the status controls
        /// </summary>
        FrmLogicEditorBase.StatusChangedDelegate _FrmLogicEditorBase_StatusChangedDelegate = null;
        /// <summary>
        /// Used by FrmFlowChartEditor for updating the status controls
        /// </summary>
        FrmLogicEditorBase.CellChangedDelegate _FrmLogicEditorBase_CellChangedDelegate = null;
        /// <summary>
        /// Like the two fields above, each of these holds one handler instance for a
        /// FrmLogicEditorBase callback. Keeping the instance in a field makes the same reference
        /// available for both adding and removing the handler, and -= removes a handler only when
        /// it is given an equal delegate.
        /// </summary>
        FrmLogicEditorBase.DebugBlockChangedDelegate _FrmLogicEditorBase_DebugBlockChangedDelegate = null;
        FrmLogicEditorBase.LogicEditorClosedDelegate _FrmLogicEditorBase_LogicEditorClosedDelegate = null;
        FrmLogicEditorBase.ZoomChangedDelegate _FrmLogicEditorBase_ZoomChangedDelegate = null;
        FrmLogicEditorBase.EditStateChangedDelegate _FrmLogicEditorBase_EditStateChangedDelegate = null;
        FrmLogicEditorBase.DrawingModeResetDelegate _FrmLogicEditorBase_DrawingModeResetDelegate = null;
        FrmLogicEditorBase.KeyLocksChangedDelegate _FrmLogicEditorBase_KeyLocksChangedDelegate = null;
        FrmLogicEditorBase.ChartSavedDelegate _FrmLogicEditorBase_ChartSavedDelegate = null;
        FrmLogicEditorBase.EditorClosingDelegate _FrmLogicEditorBase_EditorClosingDelegate = null;

        /// <summary>
        /// These callback fields are specific to the flow chart and ladder diagram editors. They
        /// cover the save-as callback for each and the ladder editor's block-view change.
        /// </summary>
        FrmFlowChartEditor.FlowChartSavedAsDelegate _FrmFlowChartEditor_FlowChartSavedAsDelegate = null;
        FrmLadderDiagramEditor.LadderDiagramSavedAsDelegate _FrmLadderDiagramEditor_LadderDiagramSavedAsDelegate = null;
        FrmLadderDiagramEditor.LadderBlockViewChangedDelegate _FrmLadderDiagramEditor_LadderBlockViewChangedDelegate = null;

        /// <summary>
        /// These hold callbacks from the data item editor and the message editor. They cover
        /// cross-reference selection, status, message changes, edit state and closing, and each
        /// starts null.
        /// </summary>
        FrmDataItemEditor.XRefSelectedDelegate _FrmDataItemEditor_XRefSelectedDelegate = null;
        FrmDataItemEditor.EditStateChangedDelegate _FrmDataItemEditor_EditStateChangedDelegate = null;
        FrmDataItemEditor.EditorClosedDelegate _FrmDataItemEditor_EditorClosedDelegate = null;
        FrmMessageEditor.StatusChangedDelegate _FrmMessageEditor_StatusChangedDelegate = null;
        FrmMessageEditor.MessageChangedDelegate _FrmMessageEditor_MessageChangedDelegate = null;
        FrmMessageEditor.EditStateChangedDelegate _FrmMessageEditor_EditStateChangedDelegate = null;
        FrmMessageEditor.EditorClosedDelegate _FrmMessageEditor_EditorClosedDelegate = null;
        /// <summary>
        /// These hold callbacks from the project info dialog. Four are jumps to a chart, block,
        /// message or data item, and one is a close notification.
        /// </summary>
        DlgProjectInfo.JumpToChartDelegate _FrmProjectInfo_JumpToChartDelegate = null;
        DlgProjectInfo.JumpToBlockDelegate _FrmProjectInfo_JumpToBlockDelegate = null;
        DlgProjectInfo.JumpToMessageDelegate _FrmProjectInfo_JumpToMessageDelegate = null;
        DlgProjectInfo.JumpToDataItemDelegate _FrmProjectInfo_JumpToDataItemDelegate = null;
        DlgProjectInfo.ProjectInfoClosedDelegate _FrmProjectInfo_ProjectInfoClosedDelegate = null;
#endregion
    }
}
