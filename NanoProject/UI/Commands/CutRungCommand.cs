#region Using Directives

using System;
using System.Linq;
using NanoProject.UI.Resources;
using NanoProject.UI.LogicEditor;
using Utilities;

#endregion

namespace NanoProject.UI.Commands
{
  /// <summary>
  /// Cut Rung parameter object
  /// </summary>
  public class CutRungParameter : LadderParameter
  {
    #region Fields

    /// <summary>
    /// This is the rung row handed to the editor's RungCut command.
    /// </summary>
    public int Row;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public CutRungParameter() { }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="le">Instance of the logic editor</param>
    /// <param name="row">Row to create</param>
    public CutRungParameter(FrmLogicEditorBase le, int row)
      : base(le)
    {
      Row = row;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="paramStr">String of parameters</param>
    public CutRungParameter(string paramStr)
    {
      Parse(paramStr);
    }

    #endregion

    #region Parse

    /// <summary>
    /// Parse from the string
    /// </summary>
    /// <param name="paramStr">String of parameters</param>
    public override void Parse(string paramStr)
    {
      // The text must have the form ToString produces, with chart first and row second. Fewer than
      // two '|' fields throws, and a '|' inside the chart name shifts the fields.
      var paramArray = paramStr.Split('|');

      ChartName = ParseChartName(paramArray[0]);

      Row = ParseRow(paramArray[1]);
    }

    /// <summary>
    /// Convert the parameter object to a string
    /// </summary>
    /// <returns>Parameter string</returns>
    public override string ToString()
    {
      // The output must stay readable by Parse. For chart Main and row 3 it gives
      // Chart='Main'|Row=3.
      return string.Format("Chart='{0}'|Row={1}", ChartName, Row);
    }

    #endregion
  }

  /// <summary>
  /// Cut the rung
  /// </summary>
  public class CutRungCommand : NavigatorCommand<CutRungParameter>
  {
    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="parameter">parameter objects</param>
    public CutRungCommand(CutRungParameter parameter) : base(parameter) { }

    #endregion

    #region Command Execution

    /// <summary>
    /// Execute the command
    /// </summary>
    /// <returns>Success status of the command execution</returns>
    public override bool Execute()
    {
      // The editor's result is returned as the command's success status.
      return Parameter.LogicEditor.Command_RungCut(Parameter.Row);
    }

    #endregion

    #region ToString

    /// <summary>
    /// Convert this command to a command string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // The parameter text is embedded unchanged, so this string can be parsed back through
      // CutRungParameter's string constructor.
      return string.Format("ACmd.LogicEditor.{0}({1})", LogicEditorCommands.RungCut, Parameter.ToString());
    }

    #endregion
  }
}
