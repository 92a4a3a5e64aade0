using System;
using System.Drawing;
using System.Windows.Forms;

namespace NanoProject.UI
{
    /// <summary>
    /// Small tool window that shows an enlarged picture of the block under the mouse. The editors
    /// paint into BlockBitmap and call UpdateBitmap; the host places the window at the upper right
    /// corner of its MDI client area.
    /// </summary>
    public class FrmBlockMagnifier : Form
    {
        #region Fields
        private static readonly Size _BitmapSize = new Size(240, 160);
        private Bitmap _BlockBitmap;
        private PictureBox picBlock;
        private bool _MagnifierEnabled;
        #endregion

        #region Properties
        /// <summary>
        /// The user's choice to show the magnifier at all; the editors show the window only while
        /// this is set.
        /// </summary>
        public bool MagnifierEnabled
        {
            get { return _MagnifierEnabled; }
            set { _MagnifierEnabled = value; }
        }

        /// <summary>
        /// The canvas the editors paint the magnified block into.
        /// </summary>
        public Bitmap BlockBitmap
        {
            get { return _BlockBitmap; }
        }
        #endregion

        public FrmBlockMagnifier(Point upperRightCorner)
        {
            _BlockBitmap = new Bitmap(_BitmapSize.Width, _BitmapSize.Height);
            picBlock = new PictureBox();
            picBlock.Dock = DockStyle.Fill;
            picBlock.Image = _BlockBitmap;

            SuspendLayout();
            ClientSize = _BitmapSize;
            Controls.Add(picBlock);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            Text = "Block Magnifier";
            ResumeLayout(false);

            Relocate(upperRightCorner);
        }

        /// <summary>
        /// Moves the window so that its upper right corner is at the given screen point.
        /// </summary>
        public void Relocate(Point upperRightCorner)
        {
            Location = new Point(upperRightCorner.X - Width, upperRightCorner.Y);
        }

        /// <summary>
        /// True when the screen point lies on the window.
        /// </summary>
        public bool HitTest(Point screenPoint)
        {
            return Bounds.Contains(screenPoint);
        }

        /// <summary>
        /// Shows what was painted into BlockBitmap.
        /// </summary>
        public void UpdateBitmap()
        {
            picBlock.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _BlockBitmap != null)
            {
                _BlockBitmap.Dispose();
                _BlockBitmap = null;
            }
            base.Dispose(disposing);
        }
    }
}
