/*
 * A horizontal span of columns FirstCol through LastCol on one row, where -1 means a column is
 * unset. SpanOK tests whether two spans nest rather than cross.
 */
using System;
using NanoProject.Blocks;

namespace NanoProject
{
  public class SubRung
  {
    public int Row;
    public int FirstCol;
    public int LastCol;

    public BlockAddress FirstCellAddress
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return new BlockAddress(Row, FirstCol); }
    }

    public BlockAddress LastCellAddress
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return new BlockAddress(Row, LastCol); }
    }

    public SubRung(int row)
    {
      Row = row;
      FirstCol = -1;
      LastCol = -1;
    }

    public SubRung(int row, int firstCol, int lastCol)
    {
      Row = row;
      FirstCol = firstCol;
      LastCol = lastCol;
    }

    public SubRung(SubRung subRung)
    {
      Row = subRung.Row;
      FirstCol = subRung.FirstCol;
      LastCol = subRung.LastCol;
    }

    public bool IsEmpty()
    {
      // Unset either end and the span is empty.
      return (FirstCol == -1 || LastCol == -1);
    }

    public override String ToString()
    {
      string text = string.Format("Row={0}, First={1} Last={2}", Row, FirstCol, LastCol);
      return text;
    }

    public static bool SpanOK(SubRung rung1, SubRung rung2)
    {
      // Returns true when both spans start at the same column, or when the span starting further
      // left ends no earlier than the other. For example, 1..5 with 2..4 is true, while 1..3 with
      // 2..4 is false, as are disjoint spans such as 1..2 with 4..5.
      if (rung1.FirstCol < rung2.FirstCol)
        return rung1.LastCol < rung2.LastCol ? false : true;

      return rung1.FirstCol <= rung2.FirstCol ? true : !(rung1.LastCol > rung2.LastCol);
    }
  }
}
