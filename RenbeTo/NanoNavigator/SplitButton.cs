namespace RenbeTo.NanoNavigator
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A button with a drop-down part at its right edge. A click on the drop-down part opens the
    /// button's ContextMenuStrip below it; a click anywhere else raises ButtonClick.
    /// </summary>
    internal class SplitButton : Button
    {
        private int _SplitHeight;
        private int _SplitWidth;

        /// <summary>
        /// Raised when the button part (not the drop-down part) is clicked.
        /// </summary>
        public event EventHandler ButtonClick;

        /// <summary>
        /// Height in pixels of the divider line drawn between the button and its drop-down part.
        /// </summary>
        public int SplitHeight
        {
            get { return _SplitHeight; }
            set { _SplitHeight = value; Invalidate(); }
        }

        /// <summary>
        /// Width in pixels of the divider line drawn between the button and its drop-down part.
        /// </summary>
        public int SplitWidth
        {
            get { return _SplitWidth; }
            set { _SplitWidth = value; Invalidate(); }
        }

        /// <summary>
        /// The drop-down part at the right edge, in client coordinates.
        /// </summary>
        private Rectangle DropDownRectangle
        {
            get
            {
                int w = SystemInformation.VerticalScrollBarWidth;
                return new Rectangle(ClientRectangle.Right - w - 2, 2, w, ClientRectangle.Height - 4);
            }
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            if (mevent.Button != MouseButtons.Left || !ClientRectangle.Contains(mevent.Location))
                return;
            if (DropDownRectangle.Contains(mevent.Location))
            {
                if (ContextMenuStrip != null && ContextMenuStrip.Enabled)
                    ContextMenuStrip.Show(this, new Point(0, Height));
            }
            else if (ButtonClick != null)
                ButtonClick(this, EventArgs.Empty);
        }

        protected override void OnKeyUp(KeyEventArgs kevent)
        {
            base.OnKeyUp(kevent);
            if ((kevent.KeyCode == Keys.Space || kevent.KeyCode == Keys.Enter) && ButtonClick != null)
                ButtonClick(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            Rectangle dd = DropDownRectangle;
            // divider between the two parts
            using (Pen pen = new Pen(SystemColors.ControlDark, Math.Max(1, _SplitWidth)))
                pevent.Graphics.DrawLine(pen, dd.Left - 1, dd.Top + _SplitHeight, dd.Left - 1, dd.Bottom - _SplitHeight);
            // drop-down arrow
            Point middle = new Point(dd.Left + dd.Width / 2, dd.Top + dd.Height / 2);
            Point[] arrow = { new Point(middle.X - 3, middle.Y - 1), new Point(middle.X + 4, middle.Y - 1), new Point(middle.X, middle.Y + 3) };
            pevent.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.ControlDark, arrow);
        }
    }
}
