/*
 * Strip controls that let the click which activates an inactive window also act on a strip item.
 * Each WndProc lets the base class answer WM_MOUSEACTIVATE first. It then turns an
 * activate-and-discard answer into plain activate, so Windows delivers that mouse click instead of
 * swallowing it.
 */
using System;
using System.Windows.Forms;

namespace Utilities
{
    internal sealed class NativeConstants
    {
        internal const uint WM_LBUTTONDOWN = 0x0201;
        internal const uint WM_LBUTTONUP = 0x0202;
        internal const uint WM_MOUSEACTIVATE = 0x0021;
        internal const uint MA_ACTIVATE = 1;
        internal const uint MA_ACTIVATEANDEAT = 2;
        internal const uint MA_NOACTIVATE = 3;
        internal const uint MA_NOACTIVATEANDEAT = 4;
        /// <summary>
        /// The private constructor keeps this constants holder from being instantiated.
        /// </summary>
        private NativeConstants()
        { }
    }
    public class ClickThroughToolStrip : ToolStrip
    {
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (m.Msg == NativeConstants.WM_MOUSEACTIVATE && m.Result == (IntPtr)NativeConstants.MA_ACTIVATEANDEAT)
            { m.Result = (IntPtr)NativeConstants.MA_ACTIVATE; }
        }
    }
    public class ClickThroughMenuStrip : MenuStrip
    {
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (m.Msg == NativeConstants.WM_MOUSEACTIVATE && m.Result == (IntPtr)NativeConstants.MA_ACTIVATEANDEAT)
            { m.Result = (IntPtr)NativeConstants.MA_ACTIVATE; }
        }
    }
}
