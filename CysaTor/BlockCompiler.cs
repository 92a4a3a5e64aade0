using System;

using NanoProject;
using NanoProject.Blocks;
using static NanoProject.NanoConfig;
using NanoProject.Rules;

namespace CysaTor
{
	/// <summary>
	/// Compiles flow blocks into firmware data and uncompiles uploaded firmware data back into flow blocks.
	/// </summary>
	internal sealed class BlockCompiler: IDisposable
	{
		private MathRules _MathRules;
		private ComparisonRules _CompareRules;
		private CompileMessageTable _CompileMsgTable;

		internal BlockCompiler(CompileMessageTable compileMsgTable)
		{
			_CompileMsgTable = compileMsgTable;

			_MathRules = new MathRules();
			_CompareRules = new ComparisonRules();
		}

		internal bool CompileBlock(BlockBase block, CompileBuffer compileBuffer)
		{
			bool result = false;
			switch (block.Type)
			{
				case BlockTypes.Control:
					result = CompileControl(block as ControlBlock, compileBuffer);
					break;
				case BlockTypes.Compare:
					result = CompileCompare(block as CompareBlock, compileBuffer);
					break;
				case BlockTypes.Decision:
					result = CompileDecision(block as DecisionBlock, compileBuffer);
					break;
				case BlockTypes.Enable:
					result = CompileEnable(block as EnableBlock, compileBuffer);
					break;
				case BlockTypes.Math:
					result = CompileMath(block as MathBlock, compileBuffer);
					break;
				case BlockTypes.Message:
					result = CompileMessage(block as MessageBlock, compileBuffer);
					break;
				case BlockTypes.Move:
					result = CompileMove(block as MoveBlock, compileBuffer);
					break;
				case BlockTypes.Wait:
					result = CompileWait(block as WaitBlock, compileBuffer);
					break;
				case BlockTypes.RungEnd:
					result = CompileRungEnd(block as RungEndBlock, compileBuffer);
					break;
			}
			return result;
		}

		public bool UncompileBlock(BlockBase block, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			bool result = false;
			switch (block.Type)
			{
				case BlockTypes.Control:
					result = UncompileControl(block as ControlBlock, uploadBuffer, blockLength, destinations);
					break;
				case BlockTypes.Compare:
					result = UncompileCompare(block as CompareBlock, uploadBuffer, blockLength, destinations);
					break;
				case BlockTypes.Decision:
					result = UncompileDecision(block as DecisionBlock, uploadBuffer, blockLength, destinations);
					break;
				case BlockTypes.Enable:
					result = UncompileEnable(block as EnableBlock, uploadBuffer, blockLength, destinations);
					break;
				case BlockTypes.Message:
					result = UncompileMessage(block as MessageBlock, uploadBuffer, blockLength, destinations);
					break;
				case BlockTypes.Move:
					result = UncompileMove(block as MoveBlock, uploadBuffer, blockLength, destinations);
					break;
				case BlockTypes.Wait:
					result = UncompileWait(block as WaitBlock, uploadBuffer, blockLength, destinations);
					break;
				case BlockTypes.RungEnd:
					result = UncompileRungEnd(block as RungEndBlock, uploadBuffer, blockLength, destinations);
					break;
				case BlockTypes.Math:
					result = UncompileMath(block as MathBlock, uploadBuffer, blockLength, destinations);
					break;
			}

			return result;
		}


		private bool CompileEnable(EnableBlock block, CompileBuffer compileBuffer)
		{
			// Make sure there are valid operands for the decision conditions.
			foreach (DecisionItem di in block.Expression.DecisionItems)
			{
				if (di.Operand.IsDeleted)
				{
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_DeletedDataItemInBlock, block);
					return false;
				}

				// Check to see if base supports transitions.  If it does not, generate a warning, but 
				// continue attempting to compile the program.
				if (di.IsTransitionCondition() && !block.FlowChart.Project.Configuration.BaseAllowsTransitions)
				{
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Warning, CysaTor.Resources.Resources.CompileWarning_TransitionsNotSupported, block);
				}
			}

			// hotIndex marks where this block starts, and FinishCompileOneDestination uses it to
			// back-patch the length byte. It must be captured before any bytes of this block are
			// added.
			int hotIndex = compileBuffer.Count;
			CompileOneDestination(block, compileBuffer);

			if (block.Expression.IsEmpty())
			{
				// An empty expression is still written as a single 0x80 byte. UncompileEnable
				// reads 0x80 back as meaning there are no conditions.
				compileBuffer.Add(0x80);
			}
			else
			{
				// For each enabling condition, add the logic value and test condition,
				// as well as the DI code and logical index for each one.
				foreach (DecisionItem item in block.Expression.DecisionItems)
				{
					// Don't compile empty items
					if (item.Operand.DiType != DITypes.DINULL)
					{
						// Generate the logic token that gets anded onto the test condition
						byte opMask = (byte)(item.Operator == DecisionItem.OpTypes.And ? 0x40 : 0);

						// Generate the test condition token
						byte conditionMask = Cmplr.TestConditionToToken[item.Condition];

						// Generate the DI code for this item
						byte diTypeMask = Cmplr.DiTypeToToken[item.Operand.DiType];

						// Fully compose the token
						byte tokenByte = (byte)(0x80 | opMask | conditionMask | diTypeMask);

						compileBuffer.Add(tokenByte);

						// Add the desired DI value.
						compileBuffer.Add((byte)item.Operand.LogicalIndex);
					}
				}
			}
			
			return FinishCompileOneDestination(block, compileBuffer, hotIndex);
		}


		/// <summary>
		/// Uncompile an enable block.  This is called when an entire program is uploaded and a block is extracted.  This
		/// function should size-check the uploaded block to make sure the data is valid.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="uploadBuffer"></param>
		private bool UncompileEnable(EnableBlock block, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			byte curToken;

			block.Expression = new DecisionExpression(block);

			DecisionItem item = block.Expression.DecisionItems[0];

			// Check the first byte.  if it's 0x80 then we don't have to do anything.
			curToken = uploadBuffer.GetByte();
			if (curToken != (byte)0x80)
			{
				// Get the enabling condition (always in first byte)
				item.Condition = (DecisionItem.TestCondition)(((curToken >> 3) & 0x7) + 1);

				// Get the DI type
				item.Operand.DiType = Cmplr.TokenToDiType[curToken & 0x7];

				// Get the logical ID for the DI
				item.Operand.LogicalIndex = uploadBuffer.GetByte();
				DataItem di = block.GetDataItem(item.Operand.DiType, item.Operand.LogicalIndex);
				if (di == null)
				{
					// An index that has no matching data item means the upload data is
					// inconsistent, so uncompiling stops here with an exception rather than
					// leaving a partly filled item.
					throw new Exception("CompareBlock.UnCompile: Invalid second operand index!");
				}

				item.Operand.DiSubType = di.SubType;
			}

			// A length above 4 means a second condition pair follows the first. The And/Or flag is
			// read from the first token, because it joins the first item to the second.
			if (blockLength > 4)
			{
				// There is a second enabling condition.
				item.Operator = (curToken & 0x40) == 0x40 ? DecisionItem.OpTypes.And : DecisionItem.OpTypes.Or;

				item = block.Expression.DecisionItems[1];

				// Get the next byte
				curToken = uploadBuffer.GetByte();

				// Get the enabling condition.
				item.Condition = (DecisionItem.TestCondition)(((curToken >> 3) & 0x7) + 1);

				// Get the DI type
				item.Operand.DiType = Cmplr.TokenToDiType[curToken & 0x7];

				// Get the logical ID for the DI
				item.Operand.LogicalIndex = uploadBuffer.GetByte();
				DataItem di = block.GetDataItem(item.Operand.DiType, item.Operand.LogicalIndex);
				if (di == null)
				{
					throw new Exception("CompareBlock.UnCompile: Invalid second operand index!");
				}

				item.Operand.DiSubType = di.SubType;
			}

			return UncompileOneDestination(block, uploadBuffer, blockLength, destinations);
		}

		/// <summary>
		/// Compile a decision block.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns></returns>
		private bool CompileDecision(DecisionBlock block, CompileBuffer compileBuffer)
		{
			// Make sure there are valid operands for each test condition.
			foreach (DecisionItem di in block.Expression.DecisionItems)
			{
				if (di.Operand.IsDeleted)
				{
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_DeletedDataItemInBlock, block);
					return false;
				}

				// Check to see if base supports transitions.  If it does not, generate a warning, but 
				// continue attempting to compile the program.
				if (di.IsTransitionCondition() && !block.FlowChart.Project.Configuration.BaseAllowsTransitions)
				{
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Warning, CysaTor.Resources.Resources.CompileWarning_TransitionsNotSupported, block);
				}

				// IsHSCOperandValid has already reported its own error message, so this only needs
				// to stop.
				if (!IsHSCOperandValid(block, di.Operand))
				{
					return false;
				}

				// An HSC that resets and continues at its match is done only for a moment, so it may
				// only be tested for a rising done. Any other condition is an error.
				if (di.Operand.DiType == DITypes.DIHSC)
				{
					int hscId = di.Operand.LogicalIndex;
					HighSpeedCounter hsc = block.FlowChart.Project.Configuration.HSC[hscId];
					// HSC is indexed by the operand's logical index. An index outside the
					// configured counters would throw here.
					if (hsc.Match == HSCMatches.ResetContinue && di.Condition != DecisionItem.TestCondition.RISING)
					{
						string errMsg = String.Format(CysaTor.Resources.Resources.CompileError_HSCDecisionResetContinue, hscId);
						_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, errMsg, block); 
						return false;
					}
				}
			}

			// Captured before the header is written so the length byte at hotIndex + 2 can be
			// filled in after both destinations are emitted.
			int hotIndex = compileBuffer.Count;
			CompileTwoDestination(block, compileBuffer);

			// For each decision condition, add the logic value and test condition,
			// as well as the DI code and logical index for each one.
			foreach (DecisionItem item in block.Expression.DecisionItems)
			{
				// Don't compile empty items
				if (item.Operand.DiType != DITypes.DINULL)
				{
					// Generate the logic token that gets anded onto the test condition
					byte opMask = (byte)(item.Operator == DecisionItem.OpTypes.And ? 0x40 : 0);

					// Generate the test condition token
					byte conditionMask = Cmplr.TestConditionToToken[item.Condition];

					// Generate the DI code for this item
					byte diTypeMask = Cmplr.DiTypeToToken[item.Operand.DiType];

					// Finally, fully compose the token
					byte tokenByte = (byte)(0x80 | opMask | conditionMask | diTypeMask);

					compileBuffer.Add(tokenByte);

					// Add the desired DI value.
					if (item.Operand.DiType == DITypes.DIFKEY)
					{
						// Key inputs are encoded as internal flags shifted up by DIFKeyOffset.
						// UncompileDecision relies on that offset to tell keys apart from flags.
						compileBuffer.Add((byte)(item.Operand.LogicalIndex + Cmplr.DIFKeyOffset));
					}
					else
					{
						compileBuffer.Add((byte)item.Operand.LogicalIndex);
					}
				}
			}
			return FinishCompileTwoDestination(block, compileBuffer, hotIndex);
		}

		/// <summary>
		/// Uncompile a decision block.  This is called when an entire program is uploaded and a block is extracted.  This
		/// function should size-check the uploaded block to make sure the data is valid.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="uploadBuffer"></param>
		private bool UncompileDecision(DecisionBlock block, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			block.Expression = new DecisionExpression(block);

			DecisionItem item = block.Expression.DecisionItems[0];

			byte curToken = uploadBuffer.GetByte();

			// Get the enabling condition (always in first byte)
			item.Condition = (DecisionItem.TestCondition)(((curToken >> 3) & 0x7) + 1);

			// Get the DI type
			item.Operand.DiType = Cmplr.TokenToDiType[curToken & 0x7];

			// Get the logical ID for the DI
			item.Operand.LogicalIndex = uploadBuffer.GetByte();

			// Special case: InternalFlag includes Key inputs, so we need to change this back to Key if
			// the operand index is at or above the key offset
			if ((item.Operand.DiType == DITypes.DIFLAG) && (item.Operand.LogicalIndex >= Cmplr.DIFKeyOffset))
			{
				item.Operand.DiType = DITypes.DIFKEY;
				item.Operand.LogicalIndex -= Cmplr.DIFKeyOffset;
			}

			DataItem di = block.GetDataItem(item.Operand);
			if (di == null)
			{
				throw new Exception("CompareBlock.UnCompile: Invalid first operand index!");
			}

			item.Operand.DiSubType = di.SubType;

			// Special case: timer/counters
			if (item.Operand.DiType == DITypes.DITMRCNTR)
			{
				if ((item.Condition == DecisionItem.TestCondition.EnableON)
					|| (item.Condition == DecisionItem.TestCondition.EnableOFF)
					|| (item.Condition == DecisionItem.TestCondition.EnableRISING)
					|| (item.Condition == DecisionItem.TestCondition.EnableFALLING))
				{
					// This comes from an earlier FW version which had no .Checkbox field in the DI.
					// Use the old interpretation.
					item.Operand.TimerField = TCFields.Enable;
				}
				else
				{
					// Else default to the overflow status flag
					item.Operand.TimerField = TCFields.Done;
				}
			}

			// The threshold here is 6, not the 4 used by Enable, because a decision block carries
			// two destinations (4 bytes) instead of one. Above 6 means a second condition pair is
			// present.
			if (blockLength > 6)
			{
				// There is a second enabling condition.
				item.Operator = (curToken & 0x40) == 0x40 ? DecisionItem.OpTypes.And : DecisionItem.OpTypes.Or;

				item = block.Expression.DecisionItems[1];

				// Get the next byte
				curToken = uploadBuffer.GetByte();

				// Get the enabling condition.
				item.Condition = (DecisionItem.TestCondition)(((curToken >> 3) & 0x7) + 1);

				// Get the DI type
				item.Operand.DiType = Cmplr.TokenToDiType[curToken & 0x7];

				// Get the logical ID for the DI
				item.Operand.LogicalIndex = uploadBuffer.GetByte();

				// Special case: InternalFlag includes Key inputs, so we need to change this back to Key if
				// the operand index is at or above the key offset
				if ((item.Operand.DiType == DITypes.DIFLAG) && (item.Operand.LogicalIndex >= Cmplr.DIFKeyOffset))
				{
					item.Operand.DiType = DITypes.DIFKEY;
					item.Operand.LogicalIndex -= Cmplr.DIFKeyOffset;
				}

				di = block.GetDataItem(item.Operand);
				if (di == null)
				{
					throw new Exception("CompareBlock.UnCompile: Invalid second operand index!");
				}

				item.Operand.DiSubType = di.SubType;
			}

			return UncompileTwoDestination(block, uploadBuffer, blockLength, destinations);
		}


		/// <summary>
		/// Compile a compare block.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns></returns>
		private bool CompileCompare(CompareBlock block, CompileBuffer compileBuffer)
		{
			if (block.Expression.FirstOperand.IsDeleted || block.Expression.SecondOperand.IsDeleted)
			{
				_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_DeletedDataItemInBlock, block);
				return false;
			}

			if (!block.Expression.IsValidEx(_CompareRules))
			{
				_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, block.Expression.Errors[0], block);
				return false;
			}

			// This is only a warning, so the block is still compiled even when the configuration
			// has no real-time clock.
			if (block.Expression.FirstOperand.IsCurrentDateTimeDI()
				&& !block.FlowChart.Project.Configuration.HasRealTimeClock())
			{
				_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Warning, CysaTor.Resources.Resources.BlockWarning_NoRTC, block);
			}

			if (!IsHSCOperandValid(block, block.Expression.FirstOperand))
			{
				return false;
			}
			// An IsEven comparison has just one operand, so the second operand is neither checked
			// nor emitted. UncompileCompare applies the same rule when reading.
			if (block.Expression.Operator.Type != CompareOperator.OpTypes.IsEven)
			{
				if (!IsHSCOperandValid(block, block.Expression.SecondOperand))
				{
					return false;
				}
			}

			// Captured before the header is written so the length byte can be back-patched after
			// the operands and destinations.
			int hotIndex = compileBuffer.Count;
			CompileTwoDestination(block, compileBuffer);

			// Now emit the unique part of this block.
			compileBuffer.Add(Cmplr.CompareOperatorToToken[block.Expression.Operator.Type]);

			EmitOperand(compileBuffer, block, block.Expression.FirstOperand);

			if (block.Expression.Operator.Type != CompareOperator.OpTypes.IsEven)
			{
				EmitOperand(compileBuffer, block, block.Expression.SecondOperand);
			}

			return FinishCompileTwoDestination(block, compileBuffer, hotIndex);
		}


		/// <summary>
		/// Check whether the given HSC data item is OK, writing an appropriate message if not.
		/// </summary>
		/// <param name="operand">Operand.</param>
		/// <returns>true if HSC operand is valid.</returns>
		private bool IsHSCOperandValid(BlockBase block, ExpressionOperand operand)
		{
			if (operand.DiType == DITypes.DIHSC)
			{
				int hscId = operand.LogicalIndex;
				HighSpeedCounter hsc = block.FlowChart.Project.Configuration.HSC[hscId];
				if (hsc.Mode == HSCModes.Disabled)
				{
					string errMsg = String.Format(CysaTor.Resources.Resources.CompileError_HSCDisabled, hscId);
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, errMsg, block);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Uncompile a compare block.  This is called when an entire program is uploaded and a block is extracted.  This
		/// function should size-check the uploaded block to make sure the data is valid.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="uploadBuffer"></param>
		private bool UncompileCompare(CompareBlock block, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			block.Expression = new CompareExpression(block);
			ExpressionOperand firstOperand = block.Expression.FirstOperand;
			ExpressionOperand secondOperand = block.Expression.SecondOperand;

			block.Expression.Operator.Type = Cmplr.TokenToCompareOperator[uploadBuffer.GetByte()];

			UncompileOperand(block, uploadBuffer, firstOperand);

			if (block.Expression.Operator.Type != CompareOperator.OpTypes.IsEven)
			{
				UncompileOperand(block, uploadBuffer, secondOperand);
			}

			// NOW uncompile this block's specific data.
			return UncompileTwoDestination(block, uploadBuffer, blockLength, destinations);
		}

		/// <summary>
		/// Compile a one-destination block.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns></returns>
		private bool CompileControl(ControlBlock block, CompileBuffer compileBuffer)
		{
			// Make sure there are valid operands for the control items.
			foreach (ControlItem ctrlItem in block.Expression.ControlItems)
			{
				if (ctrlItem.Operand.IsDeleted)
				{
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_DeletedDataItemInBlock, block);
					return false;
				}
				if (!IsHSCOperandValid(block, ctrlItem.Operand))
				{
					return false;
				}
			}

			int hotIndex = compileBuffer.Count;
			CompileOneDestination(block, compileBuffer);

			// For each control item, add the control action and test condition,
			// as well as the DI code and logical index for each one.
			//
			// Don't do anything for empty items
			foreach (ControlItem item in block.Expression.ControlItems)
			{
				if (item.Operand.DiType != DITypes.DINULL)
				{
					// Generate the control action token
					byte actionMask = Cmplr.ControlActionToToken[item.Action];

					// Generate the DI code for this item
					byte diTypeMask = Cmplr.DiTypeToToken[item.Operand.DiType];

					// Fully compose the token
					byte tokenByte = (byte)(0x40 | actionMask | diTypeMask);

					compileBuffer.Add(tokenByte);

					// Add the desired DI value.
					compileBuffer.Add((byte)item.Operand.LogicalIndex);
				}
			}

			return FinishCompileOneDestination(block, compileBuffer, hotIndex);
		}

		/// <summary>
		/// Uncompile a one-destination block.  This is called when an entire program is uploaded and a block is extracted.  This
		/// function should size-check the uploaded block to make sure the data is valid.
		/// </summary>
		/// <param name="blockBase"></param>
		/// <param name="uploadBuffer"></param>
		private bool UncompileControl(ControlBlock blockBase, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			byte curByte;

			ControlBlock block = blockBase;
			block.Expression = new ControlExpression(blockBase);

			// The block length minus the two destination bytes, divided by two, gives the number
			// of token/index pairs. Example: a length of 6 means 2 entries.
			int entries = (blockLength - 2) / 2;
			for (int entryIndex = 0; entryIndex < entries; entryIndex++)
			{
				ControlItem item = block.Expression.ControlItems[entryIndex];
				ExpressionOperand operand = item.Operand;
				curByte = uploadBuffer.GetByte();
				int diType = (byte)(curByte & 0x7);
				operand.DiType = Cmplr.TokenToDiType[diType];
				int ctrlIndex = uploadBuffer.GetByte();
				operand.LogicalIndex = ctrlIndex;
				DataItem di = block.GetDataItem(operand);
				// This assumes GetDataItem finds the item. A null result here would throw, unlike
				// the explicit checks in UncompileDecision.
				operand.DiSubType = di.SubType;

				// The same three bits map to different actions depending on the operand type and
				// subtype. Input operands get no action.
				int ctrlCode = ((curByte >> 3) & 0x7);
				switch (operand.DiType)
				{
					case DITypes.DIINPUT:
						break;
					case DITypes.DIFLAG:
					case DITypes.DISYSFLAG:
					case DITypes.DIOUTPUT:
						switch (ctrlCode)
						{
							case 0:
								item.Action = ControlItem.ActionTypes.TurnOn;
								break;
							case 1:
								item.Action = ControlItem.ActionTypes.TurnOff;
								break;
							case 2:
								item.Action = ControlItem.ActionTypes.Pulse;
								break;
							case 3:
								item.Action = ControlItem.ActionTypes.Flash;
								break;
						}
						break;
					case DITypes.DITMRCNTR:
						// Counters and timers share a type, and the subtype decides which action
						// table applies. Code 3 is mapped only for timers.
						if (operand.DiSubType == DISubTypes.Counter)
						{
							switch (ctrlCode)
							{
								case 0:
									item.Action = ControlItem.ActionTypes.Increment;
									break;
								case 1:
									item.Action = ControlItem.ActionTypes.Reset;
									break;
								case 2:
									item.Action = ControlItem.ActionTypes.Decrement;
									break;
							}
						}
						else
						{
							switch (ctrlCode)
							{
								case 0:
									item.Action = ControlItem.ActionTypes.Start;
									break;
								case 1:
									item.Action = ControlItem.ActionTypes.Reset;
									break;
								case 2:
									item.Action = ControlItem.ActionTypes.Restart;
									break;
								case 3:
									item.Action = ControlItem.ActionTypes.Stop;
									break;
							}
						}
						break;
					case DITypes.DIHSC:
						switch (ctrlCode)
						{
							case 0:
								item.Action = ControlItem.ActionTypes.Enable;
								break;
							case 1:
								item.Action = ControlItem.ActionTypes.Reset;
								break;
							case 2:
								item.Action = ControlItem.ActionTypes.Disable;
								break;
							case 3:
								item.Action = ControlItem.ActionTypes.Reenable;
								break;
						}
						break;
				}
			}

			return UncompileOneDestination(block, uploadBuffer, blockLength, destinations);
		}


		/// <summary>
		/// Compile a one-destination block.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns></returns>
		private bool CompileMessage(MessageBlock block, CompileBuffer compileBuffer)
		{
			if (block.Expression.Operand.IsDeleted)
			{
				_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_DeletedDataItemInBlock, block);
				return false;
			}

			int hotIndex = compileBuffer.Count;
			CompileOneDestination(block, compileBuffer);

			// Now emit the unique part of this block.
			// Add the token for this block type.
			compileBuffer.Add(0x7A);

			// Need a bogus token to fill in the extra ".Count" byte in the expression
			compileBuffer.Add(Cmplr.DiTypeToToken[NanoProject.DITypes.DIMESSAGE]);

			compileBuffer.Add((byte)block.Expression.Operand.LogicalIndex);

			return FinishCompileOneDestination(block, compileBuffer, hotIndex);
		}

		/// <summary>
		/// Uncompile a one-destination block.  This is called when an entire program is uploaded and a block is extracted.  This
		/// function should size-check the uploaded block to make sure the data is valid.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="uploadBuffer"></param>
		private bool UncompileMessage(MessageBlock block, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			block.Expression = new MessageExpression(block);

			uploadBuffer.GetByte();
			byte diType = uploadBuffer.GetByte();
			// Type values other than 0 leave the operand type unset.
			switch (diType)
			{
				case 0:  // regular message like WP/WN/AN
					block.Expression.Operand.DiType = DITypes.DIMESSAGE;
					break;
			}
			block.Expression.Operand.LogicalIndex = uploadBuffer.GetByte();

			// NOW uncompile this block's specific data.
			return UncompileOneDestination(block, uploadBuffer, blockLength, destinations);
		}


		/// <summary>
		/// Compile a one-destination block.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns></returns>
		public bool CompileMath(MathBlock block, CompileBuffer compileBuffer)
		{
			if (block.Expression.ResultDataItem.IsDeleted
				|| block.Expression.FirstOperand.IsDeleted
				|| block.Expression.SecondOperand.IsDeleted)
			{
				_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_DeletedDataItemInBlock, block);
				return false;
			}

			if (!block.Expression.IsValidEx(_MathRules))
			{
				_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, block.Expression.Errors[0], block);
				return false;
			}

			if (!IsHSCOperandValid(block, block.Expression.FirstOperand))
			{
				return false;
			}
			if (block.Expression.Operator.IsBinary)
			{
				if (!IsHSCOperandValid(block, block.Expression.SecondOperand))
				{
					return false;
				}
			}
			if (!IsHSCOperandValid(block, block.Expression.ResultDataItem))
			{
				return false;
			}

			int hotIndex = compileBuffer.Count;
			CompileOneDestination(block, compileBuffer);

			// Now emit the unique part of this block.
			// Add the token for this block type.
			compileBuffer.Add(0x79);

			EmitOperand(compileBuffer, block, block.Expression.FirstOperand);

			if (block.Expression.Operator.IsBinary)
			{
				EmitOperand(compileBuffer, block, block.Expression.SecondOperand);
			}

			// UncompileMath detects a unary operator by peeking for 0x95 where the second operand
			// would start. The operator token must therefore come after the operands.
			compileBuffer.Add((byte)Cmplr.MathOpToToken[block.Expression.Operator.Type]);

			// Need a bogus token to fill in the extra ".Count" byte in the expression
			compileBuffer.Add(0x81);

			EmitOperand(compileBuffer, block, block.Expression.ResultDataItem);

			return FinishCompileOneDestination(block, compileBuffer, hotIndex);
		}

		/// <summary>
		/// Uncompile a one-destination block.  This is called when an entire program is uploaded and a block is extracted.  This
		/// function should size-check the uploaded block to make sure the data is valid.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="uploadBuffer"></param>
		public bool UncompileMath(MathBlock block, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			block.Expression = new MathExpression(block);

			// Get the block token
			uploadBuffer.GetByte();

			UncompileOperand(block, uploadBuffer, block.Expression.FirstOperand);

			// If the next byte is 0x95, there is no second operand, so the operator is read at
			// once.
			if (uploadBuffer.PeekByte() != 0x95)
			{
				UncompileOperand(block, uploadBuffer, block.Expression.SecondOperand);
			}

			block.Expression.Operator.Type = Cmplr.TokenToMathOp[uploadBuffer.GetByte()];

			// Read (and ignore) the second byte of the operator field.
			uploadBuffer.GetByte();

			UncompileOperand(block, uploadBuffer, block.Expression.ResultDataItem);

			// Timer/counter results are always targets of a value write, so the TCField is forced
			// to Value in place of the Overflow default.
			if ((block.Expression.ResultDataItem.DiType == DITypes.DITMRCNTR) ||
				(block.Expression.ResultDataItem.DiType == DITypes.DIHSC))
			{
				block.Expression.ResultDataItem.TCField = TCFields.Accumulator;
			}

			// NOW uncompile this block's specific data.
			return UncompileOneDestination(block, uploadBuffer, blockLength, destinations);
		}

		/// <summary>
		/// Compile a one-destination block.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns></returns>
		private bool CompileMove(MoveBlock block, CompileBuffer compileBuffer)
		{
			if (block.Expression.OperandFrom.IsDeleted || block.Expression.OperandTo.IsDeleted)
			{
				_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_DeletedDataItemInBlock, block);
				return false;
			}

			if (!IsHSCOperandValid(block, block.Expression.OperandFrom))
			{
				return false;
			}
			if (!IsHSCOperandValid(block, block.Expression.OperandTo))
			{
				return false;
			}

			int hotIndex = compileBuffer.Count;
			CompileOneDestination(block, compileBuffer);

			// Now emit the unique part of this block.
			compileBuffer.Add(0x78);

			EmitOperand(compileBuffer, block, block.Expression.OperandFrom);

			compileBuffer.Add(Cmplr.DiTypeToToken[block.Expression.OperandTo.DiType]);

			int indexValue = block.Expression.OperandTo.LogicalIndex;
			if (block.Expression.OperandTo.DiType == DITypes.DIAOUT)
			{
				// Analog outputs share the Output token, so they are told apart by adding
				// DIAOUTOffset to the index. UncompileOperand reverses this.
				indexValue += Cmplr.DIAOUTOffset;
			}
			compileBuffer.Add((byte)indexValue);

			return FinishCompileOneDestination(block, compileBuffer, hotIndex);
		}

		/// <summary>
		/// Uncompile an operand.  The general idea here is that we need to translate the firmware values
		/// back to our NanoProject values.
		/// </summary>
		/// <param name="uploadBuffer">Uploaded firmware data.</param>
		/// <param name="operand">Operand to be filled in.</param>
		/// <returns>True if successful.</returns>
		private bool UncompileOperand(BlockBase block, CompileBuffer uploadBuffer, ExpressionOperand operand)
		{
			byte[] constBuf = new byte[4];

			byte curByte = uploadBuffer.GetByte();

			// Try to figure out if this is a constant.  These are sent with the type of "Constant,"
			// but the Decision Item operand must be either the current DI constant or a math constant.
			if (Cmplr.TokenToDiType[curByte & 0xf] == DITypes.DICONSTANT)
			{
				operand.DiType = DITypes.DICONSTANT;
			}
			else
			{
				operand.DiType = Cmplr.TokenToDiType[curByte];
			}

			// By default, fill in some values. Sending flashes would not otherwise work because
			// we need to know what toggle rate to use.
			operand.DiSubType = DISubTypes.None;
			operand.TCField = TCFields.Done;

			switch (operand.DiType)
			{
				// Locals
				case DITypes.DIOUTPUT:
				case DITypes.DIHSC:
				case DITypes.DIREGISTER:
				case DITypes.DITMRCNTR:
				case DITypes.DIMESSAGE:
				case DITypes.DIINPUT:
				case DITypes.DIFLAG:
				case DITypes.DIAIN:
					// Get the 2nd byte of the operand.
					operand.LogicalIndex = uploadBuffer.GetByte();
					DataItem di = new DataItem(block.FlowChart.Project, operand.LogicalID);
					operand.DiSubType = di.SubType;

					// Special case:  AOUTs and outputs use the same mask in the token.
					if ((operand.DiType == DITypes.DIOUTPUT) && (operand.LogicalIndex >= Cmplr.DIAOUTOffset))
					{
						operand.DiType = DITypes.DIAOUT;
						operand.LogicalIndex -= Cmplr.DIAOUTOffset;
					}
					// Keys share the flag token the same way, above DIFKeyOffset.
					else if ((operand.DiType == DITypes.DIFLAG) && (operand.LogicalIndex >= Cmplr.DIFKeyOffset))
					{
						operand.DiType = DITypes.DIFKEY;
						operand.LogicalIndex -= Cmplr.DIFKeyOffset;
					}
					break;

				case DITypes.DICONSTANT:
					constBuf[0] = uploadBuffer.GetByte();
					constBuf[1] = uploadBuffer.GetByte();
					constBuf[2] = uploadBuffer.GetByte();
					constBuf[3] = uploadBuffer.GetByte();
					// The four little-endian value bytes and the full token byte together rebuild
					// the constant.
					operand.SetConstantValue(Cmplr.TokenToMathConstant[curByte], constBuf);
					break;

				case DITypes.DICURRENTDATE:
					operand.DiSubType = DISubTypes.Date;
					break;
				case DITypes.DICURRENTTIME:
					operand.DiSubType = DISubTypes.Time;
					break;
				case DITypes.DICURRENTDOW:
					operand.DiSubType = DISubTypes.DayOfWeek;
					break;
				case DITypes.DICURRENTDOM:
				case DITypes.DICURRENTDOY:
					operand.DiSubType = DISubTypes.Integer;
					break;

				// An unknown operand token stops the upload with an exception instead of producing
				// a half-filled operand.
				default:
					throw new Exception("CompareBlock.UnCompile: Invalid operand type!");
			}

			return true;
		}


		/// <summary>
		/// Uncompile a one-destination block.  This is called when an entire program is uploaded and a block is extracted.  This
		/// function should size-check the uploaded block to make sure the data is valid.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="uploadBuffer"></param>
		private bool UncompileMove(MoveBlock block, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			block.Expression = new MoveExpression(block);
			ExpressionOperand operandFrom = block.Expression.OperandFrom;
			ExpressionOperand operandTo = block.Expression.OperandTo;

			// Skip over the block token
			uploadBuffer.GetByte();

			UncompileOperand(block, uploadBuffer, operandFrom);
			UncompileOperand(block, uploadBuffer, operandTo);

			// The move target is written to, so timer and counter destinations are read back as
			// the Value field.
			if ((operandTo.DiType == DITypes.DITMRCNTR) || (operandTo.DiType == DITypes.DIHSC))
			{
				operandTo.TCField = TCFields.Accumulator;
			}

			// NOW uncompile this block's specific data.
			return UncompileOneDestination(block, uploadBuffer, blockLength, destinations);
		}

		/// <summary>
		/// Compile a one-destination block.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns></returns>
		private bool CompileRungEnd(RungEndBlock block, CompileBuffer compileBuffer)
		{
			// Make sure there are valid operands for the decision conditions.
			foreach (ControlItem ctrlItem in block.Expression.ControlItems)
			{
				if (ctrlItem.Operand.IsDeleted)
				{
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_DeletedDataItemInBlock, block);
					return false;
				}
			}

			int hotIndex = compileBuffer.Count;
			CompileOneDestination(block, compileBuffer);

			// An empty rung end still emits one control pair, 0x40 and 0, so the block is never
			// shorter than one entry.
			if (block.Expression.IsEmpty())
			{
				// Add an empty expression.
				compileBuffer.Add(0x40);
				compileBuffer.Add(0);
			}
			else
			{
				// For each control item, add the control action and test condition,
				// as well as the DI code and logical index for each one.
				foreach (ControlItem ctrlItem in block.Expression.ControlItems)
				{
					// Don't do anything for empty items
					if (ctrlItem.Operand.DiType != DITypes.DINULL)
					{
						// Generate the control action token
						byte actionMask = Cmplr.ControlActionToToken[ctrlItem.Action];

						// Generate the DI code for this item
						byte diTypeMask = Cmplr.DiTypeToToken[ctrlItem.Operand.DiType];

						// Fully compose the token
						byte tokenByte = (byte)(0x40 | actionMask | diTypeMask);

						compileBuffer.Add(tokenByte);

						// Add the desired DI value.
						compileBuffer.Add((byte)ctrlItem.Operand.LogicalIndex);
					}
				}
			}

			return FinishCompileOneDestination(block, compileBuffer, hotIndex);
		}

		/// <summary>
		/// Uncompile a one-destination block.  This is called when an entire program is uploaded and a block is extracted.  This
		/// function should size-check the uploaded block to make sure the data is valid.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="uploadBuffer"></param>
		private bool UncompileRungEnd(RungEndBlock block, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			byte curByte;

			block.Expression = new ControlExpression(block);

			// This works the same way as UncompileControl: the length minus two destination bytes
			// gives the number of pairs.
			int entries = (blockLength - 2) / 2;
			for (int entryIndex = 0; entryIndex < entries; entryIndex++)
			{
				ControlItem item = block.Expression.ControlItems[entryIndex];
				ExpressionOperand operand = item.Operand;
				curByte = uploadBuffer.GetByte();
				int diType = (byte)(curByte & 0x7);
				operand.DiType = Cmplr.TokenToDiType[diType];
				int logIndex = uploadBuffer.GetByte();
				operand.LogicalIndex = logIndex;
				DataItem di = block.GetDataItem(operand);
				operand.DiSubType = di.SubType;

				int ctrlCode = ((curByte >> 3) & 0x7);
				switch (operand.DiType)
				{
					case DITypes.DIINPUT:
						break;
					case DITypes.DIFLAG:
					case DITypes.DISYSFLAG:
					case DITypes.DIOUTPUT:
						switch (ctrlCode)
						{
							case 0:
								item.Action = ControlItem.ActionTypes.TurnOn;
								break;
							case 1:
								item.Action = ControlItem.ActionTypes.TurnOff;
								break;
							case 2:
								item.Action = ControlItem.ActionTypes.Pulse;
								break;
							case 3:
								item.Action = ControlItem.ActionTypes.Flash;
								break;
						}
						break;
					case DITypes.DITMRCNTR:
						if (operand.DiSubType == DISubTypes.Counter)
						{
							switch (ctrlCode)
							{
								case 0:
									item.Action = ControlItem.ActionTypes.Increment;
									break;
								case 1:
									item.Action = ControlItem.ActionTypes.Reset;
									break;
								case 2:
									item.Action = ControlItem.ActionTypes.Decrement;
									break;
							}
						}
						else
						{
							switch (ctrlCode)
							{
								case 0:
									item.Action = ControlItem.ActionTypes.Start;
									break;
								case 1:
									item.Action = ControlItem.ActionTypes.Reset;
									break;
								case 2:
									item.Action = ControlItem.ActionTypes.Restart;
									break;
								case 3:
									item.Action = ControlItem.ActionTypes.Stop;
									break;
							}
						}
						break;
					case DITypes.DIHSC:
						switch (ctrlCode)
						{
							case 0:
								item.Action = ControlItem.ActionTypes.Enable;
								break;
							case 1:
								item.Action = ControlItem.ActionTypes.Reset;
								break;
							case 2:
								item.Action = ControlItem.ActionTypes.Disable;
								break;
							case 3:
								item.Action = ControlItem.ActionTypes.Reenable;
								break;
						}
						break;
				}
			}

			return UncompileOneDestination(block, uploadBuffer, blockLength, destinations);
		}

		/// <summary>
		/// Compile a one-destination block.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns></returns>
		private bool CompileWait(WaitBlock block, CompileBuffer compileBuffer)
		{
			int hotIndex = compileBuffer.Count;
			CompileOneDestination(block, compileBuffer);

			ExpressionOperand operand = block.Expression.WaitTimeOperand;

			// Any other operand type, or a constant of another subtype, emits only the header and
			// destination.
			switch (operand.DiType)
			{
				case DITypes.DICONSTANT:
					// Constant wait
					switch (operand.DiSubType)
					{
						// The opcode byte tells the firmware how to read the following value: 0x7D
						// for hrs/min/sec and 0x7C for milliseconds. Four little-endian bytes
						// follow in both cases.
						case DISubTypes.HrsMinSec:
							compileBuffer.Add(0x7D);
							int hmsValue = operand.GetHrsMinSecValue();
							for (int i = 0; i < 4; i++)
							{
								// Least significant byte first. Example: 0x00012C becomes 2C 01 00
								// 00.
								compileBuffer.Add((byte)(hmsValue & 0xFF));
								hmsValue >>= 8;
							}
							break;
						case DISubTypes.MSec:
							{
								compileBuffer.Add(0x7C);
								int msValue = operand.GetMSecValue();
								for (int i = 0; i < 4; i++)
								{
									compileBuffer.Add((byte)(msValue & 0xFF));
									msValue >>= 8;
								}
								break;
							}
					}
					break;

				case DITypes.DIREGISTER:
					// DI wait
					if (operand.IsDeleted)
					{
						_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_DeletedDataItemInBlock, block);
						return false;
					}

					// Length 5 bytes
					compileBuffer.Add(0x7E);

					// Token for the DI type
					compileBuffer.Add(Cmplr.DiTypeToToken[operand.DiType]);

					// DI index
					compileBuffer.Add((byte)operand.LogicalIndex);

					// Set current value to zero initially, the firmware will initialize this when it runs the program
					// The rungs initialize the field as well, but we don't have to extend the length of each rung by
					// 2 bytes for an operand that is only used in one block.
					compileBuffer.Add(0);
					compileBuffer.Add(0);
					break;
			}

			return FinishCompileOneDestination(block, compileBuffer, hotIndex);
		}

		/// <summary>
		/// Uncompile a one-destination block.  This is called when an entire program is uploaded and a block is extracted.  This
		/// function should size-check the uploaded block to make sure the data is valid.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="uploadBuffer"></param>
		private bool UncompileWait(WaitBlock block, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			block.Expression = new WaitExpression(block);

			// Every wait form is followed by exactly four bytes, so they are read before the
			// opcode is examined.
			byte curByte = uploadBuffer.GetByte();

			byte[] opBytes = new byte[4];
			opBytes[0] = uploadBuffer.GetByte();
			opBytes[1] = uploadBuffer.GetByte();
			opBytes[2] = uploadBuffer.GetByte();
			opBytes[3] = uploadBuffer.GetByte();

			// An unknown opcode leaves the wait operand unset, while the four bytes are still
			// consumed.
			switch(curByte)
			{
				// Little-endian hrs/min/sec
				case 0x7D:
					block.Expression.WaitTimeOperand.DiType = DITypes.DICONSTANT;
					block.Expression.WaitTimeOperand.DiSubType = DISubTypes.HrsMinSec;
					block.Expression.WaitTimeOperand.SetHrsMinSecValue(opBytes);
					break;

				// Little-endian msec
				case 0x7C:
					block.Expression.WaitTimeOperand.DiType = DITypes.DICONSTANT;
					block.Expression.WaitTimeOperand.DiSubType = DISubTypes.MSec;
					block.Expression.WaitTimeOperand.SetMSecValue(opBytes);
					break;

				// Wait for DI
				case 0x7E:
					// Now have the destination
					block.Expression.WaitTimeOperand.DiType = Cmplr.TokenToDiType[opBytes[0]];
					// Bytes 2 and 3 hold a runtime value, and they are read here but not used.
					block.Expression.WaitTimeOperand.LogicalIndex = opBytes[1];
					// Don't care about the last two bytes, which have the internal firmware current value.
					DataItem di = block.GetDataItem(block.Expression.WaitTimeOperand);
					block.Expression.WaitTimeOperand.DiSubType = di.SubType;
					break;
			}

			return UncompileOneDestination(block, uploadBuffer, blockLength, destinations);
		}


		/// <summary>
		/// Compile a one-destination block.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns></returns>
		private bool CompileOneDestination(BlockBase block, CompileBuffer compileBuffer)
		{
			return CompileBlockBase(block, compileBuffer);
		}

		/// <summary>
		/// Finish "compiling" a one-destination block that was started with CompileOneDestination.
		/// This has to happen after compiling all the block-derived classes.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns>True if program compiled OK within the one-destination block.</returns>
		private bool FinishCompileOneDestination(BlockBase block, CompileBuffer compileBuffer, int startIndex)
		{
			bool hadError = false;
			Connection primaryConn = block.Connections[0];

			// All blocks must at least have the Out connection.
			if (primaryConn.DestBlock != null)
			{
				// Emit the destination
				compileBuffer.Add((byte)primaryConn.DestBlock.Row);
				compileBuffer.Add((byte)primaryConn.DestBlock.Col);
			}
			else
			{
				_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_MissingDestination, block);
				// When the destination is missing, two filler bytes keep the block length and
				// layout the same as a complete block. The error is reported, and the false return
				// tells the caller that the compile failed.
				compileBuffer.Add(0x55);
				compileBuffer.Add(0xAA);
				hadError = true;
			}

			// Back up and fill in the number of bytes
			FinishCompileBlockBase(block, compileBuffer, startIndex);

			return !hadError;
		}


		/// <summary>
		/// Uncompile a one-destination block.  This is called when an entire program is uploaded and a block is extracted.  This
		/// function should size-check the uploaded block to make sure the data is valid.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="uploadBuffer"></param>
		private bool UncompileOneDestination(BlockBase blockBase, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			// Reads the row and column of the single destination, in the same order
			// FinishCompileOneDestination writes them.
			destinations[0] = uploadBuffer.GetByte();
			destinations[1] = uploadBuffer.GetByte();

			// One-destination blocks have no second destination, so 0xFF marks slots 2 and 3 as
			// unused for the caller.
			destinations[2] = 0xFF;
			destinations[3] = 0xFF;

			return UncompileBlockBase(blockBase, uploadBuffer, blockLength, destinations);
		}


		/// <summary>
		/// Compile a two-destination block.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns></returns>
		private bool CompileTwoDestination(TwoDestinationBlock block, CompileBuffer compileBuffer)
		{
			// Writes row, column and a zero offset placeholder. The caller records hotIndex before
			// this call so the placeholder can be found again at hotIndex + 2.
			CompileBlockBase(block, compileBuffer);
			Connection primaryConn = block.Connections[0];
			if (primaryConn.Type == ConnectionTypes.No)
			{
				// Sets bit 4 of the column byte, the second-to-last byte so far, when the Yes and
				// No connections are swapped. ChartCompiler.Uncompile swaps them back on this bit.
				compileBuffer[compileBuffer.Count - 2] = (byte)(block.Col + 0x10);
			}
			return true;
		}

		/// <summary>
		/// Finish "compiling" a two-destination block that was started with CompileTwoDestination.
		/// This has to happen after compiling all the block-derived classes.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="compileBuffer"></param>
		/// <returns>True if program compiled OK within the two-destination block.</returns>
		private bool FinishCompileTwoDestination(TwoDestinationBlock block, CompileBuffer compileBuffer, int startIndex)
		{
			bool hadError = false;

			// Locate the yes connection
			Connection yesConn = block.Connections.Find(Connections.YesConnection);
			if (yesConn == null)
			{
				throw new Exception("TwoDestinationBlock.FinishCompile: Internal Error - 'Yes' connection not found");
			}

			// Found it - Now check if it has a destination
			BlockBase destBlock = yesConn.DestBlock;
			if (destBlock != null)
			{
				// Emit the 'Yes' destination
				compileBuffer.Add((byte)destBlock.Address.Row);
				compileBuffer.Add((byte)destBlock.Address.Col);
			}
			else
			{
				_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_MissingYesDestination, block);

				// We don't have a destination, but go ahead and compile the rest of the program anyway.
				compileBuffer.Add(0xAA);
				compileBuffer.Add(0xAA);
				hadError = true;
			}


			// Locate the no connection
			Connection noConn = block.Connections.Find(Connections.NoConnection);
			if (noConn == null)
			{
				throw new Exception("TwoDestinationBlock.FinishCompile: Internal Error - 'No' connection not found");
			}

			// Found it - Now check if it has a destination
			destBlock = noConn.DestBlock;
			if (destBlock != null)
			{
				// Emit the 'No' destination
				compileBuffer.Add((byte)destBlock.Address.Row);
				compileBuffer.Add((byte)destBlock.Address.Col);
			}
			else
			{
				_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Error, CysaTor.Resources.Resources.CompileError_MissingNoDestination, block);

				// We don't have a destination, but go ahead and compile the rest of the program anyway.
				compileBuffer.Add(0xAA);
				compileBuffer.Add(0xAA);
				hadError = true;
			}

			// Back up and fill in the number of bytes
			FinishCompileBlockBase(block, compileBuffer, startIndex);

			return !hadError;
		}

		/// <summary>
		/// Uncompile a two-destination block.  This is called when an entire program is uploaded and a block is extracted.  This
		/// function should size-check the uploaded block to make sure the data is valid.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="uploadBuffer"></param>
		private bool UncompileTwoDestination(TwoDestinationBlock block, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			// Reads the Yes row and column, then the No row and column, matching the order
			// FinishCompileTwoDestination writes them.
			destinations[0] = uploadBuffer.GetByte();
			destinations[1] = uploadBuffer.GetByte();
			destinations[2] = uploadBuffer.GetByte();
			destinations[3] = uploadBuffer.GetByte();

			return UncompileBlockBase(block, uploadBuffer, blockLength, destinations);
		}

		/// <summary>
		/// All blocks have a block location, an offset for the next block, and a block type.
		/// </summary>
		/// <param name="block">FlowBlock to be compiled</param>
		/// <param name="compileBuffer">Compiled block buffer</param>
		/// <returns>True if compiled OK.</returns>
		private bool CompileBlockBase(BlockBase block, CompileBuffer compileBuffer)
		{
			// Add the block coordinates
			compileBuffer.Add((byte)block.Row);
			// The third byte is a placeholder for the next-block offset, and
			// FinishCompileBlockBase fills it in later.
			compileBuffer.Add((byte)block.Col);

			// Add space for the next block offset
			compileBuffer.Add(0);

			return true;
		}

		/// <summary>
		/// Finish compiling a base block.  This performs the following:
		///		* Fills in the next-block offset
		/// </summary>
		/// <param name="block">The flowblock being compiled.</param>
		/// <param name="compileBuffer">The buffer containing the compiled block.</param>
		/// <returns>True if compiled OK.</returns>
		private bool FinishCompileBlockBase(BlockBase block, CompileBuffer compileBuffer, int startIndex)
		{
			int index = startIndex + 2;
			// Stores the count of bytes that follow the offset byte itself. Example: a block
			// started at index 10 whose buffer now holds 21 bytes has its offset byte at index 12
			// and gets 21 - 12 - 1 = 8.
			compileBuffer[index] = (byte)((compileBuffer.Count - index) - 1);

			return true;
		}

		/// <summary>
		/// Does nothing for now.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="uploadBuffer"></param>
		private bool UncompileBlockBase(BlockBase blockBase, CompileBuffer uploadBuffer, int blockLength, byte[] destinations)
		{
			// The block base class contains nothing, but if overriden, need to read in the data here.
			return true;
		}

		/// <summary>
		/// Emit the operand for a given block type.
		/// </summary>
		/// <param name="compileBuffer"></param>
		/// <param name="operand"></param>
		private void EmitOperand(CompileBuffer compileBuffer, BlockBase block, ExpressionOperand operand)
		{
			if (operand.DiType == DITypes.DICONSTANT)
			{
				EmitOperandConstant(compileBuffer, operand);
			}
			else
			{
				// Compile the DI token
				compileBuffer.Add(Cmplr.DiTypeToToken[operand.DiType]);

				// Only real data items carry an index byte. Date and time values emit just the
				// type token.
				if (operand.IsRealDI())
				{
					if (operand.DiType == DITypes.DIAOUT)
					{
						// Analog outputs and keys have offsets added to their indexes, because
						// they share tokens with outputs and internal flags.
						compileBuffer.Add((byte)(operand.LogicalIndex + Cmplr.DIAOUTOffset));
					}
					else if (operand.DiType == DITypes.DIFKEY)
					{
						compileBuffer.Add((byte)(operand.LogicalIndex + Cmplr.DIFKeyOffset));
					}
					else
					{
						compileBuffer.Add((byte)operand.LogicalIndex);
					}
				}
				else if (operand.IsCurrentDateTimeDI() && !block.FlowChart.Project.Configuration.HasRealTimeClock())
				{
					_CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, CompileMessageTable.MsgLevels.Warning, CysaTor.Resources.Resources.BlockWarning_NoRTC, block);
				}
			}
		}

		/// <summary>
		/// Emit the operand constant for a given operand.
		/// </summary>
		/// <param name="compileBuffer"></param>
		/// <param name="operand"></param>
		private void EmitOperandConstant(CompileBuffer compileBuffer, ExpressionOperand operand)
		{
			// Compile the same constant token for all applications.
			compileBuffer.Add(Cmplr.MathConstantToToken[operand.DiSubType]);

			switch (operand.DiSubType)
			{
				case DISubTypes.Integer:
					int intValue = operand.GetIntegerValue();
					for (int i = 0; i < 4; i++)
					{
						compileBuffer.Add((byte)(intValue & 0xFF));
						intValue >>= 8;
					}
					break;
				case DISubTypes.Date:
					{
						DateTime dt = operand.GetDateTimeValue();

						// A byte of 0xFF marks a field as ignored. Each date or time constant is
						// padded to four bytes with a trailing zero.
						if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Day))
						{
							compileBuffer.Add(0xff);
						}
						else
						{
							compileBuffer.Add((byte)dt.Day);
						}

						if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Month))
						{
							compileBuffer.Add(0xff);
						}
						else
						{
							compileBuffer.Add((byte)dt.Month);
						}

						if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Year))
						{
							compileBuffer.Add(0xff);
						}
						else
						{
							// The year is stored relative to 2000. Example: 2023 becomes 23.
							compileBuffer.Add((byte)(dt.Year - 2000));
						}
						compileBuffer.Add(0);
					}
					break;
				case DISubTypes.Time:
					{
						DateTime dt = operand.GetDateTimeValue();

						if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Second))
						{
							compileBuffer.Add(0xff);
						}
						else
						{
							compileBuffer.Add((byte)dt.Second);
						}

						if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Minute))
						{
							compileBuffer.Add(0xff);
						}
						else
						{
							compileBuffer.Add((byte)dt.Minute);
						}

						if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Hour))
						{
							compileBuffer.Add(0xff);
						}
						else
						{
							compileBuffer.Add((byte)dt.Hour);
						}
						compileBuffer.Add(0);
					}
					break;
				case DISubTypes.DayOfWeek:
					{
						// The day mask takes one byte and is padded to the usual four-byte
						// constant width.
						int dayMask = operand.GetDayOfWeekValue();
						compileBuffer.Add((byte)dayMask);
						compileBuffer.Add(0);
						compileBuffer.Add(0);
						compileBuffer.Add(0);
					}
					break;
				case DISubTypes.HrsMinSec:
					int hmsValue = operand.GetHrsMinSecValue();
					for (int i = 0; i < 4; i++)
					{
						// Little-endian
						compileBuffer.Add((byte)(hmsValue & 0xFF));
						hmsValue >>= 8;
					}
					break;
				case DISubTypes.MSec:
					int msValue = operand.GetMSecValue();
					for (int i = 0; i < 4; i++)
					{
						// Little-endian
						compileBuffer.Add((byte)(msValue & 0xFF));
						msValue >>= 8;
					}
					break;
			}

		}

		/// <summary>
		/// Debugging routine - format resulting block data in a human-readable fashion.
		/// </summary>
		/// <param name="index"></param>
		private void DebugDumpBlockBase(CompileBuffer buffer, int index, int destSize)
		{
			// The byte at index + 2 is the length written by FinishCompileBlockBase. At most 10
			// payload bytes, excluding destinations, are formatted.
			int blockSize = buffer.ByteBuffer[index + 2];
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat("[{0,2},{1,2}]  {2,2}  ", buffer.ByteBuffer[index], buffer.ByteBuffer[index + 1], blockSize);

			for (int i = 0; i < 10; i++)
			{
				if (i < blockSize - destSize)
				{
					sb.AppendFormat("{0,2:x} ", buffer.ByteBuffer[index + 3 + i]);
				}
				else
				{
					sb.Append("   ");
				}
			}
		}

		/// <summary>
		/// Debugging routine - format resulting block data in a human-readable fashion.
		/// </summary>
		/// <param name="index"></param>
		private void DebugDumpOneDestination(CompileBuffer buffer, int index)
		{
			DebugDumpBlockBase(buffer, index, 2);

			int blockSize = buffer.ByteBuffer[index + 2];
		}

		/// <summary>
		/// Debugging routine - format resulting block data in a human-readable fashion.
		/// </summary>
		/// <param name="index"></param>
		private void DebugDumpTwoDestination(CompileBuffer buffer, int index)
		{
			DebugDumpBlockBase(buffer, index, 4);

			int blockSize = buffer.ByteBuffer[index + 2];
		}

		/// <summary>
		/// Dispose of resources
		/// </summary>
		public void Dispose()
		{
			// Both rule sets are set to null after disposal, so calling Dispose twice is harmless.
			if (_MathRules != null)
			{
				_MathRules.Dispose();
				_MathRules = null;
			}
			if (_CompareRules != null)
			{
				_CompareRules.Dispose();
				_CompareRules = null;
			}
		}
	}
}
