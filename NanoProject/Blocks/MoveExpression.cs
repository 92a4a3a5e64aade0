/*
 * Represents a move between two operands, with text form Move(from,to). Parsing expects the tokens
 * Move, "(", operand, ",", operand and ")" in that order from GetToken, and throws on any
 * mismatch. Both operands report into the shared _Errors list. The expression counts as empty only
 * when both operand types are DINULL.
 */
using System;
using NanoProject.Resources;

namespace NanoProject.Blocks
{
  public class MoveExpression : ExpressionBase
  {
    private ExpressionOperand _OperandFrom;
    private ExpressionOperand _OperandTo;

    public ExpressionOperand OperandFrom
    {
      get { return _OperandFrom; }
    }

    public ExpressionOperand OperandTo
    {
      get { return _OperandTo; }
    }

    public MoveExpression(BlockBase block)
      : base(block)
    {
      _OperandFrom = new ExpressionOperand(block.FlowChart.Project, _Errors);
      _OperandTo = new ExpressionOperand(block.FlowChart.Project, _Errors);
    }

    public override void Clear()
    {
      _OperandFrom.Clear();
      _OperandTo.Clear();
    }

    public override bool ParseStringIntoExpression(string str)
    {
      Clear();
      str = str.Trim();
      // Blank text leaves both operands cleared and counts as a successful parse.
      if(str.Length == 0)
        return true;

      int i = 0;
      if(GetToken(str, ref i) != "Move")
        throw new Exception("MoveExpression.StringToExpression: Invalid Move Token in expression!");
      if(GetToken(str, ref i) != "(")
        throw new Exception("MoveExpression.StringToExpression: Opening '(' missing in expression!");

      _OperandFrom.ParseToken(GetToken(str, ref i));

      if(GetToken(str, ref i) != ",")
        throw new Exception("MoveExpression.StringToExpression: Comma missing after MoveFromStart operand!");

      _OperandTo.ParseToken(GetToken(str, ref i));
      if(GetToken(str, ref i) != ")")
        throw new Exception("MoveExpression.StringToExpression: Closing ')' missing in expression!");

      return true;
    }

    public override string ExpressionToString()
    {
      if(IsEmpty())
        return string.Empty;

      return string.Format("Move({0},{1})", _OperandFrom.GetToken(), _OperandTo.GetToken());
    }

    public override bool IsValid()
    {
      int originalErrorCount = _Errors.Count;
      // Setting just one operand makes the expression non-empty, so IsValid then reports the other
      // operand as invalid instead of reporting an empty expression.
      if(IsEmpty())
      {
        _Errors.Add(FlowChart_Resources.BlockErrorMove_EmptyExpression);
      }
      else
      {
        if(!_OperandFrom.IsValid())
          _Errors.Add(string.Format(FlowChart_Resources.BlockErrorMove_InvalidOperand, FlowChart_Resources.BlockTextMove_FromStartOperand));
        if(!_OperandTo.IsValid())
          _Errors.Add(string.Format(FlowChart_Resources.BlockErrorMove_InvalidOperand, FlowChart_Resources.BlockTextMove_ToStartOperand));
      }
      // Success means no new errors were added during this call; earlier entries in _Errors are
      // ignored.
      return (_Errors.Count == originalErrorCount);
    }

    public override bool IsEmpty()
    {
      return ((_OperandFrom.DiType == DITypes.DINULL) &&
          (_OperandTo.DiType == DITypes.DINULL));
    }

    public override void OffsetDataItems(DataItemOffsetObject dioo)
    {
      _OperandFrom.OffsetDataItem(dioo);
      _OperandTo.OffsetDataItem(dioo);
    }

    public override void Dispose()
    {
      base.Dispose();
    }
  }

}
