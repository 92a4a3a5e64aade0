using System;

using Utilities;
using NanoProject.UI.LogicEditor;
using NanoProject.Blocks;


namespace NanoProject.UI.Commands
{
    /// <summary>
    /// This is necessary so the Parameter used with this CommandType can be encapsulated
    /// </summary>
    public class DropRungElementParameter : LadderParameter
    {
        //This is the Simple Members

        public BlockTypes Type;
        public BlockAddress Address;
        public Directions Direction;
        public bool DropAsDelete;

        /// <summary>
        /// This is the default constructor required by the invoker before creating this Command.
        /// </summary>
        public DropRungElementParameter()
            : base()
        {
        }

        /// <summary>
        /// This is the initial constructor to create this command for use by the invoker
        /// </summary>
        /// <param name="le"></param>
        /// <param name="type"></param>
        /// <param name="address"></param>
        /// <param name="direction"></param>
        /// <param name="dropAsDelete"></param>
        public DropRungElementParameter(
            FrmLogicEditorBase le,
            BlockTypes type,
            BlockAddress address,
            Directions direction,
            bool dropAsDelete
        )
            : base(le)
        {
            Type = type;
            Address = address;
            Direction = direction;
            DropAsDelete = dropAsDelete;
        }

        /// <summary>
        /// This is the required constructor with a simple string
        /// </summary>
        /// <param name="paramStr"></param>
        public DropRungElementParameter(string paramStr)
        {
            // Only the chart name and the four drop members are filled in here; the editor
            // reference is not set by parsing.
            Parse(paramStr);
        }

        /// <summary>
        /// This is used to Parse the simple string back to its members
        /// </summary>
        /// <param name="paramStr"></param>
        public override void Parse(string paramStr)
        {
            // The string is split on '|' with no escaping, so no member may contain a bar; fewer
            // than five members throws IndexOutOfRangeException.
            string[] members = paramStr.Split('|');

            // Members are read by position, not by key, so this order must match the order written
            // by ToString.
            ChartName = ParseChartName(members[0]);
            Type = ParseBlockType(members[1]);
            Address = ParseBlockAddress(members[2]);
            Direction = ParseDirection(members[3]);
            DropAsDelete = ParseDropAsDelete(members[4]);
        }

        /// <summary>
        /// Takes everything after the first '=', so "DropAsDelete=True" gives true; a value that is
        /// not True or False throws FormatException.
        /// </summary>
        private bool ParseDropAsDelete(string str)
        {
            // Trim returns a new string and its result is discarded here, so surrounding spaces
            // reach bool.Parse, which accepts leading and trailing white space.
            str.Trim();
            // Skips DropAsDelete=
            return bool.Parse(str.Substring(str.IndexOf('=') + 1));
        }

        /// <summary>
        /// This returns how this command stores itself as a string 
        /// </summary>
        public override string ToString()
        {
            // This text is what Parse reads back; any change to the separators or the order of the
            // fields must be made in Parse as well.
            return string.Format(
                "Chart='{0}'|Type={1}|Address={2}|Direction={3}|DropAsDelete={4}",
                ChartName,
                Type,
                Address,
                Direction,
                DropAsDelete
            );
        }
    }

    /// <summary>
    /// This class does the work of this Command using the encapsulated Parameter in conjuction with the invoker
    /// </summary>
    public class DropRungElementCommand : NavigatorCommand<DropRungElementParameter>
    {
        /// <summary>
        /// This is the constructor required to initiate the Command for use
        /// </summary>
        /// <param name="parameter"></param>
        public DropRungElementCommand(DropRungElementParameter parameter)
            : base(parameter)
        {
        }
        /// <summary>
        /// This performs the work of dropping a Ladder Logic onto an editor
        /// </summary>
        public override bool Execute()
        {
            // The result of the editor's drop is passed straight back as the command's success.
            return Parameter.LogicEditor.Command_RungElementDrop(
                Parameter.Type,
                Parameter.Address,
                Parameter.Direction,
                Parameter.DropAsDelete
            );
        }

        /// <summary>
        /// This is the complete string representation of the command
        /// </summary>
        public override string ToString()
        {
            // The command name comes from the enum's ToString, so renaming RungElementDrop changes
            // the stored command text.
            return string.Format("ACmd.LogicEditor.{0}({1})", LogicEditorCommands.RungElementDrop, Parameter.ToString());
        }
    }
}
