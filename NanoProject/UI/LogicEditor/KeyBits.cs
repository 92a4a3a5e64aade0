/*
 * Holds hot-key state in one public int field per key or modifier. Because it is a struct,
 * assignment copies it, so changing a copy leaves the original unchanged.
 */
using System.Windows.Forms;

namespace NanoProject.UI.LogicEditor
{
    /// <summary>
    /// This struct helps us use hot keys
    /// </summary>
    public struct KeyBits
    {
        public int  Control     ;
        public int  Delete      ;
        public int  Shift       ;
        public int  Alt         ;
        public int  BackSpace   ;
        public int  Escape      ;
        public int  UpArrow     ;
        public int  RightArrow  ;
        public int  DownArrow   ;
        public int  LeftArrow   ;
        public int  ShiftToggle ;
        public int  Home        ;
        public int  End         ;
        public int  PageUp      ;
        public int  PageDown    ;
    }
}
