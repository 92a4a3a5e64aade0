/*
 * Enum of text symbols for a block, with None as the zero default.
 */
using System.Windows.Forms;

namespace NanoProject.UI.LogicEditor
{
    public enum BlockTextSymbol
    {
        None = 0,
        RisingEdge,
    }
}
