/*
 * Provides the shared base form for the logic editor windows. It holds the chart state as
 * protected fields for derived editors: cell grid, connectors, notes, drag and drawing modes,
 * cursors and print state. Most members are virtual hooks for file, drawing, undo/redo, toolbar
 * and command operations, which do nothing or return fixed defaults until a derived editor
 * overrides them. Notifications go out through static events, so one subscriber hears every open
 * editor. The constructor stores the host and paste buffer, hands out a sequential instance number
 * and creates the error list. The zoom helpers step through a zoom drop-down by its checked item,
 * call the overridable ZoomEditor and then raise ZoomChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Specialized;

using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI.CustomControls;
using NanoProject.UI.UndoRedo;
using NanoProject.UI.PasteBuffer;

using System.Drawing.Drawing2D;

using Cell = NanoProject.UI.LogicEditor.Cell;
using Cells = NanoProject.UI.LogicEditor.Cells;


namespace NanoProject.UI.LogicEditor
{
    /// <summary>
    /// This is the base class of the logic editor.  All visible changes
    /// to the logic editor are controlled by this class.  Any shared behavior
    /// between the normal flowchart or EasyTrac flowchart is contained in this
    /// class.
    /// </summary>    
    public class FrmLogicEditorBase : Form,
        IToolBarButtonHandler
    {
        #region Zoom Setting Struct
        //****************************************************************************
        protected struct ZoomSetting
        {
            /// <summary>
            /// Pairs a zoom factor with a scroll tick count. Because this is a struct, an entry
            /// read from _ZoomFactors is a copy, so changing it does not change the stored entry
            /// unless it is written back.
            /// </summary>
            public ZoomSetting(float zoomFactor, int scrollTickCount)
            {
                ZoomFactor = zoomFactor;
                ScrollTickCount = scrollTickCount;
            }

            public float ZoomFactor;
            public int ScrollTickCount;
        }
        #endregion


        #region Events

        //****************************************************************************
        //****************************************************************************
        //****************************************************************************
        public delegate void StatusChangedDelegate(string status);
        /// <summary>
        /// The event is static, so a handler attached here receives status text from every editor
        /// instance, not just one form. The handler also stays referenced after any single editor
        /// closes unless it detaches.
        /// </summary>
        public static event StatusChangedDelegate StatusChanged;

        /// <summary>
        /// Raises StatusChanged only when at least one handler is attached; with none, the call
        /// does nothing instead of invoking a null delegate. The other On methods below follow the
        /// same pattern.
        /// </summary>
        protected void OnStatusChanged(string status)
        {
            if (StatusChanged != null)
                StatusChanged(status);
        }
        //****************************************************************************
        //****************************************************************************
        //****************************************************************************
        public delegate void CellChangedDelegate(string cell);
        /// <summary>
        /// The cell is passed as a string rather than as an address, so handlers receive whatever
        /// text the derived editor formats for it.
        /// </summary>
        public static event CellChangedDelegate CellChanged;

        protected void OnCellChanged(string cell)
        {
            if (CellChanged != null)
                CellChanged(cell);
        }
        //****************************************************************************
        //****************************************************************************
        //****************************************************************************
        public delegate void DebugBlockChangedDelegate(BlockBase block);
        /// <summary>
        /// Handlers receive the block object itself, which may be null if a derived editor raises
        /// it that way.
        /// </summary>
        public static event DebugBlockChangedDelegate DebugBlockChanged;

        protected void OnDebugBlockChanged(BlockBase block)
        {
            if (DebugBlockChanged != null)
                DebugBlockChanged(block);
        }
        //****************************************************************************
        //****************************************************************************
        //****************************************************************************
        public delegate void LogicEditorClosedDelegate(FrmLogicEditorBase form);
        /// <summary>
        /// Because this event is shared by all editors, the closing form is passed along so
        /// handlers can tell which instance closed.
        /// </summary>
        public static event LogicEditorClosedDelegate LogicEditorClosed;

        protected void OnLogicEditorClosed(FrmLogicEditorBase form)
        {
            if (LogicEditorClosed != null)
                LogicEditorClosed(form);
        }
        //****************************************************************************
        //****************************************************************************
        //****************************************************************************
        public delegate void ZoomChangedDelegate (string zoomPercentage);
        public static event ZoomChangedDelegate ZoomChanged;

        /// <summary>
        /// Raised by the toolbar zoom methods below after ZoomEditor has run, with the percent sign
        /// included, for example "150%".
        /// </summary>
        protected void OnZoomChanged(string zoomPercentage)
        {
            if (ZoomChanged != null)
                ZoomChanged(zoomPercentage);
        }

        //****************************************************************************
        //****************************************************************************
        //****************************************************************************
        public delegate void EditStateChangedDelegate(bool enableState, EditMenuItems items);
        public static event EditStateChangedDelegate EditStateChanged;

        /// <summary>
        /// Passes the enable flag together with the set of edit menu items it applies to, so one
        /// call can switch several items at once.
        /// </summary>
        protected void OnEditStateChanged(bool enableState, EditMenuItems items)
        {
            if (EditStateChanged != null)
                EditStateChanged(enableState, items);
        }
        //****************************************************************************
        //****************************************************************************
        //****************************************************************************
        public delegate void DrawingModeResetDelegate();
        /// <summary>
        /// Carries no arguments; handlers only learn that the drawing mode was reset, not which
        /// mode was active before.
        /// </summary>
        public static event DrawingModeResetDelegate DrawingModeReset;

        protected void OnDrawingModeReset()
        {
            if (DrawingModeReset != null)
                DrawingModeReset();
        }

        //****************************************************************************
        //****************************************************************************
        //****************************************************************************
        public delegate void KeyLocksChangedDelegate (bool capsLock, bool numLock);
        public static event KeyLocksChangedDelegate KeyLocksChanged;

        /// <summary>
        /// Reports both lock states in one call, so handlers always receive the pair together even
        /// when only one of them changed.
        /// </summary>
        protected void OnKeyLocksChanged(bool capsLock, bool numLock)
        {
            if (KeyLocksChanged != null)
                KeyLocksChanged (capsLock, numLock);
        }
        //****************************************************************************
        //****************************************************************************
        //****************************************************************************
        public delegate void ChartSavedDelegate();
        public static event ChartSavedDelegate ChartSaved;

        protected void OnChartSaved()
        {
            if (ChartSaved != null)
                ChartSaved();
        }
        //****************************************************************************
        //****************************************************************************
        //****************************************************************************
        public delegate void EditorClosingDelegate();
        public static event EditorClosingDelegate EditorClosing;

        protected void OnEditorClosing()
        {
            if (EditorClosing != null)
                EditorClosing();
        }
        #endregion

        #region PrintInfo
        //****************************************************************************
        public struct PrintInfo
        {
            /// <summary>
            /// Pagination state carried from one printed page to the next. It is held in the public
            /// _PrintInfo field, so its members can be changed in place through that field, whereas
            /// a copy taken into a local variable would not update the form.
            /// </summary>
            public bool FirstTime;
            public int CurrentRow;
            public Rectangle BorderRect;
            public Rectangle FlowChartRect;
            public float Zoom;
            public int RowsPerPage;
            public List<BlockText> PageText;
            /// <summary>
            /// Read back through FlowChart_PagesPrinted.
            /// </summary>
            public int PageNumber;
            public PointF PageNumberPt;
            public int lastRow;
        }
        #endregion

        #region Enum Block Popup Menu Items
        //****************************************************************************
        //****************************************************************************
        //****************************************************************************
        protected enum BlockPopUpMenuImages : int
        {
             /// <summary>
             /// No explicit values, so the members number from 0 (Expression) up to 5 (Paste) in
             /// declaration order.
             /// </summary>
             Expression
            ,Properties
            ,Delete
            ,Cut
            ,Copy
            ,Paste
        }
        #endregion

        #region Enum Row Popup Menu Items
        //****************************************************************************
        // Rows are deleted via backspace, and columns via delete.
        //****************************************************************************
        protected enum RowPopUpMenuItems : int
        {
             /// <summary>
             /// Numbering starts explicitly at 0 and Separator1 takes a slot of its own. As a
             /// result InsertRowBefore is 6, InsertRowAfter is 7 and DeleteRow is 8. Inserting a
             /// member shifts every later value.
             /// </summary>
             CutRung = 0
            ,CopyRung
            ,PasteRung
            ,InsertRung
            ,DeleteRung
            ,Separator1
            ,InsertRowBefore
            ,InsertRowAfter
            ,DeleteRow
        }
        #endregion

        #region Enum PaintDestination
        /// <summary>
        /// Numbered 0 for Screen, 1 for Magnifier and 2 for Printer in declaration order.
        /// </summary>
        protected enum PaintDestination : int
        {
            Screen
            ,Magnifier
            ,Printer
        }

        #endregion

        #region Data Members

        //****************************************************************************
        protected int _InstanceID;

        /// <summary>
        /// Shared by all instances. The constructor takes its current value and then increments it,
        /// so the first editor gets 0, the next 1, and so on for the life of the process.
        /// </summary>
        protected
        static int _NextInstanceID = 0;

        //****************************************************************************
        // HOST is the pointer to the main Fusion App
        //****************************************************************************
        public IHost _IHost;



        //****************************************************************************
        // _IProject is the parent container of these flowcharts, and it is the 
        // object that will be serialized
        //****************************************************************************
        protected IProject _Project;

        //****************************************************************************
        // Store the flowchart, cells, crossoverlist in this class.  That's 
        // because the Easydop and the normgal logic editors get loaded from
        // Project, so it's convenient to put them here.
        //****************************************************************************
        protected FlowChart _Flowchart;
        /// <summary>
        /// Starts null. The Cells property returns null and ChartExtent throws
        /// NullReferenceException until a derived editor assigns a grid.
        /// </summary>
        protected NanoProject.UI.LogicEditor.Cells _Cells = null;
        protected NanoProject.UI.PasteBuffer.ProjectPasteBuffer _PasteBuffer;

        public ChartContainer ChartContainer;

        protected Utilities.ErrorList _Errors;

        //****************************************************************************
        protected ContextMenuStrip _RowSelectorPopUpMenu;
        protected ContextMenuStrip _BlockPopUpMenu;
        protected ContextMenuStrip _ConnectorPopUpMenu;

        //****************************************************************************
        // Options used for flowchart painting
        //****************************************************************************
        protected bool _SpinningUp;
        protected bool _NoPaint;
        protected bool _RowColSelectorVisible;
        protected bool _GridLinesVisible;
        protected bool _AnchorsVisible;
        protected bool _ColorBlocks;
        protected bool _AutoZoom;
        protected bool _DescriptionMode;
        protected bool _IPLError;
        protected bool _PopUpMenu;
        protected bool _AutoRenumber;

        //****************************************************************************
        // Option to save changes, discard changes, or ask the user 
        //****************************************************************************
        protected CloseOptions _CloseOption;

        //****************************************************************************
        // Used to record all changes to this chart
        //****************************************************************************
        internal Recorder _Recorder;
        /// <summary>
        /// RecorderFormClosed sets this to null, so code must check it before use once the recorder
        /// window has closed.
        /// </summary>
        internal FrmRecorder _FrmRecorder;

        //****************************************************************************
        // Allows OPenIDE commands to be issued from this window
        //****************************************************************************
        protected Utilities.ICommandService _CommandService;

        protected NanoProject.Blocks.BlockAddress _EditBlockAddress;

        protected string _PreferencesPrefix;

        //****************************************************************************
        // The logic editor sometimes shows crossover helper lines
        //****************************************************************************
        protected CrossOverOptions _CrossOverOption;

        //****************************************************************************
        // These are the cursors used when hovering over the flowchart
        //****************************************************************************
        public CursorTypes _CursorType;
        protected Cursor _BlockCursor;
        protected Cursor _DiamondCursor;
        protected Cursor _ConnectCursor;
        protected Cursor _NoteResizeCursor;
        protected Cursor _MoveCursor;
        protected Cursor _PasteCursor;
        protected Cursor _RungCursor;
        protected Cursor _ContactCursor;
        protected Cursor _ContactLeftCursor;
        protected Cursor _ContactUpCursor;
        protected Cursor _CompareContactCursor;
        protected Cursor _CompareContactLeftCursor;
        protected Cursor _CompareContactUpCursor;
        protected Cursor _NoOpCursor;
        protected Cursor _NoOpLeftCursor;
        protected Cursor _CoilCursor;
        protected Cursor _MathCoilCursor;
        protected Cursor _MoveCoilCursor;
        protected Cursor _MessageCoilCursor;
        protected Cursor _CoilReplaceCursor;
        protected Cursor _ContactReplaceCursor;


        //****************************************************************************
        protected PrintDocument _FlowChartDocument;

        //****************************************************************************
        // Connectors are connections to a block in a flowchart element.  Connectors
        // are bus lines of a flowchart.
        //****************************************************************************
        internal FCEConnectorList _FCEConnectors;

        //****************************************************************************
        // After first click, edits the first portion of the connector.  After
        // second click, edits the rest of the connector.
        //****************************************************************************
        protected List<Segment> _InProcessEditConnector;

        //****************************************************************************
        protected List<Note> _Notes;


        /// <summary>
        /// Cache for flow chart block connector drawing information
        /// </summary>
        internal DrawingCache _DrawingCache;

        //****************************************************************************
        protected List<DragObject> _Drag;

        protected System.Drawing.Point _DragStart;
        protected System.Drawing.Point _ResizeNoteStartPt;
        protected System.Drawing.Rectangle _ResizeNoteStartRect;
        protected System.Drawing.Rectangle _ResizeNoteRect;

        /// <summary>
        /// BitVector32 packs key state flags into a single 32-bit value.
        /// </summary>
        protected BitVector32 _KeyDown;

        protected KeyBits _Key;
        protected MouseState _Mouse;
        protected CreationMode _Mode;
        protected RedrawModes _RedrawMode;

        protected GridModes _GridMode;
        protected GridModes _CachedMode;

        protected ConnectModes _ConnectMode;

        protected BlockTypes _BlockDrawingMode;
        protected LadderElementTypes _CurrentLdeItem;

        protected IDictionary<string, ZoomSetting> _ZoomFactors;

        //****************************************************************************
        protected SegmentPoint _InProcessSegmentStart;
        protected Directions _Direction;
        protected List<Segment> _InProcessLine;
        protected List<Segment> _InProcessMouseLine;

        protected List<Directions> _InProcessPrepend;
        protected SegmentPoint _InProcessPrependStart;

        protected NanoProject.Blocks.BlockAddress _IPLTopCell;
        protected NanoProject.Blocks.BlockAddress _DebugCellFocusAddress;

        protected List<EasyTracStates> _EasyTracConnectorStates;
        protected EasyTracStates[] _EasyTracCellSegments;

        protected Bitmap _CellBuffer;

        //****************************************************************************
        internal Recorder Recorder
        {
            // Read-only access; only code inside this assembly can replace the recorder, through
            // the internal field.
            get { return _Recorder; }
        }

        //****************************************************************************
        internal FrmRecorder FrmRecorder
        {
            // Returns null after RecorderFormClosed has run.
            get { return _FrmRecorder; }
        }

        /// <summary>
        /// Gets the highest row and highest column that hold a non-empty cell by scanning the whole
        /// grid on every read, so the cost grows with rows times columns.
        /// </summary>
        protected NanoProject.Blocks.BlockAddress ChartExtent
        {
            get
            {
                // Starts from a fresh address. If no cell is non-empty, the loops change nothing
                // and this default address is returned.
                NanoProject.Blocks.BlockAddress address = new NanoProject.Blocks.BlockAddress();

                // GetUpperBound gives the last valid index rather than the length, which is why
                // the loops use <=. For example, a grid of 10 rows has an upper bound of 9.
                int rows = _Cells._Cells.GetUpperBound(0);
                int cols = _Cells._Cells.GetUpperBound(1);

                for (int i = 0 ; i <= rows ; i++)
                {
                    for (int j = 0 ; j <= cols ; j++)
                    {
                        // The null test comes first, so empty slots in the array are skipped
                        // before IsEmpty is called on them. this.Cells and _Cells refer to the
                        // same object through the property.
                        if (this.Cells[i,j] != null && !_Cells[i, j].IsEmpty())
                        {
                            // Row and column maxima are tracked separately, so they can come from
                            // different cells. Non-empty cells at (5,1) and (2,7) give an extent
                            // of row 5, column 7.
                            address.Row = Math.Max(i, address.Row);
                            address.Col = Math.Max(j, address.Col);   
                        }
                    }
                }

                return address;
            }
        }

        //****************************************************************************
        public IProject Project
        {
            get { return _Project; }
            set { _Project = value; }
        }

        //****************************************************************************
        public FlowChart FlowChart
        {
            get { return _Flowchart; }
            set { _Flowchart = value; }
        }

        //****************************************************************************
        public Cells Cells
        { 
            get { return _Cells; }
        }

        //****************************************************************************
        virtual public FCEConnectorList FCEConnectors
        {
            get { return _FCEConnectors; }
            set { _FCEConnectors = value; }
        }

        //****************************************************************************
        virtual public bool ChangesMade
        {
            // The base class always reports false; callers see no pending changes until a derived
            // editor overrides this.
            get { return false; }
        }

        //****************************************************************************
        virtual public CloseOptions CloseOption
        {
            // The getter always returns Unknown and the setter discards its value, so this base
            // property neither reads nor writes the _CloseOption field.
            get { return CloseOptions.Unknown; }
            set { }
        }

        #endregion

        #region PrintDocument/Sizing Variables

        //****************************************************************************
        public PrintInfo _PrintInfo = new PrintInfo();
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// This base class provides no specific initilization.  It merely stores the
        /// reference to the host application in the HOST variable.
        /// </summary>
        /// <param name="host">reference to the application</param>
        public FrmLogicEditorBase(IHost host, ProjectPasteBuffer pasteBuffer)
        {
            // The host and paste buffer are stored before anything else, so they are already set
            // when host is dereferenced further down.
            _IHost = host;
            _PasteBuffer = pasteBuffer;

            // _SpinningUp starts true, and nothing in this class sets it back to false.
            _SpinningUp = true;
            // Takes the shared counter's value and then increments it. For example, the third
            // editor constructed gets 2.
            _InstanceID = _NextInstanceID++;

            // Creates the components container that Dispose later releases.
            this.InitializeComponent();

            _Errors = new Utilities.ErrorList();

            // host is dereferenced here. A null host therefore throws NullReferenceException at
            // this point, after _IHost and _PasteBuffer have already been stored.
            _CommandService = host.CommandService;
        }

        #endregion

        #region Public Members

        //****************************************************************************
        // Populate the main menu pages with this form's drawing information
        //****************************************************************************
        virtual public void New() { ;}
        /// <summary>
        /// Each of these hooks is empty in the base class, so calling one on an editor that does
        /// not override it has no effect.
        /// </summary>
        virtual public void Open(Utilities.ErrorList errors, bool importing) { ;}
        virtual public void Save() { ;}

        //****************************************************************************
        // Set an event to actually do the painting.  that way, we can paint directly
        // from the logic editor software instead of waiting for Windows to do the
        // paint notifications.
        //****************************************************************************
        virtual public void Repaint() { ;}
        virtual public void Layout_AllText() { ;}
        virtual public void SetPreferences() { ;}
        virtual public void FlowChartRenamed() { ;}
        virtual public void BlockMagnifierSizeChanged() { ;}
        virtual public void EditDropDownOpening() { ;}
        virtual public void ViewDropDownOpening() { ;}
        virtual public void CallBack_MessageChanged(long MessageID) { ;}
        virtual public void Select_Block(NanoProject.Blocks.BlockAddress Address) { ;}

        virtual public void EasyTracStart() { ; }
        virtual public void EasyTracStop() { ; }
        virtual public void EasyTracCleanUp() { ; }
        /// <summary>
        /// Returns false in the base class without doing any work.
        /// </summary>
        virtual public bool EasyTracUpdate() { return false; }

        //****************************************************************************
        // Selection
        //****************************************************************************
        virtual public void Selection_Clear() { ;}
        virtual public void SetLogicEditorState() { ;}

        //****************************************************************************
        // Drawing
        //****************************************************************************
        virtual public void ResetDrawMode() { ;}

        virtual public void RedrawCell(NanoProject.Blocks.BlockAddress Address) { ;}
        /// <summary>
        /// Adds an Invalidate overload that takes a RedrawModes. The base version does nothing and
        /// does not call any of the Control.Invalidate overloads.
        /// </summary>
        virtual public void Invalidate(RedrawModes RedrawMode) { ;}

        //****************************************************************************
        // Recorder
        //****************************************************************************
        public void RecorderFormClosed()
        {
            // Clears only the window reference. The recorder held in _Recorder is kept, so
            // recording state outlives its window.
            _FrmRecorder = null;
        }

        //****************************************************************************
        // Part of the status bar implementation
        //****************************************************************************
        virtual public int NumberOfRows
        {
            // The base class reports -1 for both the row and the column count; a derived editor
            // overrides these to give real sizes.
            get { return (-1); }
        }
        virtual public int NumberOfCols
        {
            get { return (-1); }
        }

        //****************************************************************************
        // Edit state is interrelated with Edit Menu items that can be active at 
        // any given time
        //****************************************************************************
        virtual public void EditMenuItemEnable(bool enableState, EditMenuItems items) { ;}


        //****************************************************************************
        // Layout is the preliminary to drawing - given a cell, figure out where its
        // text should go
        //****************************************************************************
        virtual public void Layout_CellText(Cell targetCell) { ;}
        /// <summary>
        /// Returns null in the base class, so callers must allow for a null list when the editor
        /// does not override it.
        /// </summary>
        virtual public List<BlockText> Layout_Note(Note note) { return (null); }

        //****************************************************************************
        //****************************************************************************
        virtual public void DeleteCellBlock(NanoProject.Blocks.BlockAddress cellAddress){}
        virtual public void SwapBlockYesNo(NanoProject.Blocks.BlockAddress cellAddress) { ;}

        //****************************************************************************
        //****************************************************************************
        virtual public void DeleteConnector(NanoProject.Blocks.BlockAddress sourceAddress, NanoProject.Anchors sourceAnchor) { ;}

        //****************************************************************************
        // Undo/Redo functions
        //****************************************************************************
        virtual public void Recorder_EditUnDo() { ;}
        /// <summary>
        /// The undo/redo recorder hooks are empty here; a derived editor that records changes
        /// overrides them.
        /// </summary>
        virtual public void Recorder_EditReDo() { ;}
        virtual public void Recorder_RowDelete(int row) { ;}
        virtual public void Recorder_RowInsert(int row) { ;}
        virtual public void Recorder_RungDelete(int row, bool deleteRow){;}
        virtual public void Recorder_RungRemove(int row) { ;}
        virtual public void Recorder_RungInsert(int row) { ;}
        virtual public void Recorder_RungCreate(int row, int height) { ;}
        virtual public void Recorder_CollapseLastRung(int row) { ;}

        //****************************************************************************
        // Implementation of IToolBarButtonHandler
        //****************************************************************************
        virtual public void ToolBar_Cut() { ;}
        /// <summary>
        /// These parameterless toolbar handlers do nothing in the base class. The ToolBar_ZoomIn
        /// and ToolBar_ZoomOut overloads taking a menu, further down, are the ones that step the
        /// zoom.
        /// </summary>
        virtual public void ToolBar_Copy() { ;}
        virtual public void ToolBar_Paste() { ;}
        virtual public void ToolBar_UnDo() { ;}
        virtual public void ToolBar_ReDo() { ;}
        virtual public void ToolBar_ZoomIn() { ;}
        virtual public void ToolBar_ZoomOut() { ;}
        virtual public void ToolBar_Zoom() { ;}

        //****************************************************************************
        //****************************************************************************
        virtual public void ZoomEditor(string zoomPercentage) { ;}

        //****************************************************************************
        protected void SetZoomMenu(System.Windows.Forms.ToolStripItemCollection dropDownItems, string zoomPercentage)
        {
            // Removes every percent sign so that "150%" compares against a Tag of "150". A null
            // zoomPercentage throws here.
            zoomPercentage = zoomPercentage.Replace("%", "");

            // The foreach casts each item to ToolStripMenuItem, so a separator or other item type
            // in the collection throws InvalidCastException. An item with a null Tag throws on
            // ToString.
            foreach (ToolStripMenuItem mnuItem in dropDownItems)
            {
                // Sets Checked on each item from the comparison, so only items whose Tag text
                // equals the value stay checked. With no match, every item ends up unchecked.
                mnuItem.Checked = mnuItem.Tag.ToString() == zoomPercentage;
            }
        }

        //****************************************************************************
        private int GetSelectedZoomMenuIndex(ToolStripItemCollection dropDownItems)
        {
            // Stays -1 when no item is checked. The zoom methods treat that case differently: zoom
            // in does nothing, while zoom out moves to the first item.
            int selectedIndex = -1;

            for (int i = 0 ; i < dropDownItems.Count ; i++)
            {
                // The as cast yields null for a non-menu item such as a separator, and reading
                // Checked on it then throws NullReferenceException.
                ToolStripMenuItem item = dropDownItems[i] as ToolStripMenuItem;

                if (item.Checked)
                {
                    selectedIndex = i;
                    // Stops at the first checked item, so if several are checked the lowest index
                    // wins.
                    break;
                }
            }

            return selectedIndex;
        }

        //****************************************************************************
        //****************************************************************************
        public void ToolBar_ZoomIn(ToolStripMenuItem mnuViewZoom)
        {
            int selectedIndex = GetSelectedZoomMenuIndex(mnuViewZoom.DropDownItems);

            // Zoom in moves one item up the list, so it needs a checked item other than the first;
            // an index of 0 or -1 leaves the zoom unchanged. This enlarges the view only when
            // higher percentages are listed first.
            if (selectedIndex > 0)
            {
                // The Tag object is concatenated with "%". For example, items tagged 200, 150 and
                // 100 with 100 checked at index 2 give "150%".
                string zoomPercentage = mnuViewZoom.DropDownItems[selectedIndex - 1].Tag + "%";

                // ZoomEditor does the resizing in a derived editor and is empty here; only after
                // it returns is ZoomChanged raised. This method does not move the menu's check
                // mark itself.
                ZoomEditor(zoomPercentage);

                OnZoomChanged(zoomPercentage);
            }
        }

        //****************************************************************************
        //****************************************************************************
        public void ToolBar_ZoomOut(ToolStripMenuItem mnuViewZoom)
        {
            int selectedIndex = GetSelectedZoomMenuIndex(mnuViewZoom.DropDownItems);

            // With no item checked, selectedIndex is -1, which passes this test and selects index
            // 0. When the last item is checked, nothing happens.
            if (selectedIndex < mnuViewZoom.DropDownItems.Count - 1)
            {
                // For example, items tagged 200, 150 and 100 with 150 checked at index 1 give
                // "100%".
                string zoomPercentage = mnuViewZoom.DropDownItems[selectedIndex + 1].Tag + "%";

                ZoomEditor(zoomPercentage);

                OnZoomChanged(zoomPercentage);
            }
        }

        //****************************************************************************
        //****************************************************************************
        public bool PrintInfoFirstTime
        {
            // Writes into the _PrintInfo field in place. This works because _PrintInfo is a field,
            // not a property that would return a struct copy.
            set { _PrintInfo.FirstTime = value; }
        }

        //****************************************************************************
        //****************************************************************************
        public int FlowChart_PagesPrinted
        {
            // Reports the page number stored in the print state, so it only reflects pages after a
            // derived editor's printing code has updated _PrintInfo.
            get { return _PrintInfo.PageNumber; }
        }

        //****************************************************************************
        // Undo/Redo command functions, virtual so that the leaf classes like the easydop
        // can effectively ignore them.
        //****************************************************************************
        virtual public bool Command_UnDo()
        { return (true); }

        /// <summary>
        /// The command hooks return true in the base class without doing anything, so a caller
        /// checking the result sees success from an editor that does not override them.
        /// </summary>
        virtual public bool Command_ReDo()
        { return (true); }

        virtual public bool Command_BlockEdit(Blocks.BlockAddress cellLocation, string postExpression)
        { return (true); }

        virtual public bool Command_RowInsert(int insertRow)
        { return (true); }

        virtual public bool Command_RowDelete(int deleteRow)
        { return (true); }

        virtual public bool Command_RungInsert(int dropRow)
        { return (true); }

        virtual public bool Command_RungDelete(int deleteRow)
        { return (true); }

        virtual public bool Command_RungElementDrop(NanoProject.BlockTypes blockType, Blocks.BlockAddress cellLocation, NanoProject.UI.Directions connectionDirection, bool dropAsDelete)
        { return (true); }

        virtual public bool Command_RungElementDelete(Blocks.BlockAddress blockAddress)
        { return (true); }

        virtual public bool Command_RungElementReplace(NanoProject.BlockTypes newBlockType, Blocks.BlockAddress cellLocation)
        { return (true); }

        virtual public bool Command_RungCut(int cutRow)
        { return (true); }

        virtual public bool Command_RungCopy(int copyRow)
        { return (true); }

        virtual public bool Command_RungPaste(int pasteRow)
        { return (true); }

        //****************************************************************************
        #endregion

        #region IDispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is released only on an explicit Dispose, when disposing is true; during
            // finalization only the base cleanup runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form cleanup runs in both paths, whether or not components existed.
            base.Dispose(disposing);
        }

        #endregion

        #region Designer Code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            //
            // Form
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "LogicEditorBase";
        }
        #endregion
    }
}
