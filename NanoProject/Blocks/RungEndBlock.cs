/*
 * A flowchart block fixed at column 0 whose expression is a ControlExpression. Its vertical span
 * is stored as Row, one past the last row, plus Height. FirstRow is Row - Height and LastRow is
 * Row - 1; with Row 5 and Height 3 these are 2 and 4. After offsetting or importing data items,
 * ExpressionStr is regenerated from the expression so the stored text matches the items.
 */
using System;
using Utilities;
using NanoProject.Resources;

namespace NanoProject.Blocks
{
  public class RungEndBlock : OneDestinationBlock
  {
    private int _FirstRow;
    public ControlExpression Expression
    {
      get { return (ControlExpression) base.Expression; }
      set { base.Expression = value; }
    }

    /// <summary>
    /// Hides the base FirstRow. Setting it keeps Row fixed and changes Height: with Row 5, setting
    /// FirstRow to 1 gives Height 4.
    /// </summary>
    public new int FirstRow
    {
      get { _FirstRow = Row - Height; 
			  return _FirstRow; }
      set { _FirstRow = value;
            Height = Row - _FirstRow; }
    }

    public new int LastRow
    {
      get { return Row - 1; }
      // Moves Row and then recalculates Height so the first row stays where it was.
      set { _FirstRow = Row - Height;
            Row = value + 1;
            Height = Row - _FirstRow; }
    }

    public override string ToString()
    {
      if (Deleted)
        return string.Format("{0,-14} ({1}) {2} *** DELETED ***",
          BlockDebugNames[Type],
          Address.ToString(),
          GetToStringID());

      BlockBase m_DestBlock = FindConnection(ConnectionTypes.Out).DestBlock;
      string rungEndText = (m_DestBlock != null) && (m_DestBlock.Type == BlockTypes.RungEnd) ? "RungEnd@" : "";

      return string.Format("{0,-14} ({1}) {2} Out->{3}{4} (FirstRow={5} LastRow={6}",
                            BlockDebugNames[Type],
                            Address.ToString(),
                            GetToStringID(),
                            rungEndText,
                            m_DestBlock == null ? "null" : m_DestBlock.Address.ToString(),
                            FirstRow,
                            LastRow);
    }

    private void CommonCtor()
    {
      Type = BlockTypes.RungEnd;
      Expression = new ControlExpression(this);
      Col = 0;
      Height = 1;
    }

    public RungEndBlock(FlowChart flowchart)
      : base(flowchart)
    {
      CommonCtor();
    }

    public RungEndBlock(BlockBase originalBlock)
      : base(originalBlock)
    {
      // CommonCtor resets Height to 1, so the copied height is saved first and restored
      // afterwards.
      int height = Height;
      CommonCtor();
      Height = height;

      // Fills the fresh ControlExpression created by CommonCtor and flags the block as changed.
      StringToExpression();
      _ChangesMade = true;
    }

    public RungEndBlock(FlowChart flowchart, int firstRow, int height)
      : base(flowchart)
    {
      CommonCtor();
      // Row is one past the last row, so firstRow 2 with height 3 gives Row 5, which reads back as
      // FirstRow 2 and LastRow 4.
      Row = firstRow + height;
      Height = height;
    }

    public override BlockBase DeepCopy()
    {
      return new RungEndBlock(this);
    }
    
    public override void UpdateBlockText()
    {
    }
    public override void UpdateXRef()
    {
    }

    public override void OffsetDataItems(DataItemOffsetObject dioo)
    {
      Expression.OffsetDataItems(dioo);
      ExpressionStr = Expression.ExpressionToString();
    }

    public override void ImportDataItems(IProject sourceProject, bool importTagNames, ErrorList importMessage)
    {
      // Every item is passed to ImportDataItem, including items whose operand is unconfigured.
      foreach (ControlItem item in Expression.ControlItems)
      {
        ImportDataItem(sourceProject, importTagNames, item.Operand, importMessage);
      }
      ExpressionStr = Expression.ExpressionToString();
    }
  } // end of RungEndBlock
} // end of namespace NanoProject.Blocks
