/*
 * Carries ladder-chart command arguments and turns them to and from pipe-separated text such as
 * Chart='Main'|Row=4. LadderParameter holds the editor and chart name, plus static helpers that
 * each pull one value out of a single field. PasteRungParameter splits the text on '|', passes
 * each piece to those helpers in order, and ToString writes the same layout back. PasteRungCommand
 * pastes through the parameter's editor.
 */
using System;
using NanoProject.UI.LogicEditor;
using Utilities;
using NanoProject.Blocks;

namespace NanoProject.UI.Commands
{
  public class LadderParameter
  {
    public FrmLogicEditorBase LogicEditor;
    public string ChartName;

    public LadderParameter()
    { }

    public LadderParameter(FrmLogicEditorBase le)
    {
      LogicEditor = le;
      ChartName = le.Name;
    }


    public virtual void Parse(string paramStr)
    { }

    public static string ParseChartName(string str)
    {
      str.Trim();
      // Returns the text between the first and last single quote, so "Chart='Main'" gives "Main".
      return str.Substring(str.IndexOf('\'') + 1, str.LastIndexOf('\'') - str.IndexOf('\'') - 1);
    }

    public static int ParseRow(string str)
    {
      str.Trim();
      // Takes everything after the first '=', so "Row=4" gives 4; int.Parse throws on non-numeric
      // text.
      return int.Parse(str.Substring(str.IndexOf('=') + 1));
    }

    public static BlockTypes ParseBlockType(string str)
    {
      str.Trim();
      return (BlockTypes)Enum.Parse(typeof(BlockTypes), str.Substring(str.IndexOf('=') + 1));
    }

    public static string ParseExpression(string str)
    {
      str.Trim();
      return str.Substring(str.IndexOf('=') + 1);
    }

    public static Directions ParseDirection(string str)
    {
      str.Trim();
      return (Directions)Enum.Parse(typeof(Directions), str.Substring(str.IndexOf('=') + 1));
    }

    public static BlockAddress ParseBlockAddress(string str)
    {
      str.Trim();
      // For "[3,5]", val1 is read between '[' and ',' (3) and val2 between ',' and ']' (5).
      int val1 = int.Parse(str.Substring(str.IndexOf('[') + 1, str.IndexOf(',') - str.IndexOf('[') - 1));
      int val2 = int.Parse(str.Substring(str.IndexOf(',') + 1, str.IndexOf(']') - str.IndexOf(',') - 1));
      return new BlockAddress(val1, val2);
    }
  }

  #region PasteRung Command

  public class PasteRungParameter : LadderParameter
  {
    public int Row;

    public PasteRungParameter()
    { }

    public PasteRungParameter(FrmLogicEditorBase le, int row)
      : base(le)
    {
      Row = row;
    }

    public PasteRungParameter(string paramStr)
    {
      Parse(paramStr);
    }

    public override void Parse(string paramStr)
    {
      // Field order matters: chart name first, row second; only ChartName and Row are restored, so
      // LogicEditor stays unset.
      string[] paras = paramStr.Split('|');
      ChartName = ParseChartName(paras[0]);
      Row = ParseRow(paras[1]);
    }

    public override string ToString()
    {
      // Writes the same layout that Parse reads back.
      return string.Format("Chart='{0}'|Row={1}", ChartName, Row);
    }
  }

  public class PasteRungCommand : NavigatorCommand<PasteRungParameter>
  {
    public PasteRungCommand(PasteRungParameter parameter)
      : base(parameter)
    {}

    public override bool Execute()
    {
      return Parameter.LogicEditor.Command_RungPaste(Parameter.Row);
    }

    public override string ToString()
    {
      return string.Format("ACmd.LogicEditor.{0}({1})", LogicEditorCommands.RungPaste, Parameter.ToString());
    }
  }

  #endregion
}
