/*
 * Delegate type for a callback that maps an expression operand to integer units.
 */
using NanoProject.Blocks;

namespace NanoProject.UI.CustomControls
{
    public delegate IntegerUnits FormattingIntegerDelegate(object sender, ExpressionOperand operand);
}
