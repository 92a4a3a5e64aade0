/*
 * Declares the shared enums that the chart and ladder editors use for routing, drawing, dragging,
 * cursors, edit menus and close handling. It also declares two callback interfaces, one for data
 * item validation and one for toolbar buttons. A static helper wraps the validation interface's
 * leave check so the mouse capture is released after a refused leave. Several enums are Flags sets
 * whose named composites combine single bits.
 */
using System;
using System.Windows.Forms;

namespace NanoProject.UI
{
    /// <summary>
    /// The direction a movable route segment runs, one value for each direction along each axis.
    /// </summary>
    public enum MoveableRouteTypes
    {
        HorizontalLeft2Right,
        HorizontalRight2Left,
        VerticalTopToBottom,
        VerticalBottomToTop
    }

    public enum ConnectModes 
    {
        None = 0,
        InProcess,
    };

    public enum LineStyles
    {
        None = 0,
        InProcess,
        InProcessMouse,
        Permanent,
    };

    public enum ObjectDragModes
    {
        None = 0,
        Selection,
        SelectionMove,
        NoteResize,
        ConnectorEdit,
    }

    /// <summary>
    /// The value type of IHost.EditorCloseOption; Unknown is zero, so an unset value reads as
    /// Unknown.
    /// </summary>
    public enum CloseOptions
    {
        Unknown = 0,
        Canceled,
        NoSave
        , SaveAll
        , Normal
        , CloseWithSave
        , CloseNoSave
    };

    public enum LadderElementTypes
    {
        Rung = 0,
        DecisionContact,
        CompareContact,
        ControlCoil,
        MathCoil,
        MessageCoil,
        MoveCoil,
        VertBar,
        HorzBar,
    }

    public enum RedrawModes
    {
        None = 0,
        ViewPort,
        Cell,
        All,
        Layout
    }

    public enum CursorTypes
    {
        Default = 0,
        Block,
        Diamond,
        Rung,
        Contact,
        ContactLeft,
        ContactUp,
        NoOp,
        NoOpLeft,
        Coil,
        Connect,
        NoteResize,
        Move,
        Paste,
        NoDrop,
        ReplaceContact,
        ReplaceCoil,
    }


    /// <summary>
    /// Bits for the verticals on a rung cell. The low nibble holds the plain ascending and
    /// descending bits for each side, and the next nibble holds a parallel Ezt group; for example,
    /// LeftVerticals is 0x1 | 0x2 = 0x3 and AllEasyTrac is 0xF0.
    /// </summary>
    [Flags]
    public enum RungVerticals
    {
        None                        = 0,

        LeftAscending               = 0x00000001,
        LeftDescending              = 0x00000002,
        RightAscending              = 0x00000004,
        RightDescending             = 0x00000008,

        LeftVerticals               = LeftAscending | LeftDescending,
        RightVerticals              = RightAscending | RightDescending,

        EztLeftAscending            = 0x00000010,
        EztLeftDescending           = 0x00000020,
        EztRightAscending           = 0x00000040,
        EztRightDescending          = 0x00000080,

        AllEasyTrac                 = EztLeftAscending | EztLeftDescending | EztRightAscending | EztRightDescending
    }

    public enum GridModes
    {
        Drawing = 0,
        BlockDrop,
        BlockDrag,
        Paste,
        Debug
    }

    public enum FlowChartObjectTypes
    {
        None = 0,
        Block,
        Connection,
        Connector,
        Note,
        Row,
        Column,
        Rung
    }

    public enum MouseSegments
    {
        None = 0,
        TopLeft_TopCenter,
        TopCenter_TopRight,
        Left_Center,
        Center_Right,
        BottomLeft_BottomCenter,
        BottomCenter_BottomRight,
        TopLeft_Left,
        Left_BottomLeft,
        TopCenter_Center,
        Center_BottomCenter,
        TopRight_Right,
        Right_BottomRight,
        BlockBottom_Bottom,
        BlockTop_Top,
        BlockRightSide_Right,
        LoopBack,
    }

    /// <summary>
    /// Explicit values 0 to 8. AllBlocked is zero, so a default value means no route across the
    /// cell; each other value names the side used and the direction of travel.
    /// </summary>
    public enum InCellRoutes
    {
        AllBlocked = 0,
        AcrossTheTopLeftRight = 1,
        AcrossTheBottomLeftRight = 2,
        AcrossTheTopRightLeft = 3,
        AcrossTheBottomRightLeft = 4,
        AcrossTheLeftSideTopBottom = 5,
        AcrossTheRightSideTopBottom = 6,
        AcrossTheLeftSideBottomTop = 7,
        AcrossTheRightSideBottomTop = 8
    }

    /// <summary>
    /// The four sides in clockwise order from Top = 0 to Left = 3, with None placed after them at
    /// 4, not at zero.
    /// </summary>
    public enum Sides
    {
        Top = 0,
        Right,
        Bottom,
        Left,
        None,
    }

    public enum Margins
    {
        Right = 0,
        Left,
        Top,
        Bottom,
    }

    public enum TextAlignments
    {
        TopRight = 0,
        BottomRight,
        Left,
        TopCenter,
        Center,
        BottomCenter,
    }

    public enum TextRenderingOptions
    {
        Wrap = 0,
        Shrink
    }

    /// <summary>
    /// Compass neighbours numbered clockwise from North = 1 to NorthWest = 8, with None = 0.
    /// </summary>
    public enum AdjacentCellDirections
    { 
        None = 0,
        North,
        NorthEast,
        East,
        SouthEast,
        South,
        SouthWest,
        West,
        NorthWest

    }

    public enum CrossOverOptions
    { 
        None = 0,
        Break,
        HopOver
    }

    public enum Directions
    {
        None = 0,
        Up,
        Down,
        Left,
        Right,
        Loop,
    }

    public enum PathStatuses
    {
        None = 0,
        Complete,
        Blocked,
    }

    public enum PasteModes
    {
        Paste = 0,
        Drop,
    }

    /// <summary>
    /// Each bit lets one warning be suppressed on its own; IHost.DoNotShowAgainOption holds the
    /// combined set, built with the | operator.
    /// </summary>
    [Flags]
    public enum DoNotShowDialogOptions
    { 
        None = 0x00,
        InsertRowWarning = 0x01,
        DeleteRowWarning = 0x02,
    }

    /// <summary>
    /// The composites overlap the single bits: CCP is 0x07, UnDoReDo is 0x60 and All is 0x77, so
    /// test for one item with a bitwise AND rather than ==.
    /// </summary>
    [Flags]
    public enum EditMenuItems
    {
        None    = 0x00,
        Cut     = 0x01,
        Copy    = 0x02,
        Paste   = 0x04,
        CCP     = Cut | Copy | Paste,
        Delete  = 0x10,
        UnDo    = 0x20,
        ReDo    = 0x40,
        UnDoReDo = UnDo | ReDo,
        All     = CCP | Delete | UnDoReDo,

    }

    public enum EditOpTypes
    {
        Delete = 0,
        Cut,
        Copy,
        Paste,
        Move,
    }

    /// <summary>
    /// Callbacks a data item dialog implements for validating an entry as it is left or confirmed
    /// with OK.
    /// </summary>
    public interface IDataItemValidation
    {
        bool IsUnValidatedLeaveOK( Control sender );
        void OK_Click_Callback( object sender, EventArgs e );
        void ValidatedLeave_Callback( object sender );
    }

    public static class DataItemValidation
    {
        /// <summary>
        /// Asks the host whether an entry may be left unchecked. Under Mono a control pressed to
        /// leave an entry that is then refused keeps the mouse, its release having gone to the
        /// refusal's message box, and every later click in the dialog (Cancel, Find) went to it and
        /// was refused again; the control under the pointer now lets the mouse go once its press is
        /// done if no button is down by then.
        /// </summary>
        public static bool IsUnValidatedLeaveOK(IDataItemValidation host, Control sender)
        {
            // Starts at the sender's form and walks down through nested children to the deepest
            // control under the pointer.
            Control pressed = sender.FindForm();
            // GetChildAtPoint expects client coordinates of the current parent, so the pointer
            // position is converted again at each level; the loop stops when no child lies under
            // that point.
            for (Control child; (child = pressed.GetChildAtPoint(pressed.PointToClient(Control.MousePosition))) != null; )
                pressed = child;
            // Set to null first so the anonymous method can refer to itself and unsubscribe.
            MouseEventHandler pressDone = null;
            pressDone = delegate
            {
                // Unhooks itself at once, so it acts on only the next press of that control.
                pressed.MouseDown -= pressDone;
                // Releases the capture only if no mouse button is still held when the press
                // arrives.
                if (Control.MouseButtons == MouseButtons.None)
                    pressed.Capture = false;
            };
            // Hooked before the host is asked, so it is in place whatever the host's check then
            // shows.
            pressed.MouseDown += pressDone;
            // Returns the host's answer unchanged; the helper only adds the one-shot capture
            // release.
            return host.IsUnValidatedLeaveOK(sender);
        }
    }

    public interface IToolBarButtonHandler
    {
        void ToolBar_Cut();
        void ToolBar_Copy();
        void ToolBar_Paste();

        void ToolBar_UnDo();
        void ToolBar_ReDo();

        void ToolBar_ZoomIn();
        void ToolBar_ZoomOut();
        void ToolBar_Zoom();
    }

}
