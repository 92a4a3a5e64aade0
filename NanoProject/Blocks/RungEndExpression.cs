/*
 * A placeholder expression with no data: any string parses, it writes back as an empty string, and
 * it always reports itself valid and empty, so clearing, validating and offsetting data items all
 * have nothing to do.
 */
using NanoProject.Resources;

namespace NanoProject.Blocks
{
    public class RungEndExpression : ExpressionBase
    {
        public RungEndExpression(BlockBase block) :
            base(block)
        {
        }

        public override void Clear()
        {
        }

        public override bool ParseStringIntoExpression(string str)
        {
            return true;
        }

        private bool ValidateExpression()
        {
            return true;
        }

        public override string ExpressionToString()
        {
            return string.Empty;
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsEmpty()
        {
            return true;
        }

        public override void OffsetDataItems(DataItemOffsetObject dioo)
        {
        }
    }
}
