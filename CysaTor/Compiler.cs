/*
 * Turns an IProject into the controller's binary image and reads such an image back into a
 * project. CompileProject writes the sections in a fixed order: project header, register initial
 * values, retentive bit masks, data item presets, flowcharts, messages, then module configuration.
 * It appends a CRC after each of the first four sections and after the messages, and logs progress
 * and errors to the CompileMessageTable it shares with the chart, message and GSM compilers.
 * UnCompileProject reads the header, sets the static limits in Cmplr from the uploaded
 * configuration, then calls ParseAndSetSectionStarts to locate every section before each one is
 * decoded and CRC-checked. Both directions rely on static Cmplr state (schema, per-type item
 * limits, size limit) and on the _Project field, so the limits must be set before any section is
 * sized or read.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using NanoProject;
using NanoProject.Blocks;
using Utilities;

namespace CysaTor
{
	internal sealed partial class Compiler : IDisposable
	{
		/// <summary>
		/// The one message table for this compiler; the constructor hands the same instance to the
		/// chart, message and GSM compilers, so all their messages land in one list.
		/// </summary>
		private CompileMessageTable	_CompileMsgTable;
		
		// These must be killed if this class implements IDisposable
		private IProjectService _ProjectService;
		/// <summary>
		/// Set at the start of CompileProject, UnCompileProject and ParseAndSetSectionStarts; every
		/// private helper reads the project from here rather than taking it as an argument.
		/// </summary>
		private IProject _Project;
		/// <summary>
		/// Replaced with a new buffer on each CompileProject call and handed back through its out
		/// parameter.
		/// </summary>
		CompileBuffer _CompileBuffer;
		/// <summary>
		/// Built once in the constructor and reused for every compile and upload done by this
		/// instance.
		/// </summary>
		ChartCompiler _ChartCompiler;
		MessageCompiler _MessageCompiler;
		GSMConfigCompiler _GSMConfigCompiler;
		
		
		//_______________________________________________________________________________________
		internal Compiler(IProjectService projectService, CompileMessageTable compileMsgTable)
		{
			// Only the project service is checked; the message table is stored as given and is
			// used without a null check in every compile.
			if (projectService == null)
				throw new ArgumentNullException("ProjectService dependency");

			_ProjectService = projectService;
			_CompileMsgTable = compileMsgTable;

			// All three sub-compilers receive the same table, so their errors count toward the one
			// summary that EndCompile closes.
			_ChartCompiler = new ChartCompiler(_CompileMsgTable);
			_MessageCompiler = new MessageCompiler(_CompileMsgTable);
			_GSMConfigCompiler = new GSMConfigCompiler(_CompileMsgTable);

		}

		//_______________________________________________________________________________________
		void SetCompilerLimits(NanoConfig configuration)
		{
			// Set the limits on number of data items first...
			Cmplr.MaxDataItems[DITypes.DIINPUT] = Limits.Max_Inputs;
			// Inputs, outputs, analog I/O and HSCs use fixed product limits; the remaining types
			// below come from the project configuration. ParseAndSetSectionStarts sizes its
			// sections from these values, so this must run before it.
			Cmplr.MaxDataItems[DITypes.DIOUTPUT] = Limits.Max_Outputs;
			Cmplr.MaxDataItems[DITypes.DIAIN] = Limits.Max_AnalogIns;
			Cmplr.MaxDataItems[DITypes.DIAOUT] = Limits.Max_AnalogOuts;
			Cmplr.MaxDataItems[DITypes.DIHSC] = Limits.Max_HSCs;
			// Timer/counter, register, flag, message and function-key counts follow the
			// configuration, so the section sizes computed from them change with the selected
			// hardware.
			Cmplr.MaxDataItems[DITypes.DITMRCNTR] = configuration.GetMaxDICount(DITypes.DITMRCNTR);
			Cmplr.MaxDataItems[DITypes.DIREGISTER] = configuration.GetMaxDICount(DITypes.DIREGISTER);
			Cmplr.MaxDataItems[DITypes.DIFLAG] = configuration.GetMaxDICount(DITypes.DIFLAG);
			Cmplr.MaxDataItems[DITypes.DIMESSAGE] = configuration.GetMaxDICount(DITypes.DIMESSAGE);
			Cmplr.MaxDataItems[DITypes.DIFKEY] = configuration.GetMaxDICount(DITypes.DIFKEY);

			// Now set the size limit on the project
			Cmplr.MaxProjectCompileSize = configuration.GetMaxCompileSize();
		}

		//_______________________________________________________________________________________
		/// <summary>
		/// Used When Importing .ucp Files
		/// </summary>
		internal bool CompileProject(IProject project)
		{
			// Compiles with the project's own stored schema and throws away the finished buffer;
			// only the success flag reaches the caller.
			CompileBuffer compileBuffer = null;
			return CompileProject(project, project.BinarySchema, out compileBuffer);
		}
		
		//_______________________________________________________________________________________
		/// <summary>
		/// Used Before We've Associated A Project With XRefs (e.g. Add View Dlg)
		/// </summary>
		internal bool CompileProject(IProject project, byte binarySchema)
		{
			// Same as the overload above, but the caller chooses the schema instead of taking
			// project.BinarySchema.
			CompileBuffer compileBuffer = null;
			return CompileProject(project, binarySchema, out compileBuffer);
		}

		//_______________________________________________________________________________________
		internal bool CompileProject(IProject project, byte binarySchema, out CompileBuffer compileBuffer)
		{
			// Combined with &= throughout, so a failing section does not stop the later ones;
			// every section still runs and logs its own errors.
			bool bSuccess = true;
			
			// Cmplr.Schema is static, so the schema chosen here stays in force for every later
			// compile or upload until it is set again.
			_Project = project;
			Cmplr.Schema = binarySchema;

			// The limits must be in place before any section is written, because the preset and
			// retentive writers size their padding from them.
			SetCompilerLimits(_Project.Configuration);

			// The table is emptied and a compile is begun here; each Indent below is paired with
			// an Unindent so the nesting ends where it began before EndCompile.
			_CompileMsgTable.Clear();
			_CompileMsgTable.IndentSize = 4;
			_CompileMsgTable.BeginCompile(_Project);
			_CompileMsgTable.Indent();

			// Clear existing errors. Start Fresh.
			foreach (DataRow dr in _Project.ProjectDS.Block_Errors.Rows)
				dr.Delete();

			// Allocate a buffer for the Compiled Project
			_CompileBuffer = new CompileBuffer(13000);
			
			// The caller's out parameter is set before anything is written, so it receives the
			// buffer even when the compile reports failure.
			compileBuffer = _CompileBuffer; //[MCC] - Compiled Project Placed Here...

			// Project Info Stuff

			_CompileBuffer.SetSectionStart(_CompileBuffer.Count, CompileBuffer.Sections.ProjectInfo);
            // Each section follows the same pattern: record its start offset, write its bytes,
            // then add a CRC computed from that start to the current end.
            _CompileMsgTable.AddInfoMessage(CompileMessageTable.MsgTypes.ProjectMsg, Resources.Resources.CompilerMsg_ProjectSection);
			bSuccess &= CheckSchemaCompatibility();
			CompileProjectHeader();
			// The header CRC starts at offset 0; UnCompileProject checks it with IsCRCValid(0)
			// after reading the header back.
			_CompileBuffer.AddCRC(_CompileBuffer.GetSectionStart(CompileBuffer.Sections.ProjectInfo));

			// Initial Value Stuff

			_CompileBuffer.SetSectionStart(_CompileBuffer.Count, CompileBuffer.Sections.InitialData);
			_CompileMsgTable.AddInfoMessage(CompileMessageTable.MsgTypes.ProjectMsg, string.Format(Resources.Resources.CompilerMsg_InitialValuesSection));
			// Writes no success flag: CompileInitialValues has no failure case.
			CompileInitialValues();
			_CompileBuffer.AddCRC(_CompileBuffer.GetSectionStart(CompileBuffer.Sections.InitialData));

			// Retentive Masks Stuff

			_CompileBuffer.SetSectionStart(_CompileBuffer.Count, CompileBuffer.Sections.RetentiveMasks);
			_CompileMsgTable.AddInfoMessage(CompileMessageTable.MsgTypes.ProjectMsg, string.Format(Resources.Resources.CompilerMsg_RetentiveSection));
			// CompileRetentiveMasks likewise returns nothing and cannot fail the compile.
			CompileRetentiveMasks();
			_CompileBuffer.AddCRC(_CompileBuffer.GetSectionStart(CompileBuffer.Sections.RetentiveMasks));

			// Data Item Presets Stuff

			_CompileBuffer.SetSectionStart(_CompileBuffer.Count, CompileBuffer.Sections.DataItemPresets);
			_CompileMsgTable.AddInfoMessage(CompileMessageTable.MsgTypes.ProjectMsg, string.Format(Resources.Resources.CompilerMsg_PresetsSection));
			// Presets can fail the compile: a zero preset on an output used by a Pulse or Flash
			// action, or on a referenced prescaled timer, is an error.
			bSuccess &= CompilePresets();
			_CompileBuffer.AddCRC(_CompileBuffer.GetSectionStart(CompileBuffer.Sections.DataItemPresets));
			
			// Block Count stuff - This is used to verify the .MCC and .SPL files, it's never
			// transmitted in the MCC file.
			_CompileBuffer.BlockCount = 0;

			// Flow Chart Stuff

			_CompileBuffer.SetSectionStart(_CompileBuffer.Count, CompileBuffer.Sections.Flowcharts);
            // No AddCRC is written for this section as a whole; on upload each chart is
            // CRC-checked from its own start offset.
            _CompileMsgTable.AddInfoMessage(CompileMessageTable.MsgTypes.ProjectMsg, string.Format(Resources.Resources.CompilerMsg_FlowchartSection));
			_CompileMsgTable.Indent();
			{	// Scope to allow variable names to be reused
				
				FlowChart fc;
				// One scratch buffer serves every chart; after each chart its contents are
				// appended to the project buffer.
				CompileBuffer tmpBuf = new CompileBuffer();
				for (int i = 0; i < _Project.FlowCharts.Count; i++)
				{
					// Charts are written in execution order, not list order, and UnCompileProject
					// assigns ExecutionOrder from the position in which it reads them back.
					fc = _Project.FlowchartRefForExecutionOrder(i);
					
					string msg =
						(fc.Type == ChartTypes.LadderChart) ?
							Resources.Resources.CompilerMsg_LadderChart :
							Resources.Resources.CompilerMsg_Flowchart;

					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowchartMsg, CompileMessageTable.MsgLevels.Information
						, string.Format(msg, fc.Name), fc);
					_CompileMsgTable.Indent();
					// Renumber runs before compiling, so the chart's block numbering is refreshed
					// first.
					fc.Renumber();
					
					// The result is folded into bSuccess, so one failing chart fails the project
					// while the rest are still compiled and reported.
					bSuccess &= _ChartCompiler.Compile(fc, tmpBuf, true);
					_CompileBuffer.AddRange(tmpBuf);
					// BlockCount is the sum over all charts; it is reported below but, as noted
					// above, never written into the image.
					_CompileBuffer.BlockCount += fc.BlockCount;
					
					_CompileMsgTable.Unindent();
				}
				_CompileMsgTable.Unindent();

                // The byte count is everything written since the Flowcharts section started, i.e.
                // all chart bytes together.
                _CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowchartMsg, CompileMessageTable.MsgLevels.Information
                    , string.Format(Resources.Resources.CompilerMsg_FlowchartInformation, _Project.FlowCharts.Count, _CompileBuffer.BlockCount
                    , _CompileBuffer.Count - _CompileBuffer.GetSectionStart(CompileBuffer.Sections.Flowcharts)), null);

				// The count checks run after the loop, so with zero charts the loop simply does
				// nothing and only the error is logged.
				if (_Project.FlowCharts.Count == 0)
				{
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.ProjectMsg, CompileMessageTable.MsgLevels.Error,
						Resources.Resources.CompileError_NoFlowcharts, null);
					bSuccess = false;
				}
				else if (_Project.FlowCharts.Count > App.Product.MaxNumberFlowcharts)
				{
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.ProjectMsg, CompileMessageTable.MsgLevels.Error,
						string.Format(Resources.Resources.CompileError_TooManyFlowcharts, App.Product.MaxNumberFlowcharts), null);
					bSuccess = false;
				}

			}
				
			// Messages
			_CompileBuffer.SetSectionStart(_CompileBuffer.Count, CompileBuffer.Sections.Messages);
			_CompileMsgTable.AddInfoMessage(CompileMessageTable.MsgTypes.ProjectMsg, string.Format(Resources.Resources.CompilerMsg_MessageSection));
			_CompileMsgTable.Indent();
			// This counter is raised for every message whose IsBlank returns false; it is the
			// first value passed to the message summary.
			int blanks = 0;
			{	// Scope to allow variable names to be reused

				int start = _CompileBuffer.Count;
				
                // Every message in the project is compiled straight into the project buffer, in
                // collection order.
                foreach (Message message in _Project.Messages)
                {
                    bSuccess &= _MessageCompiler.CompileMessage(message, _Project, _CompileBuffer);

                    if (!message.IsBlank())
                    {
                        blanks++;
                    }
                }
			}

			// One CRC covers all messages together, from the Messages section start to here.
			_CompileBuffer.AddCRC(_CompileBuffer.GetSectionStart(CompileBuffer.Sections.Messages));
			_CompileMsgTable.Unindent();

			// MsgFieldCount is read from the buffer, so its value comes from what the message
			// compiler recorded while writing.
			_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.MessageMsg, CompileMessageTable.MsgLevels.Information
                , string.Format(Resources.Resources.CompilerMsg_MessageInformation, blanks,
                _CompileBuffer.MsgFieldCount, _CompileBuffer.Count - _CompileBuffer.GetSectionStart(CompileBuffer.Sections.Messages)), null);


			/*
				   * Module Configuration Data
				   * contains a table which 
				   * declares what configuration
				   * records have been included.
				   * 
				   * zero entries are currently
				   * supported (no configuration data)
				   * 
				   * This entire section is after the
				   * CRC because each configuration
				   * record maintains its own isCRCValid return value
				   * (we don't want to "block" each valid
				   * record just because 1 is invalid)
				   * 
				   * currently, the override 'slots' to save
				   * space in the project file don't
				   * make much sense, but how this works
				   * historically is communication and disphasys modules
				   * are never modified by flow charts, so the old
				   * model assumed there should be a modified version
				   * and a base version (hence the used of an override "list".);
				   *
				   * */

			_CompileBuffer.SetSectionStart(_CompileBuffer.Count, CompileBuffer.Sections.ModuleConfigData);
            _CompileMsgTable.AddInfoMessage(CompileMessageTable.MsgTypes.ProjectMsg, string.Format(Resources.Resources.CompilerMsg_ModuleConfigSection));

			{// COM SLOT RECORD - MANDATORY NANOLOGIC CORE ELEMENT

				// Only a cellular com module (HardwareID 2) produces a GSM record; any other com
				// module writes a record count of 0.
				if (_Project.Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID == 2) //communication (cellular)
				{
					// Record layout: a count byte, then per record a target byte, the record bytes
					// and a CRC over the record bytes only.
					_CompileBuffer.Add(1); //true= a record in the list exists

					//record 1's target
					_CompileBuffer.Add((byte)ModuleTypes.ComSlot);

					//begin record 1:
					List<byte> byteList = _GSMConfigCompiler.ToByteBuf(_Project.GSMConfiguration, _Project);
					// The record CRC covers only the GSM bytes that follow, not the count or
					// target bytes.
					int projSizeWithoutConfigRecord = _CompileBuffer.Count;
					_CompileBuffer.AddRange(byteList);
					
					_CompileBuffer.AddCRC(projSizeWithoutConfigRecord);
				}
				else
				{
					// A single zero byte marks an empty record list; UnCompileProject then runs
					// its record loop zero times.
					_CompileBuffer.Add(0); //false 0 records exist
				}
			}

			// Log any compile errors
			int projSize = _CompileBuffer.GetProjectCompileSize();
			// Size is checked only after every section is written, so the message reports the full
			// size even when it is over the limit.
			if (projSize > Cmplr.MaxProjectCompileSize)
			{
                _CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.ProjectMsg, CompileMessageTable.MsgLevels.Error
					, string.Format(Resources.Resources.CompilerMsg_ProjectSizeError, 
					Cmplr.MaxProjectCompileSize, projSize), null);
				bSuccess = false;
				_CompileMsgTable.ProjectSizeError = true;
			}
			_CompileMsgTable.Unindent();

			// Clamped at zero so an oversized project reports no bytes available rather than a
			// negative count.
			int nBytesAvailable = Math.Max(0, Cmplr.MaxProjectCompileSize - projSize);
            // The percentage uses integer division: 9000 bytes against a 12000-byte limit gives
            // 9000 * 100 / 12000 = 75.
            _CompileMsgTable.AddInfoMessage(CompileMessageTable.MsgTypes.ProjectMsg,
                string.Format(Resources.Resources.CompilerMsg_ProjectSize, (projSize * 100 / Cmplr.MaxProjectCompileSize), projSize, nBytesAvailable));

			// EndCompile closes the compile begun by BeginCompile; the file dumps below run after
			// it and log nothing to the table.
			_CompileMsgTable.EndCompile();

			if (App.Config_CompileLogsEnabled && _Project.FilePath.Length > 0)
			{
				// The text up to the last dot of the project path is kept, so a project file
				// Pump.ucp yields Pump.Compile.Bin beside it.
				string filename = _Project.FilePath.Substring(0, _Project.FilePath.LastIndexOf('.'));
				_CompileBuffer.WriteToLogFile(filename + ".Compile.Bin");
			}
			if (App.Config_DumpFlowcharts && _Project.FilePath.Length > 0)
			{
				string filename = _Project.FilePath.Substring(0, _Project.FilePath.LastIndexOf('.'));
				// The dump reads the same buffer and moves its read index, which does not affect
				// the bytes already written.
				DumpFlowcharts(_CompileBuffer, filename + ".compile.fcdump.txt");
			}
			

			// True only if no step above cleared the flag; warnings, such as zero HSC presets,
			// never clear it.
			return bSuccess;
		}

		//_______________________________________________________________________________________
		private bool CheckSchemaCompatibility()
		{
			// Schema 2 is the small binary schema; any other schema passes this check
			// unconditionally.
			if (Cmplr.Schema == 2)	// small binary schema
			{
				// Check for AIN
				if ((_Project.Configuration.ModuleConfigList[ModuleTypes.NanoBase].HardwareID == 3) ||
					(_Project.Configuration.ModuleConfigList[ModuleTypes.BaseSlot1].HardwareID == 3) ||
					(_Project.Configuration.ModuleConfigList[ModuleTypes.BaseSlot2].HardwareID == 3))
				{
					// HardwareID 3 on the base or either base slot means an analog input module,
					// which this schema rejects; the error is logged and the caller folds false
					// into bSuccess.
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.ProjectMsg, CompileMessageTable.MsgLevels.Error,
						Resources.Resources.CompileError_Schema_AIN, null);
					return false;
				}
			}
			return true;
		}

		//_______________________________________________________________________________________
		void CompileProjectHeader()
		{
			// Binary Schema Version
			_CompileBuffer.Add(ByteHelper.lsb((short)Cmplr.Schema));

			// Project GUID
			byte[] guidBytes = _Project.GUID.ToByteArray();
			// The GUID takes 16 bytes in the order Guid.ToByteArray returns, which new
			// Guid(byte[]) reverses on upload.
			foreach (byte b in guidBytes)
				_CompileBuffer.Add(b);

			// Project Name - Null Terminated, Fixed Length String
			ASCIIEncoding ascii = new ASCIIEncoding();
			// ASCII encoding turns any non-ASCII character into a single byte, so each character
			// of the name maps to exactly one byte.
			byte[] nameBytes = ascii.GetBytes(_Project.Name);
			int i;
			// The name is always exactly ProjectNameLength bytes: longer names are cut off and
			// shorter ones are padded with spaces, which UnCompileProjectHeader removes with
			// TrimEnd.
			for (i = 0; i < Cmplr.ProjectNameLength; i++)
			{
				if (i < nameBytes.Length)
					_CompileBuffer.Add(nameBytes[i]);
				else
					_CompileBuffer.Add((byte)' ');
			}

			// Version Stuff
			ushort ui = (ushort)UInt16.Parse(_Project.MinorVersion, NumberFormatInfo.InvariantInfo);
			// The minor version is stored little-endian in two bytes: "300" is 0x012C, written as
			// 2C then 01.
			_CompileBuffer.Add(ByteHelper.lsb(ui));
			_CompileBuffer.Add(ByteHelper.msb(ui));
			// Only the low byte of the major version is written, so "258" would read back as 2.
			// The flowchart count that follows is also a single byte, so 256 charts would be
			// stored as 0.
			ui = (ushort)UInt16.Parse(_Project.MajorVersion, NumberFormatInfo.InvariantInfo);
			_CompileBuffer.Add(ByteHelper.lsb(ui));
			//  Flowcharts 
			_CompileBuffer.Add((byte)_Project.FlowCharts.Count);  //single byte - allow only 255 flowcharts
			
			// With no base selected the error is only logged; CompileProjectHeader returns
			// nothing, so this alone does not change the compile result.
			if (_Project.Configuration.BaseID == 0)
			{
				_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.ProjectMsg, CompileMessageTable.MsgLevels.Error,
					string.Format(Resources.Resources.CompileError_NoBaseSelected), null);
			}
			    
			// Optional / Configurable Stuff
			byte[] buf = null;

			// The whole buffer is appended regardless of how far ToByteBuf advanced index, so this
			// part always has TotalConfigSize bytes and any unwritten bytes stay 0.
			buf = new byte[NanoConfig.TotalConfigSize];
			int index = 0;
			_Project.Configuration.ToByteBuf((ushort)Cmplr.Schema, _Project.XRef, buf, ref index);
			
			_CompileBuffer.AddRange(buf);
		}

		//_______________________________________________________________________________________
		/// <summary>
		/// Reads the project header written by CompileProjectHeader. A new project takes the
		/// name, GUID and version from the image; every project takes the configuration. The read
		/// index is left on the header CRC.
		/// </summary>
		bool UnCompileProjectHeader(CompileBuffer compileBuffer, bool isNewProject, ref int fcCount)
		{
			// The header is read back in the order CompileProjectHeader wrote it; the schema byte
			// here drives the configuration decoding below.
			byte schema = compileBuffer.GetByte();

			byte[] guidBytes = new byte[16];
			for (int i = 0; i < guidBytes.Length; i++)
				guidBytes[i] = compileBuffer.GetByte();

			byte[] nameBytes = new byte[Cmplr.ProjectNameLength];
			for (int i = 0; i < nameBytes.Length; i++)
				nameBytes[i] = compileBuffer.GetByte();

			// Rebuilds the two little-endian minor bytes: 2C then 01 gives 0x012C, i.e. 300.
			ushort minor = compileBuffer.GetByte();
			minor |= (ushort)(compileBuffer.GetByte() << 8);
			byte major = compileBuffer.GetByte();

			// The flowchart count goes back to the caller, which uses it to decide how many charts
			// to read.
			fcCount = compileBuffer.GetByte();

			// For an existing project only the configuration is taken from the image; name, GUID
			// and version stay as they are.
			if (isNewProject)
			{
				_Project.GUID = new Guid(guidBytes);
				_Project.Name = new ASCIIEncoding().GetString(nameBytes).TrimEnd();
				_Project.MinorVersion = minor.ToString(NumberFormatInfo.InvariantInfo);
				_Project.MajorVersion = major.ToString(NumberFormatInfo.InvariantInfo);
			}

			// Reads the configuration bytes from the current read index, advancing past them.
			FromCompileBuffer(_Project.Configuration, compileBuffer, schema);

			// A blank project has no controller yet: it takes the one named in the image.
			if (isNewProject && _Project.Configuration.BaseConfigRow == null)
			{
				LoadHardwareFromImage();
			}
			return true;
		}

		//_______________________________________________________________________________________
		/// <summary>
		/// Gives a blank project the base unit and modules of the image, as for a project made for
		/// the connected controller: the base unit's data items first, then each module's counts
		/// from the configuration catalog.
		/// </summary>
		void LoadHardwareFromImage()
		{
			// Loads the base unit configuration first, so ModuleConfigList already holds the
			// module hardware IDs from the image when the loop runs.
			_Project.LoadBaseUnitConfiguration(true);
			foreach (ModuleTypes type in NanoConfig.ModuleTypeList)
			{
				NanoConfig.ModuleConfig moduleConfig = new NanoConfig.ModuleConfig(_Project.Configuration.ModuleConfigList[type]);
				// A HardwareID of 0 means no module in that position, so it gets no counts.
				if (moduleConfig.HardwareID == 0)
					continue;
				// The catalog row is found by module type ID and hardware ID together; the columns
				// read below hold the data item counts.
				DataRow[] rows = _Project.ConfigurationDS.Tables["NanoModule"].Select(string.Format("TypeID={0} AND HardwareID={1}",
					NanoConfig.ModuleTypeID[type], moduleConfig.HardwareID));
				// No match, or more than one, leaves the module unchanged rather than guessing
				// which row applies.
				if (rows.Length != 1)
					continue;
				moduleConfig.Count[DITypes.DIINPUT] = Convert.ToInt32(rows[0]["DINCount"]);
				moduleConfig.Count[DITypes.DIOUTPUT] = Convert.ToInt32(rows[0]["DOUTCount"]);
				moduleConfig.Count[DITypes.DIAIN] = Convert.ToInt32(rows[0]["AINCount"]);
				moduleConfig.Count[DITypes.DIAOUT] = Convert.ToInt32(rows[0]["AOUTCount"]);
				moduleConfig.Count[DITypes.DIHSC] = Convert.ToInt32(rows[0]["HSCCount"]);
				moduleConfig.Count[DITypes.DIFLAG] = Convert.ToInt32(rows[0]["FlagCount"]);
				moduleConfig.Count[DITypes.DIREGISTER] = Convert.ToInt32(rows[0]["RegisterCount"]);
				moduleConfig.Count[DITypes.DITMRCNTR] = Convert.ToInt32(rows[0]["TmrCntrCount"]);
				moduleConfig.Count[DITypes.DISYSFLAG] = Convert.ToInt32(rows[0]["SystemFlagCount"]);
				moduleConfig.Count[DITypes.DISYSREGISTER] = Convert.ToInt32(rows[0]["SystemRegCount"]);
				moduleConfig.Count[DITypes.DIMESSAGE] = Convert.ToInt32(rows[0]["MessageCount"]);
				// The counts are applied to a copy of the module entry, and ChangeModuleConfig is
				// what stores them back into the project.
				_Project.ChangeModuleConfig(moduleConfig, true);
			}
			// Runs once after all modules are updated, so the I/O statistics reflect the final set
			// of counts.
			_Project.Configuration.InitializeIOStats(_Project.ConfigurationDS);
		}

		//_______________________________________________________________________________________
		void CompileInitialValues()
		{
			// Custom Initial Values data item data definition is 1 byte
			
			DataView dataItemView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIREGISTER),
				"Logical_ID", DataViewRowState.CurrentRows);

			DataItem di;
			foreach (DataRowView drv in dataItemView)
			{
				di = new DataItem(drv);
				// Rows are sorted by Logical_ID, so the first system register ends the loop; only
				// user registers get an initial value byte.
				if (di.LogicalIndex >= _Project.FirstSystemRegisterIndex)
					break;
				// SubType_ID is written as one byte each; UnCompileInitialValues reads it back one
				// byte per user register in the same order.
				_CompileBuffer.Add((byte)Convert.ToInt64(drv["SubType_ID"]));
			}
		}

		//_______________________________________________________________________________________
		void CompileRetentiveMasks()
		{
			DataView dataItemView;
			// Bits are set by type and logical index and later flattened into bytes in BitBuffer's
			// own order; upload reads the masks back per type in the order outputs, analog
			// outputs, flags, timer/counters, registers.
			BitBuffer bitBuf = new BitBuffer(BitBuffer.Mode.RetentiveFlags);
			
			// First output retention flags
			dataItemView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIOUTPUT),
				"Logical_ID", DataViewRowState.CurrentRows);

			foreach (DataRowView drv in dataItemView)
			{
				// Only rows marked Retentive set a bit; all other bits stay clear.
				if (Convert.ToBoolean(drv["Retentive"]))
					bitBuf.SetBit(DITypes.DIOUTPUT, DataItem.GetLogicalIndex(drv));
			}
			
			dataItemView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIAOUT),
				"Logical_ID", DataViewRowState.CurrentRows);
			foreach (DataRowView drv in dataItemView)
			{
				if (Convert.ToBoolean(drv["Retentive"]))
					bitBuf.SetBit(DITypes.DIAOUT, DataItem.GetLogicalIndex(drv));
			}

			dataItemView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIFLAG),
				"Logical_ID", DataViewRowState.CurrentRows);
			DataItem di;
			foreach (DataRowView drv in dataItemView)
			{
				di = new DataItem(drv);
				// As with registers, sorting by Logical_ID puts system flags last, so the loop
				// stops at the first one and no system flag is ever marked retentive.
				if (di.LogicalIndex >= _Project.FirstSystemFlagIndex)
					break;	// Skip system flags
				if (Convert.ToBoolean(drv["Retentive"]))
					bitBuf.SetBit(DITypes.DIFLAG, DataItem.GetLogicalIndex(drv));
			}

			dataItemView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DITMRCNTR),
				"Logical_ID", DataViewRowState.CurrentRows);
			foreach (DataRowView drv in dataItemView)
			{
				if (Convert.ToBoolean(drv["Retentive"]))
					bitBuf.SetBit(DITypes.DITMRCNTR, DataItem.GetLogicalIndex(drv));
			}

			dataItemView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIREGISTER),
				"Logical_ID", DataViewRowState.CurrentRows);
			foreach (DataRowView drv in dataItemView)
			{
				di = new DataItem(drv);
				if (di.LogicalIndex >= _Project.FirstSystemRegisterIndex)
					break;	// Skip system registers
				if (Convert.ToBoolean(drv["Retentive"]))
					bitBuf.SetBit(DITypes.DIREGISTER, DataItem.GetLogicalIndex(drv));
			}
			// The cast turns the collected bits into the bytes that make up this section; its
			// length is what ParseAndSetSectionStarts expects from the per-type counts divided by
			// 8.
			_CompileBuffer.AddRange((List<byte>)bitBuf);
		}

		//_______________________________________________________________________________________
		bool IsPulseFlashReferenced(DataItem di)
		{
			// Finds every cross-reference row for this data item, then checks whether any of them
			// is a control block that pulses or flashes it.
			DataRow[] refs = _Project.XRef.Select(string.Format("DataItem_ID={0}", di.ID),
				string.Empty, DataViewRowState.CurrentRows);
			bool referenced = false;
			
			foreach (DataRow XRefRow in refs)
			{
				// Column 2 of an XRef row holds the chart's DAL ID and column 1 the block's DAL
				// ID.
				long flowchartId = (long)XRefRow[2];
				FlowChart fc = _Project.FlowCharts.Find(delegate(FlowChart f) { return f.DAL_ID == flowchartId; });
				if (fc != null)
				{
					long blockId = (long)XRefRow[1];
					BlockBase blk = fc.BlockReferenceForDalID(blockId);
					// Only control blocks can pulse or flash; references from other block types
					// are ignored.
					if (blk != null && blk is ControlBlock)
					{
						ControlBlock control = blk as ControlBlock;
						
						foreach (ControlItem item in control.Expression.ControlItems)
						{
							ExpressionOperand op = item.Operand;
							ControlItem.ActionTypes act = item.Action;
							// Matches on both data item type and logical index, since the same
							// index can exist for different types.
							if (op.DiType == di.Type && op.LogicalIndex == di.LogicalIndex)
							{
								if (act == NanoProject.Blocks.ControlItem.ActionTypes.Flash
									|| act == NanoProject.Blocks.ControlItem.ActionTypes.Pulse)
								{
									referenced = true;
									// The break leaves only the inner loop; later XRef rows are
									// still visited, but the result cannot go back to false.
									break;
								}
							}
						}
					}
				}
			}
			return referenced;
		}
		
		//_______________________________________________________________________________________
		void CompilePresetTypes(DataView diView, int maxPresets)
		{
			int idxBytesBeg = _CompileBuffer.Count;
			// The type area is always maxPresets / 4 bytes: with 16 slots it is 4 bytes, whatever
			// the number of rows.
			int idxBytesEnd = idxBytesBeg + (maxPresets / 4);
			
			// Rows beyond maxPresets are dropped, so the type area never grows past its fixed
			// size.
			int n = Math.Min(diView.Count, maxPresets);
			byte bPresetType = 0;
			for (int row = 0; row < n; row++)
			{
				DataRowView drv = diView[row];
				byte subtype = 0;
				// Subtypes other than MSec, HrsMinSec and Counter are written as 0.
				if (DataItem.GetSubType(drv) == DISubTypes.MSec)
					subtype = 1;
				else if (DataItem.GetSubType(drv) == DISubTypes.HrsMinSec)
					subtype = 2;
				else if (DataItem.GetSubType(drv) == DISubTypes.Counter)
					subtype = 3;

				// Four 2-bit subtypes are packed per byte, the lowest bits first. For example, row
				// 5 uses bits 2-3 of the second byte. Subtype 0 means Unconfigured on upload.
				int shift = ((row % 4) * 2);
				bPresetType |= (byte)(subtype << shift);
				// A byte is written when its fourth field is filled or at the last row. With 5
				// rows, bytes go out after rows 3 and 4, and 2 zero bytes are padded below.
				if (shift == 6 || row == n - 1)
				{	// Last one in a byte, write it
					_CompileBuffer.Add(bPresetType);
					bPresetType = 0;
				}
			}
			// Pads the type area to its fixed size; when there are no rows at all it is written
			// entirely as zeros.
			while (_CompileBuffer.Count < idxBytesEnd)		// finish with zeros
				_CompileBuffer.Add(0);
		}
		
		//_______________________________________________________________________________________
		void CompileOutputPresets(List<DataItem> invalidList)
		{
			DataView diView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIOUTPUT),
				"Logical_ID", DataViewRowState.CurrentRows);

			// The type bytes come first, then the 4-byte presets, both sized by Max_Outputs so
			// ParseAndSetSectionStarts can compute the section length.
			CompilePresetTypes(diView, Limits.Max_Outputs);

			int idxBegin = _CompileBuffer.Count;
			// The value area is always Max_Outputs * 4 bytes, whatever the number of rows.
			int idxEnd = idxBegin + Limits.Max_Outputs * 4;

			// Only as many rows as there are slots are written; the rest of the slots are padded
			// below.
			int n = Math.Min(diView.Count, Limits.Max_Outputs);
			
			for (int row = 0; row < n; row++)
			{
				DataRowView drv = diView[row];
				DataItem di = new DataItem(drv);
				int preset = di.ConvertDataItemValueStringToInt32();
				if (preset == 0)
				{
					
					// A zero preset on an output is reported only if a control block pulses or
					// flashes that output.
					if (IsPulseFlashReferenced(di))
						invalidList.Add(di);
				}
				
				// Each preset is written as 4 bytes, least significant first: 1000 (0x3E8) becomes
				// E8 03 00 00.
				_CompileBuffer.Add((byte)(preset & 0xff));
				_CompileBuffer.Add((byte)((preset >> 8) & 0xff));
				_CompileBuffer.Add((byte)((preset >> 16) & 0xff));
				_CompileBuffer.Add((byte)((preset >> 24) & 0xff));
			}
			// Each pass adds one empty 4-byte slot until the fixed value area is filled.
			while (_CompileBuffer.Count < idxEnd)		// finish with zeros
			{
				_CompileBuffer.Add(0);
				_CompileBuffer.Add(0);
				_CompileBuffer.Add(0);
				_CompileBuffer.Add(0);
			}

		}

		//_______________________________________________________________________________________
		void CompileTimerCounterPresets(List<DataItem> invalidList)
		{
			DataView diView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DITMRCNTR),
				"Logical_ID", DataViewRowState.CurrentRows);

			// Same layout as outputs, sized by Max_TmrCntrs; ParseAndSetSectionStarts uses the
			// same limit for this part of the section.
			CompilePresetTypes(diView, Limits.Max_TmrCntrs);

			int idxBegin = _CompileBuffer.Count;
			int idxEnd = idxBegin + Limits.Max_TmrCntrs * 4;

			int n = Math.Min(diView.Count, Limits.Max_TmrCntrs);
			
			for (int row = 0; row < n; row++)
			{
				DataRowView drv = diView[row];
				DataItem di = new DataItem(drv);
				int preset = di.ConvertDataItemValueStringToInt32();
				if (preset == 0)
				{	// ZERO presets on prescaled timers are invalid if the timer is referenced by a flowchart
					// Only timers in milliseconds or hours:minutes:seconds are checked; a zero
					// preset on a counter or unconfigured item is accepted.
					if (  DataItem.GetSubType(drv) == DISubTypes.MSec
					   || DataItem.GetSubType(drv) == DISubTypes.HrsMinSec)
					{
						// Any cross-reference at all counts as use here, unlike outputs, which
						// need a Pulse or Flash action.
						DataRow[] refs = _Project.XRef.Select(string.Format("DataItem_ID={0}", di.ID),
							string.Empty, DataViewRowState.CurrentRows);
						if (refs.Length > 0)
							invalidList.Add(di);
					}
				}
				
				_CompileBuffer.Add((byte)(preset & 0xff));
				_CompileBuffer.Add((byte)((preset >> 8) & 0xff));
				_CompileBuffer.Add((byte)((preset >> 16) & 0xff));
				_CompileBuffer.Add((byte)((preset >> 24) & 0xff));
			}
			while (_CompileBuffer.Count < idxEnd)		// finish with zeros
			{
				_CompileBuffer.Add(0);
				_CompileBuffer.Add(0);
				_CompileBuffer.Add(0);
				_CompileBuffer.Add(0);
			}
		}

		//_______________________________________________________________________________________
		void CompileHSCPresets(List<DataItem> invalidList)
		{
			DataView diView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIHSC),
				"Logical_ID", DataViewRowState.CurrentRows);

			int row = 0;
			// HSCs have no type bytes; one 4-byte preset is written per row, with no cap at
			// Max_HSCs in this loop.
			foreach (DataRowView drv in diView)
			{
				DataItem di = new DataItem(drv);
				int preset = di.ConvertDataItemValueStringToInt32();
				if (preset == 0)
				{
					DataRow[] refs = _Project.XRef.Select(string.Format("DataItem_ID={0}", di.ID),
						string.Empty, DataViewRowState.CurrentRows);
					if (refs.Length > 0)
						invalidList.Add(di);
				}
				
				_CompileBuffer.Add((byte)(preset & 0xff));
				_CompileBuffer.Add((byte)((preset >> 8) & 0xff));
				_CompileBuffer.Add((byte)((preset >> 16) & 0xff));
				_CompileBuffer.Add((byte)((preset >> 24) & 0xff));
				row++;
			}
			// Fills the remaining slots up to Max_HSCs; if there are more rows than Max_HSCs,
			// nothing is padded.
			for (; row < Limits.Max_HSCs; row++)		// finish with zeros
			{
				_CompileBuffer.Add(0);
				_CompileBuffer.Add(0);
				_CompileBuffer.Add(0);
				_CompileBuffer.Add(0);
			}
		}

		//_______________________________________________________________________________________
		bool CompilePresets()
		{
			bool bSuccess = true;
			List<DataItem> invalidList = new List<DataItem>();
			// The order outputs, timer/counters, HSCs must match UnCompilePresets, which reads the
			// presets back in the same order.
			CompileOutputPresets(invalidList);
			CompileTimerCounterPresets(invalidList);
			CompileHSCPresets(invalidList);

			if (invalidList.Count > 0)
			{
				_CompileMsgTable.Indent();

				foreach (DataItem di in invalidList)
				{
					// Outputs use the duration message, since their preset is a pulse or flash
					// time; every other type uses the preset message.
					string format =
						(di.Type == DITypes.DIOUTPUT) ?
							Resources.Resources.CompileError_ZeroValueDuration :
							Resources.Resources.CompileError_ZeroValuePreset;

					CompileMessageTable.MsgLevels level = CompileMessageTable.MsgLevels.Error;

					// Special case HSCs as a warning
					if (di.Type == DITypes.DIHSC)
						level = CompileMessageTable.MsgLevels.Warning;

					// The message carries the data item, so it stays linked to the item that
					// caused it.
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.DataItemMsg, level,
						string.Format(format, di.Logical_ID, di.TagName), di);

					// Only errors fail the compile; an HSC with a zero preset still compiles.
					if (level == CompileMessageTable.MsgLevels.Error)
						bSuccess = false;
				}

				_CompileMsgTable.Unindent();
			}
			return bSuccess;
		}



		//_______________________________________________________________________________________
		internal bool UnCompileProject(IProject project, CompileBuffer compileBuffer, bool isNewProject)
		{
			_Project = project;

			// x first indexes the schema byte, then receives the flowchart count from
			// UnCompileProjectHeader.
			int x = 0;

			// The schema is checked before anything else is read, so an unknown schema adds one
			// error and stops with the project unchanged.
			if (!ProjectSchema.IsBinarySchemaValid(compileBuffer[x]))
			{
				_Project.ErrorList.Add(Resources.Resources.UploadError_InvalidSchema);
				return false;
			}
			Cmplr.Schema = compileBuffer[x];
			_Project.BinarySchema = Cmplr.Schema;
			// Reading the header starts from the first byte again, including the schema byte just
			// inspected.
			compileBuffer.ResetReadIndex();

			// Besides reading the header, this fills x with the flowchart count that sizes the
			// chart array below.
			if (!UnCompileProjectHeader(compileBuffer, isNewProject, ref x))
			{
				return false;
			}

			// Checked from offset 0 because UnCompileProjectHeader leaves the read index on the
			// header CRC.
			if (!compileBuffer.IsCRCValid(0))
			{
				_Project.ErrorList.Add(Resources.Resources.UploadError_CRCHeader);
				return false;
			}

			// Data item column events are turned off while the sections below rewrite data item
			// rows directly, and turned back on after the presets.
			_Project.DataItemColumnEventsEnable = false;

			// Set up the project limits since we know the schema now
			SetCompilerLimits(_Project.Configuration);

			// Read project section starting indexes into compileBuffer
			compileBuffer.ResetReadIndex();
			// Must follow SetCompilerLimits, since the fixed section sizes are computed from the
			// limits just taken from the uploaded configuration.
			if (!ParseAndSetSectionStarts(_Project, compileBuffer))
				return false;

			// Seek to Initial Values
			compileBuffer.SeekSection(CompileBuffer.Sections.InitialData);
			// Sections are reached by SeekSection, so they can be decoded in an order different
			// from the order they were written.
			if (!UnCompileInitialValues(_Project, compileBuffer))
				return false;

			if (!compileBuffer.IsCRCValid(compileBuffer.GetSectionStart(CompileBuffer.Sections.InitialData)))
			{
				_Project.ErrorList.Add(Resources.Resources.UploadError_CRCInitValues);
				return false;
			}

			// Seek to Retentive Masks Section
			compileBuffer.SeekSection(CompileBuffer.Sections.RetentiveMasks);
			if (!UnCompileRetentiveMasks(_Project, compileBuffer))
				return false;
			
			if (!compileBuffer.IsCRCValid(compileBuffer.GetSectionStart(CompileBuffer.Sections.RetentiveMasks)))
			{
				_Project.ErrorList.Add(Resources.Resources.UploadError_CRCRetentive);
				return false;
			}

			// Seek To Presets
			compileBuffer.SeekSection(CompileBuffer.Sections.DataItemPresets);
			if (!UnCompilePresets(_Project, compileBuffer))
				return false;
			if (!compileBuffer.IsCRCValid(compileBuffer.GetSectionStart(CompileBuffer.Sections.DataItemPresets)))
			{
				_Project.ErrorList.Add(Resources.Resources.UploadError_CRCPresets);
				return false;
			}


			// Re-enabled after the presets; the early returns above leave them disabled.
			_Project.DataItemColumnEventsEnable = true;

			// Seek To Message
			compileBuffer.SeekSection(CompileBuffer.Sections.Messages);
			// The message section holds a fixed number of records, one per configured message,
			// decoded into the project's existing Message objects by index.
			int max = Cmplr.MaxDataItems[DITypes.DIMESSAGE];
			for (int i = 0; i < max; i++)
			{

				// Messages are read before flowcharts even though they come after them in the
				// image; the section starts from ParseAndSetSectionStarts make this order
				// possible.
				if (!_MessageCompiler.UncompileMessage(_Project.Messages[i], compileBuffer))
				{
					return false;
				}
			}

			if (!compileBuffer.IsCRCValid(compileBuffer.GetSectionStart(CompileBuffer.Sections.Messages)))
			{
				_Project.ErrorList.Add(Resources.Resources.UploadError_CRCMessages);
				return false;
			}

			// Charts are first collected here and added to the project only once all have decoded
			// and passed their CRC; a failure part way leaves the project's chart list unchanged.
			FlowChart[] fc = new FlowChart[x];

			// Seek to Flowcharts
			compileBuffer.SeekSection(CompileBuffer.Sections.Flowcharts);
			for (int i = 0; i < x; i++)
			{
				int localIndex = compileBuffer.ReadIndex;
				// Each chart is created as a plain flowchart with an empty name; the chart
				// compiler fills in its contents from the image.
				FlowChart f = _ProjectService.CreateFlowChart(string.Empty, ChartTypes.Flowchart, _Project);
				// New(false) starts the chart empty, so the decoded blocks are not mixed with a
				// default block.
				f.New(false);		// Don't add default block
				f.ExecutionOrder = i;

				f.AutoRouteOnOpen = true;
				if (!_ChartCompiler.Uncompile(f, compileBuffer))
				{
					return false;
				}
				
				// Each chart's CRC runs from the read index where that chart began to where the
				// chart compiler stopped.
				if (!compileBuffer.IsCRCValid(localIndex))
				{
					_Project.ErrorList.Add(Resources.Resources.UploadError_CRCFlowchart);
					return false;
				}
				fc[i] = f;
			}

			// Charts are added in the order read, which is their execution order, as
			// CompileProject wrote them.
			foreach (FlowChart f in fc)
			{
				_Project.FlowCharts.Add(f);
				// Rebuilding the cross-reference after adding the chart lets the block texts below
				// resolve their data items.
				f.RegenerateXRef();
				foreach (BlockBase blk in f.Blocks)
				{
					blk.UpdateBlockText();
				}
			}

			/*
				   * Optional / Configurable Stuff
				   * *************************
				   * 
				   * Module Configuration Data
				   * contains a table which 
				   * declares what configuration
				   * records have been included.
				   * 
				   * zero entries are currently
				   * supported (no configuration data)
				   * 
				   * This entire section is after the
				   * CRC because each configuration
				   * record maintains its own isCRCValid return value
				   * (we don't want to "block" each valid
				   * record just because 1 is invalid)
				   * 
				   * currently, the override 'slots' to save
				   * space in the project file don't
				   * make much sense, but how this works
				   * historically is communication and disphasys modules
				   * are never modified by flow charts, so the old
				   * model assumed there should be a modified version
				   * and a base version (hence the used of an override "list".);
				   *
				   * */


			compileBuffer.SeekSection(CompileBuffer.Sections.ModuleConfigData);
			// The count byte written by CompileProject: 0 means no records, 1 means one GSM record
			// follows.
			int sizeOfConfigModuleList = compileBuffer.GetByte();
			for (int i = 0; i < sizeOfConfigModuleList; i++)
			{
				ModuleTypes moduleTarget = (ModuleTypes)compileBuffer.GetByte();
				switch (moduleTarget)
				{
					case ModuleTypes.ComSlot:
						// The GSM record is decoded only if the configuration read from the header
						// names a cellular com module.
						uint hardwareID = _Project.Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID;
						if (hardwareID == 2)	// cellular
						{
							_GSMConfigCompiler.FromByteBuf(_Project.GSMConfiguration, _Project, compileBuffer);
						}
						else
						{
							// A record for any other com module, or for any other target, throws
							// instead of returning false, so the caller sees an exception rather
							// than an error list entry.
							throw new System.Exception("Project.UnCompile: Unsupported Com Slot Module!");
						}
						break;
					default:
						throw new System.Exception("Project.UnCompile: Unsupported Configuration Record Target!");
				}
			}
			return true;
		}

		//_______________________________________________________________________________________
		/// <summary>
		/// This routine places all the project sections back into _Project so we need not parse the
		/// Project file after uploading it. This may also aid in displaying the project infomation
		/// in the DataItemEditor
		/// </summary>
		internal bool ParseAndSetSectionStarts(IProject project, CompileBuffer compileBuffer)
		{
			_Project = project;
			// The section starts are rebuilt from scratch here instead of taken from an earlier
			// compile.
			compileBuffer.ClearSections();

			byte schema = compileBuffer[0];

			// Project Info
			//		Schema				1		Binary Schema Version
			//		Project GUID		16		Unique Project Identifier
			//		Project Name		32		Name Display Purposes
			//		Program Version		3		Minor (lsb), Minor (msb), Major (lsb)
			//		Flowchart Count		1		Max 255
			//		Config Data			105		Config Data
			//		CRC					2		Error Checking

			int n_ProjectInfo = 160;


			// Initial Values
			int numRegs = Cmplr.MaxDataItems[DITypes.DIREGISTER];
			// One byte per register plus the 2-byte CRC: with 100 registers the section is 102
			// bytes.
			int n_InitialValues = numRegs	// custom initial values
					              + 2;				// CRC

			// Retentive Masks
			int numOutputs = Cmplr.MaxDataItems[DITypes.DIOUTPUT];
			int numAOuts = Cmplr.MaxDataItems[DITypes.DIAOUT];
			int numFlags = Cmplr.MaxDataItems[DITypes.DIFLAG];
			int numTmrCntrs = Cmplr.MaxDataItems[DITypes.DITMRCNTR];

			// Integer division truncates each type: 16 outputs, 8 analog outputs, 64 flags, 32
			// timer/counters and 100 registers give 2 + 1 + 8 + 4 + 12 + 2 = 29 bytes.
			int n_RetMask = (numOutputs / 8) + (numAOuts / 8)	// Outputs, Analog Out
								+ (numFlags / 8)			// Flags
								+ (numTmrCntrs / 8)			// Timer/Counters
								+ (numRegs / 8)				// Registers
								+ 2;						// CRC

			// Data Item Presets
			int n_Presets = ((numOutputs / 4) + (numOutputs * 4))		// Output Presets & dt indicators
							+ (Limits.Max_TmrCntrs / 4) + (Limits.Max_TmrCntrs * 4)		// TmrCntr Presets & dt indicators, always Max_TmrCntrs slots
									+ (Cmplr.MaxDataItems[DITypes.DIHSC] * 4)		// HSC Presets
								+ 2;									// CRC


			// Running byte count to determine offset
			int n_offsetToFlowcharts = 0;

			// Project Info
			compileBuffer.SetSectionStart(n_offsetToFlowcharts, CompileBuffer.Sections.ProjectInfo);
			// The header size is the sum of the fields listed above: 1 + 16 + 32 + 3 + 1 + 105 + 2
			// = 160.
			n_offsetToFlowcharts += n_ProjectInfo;

			// Initial Values
			compileBuffer.SetSectionStart(n_offsetToFlowcharts, CompileBuffer.Sections.InitialData);
			n_offsetToFlowcharts += n_InitialValues;

			// Retentive Masks
			compileBuffer.SetSectionStart(n_offsetToFlowcharts, CompileBuffer.Sections.RetentiveMasks);
			n_offsetToFlowcharts += n_RetMask;

			// Presets
			compileBuffer.SetSectionStart(n_offsetToFlowcharts, CompileBuffer.Sections.DataItemPresets);
			// With 16 outputs, 16 timer/counters and 4 HSCs, presets take (4 + 64) + (4 + 64) + 16
			// + 2 = 154 bytes. The output and HSC counts match what CompileProject writes because
			// SetCompilerLimits sets them to the fixed product limits.
			n_offsetToFlowcharts += n_Presets;

			//---------------------------
			// Flowcharts.
			compileBuffer.SetSectionStart(n_offsetToFlowcharts, CompileBuffer.Sections.Flowcharts);

			// Skip past Project Info, Initial Data, Retentive Values and Presets sections
			compileBuffer.SetReadIndex(n_offsetToFlowcharts);

			int numFlowcharts = compileBuffer[32];
			
			// Flowcharts vary in length, so the only way to find where messages start is to decode
			// every chart and see where the read index ends.
			for (int i = 0; i < numFlowcharts; i++)
			{
				int localIndex = compileBuffer.ReadIndex;
				// The chart decoded here is discarded; it only moves the read index, so it is
				// built without a project.
				FlowChart f = _ProjectService.CreateFlowChart(string.Empty, ChartTypes.Flowchart, null);
				
				if (!_ChartCompiler.Uncompile(f, compileBuffer))
				{
					return false;
				}
				
				if (!compileBuffer.IsCRCValid(localIndex))
				{
					_Project.ErrorList.Add(Resources.Resources.UploadError_CRCFlowchart);
					return false;
				}
			}
			//---------------------------

            
			// Messages
			compileBuffer.SetSectionStart(compileBuffer.ReadIndex, CompileBuffer.Sections.Messages);
			// Messages are also decoded into throwaway objects only to reach the start of the
			// module configuration data.
			for (int i = 0; i < _Project.Configuration.GetMaxDICount(DITypes.DIMESSAGE); i++)
			{
				Message md = new Message();
				if (!_MessageCompiler.UncompileMessage(md, compileBuffer))
				{
					return false;
				}
			}

			// The message CRC spans from the Messages start just recorded to the current read
			// index.
			if (!compileBuffer.IsCRCValid(compileBuffer.GetSectionStart(CompileBuffer.Sections.Messages)))
			{
				_Project.ErrorList.Add(Resources.Resources.UploadError_CRCMessages);
				return false;
			}

			// Module Config Section
			compileBuffer.SetSectionStart(compileBuffer.ReadIndex, CompileBuffer.Sections.ModuleConfigData);

			return true;
		}

		//_______________________________________________________________________________________
		private bool UnCompileInitialValues(IProject project, CompileBuffer uploadBuffer)
		{
			DataView diView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIREGISTER),
				"Logical_ID", DataViewRowState.CurrentRows);
			DataItem di;
			foreach (DataRowView drv in diView)
			{
                di = new DataItem(drv);
				// Mirrors CompileInitialValues: reading stops at the first system register, so
				// both sides handle the same number of bytes.
				if (di.LogicalIndex >= _Project.FirstSystemRegisterIndex)
					break;
				// The byte read here becomes the register's SubType_ID again.
				drv["SubType_ID"] = uploadBuffer.GetByte();
			}
			return true;
		}

		//_______________________________________________________________________________________
		private bool UnCompileRetentiveMasks(IProject project, CompileBuffer uploadBuffer)
		{
			int i = 0;
			DataView dataItemView;
			// Each type's mask is read as its own block of limit / 8 bytes, in the order
			// CompileRetentiveMasks produced them.
			BitBuffer bitBuf = new BitBuffer(uploadBuffer, Cmplr.MaxDataItems[DITypes.DIOUTPUT] / 8);
			dataItemView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIOUTPUT),
				"Logical_ID", DataViewRowState.CurrentRows);
			foreach (DataRowView drv in dataItemView)
			{
				// Bit i goes to the i-th row in Logical_ID order, not to the row's own logical
				// index.
				drv["Retentive"] = bitBuf.GetBit(i++);
			}
			
			i = 0;
			// A new BitBuffer per type continues from where the previous one stopped reading.
			bitBuf = new BitBuffer(uploadBuffer, Cmplr.MaxDataItems[DITypes.DIAOUT] / 8);
			dataItemView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIAOUT),
				"Logical_ID", DataViewRowState.CurrentRows);
			foreach (DataRowView drv in dataItemView)
			{
                drv["Retentive"] = bitBuf.GetBit(i++);
			}

			i = 0;
			bitBuf = new BitBuffer(uploadBuffer, Cmplr.MaxDataItems[DITypes.DIFLAG] / 8);
			dataItemView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIFLAG),
				"Logical_ID", DataViewRowState.CurrentRows);
			foreach (DataRowView drv in dataItemView)
			{
				// Only the user flags have their Retentive bit read from the flag mask; system
				// flags keep their current value, as CompileRetentiveMasks never sets them.
				if (i < _Project.FirstSystemFlagIndex)		// Skip system flags
                    drv["Retentive"] = bitBuf.GetBit(i++);
			}

			i = 0;
            bitBuf = new BitBuffer(uploadBuffer, Cmplr.MaxDataItems[DITypes.DITMRCNTR] / 8);
			dataItemView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DITMRCNTR),
				"Logical_ID", DataViewRowState.CurrentRows);
			foreach (DataRowView drv in dataItemView)
			{
                drv["Retentive"] = bitBuf.GetBit(i++);
			}

			i = 0;
            bitBuf = new BitBuffer(uploadBuffer, Cmplr.MaxDataItems[DITypes.DIREGISTER] / 8);
			dataItemView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIREGISTER),
				"Logical_ID", DataViewRowState.CurrentRows);
			foreach (DataRowView drv in dataItemView)
			{
                drv["Retentive"] = bitBuf.GetBit(i++);
			}
			return true;
		}

		//_______________________________________________________________________________________
		bool UnCompilePresetSubType(byte typesByte, int itemIndex, DataRowView diRow)
		{
			DataItem di = new DataItem(diRow);
			// This isolates the 2-bit field for this column. For example, typesByte 0b1101_0010
			// with itemIndex 2 gives 0b01, which maps to MSec.
			typesByte &= (byte)(3 << (itemIndex * 2));  // get two type bits
			typesByte >>= (itemIndex * 2);				// shift to front
			// Field value 0 and any unmatched value fall back to Unconfigured.
			DISubTypes newSt = DISubTypes.Unconfigured;
			switch (typesByte)
			{
				case 1:
					newSt = DISubTypes.MSec;
					break;

				case 2:
					newSt = DISubTypes.HrsMinSec;
					break;

				case 3:
					newSt = DISubTypes.Counter;
					break;
			}
			// The row is written only when the subtype differs, so unchanged rows are not edited.
			if (di.SubType != newSt)
			{
				diRow["SubType_ID"] = (int)newSt;
			}
			return true;
		}
		//_______________________________________________________________________________________
		bool UnCompileTypedPresets(CompileBuffer uploadBuffer, DataView diView, int maxPresets)
		{
			int idxPresetsBeg = uploadBuffer.ReadIndex;
			// Type bytes take maxPresets / 4 bytes, even when fewer rows exist.
			int idxPresetsEnd = idxPresetsBeg + maxPresets / 4;
			byte presetType = 0;
			int row;
			for (row = 0; row < diView.Count; row++)
			{
				if (row >= maxPresets)
					break;
				int col = row % 4;
				// A new type byte is read at every fourth row; the next three rows use the fields
				// of the same byte.
				if (col == 0)
				{	// First one in a byte, read it
					presetType = uploadBuffer.GetByte();
				}
				UnCompilePresetSubType(presetType, col, diView[row]);
			}
			// Skips the type bytes for slots with no row: with 16 slots and 5 rows, 2 bytes are
			// read and 2 skipped.
			while (uploadBuffer.ReadIndex < idxPresetsEnd)
			{	// Just flush the rest of the preset type bytes
				uploadBuffer.GetByte();
			}
			idxPresetsBeg = uploadBuffer.ReadIndex;
			// The value area holds maxPresets 4-byte presets, starting right after the type bytes.
			idxPresetsEnd = idxPresetsBeg + maxPresets * 4;	// presets, 4 bytes apiece
			foreach (DataRowView drv in diView)
			{
				DataItem di = new DataItem(drv);
				int oldPreset = DataItem.ConvertDataItemValueStringToInt32(
									di.Type, di.SubType,
									Convert.ToString(drv["Initial_Value"]));
				// Rebuilds a little-endian value: E8 03 00 00 gives 1000.
				int newPreset = uploadBuffer.GetByte()
					+ (uploadBuffer.GetByte() << 8)
					+ (uploadBuffer.GetByte() << 16)
					+ (uploadBuffer.GetByte() << 24);
				if (newPreset != oldPreset)
				{
					// A zero preset clears Initial_Value to an empty string instead of storing a
					// formatted zero.
					if (newPreset == 0)
					{
						drv["Initial_Value"] = string.Empty;
					}
					else
					{
						drv["Initial_Value"] = DataItem.ConvertInt32ToDataItemValueString(
							di.Type, di.SubType, newPreset, true, false);
					}
				}
			}
			// Skips the unused slots four bytes at a time until the value area has been consumed.
			while (uploadBuffer.ReadIndex < idxPresetsEnd)
			{
				uploadBuffer.GetByte();		// Not expecting any more
				uploadBuffer.GetByte();
				uploadBuffer.GetByte();
				uploadBuffer.GetByte();
			}
			return true;
		}

		//_______________________________________________________________________________________
		bool UnCompileHSCPresets(CompileBuffer uploadBuffer)
		{
			DataView diView;
			DataItem di;
			int newPreset;
			int oldPreset;
			int i = 0;

			diView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIHSC),
				"Logical_ID", DataViewRowState.CurrentRows);
			foreach (DataRowView drv in diView)
			{
				di = new DataItem(drv);
				// HSC presets have no type bytes, so each row's value is read right away in the
				// same little-endian layout.
				newPreset = uploadBuffer.GetByte()
							+ (uploadBuffer.GetByte() << 8)
							+ (uploadBuffer.GetByte() << 16)
							+ (uploadBuffer.GetByte() << 24);
				oldPreset = DataItem.ConvertDataItemValueStringToInt32(
								di.Type, di.SubType,
								Convert.ToString(drv["Initial_Value"]));
				// Unlike the typed presets, a zero here is formatted like any other value instead
				// of being cleared to an empty string.
				if (newPreset != oldPreset)
					drv["Initial_Value"] = DataItem.ConvertInt32ToDataItemValueString(di.Type, di.SubType, newPreset, true, false);
				i++;
			}
			// Skips the empty 4-byte slots up to the HSC limit so the read index ends at the
			// section CRC.
			while (i++ < Cmplr.MaxDataItems[DITypes.DIHSC])
			{	// Skip the unused presets
				uploadBuffer.GetByte();
				uploadBuffer.GetByte();
				uploadBuffer.GetByte();
				uploadBuffer.GetByte();
			}
			return true;
		}

		//_______________________________________________________________________________________
		bool UnCompilePresets(IProject project, CompileBuffer uploadBuffer)
		{
			DataView diView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DIOUTPUT),
				"Logical_ID", DataViewRowState.CurrentRows);
			// The order outputs, timer/counters, HSCs matches CompilePresets; the helpers' return
			// values are ignored because they always return true.
			UnCompileTypedPresets(uploadBuffer, diView, Limits.Max_Outputs);

			diView = new DataView(_Project.ProjectDS.DataItem, "DataType_ID=" + Convert.ToString((short)DITypes.DITMRCNTR),
				"Logical_ID", DataViewRowState.CurrentRows);
			UnCompileTypedPresets(uploadBuffer, diView, Limits.Max_TmrCntrs);

			// The read index now sits on the presets CRC, which UnCompileProject checks next.
			UnCompileHSCPresets(uploadBuffer);

			return true;
		}

		//_______________________________________________________________________________________
		private void DumpFlowcharts(CompileBuffer buffer, string dumpFile)
		{
			
			System.IO.FileInfo fi = new System.IO.FileInfo(dumpFile);
			// Any old dump is deleted first so the new text does not mix with leftover bytes from
			// a longer file.
			fi.Delete();

			byte schema = buffer[0];
			
			using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fi.OpenWrite()))
			{
				// Starts at the recorded Flowcharts section start, so section starts must already
				// be set, as CompileProject does while writing.
				buffer.SeekSection(CompileBuffer.Sections.Flowcharts);	// start at index after all sections are skipped

				// Offsets are printed in lowercase hex with at least 4 digits, right-aligned in 5
				// columns: 418 prints as " 01a2".
				sw.Write(string.Format("{0,5:x4}  ", buffer.ReadIndex));
				int numFlowcharts = buffer[32];
				sw.WriteLine(string.Format("Number of Flowcharts: {0}", numFlowcharts));
				sw.WriteLine(string.Empty);

				for (int i = 0; i < numFlowcharts; i++)
				{
					int localIndex = buffer.ReadIndex;
					sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", buffer.ReadIndex, buffer.ReadIndex - localIndex));
					sw.WriteLine(string.Format("   FC Length: {0} ", numFlowcharts));

					sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", buffer.ReadIndex, buffer.ReadIndex - localIndex));
					// Each chart starts with a 12-byte name, space-padded and trimmed for display.
					byte[] fc_name = new byte[12];
					int k;
					for (k = 0; k < fc_name.Length; k++)
						fc_name[k] = buffer.GetByte();
					ASCIIEncoding ascii = new ASCIIEncoding();
					string name = ascii.GetString(fc_name).TrimEnd();

					sw.WriteLine(string.Format("   FC Name:   {0}", name));

					sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", buffer.ReadIndex, buffer.ReadIndex - localIndex));
					// The chart ID, version and block count take one byte each.
					ushort u_fc_id = buffer.GetByte();
					sw.WriteLine(string.Format("   FC ID:     {0} ", u_fc_id));

					sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", buffer.ReadIndex, buffer.ReadIndex - localIndex));
					byte fc_version = buffer.GetByte();
					sw.WriteLine(string.Format("   FC Ver.:   {0} ", fc_version));

					sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", buffer.ReadIndex, buffer.ReadIndex - localIndex));
					// The block count sets how many block records follow before the chart's 2-byte
					// CRC.
					ushort u_fc_block_count = buffer.GetByte();
					sw.WriteLine(string.Format("   FC # Blks: {0} ", u_fc_block_count));

					for (int j = 0; j < u_fc_block_count; j++)
					{
						sw.WriteLine(string.Format("                Block #: {0} ", j));


						sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", buffer.ReadIndex, buffer.ReadIndex - localIndex));
						byte row = buffer.GetByte();
						byte col = buffer.GetByte();
						// Any bit above the low nibble of the column byte sets the stop flag: 0x13
						// gives stop true and column 3.
						bool stopBit = (col > 0x0f);
						col &= 0x0f;
						BlockAddress ba = new BlockAddress(row, col);

						if (stopBit)
						{
							sw.WriteLine(string.Format("       Cell:   {0} {1}  {2} No @ Bottom ", row, col, ba));
						}
						else
						{
							sw.WriteLine(string.Format("       Cell:   {0} {1}  {2}", row, col, ba));
						}


						sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", buffer.ReadIndex, buffer.ReadIndex - localIndex));
						byte blockSize = buffer.GetByte();
						sw.WriteLine(string.Format("       Length: {0}", blockSize));

						// blockSize includes 2 link bytes. Decision and Compare blocks carry 2
						// more (Yes and No links), so those are taken off the data length.
						int dataSize = blockSize - 2;

						// The block type is judged from the next byte without consuming it, so the
						// data dump below still starts on that byte.
						BlockTypes type = GetBlockTypeFromToken(j, col, buffer.PeekByte());
						if (type == BlockTypes.None)
						{	// Not known, stop dumping
							return;
						}
						if (type == BlockTypes.Decision || type == BlockTypes.Compare)
							dataSize -= 2;

						sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", buffer.ReadIndex, buffer.ReadIndex - localIndex));
						sw.Write(string.Format("       Data:   ", blockSize));
						// For a Decision block of length 8, 8 - 2 - 2 = 4 data bytes are printed,
						// then 2 Yes and 2 No bytes; any other block of length 8 shows 6 data
						// bytes and 2 Out bytes.
						for (int z = 0; z < dataSize; z++)
						{
							sw.Write(string.Format("{0,02:x2} ", buffer.GetByte()));
						}
						sw.WriteLine(string.Format("  ({0})", type));

						sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", buffer.ReadIndex, buffer.ReadIndex - localIndex));
						// Decision and Compare blocks carry two links, Yes and No; all other block
						// types carry one Out link.
						if (type == BlockTypes.Decision || type == BlockTypes.Compare)
						{
							sw.Write(string.Format("       Yes:    ", blockSize));
							sw.Write(string.Format("{0,02:x2} ", buffer.GetByte()));
							sw.WriteLine(string.Format("{0,02:x2} ", buffer.GetByte()));

							sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", buffer.ReadIndex, buffer.ReadIndex - localIndex));
							sw.Write(string.Format("       No:     ", blockSize));
							sw.Write(string.Format("{0,02:x2} ", buffer.GetByte()));
							sw.WriteLine(string.Format("{0,02:x2} ", buffer.GetByte()));
						}
						else
						{
							sw.Write(string.Format("       Out:    ", blockSize));
							sw.Write(string.Format("{0,02:x2} ", buffer.GetByte()));
							sw.WriteLine(string.Format("{0,02:x2} ", buffer.GetByte()));
						}

					}
					// The chart's 2-byte CRC is read to move past it; its value is not printed or
					// checked.
					ushort crcCheck = buffer.GetUInt16();
					sw.WriteLine(string.Empty);
				}
			}
		}

		//_______________________________________________________________________________________
		private BlockTypes GetBlockTypeFromToken(int blockIndex, int col, byte blockToken)
		{
			// The first block of every chart is taken as the Enable block regardless of its token.
			if (blockIndex == 0)
				return BlockTypes.Enable;

			if (blockToken >= 0x40 && blockToken <= 0x5f)
			{
				// Tokens 0x40-0x5f are control blocks in any column.
				return BlockTypes.Control;
			}
			// Tokens 0x70 to 0x75 are compare blocks, e.g. 0x73 gives Compare.
			if (blockToken >= 0x70 && blockToken <= 0x75)
			{
				return BlockTypes.Compare;
			}
			if (blockToken == 0x78)
			{
				return BlockTypes.Move;
			}
			if (blockToken == 0x7a)
			{
				return BlockTypes.Message;
			}
			// 0x7c to 0x7e are wait blocks; 0x79, 0x7b and 0x7f fall through to None.
			if (blockToken >= 0x7c && blockToken <= 0x7e)
			{
				return BlockTypes.Wait;
			}
			// Every token with the high bit set is a decision block.
			if (blockToken >= 0x80 && blockToken <= 0xff)
			{
				return BlockTypes.Decision;
			}
			// Any other value, such as 0x10 or 0x60, gives None, which makes DumpFlowcharts stop.
			return BlockTypes.None;
		}

		//_______________________________________________________________________________________
		private void FromCompileBuffer(NanoConfig config, CompileBuffer compileBuffer, byte binarySchema)
		{
			// Copies the next 125 bytes from the read index, so the buffer advances by that amount
			// whatever the schema.
			byte[] configBuf = new byte[125];
			for (int i = 0; i < configBuf.Length; i++)
				configBuf[i] = compileBuffer.GetByte();

			int index = 0;
			// The schema from the image is passed on, so the configuration is decoded in the
			// layout the image was written with.
			Cmplr.FromByteBuf(config, configBuf, ref index, binarySchema);
		}

		//_______________________________________________________________________________________
		#region IDisposable Members

		public void Dispose()
		{
			// Only the chart compiler is disposed; setting it to null makes a second Dispose call
			// skip it.
			if (_ChartCompiler != null)
			{
				_ChartCompiler.Dispose();
				_ChartCompiler = null;
			}
		}

		#endregion
	}
}
