/*
 * Holds a selection frame's anchor point and rectangle, both starting empty.
 */
using System.Drawing;

namespace NanoProject.UI.LogicEditor
{
    public sealed class VirtualSelectionFrame
    {
        public Point Start;
        public Rectangle Selection;
        public VirtualSelectionFrame()
        {
            Start = Point.Empty;
            Selection = Rectangle.Empty;
        }
    }
}
