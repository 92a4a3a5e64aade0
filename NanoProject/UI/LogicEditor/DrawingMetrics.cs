using System;
using System.Drawing;

namespace NanoProject.UI.LogicEditor
{
	/// <summary>
	/// Contains the drawing metrics for the logic editor. Metrics should be defined
	/// in pixelse @ 100 percent zoom and scaled at runtime depending on APX percent.
	/// </summary>
	internal static class DrawingMetrics
	{
		#region General Block Measurements

		/// <summary>
		/// Represents the standard size of a logic block. This is the size of 1x1
		/// block with no reconnects @ 100% APX zoom.
		/// </summary>
		public static readonly SizeF CellSize = new SizeF(370, 300);

		/// <summary>
		/// Represents the center of the cell
		/// </summary>
		public static readonly PointF CellCenter = new PointF(CellSize.Width/2, CellSize.Height/2);

		/// <summary>
		/// Represents the measurements for the block's in cell box. This is the outline
		/// for the non-NoOp block types.
		/// </summary>
		public static readonly RectangleF BlockRect = new RectangleF(33, 33, 234, 234);

		/// <summary>
		/// Represents the center of the block rect
		/// </summary>
		public static readonly PointF BlockCenter = new PointF(150, 150);

		/// <summary>
		/// Represents the offset from the top of the cell to get the starting
		/// point for the connector on the bottom center of the cell.
		/// </summary>
		public static readonly PointF OutConnectorStart = new PointF(BlockCenter.X, 267);

		/// <summary>
		/// Represents the bottom Y coordinate for the block rect
		/// </summary>
		public static readonly float BlockBottomY = 267;

		/// <summary>
		/// Represents the X coordinate where text drawn outside of the block starts
		/// </summary>
		public static readonly float BlockOutsideTextStartX = 270;

		/// <summary>
		/// Represents the width of the block expression text
		/// </summary>
		public static readonly float BlockExprTextWidth = 262;

		/// <summary>
		/// Represents the width of the block description text
		/// </summary>
		public static readonly float BlockDescTextWidth = 232;

		/// <summary>
		/// Represents the Y coordinate where the lines of text outside the block end (the block bottom)
		/// </summary>
		public static readonly float BlockHeight = BlockBottomY;

		/// <summary>
		/// Represents the Y coordinate below which no more inside text is laid out (the block bottom)
		/// </summary>
		public static readonly float TopBottomInOut = BlockBottomY;

		/// <summary>
		/// Represents the X coordinate where the operator column of the block text starts
		/// </summary>
		public static readonly float OperatorLeftIndent = 35;

		/// <summary>
		/// Represents the offset from the operator column to the outside text of a row
		/// </summary>
		public static readonly float TrueFalseOffset = BlockOutsideTextStartX - OperatorLeftIndent;

		/// <summary>
		/// Represents the Y coordinate of the "is" label at the top of a compare or decision block
		/// </summary>
		public static readonly float YesNoMoreInset = 53;

		/// <summary>
		/// Represents how far above the block bottom the question label of a compare or decision block sits
		/// </summary>
		public static readonly float YesNoQuetionInset = 30;

		/// <summary>
		/// Represents the length of the connector if there is no connection on
		/// the bottom of the rung.
		/// </summary>
		public static readonly float OutConnectorNullConnectionLength = 10;

		/// <summary>
		/// Represents the length of the connector when there is a connection.
		/// </summary>
		public static readonly float OutConnectorConnectionLength = 19;

		/// <summary>
		/// Represents the extension to the length of connectors that run to the loopback
		/// segment for the IPL. These are magical numbers for now.
		/// </summary>
		public static readonly float OutConnectorIPLExtension = 9;

		/// <summary>
		/// Represents the point in which the block number for the second call is
		/// rendered. Note, the same point is used to render a coil's output range.
		/// </summary>
		public static readonly PointF OutConnectorBlockNumber = new PointF(OutConnectorStart.X + 4, 266);

		/// <summary>
		/// Represents the location of the Wait One Scan indicator on the bottom of the block
		/// </summary>
		public static readonly PointF OutConnectorWaitOneScan = new PointF(OutConnectorStart.X - 60, 266);

		/// <summary>
		/// Represents the horizontal offset from the right edge of the in-cell box
		/// to the right edge of the cell where the connector for the right side
		/// of a block will begin.
		/// </summary>
		public static readonly PointF RightConnectorStart = new PointF(267, CellCenter.Y);

		/// <summary>
		/// Represents the length of connectors that make connections on the right side
		/// of the block.
		/// </summary>
		public static readonly float RightConnectorConnectionLength = 80;

		/// <summary>
		/// Represents the point in which the block number for the right is rendered.
		/// </summary>
		public static readonly PointF RightConnectorBlockNumber = new PointF(280, CellCenter.Y);

		/// <summary>
		/// Represents the location of the Wait One Scan indicator on the right of the block
		/// </summary>
		public static readonly PointF RightConnectorWaitOneScan = new PointF(280, CellCenter.Y - 15);

		/// <summary>
		/// Represents the length of the connector when there is no connection.
		/// </summary>
		public static readonly float RightConnectorNoConnectionLength = 63;

		/// <summary>
		/// Represents the start of the connector on the bottom right.
		/// </summary>
		public static readonly PointF BottomRightConnectorStart = new PointF(267, 285);

		/// <summary>
		/// Represents the point in which the block number for the right is rendered.
		/// </summary>
		public static readonly PointF BottomRightConnectorBlockNumber = new PointF(280, 285);

		/// <summary>
		/// Represents the location of the Wait One Scan indicator on the bottom right of the block
		/// </summary>
		public static readonly PointF BottomRightConnectorWaitOneScan = new PointF(280, 265);

		/// <summary>
		/// Represents the width of the expression text rectangle
		/// </summary>
		public static float EnableExprTextWidth = 232;

		#endregion // General Block Measurements

		#region Enable Block Measurements

		/// <summary>
		/// Represents the inner width for the enable block
		/// </summary>
		public static float EnableInnerWidth;

		/// <summary>
		/// Represents the inner height for the enable block base on the
		/// size of the expression text
		/// </summary>
		public static float EnableInnerHeight;

		/// <summary>
		/// Represents the corner radius sizes for the enable block
		/// </summary>
		public static SizeF EnableCornerRadius;

		/// <summary>
		/// Represents the start of the top line for the enable block
		/// </summary>
		public static PointF EnableTopStart;

		/// <summary>
		/// Represents the start of the right side line for the enable block
		/// </summary>
		public static PointF EnableRightSideTop;

		/// <summary>
		/// Represents start of the bottom left line for the enable block
		/// </summary>
		public static PointF EnableBottomLeft;

		/// <summary>
		/// Represents the start of the left side for the enable block
		/// </summary>
		public static PointF EnableLeftSideTop;

		/// <summary>
		/// Represents the angle sweep of the corner arc for the enable
		/// </summary>
		public static float EnableCornerSweepAngle;

		/// <summary>
		/// Represents the upper left arc rectangle for the enable
		/// </summary>
		public static RectangleF EnableUpperLeftArc;

		/// <summary>
		/// Represents the upper left arc start angle for the enable
		/// </summary>
		public static float EnableUpperLeftStartAngle;

		/// <summary>
		/// Represents the upper right arc rectangle for the enable
		/// </summary>
		public static RectangleF EnableUpperRightArc;

		/// <summary>
		/// Represents the upper right arc start angle for the enable
		/// </summary>
		public static float EnableUpperRightStartAngle;

		/// <summary>
		/// Represents the lower right arc rectangle for the enable
		/// </summary>
		public static RectangleF EnableLowerRightArc;

		/// <summary>
		/// Represents the lower right arc start angle for the enable
		/// </summary>
		public static float EnableLowerRightStartAngle;

		/// <summary>
		/// Represents the lower left arc rectangle for the enable
		/// </summary>
		public static RectangleF EnableLowerLeftArc;

		/// <summary>
		/// Represents the lower left arc start angle for the enable
		/// </summary>
		public static float EnableLowerLeftStartAngle;

		/// <summary>
		/// Represents the location of the start of the connector
		/// </summary>
		public static PointF EnableConnectorStart;

		/// <summary>
		/// Represents the length of the connector when there is no connection.
		/// </summary>
		public static float EnableConnectorNullConnectionLength;

		/// <summary>
		/// Represents the length of the connector when there is a connection.
		/// </summary>
		public static float EnableConnectorConnectionLength;

		/// <summary>
		/// Represents the engineering unit and minmax range rectangle for the enable
		/// </summary>
		public static RectangleF EnableBottomHotSpotTest;

		/// <summary>
		/// Represents the bottom hot spot rectangle
		/// </summary>
		public static RectangleF EnableBottomHotSpotArc;

		/// <summary>
		/// Represents the bottom hot spot start arc angle
		/// </summary>
		public static float EnableBottomHotSpotStartAngle;

		/// <summary>
		/// Represents the bottom hot spot start arc sweep
		/// </summary>
		public static float EnableBottomHotSpotSweepAngle;
		#endregion // Enable Block Measurements

		#region Call Block Measurements

		/// <summary>
		/// Represents the offset to specify the point at where the bottom indicator will render
		/// the block number above the bottom indicator.
		/// </summary>
		public static readonly float BlockNumberOffsetX = 264;

		/// <summary>
		/// Represents the offset to specify the point at where the bottom indicator will render
		/// the block number above the bottom indicator.
		/// </summary>
		public static readonly float BlockNumberOffsetY = 33;

		/// <summary>
		/// Represents the offset from the bottom of the block that the 2D block number will 
		/// reside. We're going with the margin bottom z-order that's used by the Wait 1 Scan indicator.
		/// </summary>
		public static readonly float BlockNumberOffsetY2D = 43;

		/// <summary>
		/// Represents the left start point for the call side line
		/// </summary>
		public static readonly PointF CallBlockLeftStart = new PointF(53, 33);

		/// <summary>
		/// Represents the left end point for the call side line
		/// </summary>
		public static readonly PointF CallBlockLeftEnd = new PointF(53, 267);

		/// <summary>
		/// Represents the right start point for the call side line
		/// </summary>
		public static readonly PointF CallBlockRightStart = new PointF(244, 33);

		/// <summary>
		/// Represents the right end point for the call side line
		/// </summary>
		public static readonly PointF CallBlockRightEnd = new PointF(244, 267);

		#endregion // Call Block Measurements

		#region Go To/Routine Call Measurements

		/// <summary>
		/// Represents the length of the right direction connection
		/// </summary>
		public static readonly float RightConnectorLoopBackLength = 77;

		#endregion // Go To/Routine Call Measurements

		#region Diamond Block Measurements

		/// <summary>
		/// Represents the top right side rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondRightTopSideStart = new PointF(150, 33);

		/// <summary>
		/// Represents the top right side rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondRightTopSideEnd =  new PointF(252, 106);

		/// <summary>
		/// Represents the top right corner arc for the diamond.
		/// </summary>
		public static readonly RectangleF DiamondUpperRightCornerArc = 
			new RectangleF(new PointF(197, 100), new SizeF(70,70));

		/// <summary>
		/// Represents the upper right corner start angle for the diamond.
		/// </summary>
		public static readonly float DiamondUpperRightCornerStartAngle = 302; 

		/// <summary>
		/// Represents the upper right corner arc sweep angle for the diamond.
		/// </summary>
		public static readonly float DiamondUpperRightCornerSweepAngle = 60;

		/// <summary>
		/// Represents the right side rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondRightSideStart = new PointF(267, 135);

		/// <summary>
		/// Represents the right side rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondRightSideEnd = new PointF(267, 162);

		/// <summary>
		/// Represents the lower right corner arc for the diamond.
		/// </summary>
		public static readonly RectangleF DiamondLowerRightCornerArc = 
			new RectangleF(new PointF(197, 132), new SizeF(70,70));

		/// <summary>
		/// Represents the lower right corner start angle for the diamond.
		/// </summary>
		public static readonly float DiamondLowerRightCornerStartAngle = 350; 

		/// <summary>
		/// Represents the lower right corner arc sweep angle for the diamond.
		/// </summary>
		public static readonly float DiamondLowerRightCornerSweepAngle = 60;

		/// <summary>
		/// Represents the right bottom rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondRightBottomStart = new PointF(255, 193);

		/// <summary>
		/// Represents the right bottom rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondRightBottomEnd = new PointF(150, 267);

		/// <summary>
		/// Represents the left bottom rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondLeftBottomStart = new PointF(150, 267);

		/// <summary>
		/// Represents the left bottom rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondLeftBottomEnd = new PointF(45, 193);

		/// <summary>
		/// Represents the lower left corner arc for the diamond.
		/// </summary>
		public static readonly RectangleF DiamondLowerLeftCornerArc = 
			new RectangleF(new PointF(33, 132), new SizeF(70,70));

		/// <summary>
		/// Represents the lower left corner start angle for the diamond.
		/// </summary>
		public static readonly float DiamondLowerLeftCornerStartAngle = -238; 

		/// <summary>
		/// Represents the lower left corner arc sweep angle for the diamond.
		/// </summary>
		public static readonly float DiamondLowerLeftCornerSweepAngle = 60; 

		/// <summary>
		/// Represents the left side rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondLeftSideStart = new PointF(33, 135);

		/// <summary>
		/// Represents the left side rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondLeftSideEnd = new PointF(33, 166);

		/// <summary>
		/// Represents the upper left corner arc for the diamond.
		/// </summary>
		public static readonly RectangleF DiamondUpperLeftCornerArc = 
			new RectangleF(new PointF(33, 100), new SizeF(70,70));

		/// <summary>
		/// Represents the upper left corner start angle for the diamond.
		/// </summary>
		public static readonly float DiamondUpperLeftCornerStartAngle = -180; 

		/// <summary>
		/// Represents the upper left corner arc sweep angle for the diamond.
		/// </summary>
		public static readonly float DiamondUpperLeftCornerSweepAngle = 60;

		/// <summary>
		/// Represents the left top rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondLeftTopStart = new PointF(150, 33);

		/// <summary>
		/// Represents the left top rectangle for the diamond
		/// </summary>
		public static readonly PointF DiamondLeftTopEnd = new PointF(48, 106);

		/// <summary>
		/// Represents the bottom right side rectangle for diamond
		/// </summary>
		public static readonly RectangleF DiamondBlockBottomRightSideArc = 
			new RectangleF(new PointF(197, 217), new SizeF(130, 130));

		/// <summary>
		/// Represents the start angle for the block bottom right side for the diamond
		/// </summary>
		public static readonly float DiamondBlockBottomRightSideStartAngle = 90;

		/// <summary>
		/// Represents the sweep angle for the block bottom right side for the diamond
		/// </summary>
		public static readonly float DiamondBlockBottomRightSideSweepAngle = 180;

		/// <summary>
		/// Represents the bounds of the rectangle that the block preview and instance 
		/// text will be formatted into.
		/// </summary>
		public static readonly PointF DiamondTextRectStart = new PointF(82, 80);

		/// <summary>
		/// Represents the bounds of the rectangle that the block preview and instance 
		/// text will be formatted into.
		/// </summary>
		public static readonly PointF DiamondTitleRectStart = new PointF(40, 75);

		/// <summary>
		/// Represents the size of the rectangle that the block preview and instance 
		/// text will be formatted into.
		/// </summary>
		public static readonly SizeF DiamondTextRectSize = new SizeF(135, 139);

		/// <summary>
		/// Represents the horizontal offset from the left edge of the diamond
		/// to where the top title text will begin.
		/// </summary>
		public static readonly PointF DiamondTopText = new PointF(140, 53);

		/// <summary>
		/// Represents the horizontal offset from the left edge of the diamond
		/// to where the bottom title text will begin.
		/// </summary>
		public static readonly PointF DiamondBottomText = new PointF(140, 237);

		/// <summary>
		/// Represents the window containing the text for the first operand line
		/// </summary>
		public static readonly PointF DiamondFirstOprStart = new PointF(40, 150);

		/// <summary>
		/// Represents the window width for the TopWindowRectangle
		/// </summary>
		public static readonly float DiamondFirstOprWidth = 220;

		/// <summary>
		/// Represents the window height for the TopWindowRectangle
		/// </summary>
		public static readonly float DiamondFirstOprHeight = 80;

		/// <summary>
		/// Represents the window width for the BottomWindowRectangle
		/// </summary>
		public static readonly float DiamondSecondOprWidth = 219;

		#endregion // Diamond Block Measurements

		#region Selection Measurements
		/// <summary>
		/// Represents the size of the selection handles for the anchor points
		/// </summary>
		public static readonly SizeF SelectionHandleSize = new SizeF(8, 8);

		/// <summary>
		/// Represents the location on the edge of the block to place the
		/// selection handle
		/// </summary>
		public static readonly PointF SelectionHandleTop = new PointF(146, 29);

		/// <summary>
		/// Represents the location on the edge of the block to place the
		/// selection handle
		/// </summary>
		public static readonly PointF SelectionHandleRight = new PointF(263, 146);

		/// <summary>
		/// Represents the location on the edge of the block to place the
		/// selection handle
		/// </summary>
		public static readonly PointF SelectionHandleBottom = new PointF(146, 263);

		/// <summary>
		/// Represents the location on the edge of the block to place the
		/// selection handle
		/// </summary>
		public static readonly PointF SelectionHandleLeft = new PointF(29, 146);
		#endregion // Selection Measurements

		#region Hot Spot Rectangles
		/// <summary>
		/// Arc that represents the hot spot right of the block top area for spanning.
		/// </summary>
		public static readonly RectangleF SquareBlockTopHotSpotArc =
			new RectangleF(85, -33, 130, 130);

		/// <summary>
		/// Represents the starting angle of the hot spot arc
		/// </summary>
		public static readonly float SquareBlockTopHotSpotStartAngle = 0; 

		/// <summary>
		/// Represents the sweep angle of the hot spot arc
		/// </summary>
		public static readonly float SquareBlockTopHotSpotSweepAngle = 180;
		
		/// <summary>
		/// Represents the left side line for the top hot spot
		/// </summary>
		public static readonly PointF DiamondTopHotSpotLeftSideStart = new PointF(204, 74); 

		/// <summary>
		/// Represents the left side line for the top hot spot
		/// </summary>
		public static readonly PointF DiamondTopHotSpotLeftSideEnd = new PointF(150, 33); 

		/// <summary>
		/// Represents the right side line for the top hot spot
		/// </summary>
		public static readonly PointF DiamondTopHotSpotRightSideEnd = new PointF(94, 70);

		/// <summary>
		/// Represents the top arc for the diamond top hot spot
		/// </summary>
		public static readonly RectangleF DiamondTopHotSpotArc =
			new RectangleF(85, -30, 130, 130);

		/// <summary>
		/// Represents the start angle for the top arc for the diamond hot spot
		/// </summary>
		public static readonly float DiamondTopHotSpotStartAngle = 35;

		/// <summary>
		/// Represents the sweep angle for the top arc for the diamond hot spot
		/// </summary>
		public static readonly float DiamondTopHotSpotSweepAngle = 113;

		/// <summary>
		/// Represents the arc of the bottom right hot spot.
		/// </summary>
		public static readonly RectangleF SquareBlockBottomHotSpotArc =
			new RectangleF(85, 200, 130, 130);

		/// <summary>
		/// Represents the starting angle of the hot spot arc
		/// </summary>
		public static readonly float SquareBlockBottomHotSpotStartAngle = 0;

		/// <summary>
		/// Represents the sweep angle of the hot spot arc
		/// </summary>
		public static readonly float SquareBlockBottomHotSpotSweepAngle = -180;

		/// <summary>
		/// Represents the right side line for the bottom hot spot
		/// </summary>
		public static readonly PointF DiamondBottomHotSpotLeftSideStart = new PointF(204, 229); 

		/// <summary>
		/// Represents the right side line for the bottom hot spot
		/// </summary>
		public static readonly PointF DiamondBottomHotSpotLeftSideEnd = new PointF(150, 267); 

		/// <summary>
		/// Represents the right side line for the bottom hot spot
		/// </summary>
		public static readonly PointF DiamondBottomHotSpotRightSideStart = new PointF(150, 267);

		/// <summary>
		/// Represents the right side line for the bottom hot spot
		/// </summary>
		public static readonly PointF DiamondBottomHotSpotRightSideEnd =  new PointF(96, 229);

		/// <summary>
		/// Represents the bottom arc for the diamond bottom hot spot
		/// </summary>
		public static readonly RectangleF DiamondBottomHotSpotArc =
			new RectangleF(85, 200, 130, 130);

		/// <summary>
		/// Represents the start angle for the bottom arc for the diamond hot spot
		/// </summary>
		public static readonly float DiamondBottomHotSpotStartAngle = 327;

		/// <summary>
		/// Represents the sweep angle for the bottom arc for the diamond hot spot
		/// </summary>
		public static readonly float DiamondBottomHotSpotSweepAngle = -113;


		/// <summary>
		/// Represents the right hot spot arc
		/// </summary>
		public static readonly RectangleF DiamondRightHotSpotLeftArc =
			new RectangleF(200, 85, 130, 130);

		/// <summary>
		/// Represents the right hot spot arc start angle for single high blocks
		/// </summary>
		public static readonly float DiamondRightHotSpotLeftArcStartAngle = 115;

		/// <summary>
		/// Represents the right hot spot arc start angle for multi high blocks
		/// </summary>
		public static readonly float DiamondRightHotSpotLeftArcStartAngleMultiHigh = 90;

		/// <summary>
		/// Represents the right hot spot arc sweep angle for single high blocks
		/// </summary>
		public static readonly float DiamondRightHotSpotLeftArcSweepAngle = 123;

		/// <summary>
		/// Represents the right hot spot arc sweep angle for multi high blocks
		/// </summary>
		public static readonly float DiamondRightHotSpotLeftArcSweepAngleMultiHigh = 150;

		/// <summary>
		/// Represents the start line for the upper left for the right hot spot
		/// </summary>
		public static readonly PointF DiamondRightHotSpotUpperLeftStart = new PointF(233, 94); 

		/// <summary>
		/// Represents the end line for the upper left for the right hot spot
		/// </summary>
		public static readonly PointF DiamondRightHotSpotUpperLeftEnd = new PointF(251, 105); 

		/// <summary>
		/// Represents the top right corner arc for the right hot spot.
		/// </summary>
		public static readonly RectangleF DiamondRightHotSpotRightTopArc = 
			new RectangleF(197, 100, 70,70);

		/// <summary>
		/// Represents the upper right hot spot corner start angle
		/// </summary>
		public static readonly float DiamondRightHotSpotRightTopArcStartAngle = 302; 

		/// <summary>
		/// Represents the upper right hot spot corner sweep angle
		/// </summary>
		public static readonly float DiamondRightHotSpotRightTopArcSweepAngle = 60; 

		/// <summary>
		/// Represents the lower left line for the  right hot spot
		/// </summary>
		public static readonly PointF DiamondRightHotSpotLowerLeftStart = new PointF(267, 135);

		/// <summary>
		/// Represents the lower left line for the right hot spot
		/// </summary>
		public static readonly PointF DiamondRightHotSpotLowerLeftEnd = new PointF(267, 162); 

		/// <summary>
		/// Represents the lower left corner arc for right hot spot.
		/// </summary>
		public static readonly RectangleF DiamondRightHotSpotLeftTopArc = 
			new RectangleF(197, 132, 70,70);

		/// <summary>
		/// Represents the lowr left corner starting angle
		/// </summary>
		public static readonly float DiamondRightHotSpotLeftTopArcStartAngle = 350;

		/// <summary>
		/// Represents the lower left corner sweep angle
		/// </summary>
		public static readonly float DiamondRightHotSpotLeftTopArcSweepAngle = 60;


		/// <summary>
		/// Arc that represents the hot spot left of the block top area for spanning.
		/// </summary>
		public static readonly RectangleF SquareBlockLeftHotSpotStartArc =
			new RectangleF(-32, 85, 130, 130);

		/// <summary>
		/// Represents the starting angle of the left hot spot area arc
		/// </summary>
		public static readonly float SquareBlockLeftHotSpotArcStartAngle = 90;

		/// <summary>
		/// Represents the sweep angle of the left hot spot area arc
		/// </summary>
		public static readonly float SquareBlockLeftHotSpotArcSweepAngle = -180;

		/// <summary>
		/// Represents the left hot spot arc
		/// </summary>
		public static readonly RectangleF DiamondLeftHotSpotLeftArc =
			new RectangleF(-32, 85, 130, 130);

		/// <summary>
		/// Represents the left hot spot arc starting angle for single high blocks
		/// </summary>
		public static readonly float DiamondLeftHotSpotLeftArcStartAngle = 63;

		/// <summary>
		/// Represents the left hot spot arc starting angle for multi high blocks
		/// </summary>
		public static readonly float DiamondLeftHotSpotLeftArcStartAngleMultiHigh = 90;

		/// <summary>
		/// Represents the left hot spot arc sweep angle for single high blocks
		/// </summary>
		public static readonly float DiamondLeftHotSpotLeftArcSweepAngle = -124;

		/// <summary>
		/// Represents the left hot spot arc sweep angle for multi high blocks
		/// </summary>
		public static readonly float DiamondLeftHotSpotLeftArcSweepAngleMultiHigh = -150;

		/// <summary>
		/// Represents the start line for the upper left for the left hot spot
		/// </summary>
		public static readonly PointF DiamondLeftHotSpotUpperLeftStart = new PointF(48, 106);

		/// <summary>
		/// Represents the end line for the upper left for the left hot spot
		/// </summary>
		public static readonly PointF DiamondLeftHotSpotUpperLeftEnd = new PointF(66, 93);

		/// <summary>
		/// Represents the upper right corner arc for the left hot spot.
		/// </summary>
		public static readonly RectangleF DiamondLeftHotSpotRightTopArc = 
			new RectangleF(33, 100, 70,70);

		/// <summary>
		/// Represents the upper right hot spot corner start angle
		/// </summary>
		public static readonly float DiamondLeftHotSpotRightTopArcStartAngle = -180; 

		/// <summary>
		/// Represents the upper right hot spot corner sweep angle
		/// </summary>
		public static readonly float DiamondLeftHotSpotRightTopArcSweepAngle = 60; 

		/// <summary>
		/// Represents the lower left line for the left hot spot
		/// </summary>
		public static readonly PointF DiamondLeftHotSpotLowerLeftStart = new PointF(33, 135);

		/// <summary>
		/// Represents the lower left line for the left hot spot
		/// </summary>
		public static readonly PointF DiamondLeftHotSpotLowerLeftEnd = new PointF(33, 162); 

		/// <summary>
		/// Represents the lower left line for the left hot spot
		/// </summary>
		public static readonly PointF DiamondLeftHotSpotLowerLeftEndMultiHigh = new PointF(33, 215);

		/// <summary>
		/// Represents the lower left corner arc for left hot spot.
		/// </summary>
		public static readonly RectangleF DiamondLeftHotSpotLeftTopArc = 
			new RectangleF(33, 132, 70,70);

		/// <summary>
		/// Represents the lowr left corner starting angle
		/// </summary>
		public static readonly float DiamondLeftHotSpotLeftTopArcStartAngle = -238;

		/// <summary>
		/// Represents the lower left corner sweep angle
		/// </summary>
		public static readonly float DiamondLeftHotSpotLeftTopArcSweepAngle = 60;
		#endregion // Hot Spot Rectangles

		#region Arcs

		/// <summary>
		/// Represents the length of the inter-cell line
		/// </summary>
		public static readonly float InterCellLineLength = 15;

		/// <summary>
		/// Represents the measurements of a fixed length "hop over" line. This is
		/// envisioned to be a 10 pixel distance between two rounded corners for a total
		/// of 20 pixels. The arc drawn from the bottom of a block to the bottom
		/// of a rung is a translation of this shape.
		/// </summary>
		public static readonly SizeF HopOverArcSize = new SizeF(20,20);

		/// <summary>
		/// Represents the measurement for the corner rounded edge. This is the arc
		/// rectangle for the corners of the upper and lower inter-block connections.
		/// </summary>
		public static readonly SizeF CornerArcSize = new SizeF(20,20);

		/// <summary>
		/// Represents the distance away from the right edge of the cell to start drawing
		/// the arrow head for the inter-cell line.
		/// </summary>
		public static readonly float ArrowDistance = 125;

		/// <summary>
		/// Represents the length of x axis offset from the top of the inter-cell line
		/// to start drawing the arrow head.
		/// </summary>
		public static readonly float ArrowOffsetX = 8;

		/// <summary>
		/// Represents the length of y axis offset from the top of the inter-cell line
		/// to start drawing the arrow head.
		/// </summary>
		public static readonly float ArrowOffsetY = 12;

		/// <summary>
		/// Represents the distance away from the left edge of the cell to start the line
		/// with the arrowhead in an inter-rung connection.
		/// </summary>
		public static readonly float LineEndOffset = 5;
		#endregion // Arcs

		#region Anchor Points

		/// <summary>
		/// Represents the anchor point measurements of all the boxes
		/// </summary>
		public static readonly PointF[] AnchorPoints = new PointF[]
		{
			new PointF(), new PointF(), // 0-1
			new PointF(150, 15), // 2
			new PointF(15, 15), // 3
			new PointF(15, 150), // 4
			new PointF(15, 285), // 5
			new PointF(150, 285), // 6
			new PointF(355, 285), // 7
			new PointF(355, 150), // 8
			new PointF(355, 15), // 9
			new PointF(150, 150), // 10
			new PointF(150, 33), // 11
			new PointF(150, 267), // 12
			new PointF(267, 150), // 13
			new PointF(267, 285), // 14
			new PointF(33, 150) // 15
		};

		/// <summary>
		/// Represents the selection anchor points for the block
		/// </summary>
		public static readonly RectangleF[] AnchorSquares = new RectangleF[]
		{
			new RectangleF(), new RectangleF(), // 0-1
			new RectangleF(145, 10, 9, 9), // 2
			new RectangleF(10, 10, 9, 9), // 3
			new RectangleF(10, 145, 9, 9), // 4
			new RectangleF(10, 280, 9, 9), // 5
			new RectangleF(145, 280, 9, 9), // 6
			new RectangleF(350, 280, 9, 9), // 7
			new RectangleF(350, 145, 9, 9), // 8
			new RectangleF(350, 10, 9, 9), // 9
			new RectangleF(145, 145, 9, 9), // 10
			new RectangleF(), new RectangleF(), new RectangleF(), new RectangleF() // 11-14
		};

		#endregion //Anchor Points

		#region In-Cell Bounds

		/// <summary>
		/// Represents the size of the offset from the in-cell edge for the bottom hop over
		/// </summary>
		public static readonly float HopOverOffset = 10;

		/// <summary>
		/// Represents the block rectangle. Added to where the block expression
		/// and description text will be drawn.
		/// </summary>
		public static readonly RectangleF InsideBlock = new RectangleF(BlockRect.Left, BlockRect.Top, BlockRect.Width, BlockRect.Height);

		/// <summary>
		/// Represents the block rectangle for NoOp blocks
		/// </summary>
		public static readonly RectangleF InsideNoOpBlock = new RectangleF(0, BlockRect.Top, CellSize.Width, BlockRect.Height);
				
		/// <summary>
		/// Represents the block rectangle for ROOT blocks when Wait One Scan is enabled.
		/// </summary>
		public static readonly RectangleF InsideRootBlock = new RectangleF(BlockRect.Left, BlockRect.Top, BlockRect.Width, CellSize.Height - BlockRect.Top);

		/// <summary>
		/// Represents the block rectangle for MIDDLE blocks when Wait One Scan is enabled.
		/// </summary>
		public static readonly RectangleF InsideMiddleBlock = new RectangleF(BlockRect.Left, 0, BlockRect.Width, CellSize.Height - 0);

		/// <summary>
		/// Represents the block rectangle for Bottom blocks when Wait One Scan is enabled.
		/// </summary>
		public static readonly RectangleF InsideBottomBlock = new RectangleF(BlockRect.Left, 0, BlockRect.Width, BlockBottomY);

		/// <summary>
		/// Represents the offset of the user defined note when drawn in-cell.
		/// </summary>
		public static readonly Point NoteOffset = new Point(19, 14);

		#endregion // In-Cell Bounds

		#region Block Surrounding Bounds

		/// <summary>
		/// Represents the top section of the block not defined by the inner text rectangle.
		/// </summary>
		public static readonly RectangleF BlockTop = new RectangleF(83, 33, InsideBlock.Width - 100, 60);

		/// <summary>
		/// Represents the right section of the block not defined by the inner text rectangle.
		/// </summary>
		public static readonly RectangleF BlockRightSide = new RectangleF(250 - 33, 83, 50, InsideBlock.Width - 100);

		/// <summary>
		/// Represents the bottom section of the block not defined by the inner text rectangle.
		/// </summary>
		public static readonly RectangleF BlockBottom = new RectangleF(83, 267 - 60, InsideBlock.Width - 100, 60);

		/// <summary>
		/// Represents the anchor for the top left corner of the block
		/// </summary>
		public static readonly RectangleF AnchorTopLeft = new RectangleF(0, 0, (int)(CellSize.Width/3), 100);

		/// <summary>
		/// Represents the anchor for the top center of the block
		/// </summary>
		public static readonly RectangleF AnchorTopCenter = new RectangleF((int)(CellSize.Width/3) + 1, 0, (int)(CellSize.Width/3), 100);

		/// <summary>
		/// Represents the anchor for the top right of the block
		/// </summary>
		public static readonly RectangleF AnchorTopRight = new RectangleF((int)(CellSize.Width/3*2) + 1, 0, (int)(CellSize.Width/3), 100);
		
		/// <summary>
		/// Represents the anchor for the left of the block
		/// </summary>
		public static readonly RectangleF AnchorLeft = new RectangleF(0, CellSize.Height/3 + 1, (int)(CellSize.Width/3), 100);

		/// <summary>
		/// Represents the anchor for the center of the block
		/// </summary>
		public static readonly RectangleF AnchorCenter = new RectangleF((int)(CellSize.Width/3) + 1, CellSize.Height/3 + 1, (int)(CellSize.Width/3), 100);

		/// <summary>
		/// Represents the anchor for the right of the block
		/// </summary>
		public static readonly RectangleF AnchorRight = new RectangleF((int)(CellSize.Width/3*2) + 1, CellSize.Height/3 + 1, (int)(CellSize.Width/3), 100);
		
		/// <summary>
		/// Represents the anchor for the bottom left of the block
		/// </summary>
		public static readonly RectangleF AnchorBottomLeft = new RectangleF(0, CellSize.Height/3*2 + 1, (int)(CellSize.Width/3), 100);

		/// <summary>
		/// Represents the anchor for the center of the block
		/// </summary>
		public static readonly RectangleF AnchorBottomCenter = new RectangleF((int)(CellSize.Width/3) + 1, CellSize.Height/3*2 + 1, (int)(CellSize.Width/3), 100);

		/// <summary>
		/// Represents the anchor for the bottom right of the block
		/// </summary>
		public static readonly RectangleF AnchorBottomRight = new RectangleF((int)(CellSize.Width/3*2) + 1, CellSize.Height/3*2 + 1, (int)(CellSize.Width/3), 100);
		
		/// <summary>
		/// Represents the left section of the block not defined by the inner text rectangle.
		/// </summary>
		public static readonly RectangleF BlockLeftSide = new RectangleF(33, 83, 50, 134);

		/// <summary>
		/// Represents the bottom right section of the block not defined by the inner text rectangle.
		/// This is a special section used by IPL and Go To Routine blocks.
		/// </summary>
		public static readonly RectangleF BlockBottomRightSide = new RectangleF(202, 220, 65, 130);

		#endregion // Block Surrounding Bounds

		#region Line Segments

		/// <summary>
		/// Represents the segment from the upper left corner to the up center
		/// </summary>
		public static readonly RectangleF Segment_TopLeft_TopCenter = new RectangleF(0, 8, BlockCenter.X, 14);

		/// <summary>
		/// Represents the segment from the upper center corner to the upper right
		/// </summary>
		public static readonly RectangleF Segment_TopCenter_TopRight = new RectangleF(BlockCenter.X, 8, CellSize.Width - BlockCenter.X - 2, 14);

		/// <summary>
		/// Represents the segment from the left side rectangle
		/// </summary>
		public static readonly RectangleF Segment_Left_Center = new RectangleF(0, CellSize.Height/2 - 7, BlockCenter.X, 14);

		/// <summary>
		/// Represents the segment from the left to the center block connection
		/// </summary>
		public static readonly RectangleF Segment_Center_Right = new RectangleF(BlockCenter.X, CellSize.Height/2 - 7, CellSize.Width - BlockCenter.X - 2, 14);
		
		/// <summary>
		/// Represents the segment from the left bottom corner to the bottom center
		/// </summary>
		public static readonly RectangleF Segment_BottomLeft_BottomCenter = new RectangleF(0, CellSize.Height - 22, BlockCenter.X, 14);

		/// <summary>
		/// Represents the segment from the bottom center corner to the bottom right
		/// </summary>
		public static readonly RectangleF Segment_BottomCenter_BottomRight = new RectangleF(BlockCenter.X, CellSize.Height - 22, CellSize.Width - BlockCenter.X - 2, 14);


		/// <summary>
		/// Represents the segment from the upper left corner and the left side
		/// </summary>
		public static readonly RectangleF Segment_TopLeft_Left = new RectangleF(8, 0,  14, CellSize.Height/2);

		/// <summary>
		/// Represents the segment from the left side to the lower left corner
		/// </summary>
		public static readonly RectangleF Segment_Left_BottomLeft = new RectangleF(8, CellSize.Height/2, 14, CellSize.Height/2);
		

		/// <summary>
		/// Represents the segment from the upper center corner and the center rectangle
		/// </summary>
		public static readonly RectangleF Segment_TopCenter_Center = new RectangleF(BlockCenter.X - 7, 0,  14, CellSize.Height/2);

		/// <summary>
		/// Represents the segment from the center rectangle to the lower left corner
		/// </summary>
		public static readonly RectangleF Segment_Center_BottomCenter = new RectangleF(BlockCenter.X - 7, CellSize.Height/2, 14, CellSize.Height/2);
		

		/// <summary>
		/// Represents the segment from the upper right corner and the right side
		/// </summary>
		public static readonly RectangleF Segment_TopRight_Right = new RectangleF(CellSize.Width - 22, 0,  14, CellSize.Height/2);

		/// <summary>
		/// Represents the segment from the right side to the lower right corner
		/// </summary>
		public static readonly RectangleF Segment_Right_BottomRight = new RectangleF(CellSize.Width - 22, CellSize.Height/2, 14, CellSize.Height/2);


		/// <summary>
		/// Represents the segment from the bottom of the block to the rung bottom line.
		/// </summary>
		public static readonly RectangleF Segment_BlockBottom_Bottom = new RectangleF(BlockCenter.X - 7, 267, 14, 33);

		/// <summary>
		/// Represents the segment from the top of the block to the rung top line.
		/// </summary>
		public static readonly RectangleF Segment_BlockTop_Top = new RectangleF(BlockCenter.X - 7, 0, 14, 33);

		/// <summary>
		/// Represents the segment from the right side of the block to the right side anchor point.
		/// </summary>
		public static readonly RectangleF Segment_BlockRightSide_Right = new RectangleF(267, 143, 90, 14);
        
        /// <summary>
		/// Represents the hop over segments for the loopback
		/// </summary>
		public static readonly RectangleF[] Segment_LoopBack = new RectangleF[3]
		{
			new RectangleF(BlockCenter.X, LineEndOffset + 10, 200, 10), // Top
			new RectangleF(CellSize.Width - LineEndOffset - 26, 15, 10, 140), // Right
			Segment_BlockRightSide_Right // Block right side
		};

		/// <summary>
		/// Represents the points for the upper loopback for go to/routine calls 
		/// IPL support.
		/// </summary>
		public static readonly PointF[] LoopBack = new PointF[5]
		{
			new PointF(CellSize.Width - LineEndOffset - 21, 150), // First segment
			new PointF(CellSize.Width - LineEndOffset - 21, LineEndOffset + 15), // Around CR
			new PointF(BlockCenter.X - 1, LineEndOffset + 15), // Corner
			new PointF(BlockCenter.X, LineEndOffset + 15), // Second segment
			new PointF(BlockCenter.X, LineEndOffset + 22), // Down to start
		};

		/// <summary>
		/// Represents the points for the perminent loopback that exists from
		/// the right side of the block along the cell heigth.
		/// </summary>
		public static readonly PointF[] PermanentLoopBack = new PointF[6]
		{
			RightConnectorStart,
			new PointF(RightConnectorStart.X + 50, 150), // First segment
			new PointF(RightConnectorStart.X + 50, LineEndOffset + 15), // Around CR
			new PointF(BlockCenter.X - 1, LineEndOffset + 15), // Corner
			new PointF(BlockCenter.X, LineEndOffset + 15), // Second segment
			new PointF(BlockCenter.X, LineEndOffset + 22), // Down to start
		};

		/// <summary>
		/// A plain pair of float points for one straight line segment. As a struct it is copied by
		/// value, so changing an element of PermanentLoopBackLine changes the array entry itself,
		/// not some shared line.
		/// </summary>
		public struct LineF
		{
			/// <summary>
			/// This overload takes the two endpoints as ready-made points. The start and end are
			/// stored as given, with no ordering or checking.
			/// </summary>
			public LineF( PointF start, PointF end )
			{
				this.Start = start;
				this.End = end;
			}

			/// <summary>
			/// This overload takes the raw coordinates so that array initializers can write each
			/// segment on one line.
			/// </summary>
			public LineF( float StartX, float StartY, float EndX, float EndY )
			{
				this.Start = new PointF(StartX, StartY);
				this.End = new PointF(EndX, EndY);
			}

			public PointF Start;
			public PointF End;
		}

		/// <summary>
		/// Represents the points for the perminent loopback that exists from
		/// the right side of the block along the cell heigth.
		/// </summary>
		public static readonly LineF[] PermanentLoopBackLine = new LineF[6]
		{
			new LineF( RightConnectorStart.X, RightConnectorStart.Y, RightConnectorStart.X + 50, 150 ), // First segment
			new LineF( RightConnectorStart.X + 50, 150, RightConnectorStart.X + 50, LineEndOffset + 15 ), // Around CR
			new LineF( RightConnectorStart.X + 50, LineEndOffset + 15, BlockCenter.X - 1, LineEndOffset + 15 ), // Corner
			new LineF( BlockCenter.X, LineEndOffset + 15, BlockCenter.X, BlockRect.Top ), // Second segment
			new LineF( new PointF( RightConnectorStart.X + 50, 85 - ArrowOffsetY/2), // Left of arrow line
				new PointF( RightConnectorStart.X + 50 - ArrowOffsetX, 85 - ArrowOffsetY/2 + ArrowOffsetY)),
			new LineF( new PointF( RightConnectorStart.X + 50, 85 - ArrowOffsetY/2), // Right of arrow line
				new PointF( RightConnectorStart.X + 50 + ArrowOffsetX, 85 - ArrowOffsetY/2 + ArrowOffsetY)),
		};

		#endregion // Line Segments

		#region Power Rail

		/// <summary>
		/// Represents the start of a line drawn from the bottom of the canvas to the
		/// top of the alarm bar. This is the left vertical power rail.
		/// </summary>
		public static readonly PointF PowerRail_Top = new PointF(CellSize.Width/2 - 170, 0);

		/// <summary>
		/// Represents the start of a line drawn from the bottom of the canvas to the
		/// top of the alarm bar. This is the left vertical power rail.
		/// </summary>
		public static readonly PointF PowerRail_Bottom = new PointF(CellSize.Width/2 - 170, CellSize.Height);

		/// <summary>
		/// Represents the left horizontal position of a rung element
		/// </summary>
		public static readonly PointF RungElement_Left = new PointF(0, CellCenter.Y);

		/// <summary>
		/// Represents the right horizontal position of a rung element
		/// </summary>
		public static readonly PointF RungElement_Right = new PointF(CellSize.Width, CellCenter.Y);

		/// <summary>
		/// Represents the top position of the left rung vertical line
		/// </summary>
		public static readonly PointF Rung_LeftVerticalTop = new PointF(AnchorPoints[4].X, 0);

		/// <summary>
		/// Represents the bottom position of the left rung vertical line
		/// </summary>
		public static readonly PointF Rung_LeftVerticalBot = new PointF(AnchorPoints[4].X, CellSize.Height);

		/// <summary>
		/// Represents the top position of the right rung vertical line
		/// </summary>
		public static readonly PointF Rung_RightVerticalTop = new PointF(AnchorPoints[8].X, 0);

		/// <summary>
		/// Represents the bottom position of the left rung vertical line
		/// </summary>
		public static readonly PointF Rung_RightVerticalBot = new PointF(AnchorPoints[8].X, CellSize.Height);

		#endregion // Power Rail

		#region Contacts

		/// <summary>
		/// Represents the width of a contact instance
		/// </summary>
		public static readonly float Contact_Width = 40;

		/// <summary>
		/// Represents the height of a contact instance
		/// </summary>
		public static readonly float Contact_Height = 100;

		/// <summary>
		/// Represents the bounds of a contact instance
		/// </summary>
		public static readonly RectangleF ContactRect = new RectangleF(CellCenter.X - Contact_Width/2, CellCenter.Y - Contact_Height/2, Contact_Width, Contact_Height);

		/// <summary>
		/// Represents the center location of a contact NO, NC
		/// </summary>
		public static readonly PointF Contact_Center = new PointF(ContactRect.Left + ContactRect.Width/2, 
			ContactRect.Top + ContactRect.Height/2);

		/// <summary>
		/// Represents the start point of the NC slash
		/// </summary>
		public static readonly PointF Contact_NC_Start = new PointF(ContactRect.Left - 15, ContactRect.Bottom);

		/// <summary>
		/// Represents the end point of the NC slash
		/// </summary>
		public static readonly PointF Contact_NC_End = new PointF(ContactRect.Right + 15, ContactRect.Top);

		#endregion // Contacts

		#region Coil

		/// <summary>
		/// Represents the bounds of a contact parenthesis instance
		/// </summary>
		public static readonly RectangleF CoilRect;

		/// <summary>
		/// Represents the sweep of the curve of the coil standard and L/U
		/// </summary>
		public static readonly float Coil_SweepAngle = 140;

		/// <summary>
		/// Represents the bounds of a square contact coil
		/// </summary>
		public static readonly Rectangle SquareCoilRect;

		#endregion // Coil

		#region NoOp Block

		/// <summary>
		/// Represents the NoOp block rectangle
		/// </summary>
		public static readonly RectangleF NoOpRect = new RectangleF(BlockRect.Left + 50, BlockRect.Top + 85, 
			BlockRect.Width - 2*50, BlockRect.Height - 2*85);

		#endregion // NoOp Block

		static DrawingMetrics()
		{
			// The enable block fields are not readonly and have no initializers, so this call
			// fills them in before any drawing code reads them. A text height of 0 yields the
			// smallest enable shape, with an inner height of 0. Calling
			// CalculateEnableBlockMetrics later with a measured text height overwrites these
			// values for every block that shares this static class.
			CalculateEnableBlockMetrics(0);

			int coilWidth = 60;
			int coilHeight = 150;
			// The coil bounds are centred on the cell centre (185, 150). A width of 60 and a
			// height of 150 give (155, 75, 60, 150). CoilRect is readonly but needs local values,
			// so it is assigned here in the static constructor rather than inline.
			CoilRect = new RectangleF(CellCenter.X - coilWidth/2, CellCenter.Y - coilHeight/2, coilWidth, coilHeight);

			int squareCoilWidth = 160;
			int squareCoilHeight = 100;
			// SquareCoilRect is an integer Rectangle, so the float centre is cast down. With the
			// current cell size the values come out whole: (105, 100, 160, 100).
			SquareCoilRect = new Rectangle((int)(CellCenter.X - squareCoilWidth/2), 
				(int)(CellCenter.Y - squareCoilHeight/2), squareCoilWidth, squareCoilHeight);
		}

		/// <summary>
		/// Calculates the enable block metrics
		/// </summary>
		/// <param name="textHeight"></param>
		public static void CalculateEnableBlockMetrics( float textHeight )
		{
			// The corner radius and inner width are set again on every call, so these values do
			// not carry over from one call to the next. Everything below reads EnableCornerRadius,
			// so this assignment has to come first.
			EnableCornerRadius = new SizeF(90, 90);
			EnableInnerWidth = 144;
			float yoffset;

			// The inner height is the straight stretch of the enable outline between the top and
			// bottom corner arcs; the block is the text height plus 20 of padding less one corner
			// height (90), clamped to the range 0 to BlockRect.Height minus 90, which is 144. With
			// a text height of 100 it is 100 + 20 - 90 = 30. Any text height up to 70 gives 0, so
			// short text draws a shape made of corner arcs only. Any text height from 214 up gives
			// 144, so the shape never grows past the block box.
			EnableInnerHeight = Math.Min(BlockRect.Height - EnableCornerRadius.Height,
				Math.Max(0,textHeight + 20 - EnableCornerRadius.Height));

			// The shape is centred on 150 on the vertical axis. BlockCenter.X is used here, which
			// is only right because the block center is 150 on both axes. The top edge is 150
			// minus half a corner height minus half the inner height. With an inner height of 30
			// it is 150 - 45 - 15 = 90, and the shape spans 90 to 210. With 0 it spans 105 to 195.
			// With 144 it spans 33 to 267, which exactly fills BlockRect vertically.
			yoffset = BlockCenter.X - EnableCornerRadius.Height / 2 - EnableInnerHeight / 2;

			EnableTopStart = new PointF( BlockRect.Left + EnableCornerRadius.Width / 2, yoffset );

			EnableRightSideTop = new PointF( BlockRect.Right, 
				yoffset + EnableCornerRadius.Height / 2 );

			EnableBottomLeft = new PointF( BlockRect.Left + EnableCornerRadius.Width / 2, 
				yoffset + EnableCornerRadius.Height + EnableInnerHeight);

			EnableLeftSideTop = new PointF( BlockRect.Left, yoffset + EnableCornerRadius.Height / 2);
			
			// The enable connector starts at the bottom of the enable shape, not at the bottom of
			// BlockRect. It therefore has to be recomputed whenever the inner height changes, or
			// it would start inside or below the outline.
			EnableConnectorStart = new PointF(BlockCenter.X, EnableBottomLeft.Y);

			// The gap between the bottom of the enable shape and the usual out-connector start
			// (267) is added on. This makes the enable connector end at the same point as the
			// connector of a square block. With the shape bottom at 210 the length is 57 + 10 =
			// 67.
			EnableConnectorNullConnectionLength = (OutConnectorStart.Y - EnableConnectorStart.Y) + OutConnectorNullConnectionLength;

			// This works the same way as the length with no connection, but adds
			// OutConnectorConnectionLength (19). With the shape bottom at 210 the length is 57 +
			// 19 = 76.
			EnableConnectorConnectionLength = (OutConnectorStart.Y - EnableConnectorStart.Y) + OutConnectorConnectionLength;

			// Each corner arc rectangle is one full corner size (90 by 90). The two lower arcs sit
			// lower than the upper arcs by exactly the inner height. With an inner height of 0,
			// the upper and lower arcs share one rectangle.
			EnableUpperLeftArc = new RectangleF(new PointF(BlockRect.Left, yoffset), EnableCornerRadius);
			
			EnableUpperRightArc = new RectangleF(new PointF(BlockRect.Right - EnableCornerRadius.Width, yoffset), EnableCornerRadius);
			
			EnableLowerRightArc = new RectangleF(new PointF(BlockRect.Right - EnableCornerRadius.Width, yoffset + EnableInnerHeight), EnableCornerRadius);
			
			EnableLowerLeftArc = new RectangleF(new PointF(BlockRect.Left, yoffset + EnableInnerHeight), EnableCornerRadius);

			// Each corner is swept for 100 degrees, starting 5 degrees before each quarter (-185,
			// -95, -5, 85). This makes neighbouring arcs overlap slightly, so no gap is left where
			// they meet. GDI+ angles are measured clockwise from the positive X axis.
			EnableCornerSweepAngle = 100;

			EnableUpperLeftStartAngle = -185;

			EnableUpperRightStartAngle = -95;

			EnableLowerRightStartAngle = -5;

			EnableLowerLeftStartAngle = 85;
			// The bottom hot spot follows the moving bottom of the enable shape. Its 65 offset,
			// its 83 left edge and its width of 134 match BlockBottom (83, 207, 134, 60), so when
			// the shape bottom is at 267 (the tallest case) it lines up with the square block's
			// bottom region.
			EnableBottomHotSpotTest = new RectangleF(83, EnableBottomLeft.Y - 65, 134, 60);

			// The arc rectangle sits 2 above the hot-spot test rectangle. A start angle of 0 with
			// a sweep of -180 draws its upper half, counter-clockwise from the right.
			EnableBottomHotSpotArc =
				new RectangleF(85, EnableBottomLeft.Y - 65 - 2, 130, 130);
			EnableBottomHotSpotStartAngle = 0;
			EnableBottomHotSpotSweepAngle = -180;
		}
	}
}
