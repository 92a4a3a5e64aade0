/*
 * Holds one shared set of System.Drawing fonts, pens, brushes, colours and sizes for the logic
 * editor's painting code. They are public fields with no constructor, so every reference field
 * starts as null until another class assigns it. Colours, sizes and widths are plain values, while
 * the fonts, pens and brushes wrap GDI+ handles that the explicit Dispose releases. Dispose does
 * not clear the fields, so the cache must not be drawn with afterwards.
 */
namespace NanoProject.UI.LogicEditor
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Manages a set of shared gdi+ objects to minimize resource usage.
    /// </summary>
    internal sealed class DrawingCache : IDisposable
    {
        /// <summary>
        /// Fonts are reference types that stay null until assigned; Dispose uses null checks so it
        /// tolerates any that were never set.
        /// </summary>
        public Font BlockTitleDescFont;
        public Font BlockDescItalicFont;
        public Font BlockInsideTextFont;
        public Font BlockMessageTextFont;
        public Font BlockMessageLargeTextFont;
        public Font BlockOutsideTextFont;
        public Font BlockNumberFont;
        public Font RulerFont;

        /// <summary>
        /// SizeF is a value type, so these sizes need no release and read as 0 by 0 until assigned.
        /// </summary>
        public SizeF MessageThumbnailNormalCharSize;
        public SizeF MessageThumbnailLargeCharSize;

        public Color BlockText;
        public Color BlockSelectedText;
        public Color SelectedBlockFill;
        public Color ControlBlockFill;
        public Color CompareBlockFill;
        public Color DecisionBlockFill;
        public Color EnableBlockFill;
        /// <summary>
        /// Color.Empty equals default(Color), so these initializers give the same starting value as
        /// the other Color fields; callers can test IsEmpty to tell whether a colour was ever set.
        /// </summary>
        public Color MathBlockFill = Color.Empty;
        public Color MoveBlockFill;
        public Color WaitBlockFill;
        public Color MessageBlockFill = Color.Empty;
        public Color EasyTracAlwaysBlockFill;
        public Color EasyTracSometimesBlockFill;
        public Color EasyTracNeverBlockFill;

        /// <summary>
        /// Each Pen owns a GDI+ handle, so these fields are the ones that need releasing, unlike
        /// the Color fields above.
        /// </summary>
        public Pen BlockEdgePen;
        public Pen HotSpotInPen;
        public Pen HotSpotOutPen;
        public Pen RulerEdgePen;
        public Pen GridPen;
        public Pen LinePen;
        public Pen ArrowPen;
        public Pen InProcessLinePen;
        public Pen InProcessMouseLinePen;
        public Pen DoLoopLinePen;
        public Pen SegmentAnchorPen;
        public Pen LinePenSelected;
        public Pen EasyTracAlwaysPen;
        public Pen EasyTracSometimesPen;
        public Pen EasyTracNeverPen;

        /// <summary>
        /// SolidBrush wraps a GDI+ handle like Pen does, so these brushes are released in Dispose
        /// as well.
        /// </summary>
        public SolidBrush DesignerBrush;
        public SolidBrush DesignerSelectedBrush;
        public SolidBrush DesignerEzTracBrush;
        public SolidBrush DesignerDebugBreakpointBrush;
        public SolidBrush DesignerDebugStoppedBrush;
        public SolidBrush HotSpotInBrush;
        public SolidBrush HotSpotOutBrush;
        public SolidBrush BlockHandlesBrush;
        public SolidBrush BlockFillBrush;
        public SolidBrush BlockTextBrush;
        public SolidBrush LineBrush;
        public SolidBrush DoLoopLineBrush;
        public SolidBrush RulerFillBrush;
        public SolidBrush RulerTextBrush;

        public Font LDE_DataItemFont;
        public Font LDE_TagNameFont;
        public Pen LDE_LinePen;
        public Pen LDE_ElementPen;
        public Pen LDE_PenNormal;
        public Pen LDE_PenSelected;
        public Pen LDE_PenEasyTracOn;
        public Pen LDE_PenEasyTracOff;
        public Pen LDE_PenElementOn;
        public Pen LDE_PenElementOff;
        public Pen LDE_PenElementUnknown;
        /// <summary>
        /// Plain integer widths own no handle and need no disposal, unlike the Pen fields around
        /// them.
        /// </summary>
        public int LDE_PenWidthNormal;
        public int LDE_PenWidthEmphasis;
        public Color LDE_ColorNormal;
        public Color LDE_ColorSelected;
        public Color LDE_ColorElementOn;
        public Color LDE_ColorElementOff;
        public Color LDE_ColorElementUnknown;
        public Color LDE_ColorEasyTracOn;
        public Color LDE_ColorEasyTracOff;

        /// <summary>
        /// As an explicit interface implementation, this is reachable only through an IDisposable
        /// reference, such as a using statement or a cast, not as a plain instance call. Each ?.
        /// skips a field that was never assigned, so a partly filled cache disposes without a
        /// NullReferenceException.
        /// </summary>
        void IDisposable.Dispose()
        {
            // Only the reference types are released here; Color, SizeF and int fields hold no
            // handles.
            this.BlockTitleDescFont?.Dispose();
            this.BlockDescItalicFont?.Dispose();
            this.BlockInsideTextFont?.Dispose();
            this.BlockOutsideTextFont?.Dispose();
            this.BlockNumberFont?.Dispose();
            this.RulerFont?.Dispose();

            this.BlockEdgePen?.Dispose();
            this.RulerEdgePen?.Dispose();
            this.GridPen?.Dispose();
            this.HotSpotInPen?.Dispose();
            this.HotSpotOutPen?.Dispose();
            this.SegmentAnchorPen?.Dispose();
            this.LinePen?.Dispose();
            this.ArrowPen?.Dispose();
            this.LinePenSelected?.Dispose();
            this.InProcessLinePen?.Dispose();
            this.InProcessMouseLinePen?.Dispose();
            this.DoLoopLinePen?.Dispose();
            this.EasyTracAlwaysPen?.Dispose();
            this.EasyTracSometimesPen?.Dispose();
            this.EasyTracNeverPen?.Dispose();

            // Disposing a brush frees only its handle; the Color values it may have been built
            // from stay usable.
            this.DesignerBrush?.Dispose();
            this.DesignerSelectedBrush?.Dispose();
            this.DesignerDebugBreakpointBrush?.Dispose();
            this.DesignerDebugStoppedBrush?.Dispose();
            this.HotSpotInBrush?.Dispose();
            this.HotSpotOutBrush?.Dispose();
            this.LineBrush?.Dispose();
            this.BlockTextBrush?.Dispose();
            this.BlockHandlesBrush?.Dispose();
            this.BlockFillBrush?.Dispose();
            this.RulerFillBrush?.Dispose();
            this.RulerTextBrush?.Dispose();

            // The LDE_ fonts and pens are released in their own group after the block-drawing
            // objects.
            this.LDE_DataItemFont?.Dispose();
            this.LDE_TagNameFont?.Dispose();
            this.LDE_LinePen?.Dispose();
            this.LDE_PenSelected?.Dispose();
            this.LDE_PenEasyTracOn?.Dispose();
            this.LDE_PenEasyTracOff?.Dispose();
            this.LDE_PenElementOn?.Dispose();
            this.LDE_PenElementOff?.Dispose();
            this.LDE_PenElementUnknown?.Dispose();
        }
    }
}
