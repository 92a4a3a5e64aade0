/*
 * A wait expression holds a single wait-time operand, read from and written as text of the form
 * Wait(operand). ParseStringIntoExpression and ExpressionToString round-trip that form. IsValid
 * defers to the operand's own check, and IsWaitTimeZero recognizes zero by its formatted text.
 */
using System;



namespace NanoProject.Blocks
{
	public class WaitExpression : ExpressionBase
	{
		const string WAIT_EXPRESSION_TOKEN = "Wait";

		private ExpressionOperand _WaitTimeOperand;
		public ExpressionOperand WaitTimeOperand {get{return(_WaitTimeOperand);}}

		public WaitExpression(BlockBase block) : base(block)
		{
			_WaitTimeOperand = new ExpressionOperand(block.FlowChart.Project,_Errors);
		}

		public override void Clear()
		{
			_WaitTimeOperand.Clear();
		}

		/// <summary>
		/// Clears first, so a string that fails the checks below leaves the operand cleared.
		/// </summary>
		public override bool ParseStringIntoExpression(string str)
		{
			Clear();
			str = str.Trim();
			// An empty or blank string becomes the integer constant 0, which IsWaitTimeZero then
			// reports as zero.
			if (str.Length==0)
			{
				// we allow empty strings:
				_WaitTimeOperand.DiType        = DITypes.DICONSTANT;
				_WaitTimeOperand.DiSubType     = DISubTypes.Integer;
				_WaitTimeOperand.FormattedValue = "0";
				return(true);
			}

			/*
			* This assumes wait op is of the form Wait(opnd)
			*/
			String[] tokens2 = str.Split(new char[]{'(','=',')'});
			// Splitting on '(', '=' and ')' turns Wait(5) into "Wait", "5" and "", three tokens;
			// Wait(5 gives only two tokens and fails.
			if (tokens2.Length != 3)
			{
				return(false);
			}

			// The keyword match is exact and case sensitive, so "wait(5)" or "Wait (5)" fails.
			if (tokens2[0] != WAIT_EXPRESSION_TOKEN)
			{
				return(false);
			}

			// Only one operand here
			_WaitTimeOperand.ParseToken(tokens2[1]);

			return(true);
		}

		/// <summary>
		/// Accepts integer, millisecond and hours-minutes-seconds constants and any register; every
		/// other type, timer/counter included, fails.
		/// </summary>
		private bool ValidateExpression()
		{
			switch (_WaitTimeOperand.DiType)
			{
				case DITypes.DICONSTANT:
					// Must be INT32, TimeSpan, or Timeing Constant
					if ((_WaitTimeOperand.DiSubType != DISubTypes.Integer) &&
							(_WaitTimeOperand.DiSubType != DISubTypes.MSec) &&
							(_WaitTimeOperand.DiSubType != DISubTypes.HrsMinSec))
					{
						return(false);
					}
					break;

				case DITypes.DIREGISTER:
					break;

				case DITypes.DITMRCNTR:
				default:
					return(false);
			}
			return(true);
		}

		public override string ExpressionToString()
		{
			return(String.Format("{0}({1})",WAIT_EXPRESSION_TOKEN,_WaitTimeOperand.GetToken()));
		}

		public override bool IsValid()
		{
			// Errors already in the list from earlier checks are not counted.
			int count = _Errors.Count;

			if (!WaitTimeOperand.IsValid())
			{
				_Errors.Add(String.Format(Resources.FlowChart_Resources.BlockErrorWait_InvalidOperand));
			}

			return(_Errors.Count == count);
		}

		public override bool IsEmpty()
		{
			return(_WaitTimeOperand.DiType == DITypes.DINULL);
		}

		public override void OffsetDataItems(DataItemOffsetObject dioo)
		{
			_WaitTimeOperand.OffsetDataItem(dioo);
		}

		/// <summary>
		/// Registers return false without any check. Other operands count as zero only on an exact
		/// text match, so "0.0" is not zero.
		/// </summary>
		public bool IsWaitTimeZero()
		{
			if (_WaitTimeOperand.DiType == DITypes.DIREGISTER)
			{
				return(false);
			}

			return(
					_WaitTimeOperand.FormattedValue == "0" 		||
					_WaitTimeOperand.FormattedValue == "0.000" 	||
					_WaitTimeOperand.FormattedValue == "00:00:00"
					);
		}
	}
}
