using Utilities;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI.Commands
{
  /// <summary>
  /// Delete Rung parameter object
  /// </summary>
  public class DeleteRungParameter : LadderParameter
  {
    #region Fields

    /// <summary>
    /// This is the rung row handed to the editor's RungDelete command.
    /// </summary>
    public int Row;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public DeleteRungParameter() { }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="le">Instance of the logic editor</param>
    /// <param name="row">Row of the rung</param>
    public DeleteRungParameter(FrmLogicEditorBase le, int row)
      : base(le)
    {
      Row = row;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="paramStr">String of parameters</param>
    public DeleteRungParameter(string paramStr)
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
      return string.Format("Chart='{0}'|Row={1}", ChartName, Row);
    }

    #endregion
  }

  /// <summary>
  /// Delete a rung
  /// </summary>
  public class DeleteRungCommand : NavigatorCommand<DeleteRungParameter>
  {
    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="parameter">parameter objects</param>
    public DeleteRungCommand(DeleteRungParameter parameter) : base(parameter) { }

    #endregion

    #region Command Execution

    /// <summary>
    /// Execute the command
    /// </summary>
    /// <returns>Success status of the command execution</returns>
    public override bool Execute()
    {
      return Parameter.LogicEditor.Command_RungDelete(Parameter.Row);
    }

    #endregion

    #region ToString

    /// <summary>
    /// Convert this command to a command string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return string.Format("ACmd.LogicEditor.{0}({1})", LogicEditorCommands.RungDelete, Parameter.ToString());
    }

    #endregion
  }
}
