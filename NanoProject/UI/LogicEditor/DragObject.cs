/*
 * Holds a dragged flow chart item's type, outline size, drag start point and current point, which
 * begins equal to the start.
 */
using System;
using System.Drawing;

namespace NanoProject.UI.LogicEditor
{
	public sealed class DragObject
	{
		public FlowChartObjectTypes Type;
		/// <summary>
		/// The constructor does not set this, so it stays 0 until a caller assigns it.
		/// </summary>
		public int NoteNumber;
		public Point Start, Current;
		public Size OutLineSz;

		public DragObject( FlowChartObjectTypes type, Point start, Size outlinesz ) 
		{
			Type = type;
			Start = start;
			Current = new Point( start.X, start.Y );
			OutLineSz = outlinesz;
		}
	}
}
