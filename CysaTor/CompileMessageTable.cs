/*
 * Collects compile messages as rows of a DataTable with type, level, text and object columns, and
 * counts errors and warnings as they are added. BeginCompile or BeginMerge resets the counters and
 * records the start time. Messages are then added with the current indent, and EndCompile records
 * the end time and logs the totals. After each row is added, every registered callback is invoked
 * in registration order so subscribers can refresh. WriteToLogFile writes only the text column to
 * a file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using NanoProject;
using NanoProject.Blocks;

namespace CysaTor
{
  /// <summary>
  /// The table is itself the message store, so it can be bound straight to a grid view.
  /// </summary>
  public class CompileMessageTable : System.Data.DataTable
  {
    public enum MsgTypes
    {
      None,
      ProjectMsg,
      DataItemMsg,
      FlowchartMsg,
      MessageMsg,
      FlowblockMsg
    }

    /// <summary>
    /// Values rise with severity. Only Error and Warning change the counters.
    /// </summary>
    public enum MsgLevels
    {
      None = 0, 
      Diagnostic = 1,
      Information = 2,
      Warning = 3,
      Error = 4
    }

    public delegate void CompileMessageUpdateCallBack();

    /// <summary>
    /// Callbacks run synchronously inside AddMessage and AddInfoMessage. A callback must not
    /// register or remove a subscriber, because changing the list during the foreach throws
    /// InvalidOperationException.
    /// </summary>
    private List<CompileMessageUpdateCallBack> _CompileMessageUpdate = new List<CompileMessageUpdateCallBack>();



    public int Errors
    {
      get { return _Errors; }
    }
    public int Warnings
    {
      get { return _Warnings; }
    }
    public DateTime StartTime
    {
      get { return _StartTime; }
    }
    public DateTime EndTime
    {
      get { return _EndTime; }
    }

    public bool ProjectSizeError
    {
      get { return _ProjectSizeError; }
      set { _ProjectSizeError = value; }
    }

    /// <summary>
    /// Neither Clear nor BeginCompile resets this flag. Only the setter changes it.
    /// </summary>
    public bool InsufficientSchema
    {
      get { return _InsufficientSchema; }
      set { _InsufficientSchema = value; }
    }

    private int _IndentLevel;
    private int _IndentSize;
    private int _Errors;
    private int _Warnings;
    private DateTime _StartTime;
    private DateTime _EndTime;
    private bool _ProjectSizeError;
    private bool _InsufficientSchema;
    /// <summary>
    /// A single buffer is reused for every message and emptied at the start of each add.
    /// </summary>
    private StringBuilder _LogText;


    public CompileMessageTable()
    {
      _IndentLevel = 0;
      // The default is two spaces per indent level.
      _IndentSize = 2;
      _LogText = new StringBuilder(255);
      // These column names are the keys used when rows are filled in, so renaming one means
      // changing every row assignment as well.
      Columns.Add(new DataColumn("Type", typeof(MsgTypes)));
      Columns.Add(new DataColumn("Level", typeof(MsgLevels)));
      Columns.Add(new DataColumn("Text", typeof(string)));
      Columns.Add(new DataColumn("Object", typeof(object)));
    }


    [System.ComponentModel.Browsable(false)]
    public void RegisterCompileMessageUpdateCallBackSubscriber(CompileMessageUpdateCallBack Address)
    {
      // Duplicates are kept, so a delegate registered twice is called twice for each message.
      _CompileMessageUpdate.Add(Address);
    }

    [System.ComponentModel.Browsable(false)]
    public void RemoveCompileMessageUpdateCallBackSubscriber(CompileMessageUpdateCallBack Address)
    {
      if (_CompileMessageUpdate != null)
      {
        _CompileMessageUpdate.Remove(Address);
      }
    }

    public int IndentLevel
    {
      get { return _IndentLevel; }
      set { _IndentLevel = value; }
    }
    public int IndentSize
    {
      get { return _IndentSize; }
      set { _IndentSize = value; }
    }
    /// <summary>
    /// This hides DataTable.Clear rather than overriding it. Calling Clear through a DataTable
    /// reference removes the rows but keeps the old counters.
    /// </summary>
    public new void Clear()
    {
      _Errors = 0;
      _Warnings = 0;
      _ProjectSizeError = false;
      base.Clear();
    }
    public void Indent()
    {
      _IndentLevel++;
    }
    public void Unindent()
    {
      // Stops at zero, so extra calls cannot make the indent negative.
      if (_IndentLevel > 0)
      {
        _IndentLevel--;
      }
    }
    public void BeginCompile(IProject project)
    {
      // Resets the counters but keeps any existing rows; call Clear to remove them.
      _Errors = 0;
      _Warnings = 0;
      _StartTime = DateTime.Now;
      AddInfoMessage(MsgTypes.None, string.Format((string)Resources.Resources.CompilerMsg_Start, project.Name));
    }
    public void EndCompile()
    {
      _EndTime = DateTime.Now;
      // The totals are read before this info message is added, and info messages never change the
      // counters anyway.
      AddInfoMessage(MsgTypes.None, string.Format((string)Resources.Resources.CompilerMsg_Finished, _Errors, _Warnings));
    }

    /// <summary>
    /// Does the same as BeginCompile and uses the same start text. No matching end call records
    /// EndTime.
    /// </summary>
    public void BeginMerge(IProject project)
    {
      _Errors = 0;
      _Warnings = 0;
      _StartTime = DateTime.Now;

      AddInfoMessage(MsgTypes.None, string.Format((string)Resources.Resources.CompilerMsg_Start, project.Name));
    }


    public void AddMessage(MsgTypes msgType, MsgLevels msgLevel, string msgText, object msgObj)
    {
      _LogText.Length = 0;
      for (int t = 1; t < _IndentLevel * _IndentSize; t++)
      {
        _LogText.Append(' ');
      }
      if (msgType == MsgTypes.FlowblockMsg)
      {
        // For block messages, msgObj must be a BlockBase. Any other object makes this cast throw
        // InvalidCastException.
        BlockBase b = (BlockBase)msgObj;
        if (msgLevel == MsgLevels.Error)
        {
          _LogText.AppendFormat((string)Resources.Resources.CompileError_BlockErrorMessage, b.FormatBlockAddress, b.BlockName, msgText);
        }
        else if (msgLevel == MsgLevels.Warning)
        {
          _LogText.AppendFormat((string)Resources.Resources.CompileError_BlockWarningMessage, b.FormatBlockAddress, b.BlockName, msgText);
        }
      }
      else
      {
        _LogText.Append(msgText);
      }

      DataRow r = NewRow();
      r["Type"] = msgType;
      r["Level"] = msgLevel;
      r["Text"] = _LogText.ToString();
      r["Object"] = msgObj;
      Rows.Add(r);

      // The counters change only after the row is stored, so a subscriber called below already
      // sees the updated Errors and Warnings.
      if (msgLevel == MsgLevels.Error)
      {
        _Errors++;

      }
      else if (msgLevel == MsgLevels.Warning)
      {
        _Warnings++;
      }

      foreach (CompileMessageUpdateCallBack updater in _CompileMessageUpdate)
      {
        updater();
      }
    }
    /// <summary>
    /// Always logs at Information level with no object attached, and never changes the error or
    /// warning counters.
    /// </summary>
    public void AddInfoMessage(MsgTypes msgType, string msgText)
    {
      _LogText.Length = 0;
      for (int t = 1; t < _IndentLevel * _IndentSize; t++)
      {
        _LogText.Append(' ');
      }
      _LogText.Append(msgText);
      DataRow r = NewRow();
      r["Type"] = msgType;
      r["Level"] = MsgLevels.Information;
      r["Text"] = _LogText.ToString();
      r["Object"] = null;
      Rows.Add(r);

      foreach (CompileMessageUpdateCallBack updater in _CompileMessageUpdate)
      {
        updater();
      }
    }

    public void WriteToLogFile(string path)
    {
      System.IO.FileInfo logFile = new System.IO.FileInfo(path);
      // Deleting the file first means OpenWrite starts from an empty file, so no trailing bytes
      // from a longer earlier log remain.
      logFile.Delete();
      using (System.IO.StreamWriter sw = new System.IO.StreamWriter(logFile.OpenWrite()))
      {
        // Writes one line per row, in row order.
        foreach (DataRow r in Rows)
        {
          sw.WriteLine(Convert.ToString(r["Text"]));
        }
      }
    }
  }
    
}
