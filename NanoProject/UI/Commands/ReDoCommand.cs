using Utilities;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI.Commands
{
  /// <summary>
  /// Redo parameter object
  /// </summary>
  public class ReDoParameter : LadderParameter
  {
    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public ReDoParameter() { }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="le">Instance of the logic editor</param>
    public ReDoParameter(FrmLogicEditorBase le)
      : base(le)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="paramStr">String of parameters</param>
    public ReDoParameter(string paramStr)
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
      ChartName = ParseChartName(paramStr.Split('|')[0]);
    }

    /// <summary>
    /// Convert the parameter object to a string
    /// </summary>
    /// <returns>Parameter string</returns>
    public override string ToString()
    {
      return string.Format("Chart='{0}'", ChartName);
    }

    #endregion
  }

  /// <summary>
  /// Redo the last recorded operation of the editor
  /// </summary>
  public class ReDoCommand : NavigatorCommand<ReDoParameter>
  {
    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="parameter">parameter objects</param>
    public ReDoCommand(ReDoParameter parameter) : base(parameter) { }

    #endregion

    #region Command Execution

    /// <summary>
    /// Execute the command
    /// </summary>
    /// <returns>Success status of the command execution</returns>
    public override bool Execute()
    {
      return Parameter.LogicEditor.Command_ReDo();
    }

    #endregion

    #region ToString

    /// <summary>
    /// Convert this command to a command string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return string.Format("ACmd.LogicEditor.{0}({1})", LogicEditorCommands.ReDo, Parameter.ToString());
    }

    #endregion
  }
}
