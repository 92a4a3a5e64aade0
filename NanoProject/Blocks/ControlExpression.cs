/*
 * Holds four control items, each an action paired with an operand, and converts them to and from
 * text of the form ActionList(Action(a,x),Action(b,y)). Parsing clears every item first and then
 * fills items in order. Serialising writes only items whose operand type is not DINULL. That same
 * DINULL test is the only thing that marks an item as configured for IsEmpty, ToString, IsValid
 * and ExpressionToString. Each item is built with the shared _Errors list, so item validation
 * reports into the same list this expression checks.
 */
using System;
using NanoProject.Resources;
using System.Text;

namespace NanoProject.Blocks
{
  public class ControlExpression : ExpressionBase
  {
    private const string CONTROL_EXPRESSION_TOKEN = "ActionList";
    private const string TOKEN_Action = "Action";

    #region Fields
    int _MaxNumberOfItems;
    ControlItem[] _ControlItems;
    #endregion

    #region Properties
    public int MaxNumberOfItems
    {
      get { return _MaxNumberOfItems; }
    }

    public ControlItem[] ControlItems
    {
      get { return _ControlItems; }
    }
    #endregion

    #region Constructor
    public ControlExpression(BlockBase block)
      : base(block)
    {
      // The four items are created once here and reused; Clear, parsing and swapping change their
      // contents but never replace the array slots.
      _MaxNumberOfItems = 4;
      _ControlItems = new ControlItem[_MaxNumberOfItems];

      for (int i = 0; i < _MaxNumberOfItems; ++i)
      {
        _ControlItems[i] = new ControlItem(_Block, _Errors);
      }
    }

    public override string ToString() 
    {
      int rungEndCount = 0;
      foreach (ControlItem item in _ControlItems)
      {
        // Counts only items with a real operand type; an action with a DINULL operand is not
        // counted.
        if (item.Operand.DiType != DITypes.DINULL)
          rungEndCount++;
      }

      return String.Format("{0} configured Control Items.", rungEndCount);
    }

    #endregion

    #region Methods

    public override void Clear()
    {
      foreach(ControlItem ci in _ControlItems)
      {
        ci.Operand.Clear();
        // Resets the items in place rather than recreating them, so each keeps the error list it
        // was built with.
        ci.Action = ControlItem.ActionTypes.None;
      }
    }


    public override bool ParseStringIntoExpression(string str)
    {
      Clear();
      str = str.Trim();
      if(str.Length == 0)
        return true;

      // Splitting "ActionList(Action(X,Y),Action(Z,W))" gives ActionList, Action, X, Y, "",
      // Action, Z, W, "", "". The empty token after each operand comes from the ')' that closes
      // the item, and the trailing empty tokens end the loop.
      string[] tokens = str.Split(new char[] {'(', ')', ','});
      
      int e = 0;
      if (tokens[e++] != CONTROL_EXPRESSION_TOKEN)
        throw new Exception("ControlExpression.StringToExpression: CONTROL_EXPRESSION_TOKEN mismatch!");

      int currentIndex = 0;
      while (e < tokens.Length && tokens[e].Length != 0)
      {
        if (currentIndex >= _MaxNumberOfItems)
          throw new Exception("ControlExpression.StringToExpression: Too many control items in the expression string!");

        // Each item consumes exactly four tokens: the Action keyword, the action, the operand, and
        // the empty token left by ')'.
        if (tokens.Length - e < 4)
          throw new Exception("ControlExpression.StringToExpression: Too few remaing elements to complete control item!");

        if (tokens[e++] != TOKEN_Action)
          throw new Exception("ControlExpression.StringToExpression: TOKEN_Action mismatch!");

        if (!_ControlItems[currentIndex].TryActionParse(tokens[e++]))
          throw new Exception("ControlExpression.StringToExpression: Invalid Action Type Token!");

        if (!ControlItems[currentIndex].Operand.TryParseToken(tokens[e++]))
          throw new Exception("ControlExpression.StringToExpression: Invalid Operand Token!");

        if (tokens[e++].Length != 0)
          throw new Exception("ControlExpression.StringToExpression: Missing closing ')' on control item!");
        currentIndex++;
      }
      return true;
    }

    public override string ExpressionToString()
    {      
      if (IsEmpty())
        return string.Empty;

      StringBuilder text = new StringBuilder(255);
      text.Append(CONTROL_EXPRESSION_TOKEN);
      text.Append('(');

      for (int i = 0; i < _ControlItems.Length; ++i )
      {
        if (_ControlItems[i].Operand.DiType != DITypes.DINULL)
        {
          text.AppendFormat("{0}({1},{2})", TOKEN_Action, _ControlItems[i].ActionToken, _ControlItems[i].Operand.GetToken());
          text.Append(',');
        }
      }

      // Overwrites the trailing comma after the last item with the closing parenthesis. IsEmpty
      // having returned false guarantees at least one item, and so a comma, was appended.
      text[text.Length - 1] = ')';

      return text.ToString();
    }

    public override bool IsValid()
    {
      int startingErrorCount = _Errors.Count;
      if (IsEmpty())
      {
        _Errors.Add(FlowChart_Resources.BlockErrorControl_EmptyExpression);
      }
      else
      {
        // Every slot is validated, including unconfigured ones, and is given its 1-based position.
        // Success is judged only by whether _Errors grew, not by the items' return values.
        for (int i = 0; i < _ControlItems.Length; ++i)
        {
          _ControlItems[i].IsValid( i + 1 );
        }
      }
      return (_Errors.Count == startingErrorCount);
    }
    
    public override bool IsEmpty()
    {
      foreach(ControlItem ci in _ControlItems)
      {
        if(ci.Operand.DiType != DITypes.DINULL)
          return false;
      }
      return true;
    }

    public override void OffsetDataItems(DataItemOffsetObject dioo)
    {
      foreach (ControlItem ci in this.ControlItems)
      {
        ci.OffsetDataItem(dioo);
      }
    }

    public void ExchangeControlItems(int ciIndex1, int ciIndex2)
    {
      // Swaps contents through a temporary copy rather than swapping array slots, so each slot
      // keeps the same ControlItem object.
      ControlItem ci1 = new ControlItem();
      ci1.Copy(_ControlItems[ciIndex1]);

      _ControlItems[ciIndex1].Copy(_ControlItems[ciIndex2]);
      _ControlItems[ciIndex2].Copy(ci1);

    }
    public override void Dispose()
    {
      for (int i = 0; i < MaxNumberOfItems; ++i)
      {
        _ControlItems[i].Dispose();
      }
      base.Dispose();
    }
    #endregion
  }
}
