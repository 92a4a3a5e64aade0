using Utilities;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI.Commands
{
  /// <summary>
  /// Undo parameter object
  /// </summary>
  public class UnDoParameter : LadderParameter
  {
    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public UnDoParameter() { }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="le">Instance of the logic editor</param>
    public UnDoParameter(FrmLogicEditorBase le)
      : base(le)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="paramStr">String of parameters</param>
    public UnDoParameter(string paramStr)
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
  /// Undo the last recorded operation of the editor
  /// </summary>
  public class UnDoCommand : NavigatorCommand<UnDoParameter>
  {
    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="parameter">parameter objects</param>
    public UnDoCommand(UnDoParameter parameter) : base(parameter) { }

    #endregion

    #region Command Execution

    /// <summary>
    /// Execute the command
    /// </summary>
    /// <returns>Success status of the command execution</returns>
    public override bool Execute()
    {
      return Parameter.LogicEditor.Command_UnDo();
    }

    #endregion

    #region ToString

    /// <summary>
    /// Convert this command to a command string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return string.Format("ACmd.LogicEditor.{0}({1})", LogicEditorCommands.UnDo, Parameter.ToString());
    }

    #endregion
  }
}
