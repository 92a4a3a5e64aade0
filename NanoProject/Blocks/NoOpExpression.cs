

/*
 * An expression with no content: Clear and OffsetDataItems do nothing, parsing any string
 * succeeds, it serializes to an empty string, and it always reports itself both valid and empty.
 */
namespace NanoProject.Blocks
{
	public class NoOpExpression : ExpressionBase
	{
		public NoOpExpression(BlockBase block) : base(block)
		{

		}

		public override void Clear()
		{
			// no fields - nothing to do

		}

		public override bool ParseStringIntoExpression(string str)
		{
			// no fields - nothing to do

			return(true);
		}

		private bool ValidateExpression()
		{
			return(true);
		}

		public override string ExpressionToString()
		{
			return(string.Empty);
		}

		public override bool IsValid()
		{
			return(true);
		}

		public override bool IsEmpty()
		{
			return(true);
		}

		public override void OffsetDataItems(DataItemOffsetObject dioo)
		{
		}
	}
}
