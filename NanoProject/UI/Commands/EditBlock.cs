/*
 * Holds one block edit: chart name, block type, address, and the expression before and after the
 * edit. It has a '|'-separated text form that ToString writes and Parse reads back in the same
 * field order. The command carries this parameter and carries it out by asking the logic editor to
 * apply the after expression at the address.
 */
#region Using Directives
using System;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;
using Utilities;
#endregion

namespace NanoProject.UI.Commands
{
	public class EditBlockParameter : LadderParameter
	{
		public BlockTypes Type;
		public BlockAddress Address;
		public string PreExpression;
		public string PostExpression;
    
		public EditBlockParameter() : base() { }

		public EditBlockParameter(FrmLogicEditorBase le, BlockTypes type, BlockAddress address, string preExprStr, string postExprStr) : base(le)
		{
			Type = type;
			Address = address;
			PreExpression = preExprStr;
			PostExpression = postExprStr;
		}

		public EditBlockParameter(string paramStr) 
		{ 
			this.Parse(paramStr); 
		}
      
		public override void Parse(string paramStr)
		{
			// Expects at least five fields in the order chart, type, address, before, after; fewer
			// throws IndexOutOfRangeException, so no value may itself contain '|'.
			string[] strList = paramStr.Split('|');
			this.ChartName = LadderParameter.ParseChartName(strList[0]);
			this.Type = LadderParameter.ParseBlockType(strList[1]);
			this.Address = LadderParameter.ParseBlockAddress(strList[2]);
			this.PreExpression = LadderParameter.ParseExpression(strList[3]);
			this.PostExpression = LadderParameter.ParseExpression(strList[4]);
		}
        
		public override string ToString() 
		{ 
			// Each field carries its label, such as Chart='...', and this labelled text is what
			// the LadderParameter parse helpers receive.
			return String.Format("Chart='{0}'|Type={1}|Address={2}|Before={3}|After={4}", ChartName, Type, Address, PreExpression, PostExpression);
		}
	}


	public class EditBlockCommand : NavigatorCommand<EditBlockParameter>
	{     
		public EditBlockCommand(EditBlockParameter parameter) : base (parameter)
		{
		}

		public override bool Execute() 
		{ 
			// Only the address and the after expression are passed; the editor's result becomes
			// the command's result.
			return this.Parameter.LogicEditor.Command_BlockEdit(this.Parameter.Address, this.Parameter.PostExpression); 
		}
			
		public override string ToString()
		{
			// Renders as a call-like string built from the BlockEdit command name and the
			// parameter text.
			return String.Format("ACmd.LogicEditor.{0}({1})", LogicEditorCommands.BlockEdit, this.Parameter.ToString());
		}
	}
}
