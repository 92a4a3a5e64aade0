/*
 * Records every command passed to Execute in an in-memory queue and, when automation logging is
 * on, appends its text to a timestamped log file before running it. A saved log can be read back
 * with DeSerialize, which switches the service into playback mode so that Execute stops recording.
 * Each later PlayBackStep call splits the next line into header, target, command and parameters,
 * then builds a concrete command bound to the host form. It queues that command and executes it.
 * The queue can also be written as text with Serialize or as a binary object graph, whose reading
 * accepts only the queue and command types.
 */
using System;
using System.Collections.Generic;
using Utilities;
using System.IO;
using RenbeTo.NanoNavigator.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Commands;
using NanoProject;
using NanoProject.UI;


namespace RenbeTo.NanoNavigator
{
	[Serializable]
	public class CommandService : ICommandService
	{
		/// <summary>
		/// Host form handed to each Nano command during parsing and searched for logic editor
		/// sessions when a LogicEditor line is replayed.
		/// </summary>
		private FrmMain _Host;

		/// <summary>
		/// Lines read by DeSerialize, one command text each, indexed by _CurrentPlaybackStep.
		/// </summary>
		List<string> _playBackStrings = new List<string>();
		/// <summary>
		/// Holds commands executed while recording and also commands built by ParseCommand during
		/// playback.
		/// </summary>
		Queue<ICommand> _playBackQueue = new Queue<ICommand>();
		/// <summary>
		/// Index of the next line in _playBackStrings that PlayBackStep will parse; only Clear
		/// resets it to zero.
		/// </summary>
		int _CurrentPlaybackStep;
		/// <summary>
		/// Empty until the first logged command creates a file or DeSerialize sets it; during
		/// playback its directory is where ProjectOpen looks for the project.
		/// </summary>
		string _LogFilePath;
		/// <summary>
		/// Header text written as the first line of log and Serialize files and read back from the
		/// first line by DeSerialize.
		/// </summary>
		string _LogInfo;
		/// <summary>
		/// Set by DeSerialize; while true, Execute neither queues nor logs, so replayed commands
		/// are not recorded a second time.
		/// </summary>
		bool _PlayBackAcitve;

		#region Properties
		public bool PlayBackAcitve
		{
			get { return _PlayBackAcitve; }
		}
		public string LogInfo
		{
			get { return _LogInfo; }
		}
		public Queue<ICommand> PlayBackQueue
		{
			get { return _playBackQueue; }
		}

		public int CurrentPlaybackStep
		{
			get { return _CurrentPlaybackStep; }
		}

        public List<string> PlayBackStrings
        {
            get { return _playBackStrings; }
        }
		#endregion

		public CommandService(FrmMain host)
		{
			_Host = host;
			_LogFilePath = string.Empty;
			_LogInfo = string.Empty;
			_PlayBackAcitve = false;
		}

		/// <summary>
		/// Recording happens before execution, so the queue and log hold a command even if its
		/// Execute later fails; the return value is the command's own result.
		/// </summary>
		public bool Execute(ICommand command)
		{
			// If we're playing back a command file the we don't want to add the command
			// to the playback queue or we will get into a execute loop.
			if (!_PlayBackAcitve)
			{
				_playBackQueue.Enqueue(command);
				// If writing the log throws, the exception leaves Execute before command.Execute
				// runs, but the command is already queued.
				SerializeCommand(command);
			}
			return command.Execute();
		}

		private void SerializeCommand(ICommand command)
		{
			if (App.Config_AutomationLoggingEnabled == false)
				return;

			try
			{
				// The first logged command names the file from the current time as two-digit year,
				// month and day, a comma, then hour, minute and second, with the .ACmd extension,
				// in the preferences folder.
				if (_LogFilePath == string.Empty)
				{
					DateTime Now = DateTime.Now;
					_LogFilePath = Path.Combine(App.PreferencesPath, string.Format("AutomationLog,{0:yy}{0:MM}{0:dd},{0:HH}{0:mm}{0:ss}", Now) + ".ACmd");

					string domainInfo = "Release";
					_LogInfo = string.Format("Automation Command Log, nanoNavigator, v.{0}, {1} ",
						System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), domainInfo);

					// The header is written once, when the file is created; every later command
					// opens the file again in append mode, so each line is on disk as soon as this
					// method returns.
					using (StreamWriter sw = new StreamWriter(_LogFilePath, true))
					{
						if (_LogInfo != string.Empty)
							sw.WriteLine(_LogInfo);

						sw.Close();
					}
				}

				using (StreamWriter sw = new StreamWriter(_LogFilePath, true))
				{
					sw.WriteLine(command.ToString());
					sw.Close();
				}
			}
			catch (Exception ex)
			{
				// Any I/O failure is wrapped and reaches the caller through Execute.
				throw new Exception("Error write to Automation Log File", ex);
			}
		}

		/// <summary>
		/// Leaves the log path, header and playback flag as they are.
		/// </summary>
		public void Clear()
		{
			_playBackStrings.Clear();
			_playBackQueue.Clear();
			_CurrentPlaybackStep = 0;
		}

		/// <summary>
		/// Writes the same layout as the log file, header then one line per command, so DeSerialize
		/// can read it back; the file is overwritten, and enumerating the queue does not dequeue
		/// anything.
		/// </summary>
		public void Serialize(string file)
		{
			using (StreamWriter sw = new StreamWriter(file))
			{
				//write header info
				sw.WriteLine(_LogInfo);

				foreach (ICommand command in _playBackQueue)
				{
					sw.WriteLine(command.ToString());
				}

				sw.Flush();
				sw.Close();
			}

		}

		/// <summary>
		/// The first line becomes the header and every remaining line, empty ones included, is
		/// appended to the existing list without clearing it; call Clear first to start a fresh
		/// playback.
		/// </summary>
		public void DeSerialize(string file)
		{
			_LogFilePath = file;
			_PlayBackAcitve = true;

			using (StreamReader sr = new StreamReader(file))
			{
				_LogInfo = sr.ReadLine();
				while (sr.Peek() >= 0)
				{
					string line = sr.ReadLine();
					_playBackStrings.Add(line);
				}
			}
		}

		/// <summary>
		/// Only the first two dots are split on, so dots inside the parameters survive; for
		/// "H.Nano.ProjectSave(x.y)" this gives header "H", target "Nano", command "ProjectSave",
		/// parameters "x.y". A missing dot or '(' makes IndexOf return -1 and Substring throw.
		/// </summary>
		private void SplitCommandString(string inStr, out string headerStr, out string targetStr, out string cmdStr, out string paramStr)
		{
			//split header.target.command
			int i = inStr.IndexOf('.');
			headerStr = inStr.Substring(0, i);
			inStr = inStr.Substring(i + 1);

			i = inStr.IndexOf('.');
			targetStr = inStr.Substring(0, i);
			inStr = inStr.Substring(i + 1);

			i = inStr.IndexOf('(');
			cmdStr = inStr.Substring(0, i);
			inStr = inStr.Substring(i + 1);

			// The last character is dropped without being checked.
			paramStr = inStr.Substring(0, inStr.Length - 1);	//skip trailing ')'
		}


		/// <summary>
		/// Returns the text between the first '(' and the first ')'; for "X(a)(b)" that is "a".
		/// </summary>
		private string GetParameterString(string str)
		{
			int firstParenthesis = str.IndexOf('(');
			int lastParenthesis = str.IndexOf(')');
			return str.Substring(firstParenthesis + 1, lastParenthesis - firstParenthesis - 1);
		}

		#region Binary Serialization
		public void BinarySerialize(Stream stream)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			// Serializes the whole queue, so every queued command must itself be serializable.
			formatter.Serialize(stream, _playBackQueue);
		}

		public void BinaryDeserialize(Stream stream)
		{
			// Clear runs first, so the playback lines and step are reset along with the queue; if
			// the stream's root is not a Queue<ICommand>, the cast gives null.
			Clear();
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new PlayBackQueueBinder();
			_playBackQueue = formatter.Deserialize(stream) as Queue<ICommand>;
		}

		// BinarySerialize writes only the playback queue, so a stream naming any other type is refused
		// before that type is created.
		private sealed class PlayBackQueueBinder : System.Runtime.Serialization.SerializationBinder
		{
			/// <summary>
			/// Matches only on the full type name and ignores the assembly name; any other name
			/// throws a SerializationException carrying that name.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				foreach (Type allowed in new Type[] { typeof(Queue<ICommand>), typeof(ICommand) })
				{
					if (allowed.FullName == typeName)
						return allowed;
				}
				throw new System.Runtime.Serialization.SerializationException(typeName);
			}
		}
		#endregion

		#region Playback methods

		public void Dump()
		{
			foreach (ICommand command in _playBackQueue)
			{

			}
		}

		/// <summary>
		/// Does nothing after the last line. The step is advanced before parsing, so a line that
		/// throws is skipped on the next call; the command's result is ignored.
		/// </summary>
		public void PlayBackStep()
		{
			if (_CurrentPlaybackStep >= _playBackStrings.Count)
				return;

			ICommand command = ParseCommand(_playBackStrings[_CurrentPlaybackStep++]);
			command.Execute();
		}

		private ICommand ParseCommand(string strCommand)
		{
			string headerStr, targetStr, cmdStr, paramStr;
			SplitCommandString(strCommand, out headerStr, out targetStr, out cmdStr, out paramStr);

			ICommand c = null;

			// The target chooses which enum the command text is parsed into. Enum.Parse is
			// case-sensitive and also accepts numeric strings, and an unknown target or name
			// throws.
			switch (targetStr)
			{
				case "Nano":
					NanoCommands nanoCmd;
					try
					{
						nanoCmd = (NanoCommands)Enum.Parse(typeof(NanoCommands), cmdStr);
					}
					catch
					{
						throw new Exception("CommandService.DeSerialize: Parse ACmd_Nano Failed!");
					}

					switch (nanoCmd)
					{
						case NanoCommands.ProjectNew:
							var param1 = new NewProjectParameter();
							param1.Parse(paramStr);
							c = new NewProjectCommand(_Host, param1);
							break;
						case NanoCommands.ProjectOpen:
							var param2 = new OpenProjectParameter();
							param2.Parse(paramStr);
							// A recorded backup path is rebased next to the log file. With the log
							// in folder L and backup ...\Plant.bak, ProjectPath becomes
							// L\Plant.bak and BackupPath becomes L\Plant.Playback.<project
							// extension>.
							if (!string.IsNullOrEmpty(param2.BackupPath))
							{
								var logPath = System.IO.Path.GetDirectoryName(_LogFilePath);
								var projName = System.IO.Path.GetFileName(param2.BackupPath);
								param2.ProjectPath = System.IO.Path.Combine(logPath, projName);

								var ext1 = ".Playback." + App.ProjectFileExtention;
								param2.BackupPath = System.IO.Path.ChangeExtension(param2.ProjectPath, ext1);
								param2.OpenBackup = true;
							}
							c = new OpenProjectCommand(_Host, param2);
							break;
						case NanoCommands.ProjectSave:
							var param3 = new SaveProjectParameter();
							param3.Parse(paramStr);
							c = new SaveProjectCommand(_Host, param3);
							break;
						case NanoCommands.ProjectSaveAs:
							var param4 = new SaveProjectAsParameter();
							param4.Parse(paramStr);
							c = new SaveProjectAsCommand(_Host, param4);
							break;
						case NanoCommands.ProjectClose:
							var param5 = new CloseProjectParameter();
							param5.Parse(paramStr);
							c = new CloseProjectCommand(_Host, param5);
							break;
						case NanoCommands.ChartNew:
							var param6 = new NewChartParameter();
							param6.Parse(paramStr);
							c = new NewChartCommand(_Host, param6);
							break;
						case NanoCommands.ChartOpen:
							var param7 = new OpenChartParameter();
							param7.Parse(paramStr);
							c = new OpenChartCommand(_Host, param7);
							break;
						default:
							throw new Exception("CommandService.DeSerialize: Invalid ACmd.LDE Command");
					}

					break;

				case "LogicEditor":

					// Declared as the base type so the chart lookup after the switch works for
					// every logic editor command.
					LadderParameter param;

					LogicEditorCommands ldeCmd;

					try
					{
						ldeCmd = (LogicEditorCommands)Enum.Parse(typeof(LogicEditorCommands), cmdStr);
					}
					catch
					{
						throw new Exception("CommandService.DeSerialize: Parse ACmd_LDE Failed!");
					}

					switch (ldeCmd)
					{
						case LogicEditorCommands.UnDo:
							param = new UnDoParameter(paramStr);
							c = new UnDoCommand((UnDoParameter)param);

							break;
						case LogicEditorCommands.ReDo:
							param = new ReDoParameter(paramStr);
							c = new ReDoCommand((ReDoParameter)param);
							break;
						case LogicEditorCommands.BlockEdit:
							param = new EditBlockParameter(paramStr);
							c = new EditBlockCommand((EditBlockParameter)param);
							break;
						case LogicEditorCommands.RowInsert:
							param = new InsertRowParameter(paramStr);
							c = new InsertRowCommand((InsertRowParameter)param);
							break;
						case LogicEditorCommands.RowDelete:
							param = new DeleteRowParameter(paramStr);
							c = new DeleteRowCommand((DeleteRowParameter)param);
							break;
						case LogicEditorCommands.RungInsert:
							param = new InsertRungParameter(paramStr);
							c = new InsertRungCommand((InsertRungParameter)param);
							break;
						case LogicEditorCommands.RungDelete:
							param = new DeleteRungParameter(paramStr);
							c = new DeleteRungCommand((DeleteRungParameter)param);
							break;
						case LogicEditorCommands.RungElementDrop:
							param = new DropRungElementParameter(paramStr);
							c = new DropRungElementCommand((DropRungElementParameter)param);
							break;
						case LogicEditorCommands.RungElementDelete:
							param = new DeleteRungElementParameter(paramStr);
							c = new DeleteRungElementCommand((DeleteRungElementParameter)param);
							break;
						case LogicEditorCommands.RungElementReplace:
							param = new ReplaceRungElementParameter(paramStr);
							c = new ReplaceRungElementCommand((ReplaceRungElementParameter)param);
							break;
						case LogicEditorCommands.RungCut:
							param = new CutRungParameter(paramStr);
							c = new CutRungCommand((CutRungParameter)param);
							break;
						case LogicEditorCommands.RungCopy:
							param = new CopyRungParameter(paramStr);
							c = new CopyRungCommand((CopyRungParameter)param);
							break;
						case LogicEditorCommands.RungPaste:
							param = new PasteRungParameter(paramStr);
							c = new PasteRungCommand((PasteRungParameter)param);
							break;
						default:
							throw new Exception("CommandService.DeSerialize: Invalid ACmd.LDE Command");
					}

					// Binds the session whose Name equals the parameter's chart name; if several
					// match, the last one wins, and if none match, LogicEditor is left unchanged.
					foreach (var logicEditor in _Host.LogicEditorSessions)
					{
						if (logicEditor.Name == param.ChartName)
							param.LogicEditor = logicEditor;
					}
					break;

				default:
					throw new Exception("CommandService.DeSerialize: Invalid ACmd Target");
			}

			// Parsed commands are queued too, so after playback the queue mirrors the replayed
			// commands, and Serialize or BinarySerialize would write them.
			_playBackQueue.Enqueue(c);
			return c;
		}
		#endregion
	}
}
