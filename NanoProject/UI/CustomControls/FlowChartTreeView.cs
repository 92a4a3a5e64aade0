/*
 * Paints the tree through an off-screen bitmap sized to the control: the native tree renders into
 * the bitmap, Paint handlers draw on top, and the result is copied to the screen in one step.
 * Background erase messages are dropped and the buffer is rebuilt on resize; under Mono the normal
 * TreeView path paints instead.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Utilities;


namespace NanoProject.UI.CustomControls
{

    //this tree view control differs from existing treeview in that it does not flicker!
    [DefaultProperty("Nodes"), DefaultEvent("AfterSelect"),
     Designer("System.Windows.Forms.Design.TreeViewDesigner, System.Design, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    sealed class FlowChartTreeView : System.Windows.Forms.TreeView
    {
        #region Private Instance Fields

        private Bitmap _Buffer;
        private Graphics _Graphics;

        #endregion Private Instance Fields

        #region Protected Instance Methods

        protected override void Dispose(bool disposing)
        {
            // The buffer objects are released only on explicit disposal, not from a finalizer.
            if (disposing)
                DisposeInternal();
            base.Dispose(disposing);
        }

        #endregion Protected Instance Methods

        #region Private Instance Methods

        private void DisposeInternal()
        {
            if (_Graphics != null)
                _Graphics.Dispose();
            if (_Buffer != null)
                _Buffer.Dispose();
        }

        #endregion Private Instance Methods

        #region Protected Instance Methods

        protected override void OnResize(EventArgs e)
        {
            if ((_Buffer == null) || (_Buffer.Width != Width) || (_Buffer.Height != Height))
            {
                // A Bitmap cannot have zero width or height, so in that case the old buffer is
                // kept.
                if (Width != 0 && Height != 0)
                {
                    DisposeInternal();
                    _Buffer = new Bitmap(Width, Height);
                    _Graphics = Graphics.FromImage(_Buffer);
                }
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message Msg)
        {
            switch (Msg.Msg)
            {
                // Skipping the erase stops the window being cleared to the background colour
                // before each paint.
                case Win32API.WM_ERASEBKGND:
                    return;
                case Win32API.WM_PAINT:
                    // Under Mono there is no user32 to paint through; the tree paints itself.
                    if (Type.GetType("Mono.Runtime") != null)
                        break;
                    if (_Graphics == null)
                        OnResize(EventArgs.Empty);
                    Win32API.RECT rc = new Win32API.RECT();
                    // Zero means nothing is invalid, so the message falls through to the default
                    // handler.
                    if (Win32API.GetUpdateRect(Msg.HWnd, ref rc, false) != 0)
                    {
                        Win32API.PAINTSTRUCT ps = new Win32API.PAINTSTRUCT();
                        IntPtr hdc1 = Win32API.BeginPaint(Msg.HWnd, ref ps);
                        using (Graphics graphics = Graphics.FromHdc(hdc1))
                        {
                            IntPtr hdc2 = _Graphics.GetHdc();
                            // WM_PRINTCLIENT makes the native tree draw its client area into the
                            // bitmap's device context.
                            System.Windows.Forms.Message m = System.Windows.Forms.Message.Create(Handle, Win32API.WM_PRINTCLIENT, hdc2, IntPtr.Zero);
                            DefWndProc(ref m);
                            _Graphics.ReleaseHdc(hdc2);
                            // Handlers draw over the native image and receive the update rectangle
                            // as their clip rectangle.
                            OnPaint(new PaintEventArgs(_Graphics, Rectangle.FromLTRB(rc.left, rc.top, rc.right, rc.bottom)));
                            graphics.DrawImage(_Buffer, 0, 0);
                        }
                        // Returning here skips base.WndProc, so the tree is not painted a second
                        // time.
                        Win32API.EndPaint(Msg.HWnd, ref ps);
                        return;
                    }
                    break;
            }
            base.WndProc(ref Msg);
        }

        #endregion Protected Instance Methods

        #region Public Instance Events

        /// <summary>
        /// Re-exposes the inherited Paint event, which TreeView hides from the designer, forwarding
        /// handlers to the base event raised by OnPaint.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public new event PaintEventHandler Paint
        {
            add { base.Paint += value; }
            remove { base.Paint -= value; }
        }

        #endregion Public Instance Events
    }

}
