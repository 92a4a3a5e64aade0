/*
 * Defines the abstract base for every flowchart block. It holds a block's grid address, type,
 * number, expression text and parsed expression, and its list of outgoing connections. The setters
 * for type, number, height, title, row, column and expression text raise the shared ChangesMade
 * flag only when the value actually differs. Each instance takes a unique UBID from a static
 * counter when it is built. Copying happens in two steps: a copy constructor or CopyFrom
 * duplicates the plain data, then CopyConnectionsFrom rebuilds connections against the target
 * flowchart's blocks. Data item lookups all go through the owning FlowChart's Project.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Utilities;
using NanoProject.Resources;

namespace NanoProject.Blocks
{
	#region CLASS: Block

	public abstract class BlockBase : IDisposable
	{
		#region PUBLIC ENUMS

		// Used to describe a block with UBID or BlkNum
		protected enum ToStringModes { DAL, UBID, BlkNum};

		#endregion PUBLIC ENUMS

		#region CLASS MEMBERS, METHODS AND PROPERTIES

		#region PUBLIC CONSTANTS

		public const uint INVALID_BLOCK_OID = 0;

		#endregion PUBLIC CONSTANTS

		#region PUBLIC MEMBER VARIABLES

		public uint OID;				// Block object ID used while saving or loading XML files

		public string InsideText;		// All operators and operands in the block

		public string OutsideText;		// All Outside block data items referenced

		public string GUID;				// Global unique ID that stays with a block

		public string Misc_Storage;		// Place to store blocks data outside of their own project

		#endregion PUBLIC MEMBER VARIABLES

		#region CLASS MEMBER VARIABLES

		/// <summary>
		/// This is static and shared by every block, so changing it switches the ID shown by all
		/// derived ToString output at once. BlockBase.ToString itself ignores it and always prints
		/// UBID.
		/// </summary>
		protected static ToStringModes ToStringIDMode = ToStringModes.BlkNum;		// DAL or UBID or Block Number

		/// <summary>
		/// Post-incremented in CommonCtor, so the first block created gets UBID 0, the next 1, and
		/// so on. Being static, the count spans all blocks in the process.
		/// </summary>
		static long nextUBID = 0;       // Global counter so each Block has a unique ID

		#endregion CLASS MEMBER VARIABLES

		#region CLASS DEBUGGING

		// Static lists for converting enums to strings

		public static readonly SortedList<BlockTypes, string> BlockDebugNames = new SortedList<BlockTypes, string>();
		public static readonly SortedList<Anchors, string> AnchorDebugNames = new SortedList<Anchors, string>();
		/// <summary>
		/// Runs once before BlockBase is first used and fills the tables that the ToString methods
		/// index by type and anchor. BlockTypes.None has no entry, so formatting a block that is
		/// still of that type throws KeyNotFoundException.
		/// </summary>
		static BlockBase()
		{
			BlockDebugNames.Add(BlockTypes.Compare, "Compare Block");
			BlockDebugNames.Add(BlockTypes.Control, "Control Block");
			BlockDebugNames.Add(BlockTypes.Decision, "Decision Block");
			BlockDebugNames.Add(BlockTypes.Enable, "Enable Block");
			BlockDebugNames.Add(BlockTypes.Math, "Math Block");
			BlockDebugNames.Add(BlockTypes.Message, "Message Block");
			BlockDebugNames.Add(BlockTypes.Move, "Move Block");
			BlockDebugNames.Add(BlockTypes.Note, "Note Block");
			BlockDebugNames.Add(BlockTypes.Wait, "Wait Block");
			BlockDebugNames.Add(BlockTypes.NoOp, "NoOp Block");
			BlockDebugNames.Add(BlockTypes.RungEnd, "RungEnd Block");

			AnchorDebugNames.Add(Anchors.None, "none");
			AnchorDebugNames.Add(Anchors.TopLeft, "TL");
			AnchorDebugNames.Add(Anchors.TopCenter, "TC");
			AnchorDebugNames.Add(Anchors.TopRight, "TR");
			AnchorDebugNames.Add(Anchors.Left, "CL");
			AnchorDebugNames.Add(Anchors.Center, "CC");
			AnchorDebugNames.Add(Anchors.Right, "CR");
			AnchorDebugNames.Add(Anchors.BottomLeft, "BL");
			AnchorDebugNames.Add(Anchors.BottomCenter, "BC");
			AnchorDebugNames.Add(Anchors.BottomRight, "BR");
			AnchorDebugNames.Add(Anchors.BlockTop, "BlkT");
			AnchorDebugNames.Add(Anchors.BlockBottom, "BlkB");
			AnchorDebugNames.Add(Anchors.BlockRightSide, "BlkR");
			AnchorDebugNames.Add(Anchors.BlockRightBottomSide, "BlkRB");
			AnchorDebugNames.Add(Anchors.BlockLeftSide, "BlkL");
			AnchorDebugNames.Add(Anchors.NullConnectorAnchor, "Null");
		}

		/// <summary>
		/// Always identifies the block by UBID, whatever ToStringIDMode is. OneDestinationBlock and
		/// TwoDestinationBlock override this to add their connection targets and use GetToStringID
		/// instead.
		/// </summary>
		public override string ToString()
		{
            if (_Deleted)
                return string.Format("{0,-14} ({1}) UBID={2,-4} *** DELETED ***", BlockDebugNames[_BlockType], _Address.ToString(), _UBID);

            return string.Format("{0,-14} ({1}) UBID={2,-4} ", BlockDebugNames[_BlockType], _Address.ToString(), _UBID);
		}

		/// <summary>
		/// Returns the label chosen by the static ToStringIDMode, padded to four characters. For
		/// example, BlkNum mode with Number 7 gives "BlkNum=7   ". A value outside the three
		/// defined modes gives an empty string.
		/// </summary>
		protected string GetToStringID()
		{
			switch (ToStringIDMode)
			{
				case ToStringModes.DAL: return string.Format("DALID={0,-4}", DAL_ID);
				case ToStringModes.UBID: return string.Format("UBID={0,-4}", UBID);
				case ToStringModes.BlkNum: return string.Format("BlkNum={0,-4}", Number);
				default: return string.Empty;
			}
		}

		/// <summary>
		/// Empty hook; the overrides call base.Dump() first.
		/// </summary>
		public virtual void Dump()
		{
		}

		#endregion CLASS DEBUGGING

		#region CLASS SORTERS

		// Sorts blocks by continuous increasing address.
		public static int CompareByAddress(BlockBase block1, BlockBase block2)
		{
			// Comparison for List.Sort. A null sorts before any block, then active blocks come
			// before deleted ones, then blocks order by Address. So a deleted block at a lower
			// address still sorts after an active block at a higher one.
			if (block1 == null)
			{
                if (block2 == null)
                    return 0;     // both null are the same
                else
                    return -1;              // block1 is null so it moves toward the top
			}

			if (block2 == null)
				return 1;

			// Active blocks must have precedence over deleted block independent of pointer order.
			if (block1.Deleted != block2.Deleted)
			{
				if (!block1.Deleted)
					return -1;
				else
					return 1;
			}

			int compare = block1.Address.CompareTo(block2.Address);

            // Two blocks can share an address. A RungEnd is placed ahead of the other block, while
            // two non-RungEnd blocks of different types tie and keep whatever order the sort gives
            // them.
            if (compare == 0)
            {
                if (block1.Type == block2.Type)
                    return 0;

                if (block1.Type == BlockTypes.RungEnd)
                    return -1;

                if (block2.Type == BlockTypes.RungEnd)
                    return 1;

                return 0;
            }

            return compare;
		}

		// Sorts blocks by increasing block number (row, col order).
		public static int CompareByNumber(BlockBase block1, BlockBase block2)
		{
			// Same null handling as CompareByAddress, but deleted blocks are not separated, so
			// they mix with active ones by Number alone.
			if (block1 == null)
			{
				if (block2 == null)
					return 0;       // both null are the same
				else
					return -1;      // block1 is null so it moves toward the top
			}
			if (block2 == null)
				return 1;

			return block1.Number.CompareTo(block2.Number);
		}
		// Sorts blocks by increasing DAL ID.
		public static int CompareByDalID(BlockBase block1, BlockBase block2)
		{
			// Orders by DAL_ID only: nulls first, with deleted blocks mixed in.
			if (block1 == null)
			{
				if (block2 == null)
					return 0;       // both null are the same
				else
					return -1;      // block1 is null so it moves toward the top
			}
			if (block2 == null)
				return 1;

			return block1.DAL_ID.CompareTo(block2.DAL_ID);
		}

		#endregion CLASS SORTERS

		#endregion CLASS MEMBERS, METHODS AND PROPERTIES

		#region PUBLIC INSTANCE CONSTRUCTORS

		// Used by all other constructors to assign common values
		private void CommonCtor()
		{
			// Every constructor, including the copy constructor, draws a fresh UBID and starts
			// with its own empty error, connection and codegen lists. A copy therefore never
			// shares these collections or its UBID with the original. Subclass constructors add
			// their connection entries after this runs.
			_UBID = nextUBID++;
			_Errors = new ErrorList();
			_Connections = new Connections();
			_ChangesMade = false;
			_Deleted = false;
			_EasyTracState = new EasyTracBlockState();
			_InsideBlockOperandList = new List<string>();
			_InsideBlockOperatorList = new List<string>();
            _OutsideBlockDiList = new List<string>();
		}

		/// <summary>
		/// Leaves Type as None, Address as BlockAddress.None and Expression unset. A subclass must
		/// set Type and create an Expression before ExpressionStr is assigned or StringToExpression
		/// is called.
		/// </summary>
		public BlockBase(FlowChart flowchart)
		{
			CommonCtor();
			_Flowchart = flowchart;
			_BlockType = BlockTypes.None;
			_BlockNumber = 0;
			_ExpressionStr = string.Empty;
			_Address = BlockAddress.None;
			_Height = 1;
			_Comments = string.Empty;
			_IncomingConnectionsAllowed = true;
            _Title = string.Empty;
            _Rung = null;
		}

		/// <summary>
		/// Copies the plain data of another block but not its Rung, DAL_ID, Deleted flag,
		/// Expression or connections, and ChangesMade starts false. Address is rebuilt with new
		/// BlockAddress rather than shared. The subclass must create and parse its own Expression.
		/// </summary>
		public BlockBase(BlockBase originalBlock)
		{
			CommonCtor();
			_Flowchart = originalBlock._Flowchart;
			_BlockType = originalBlock._BlockType;
			_BlockNumber = originalBlock._BlockNumber;
			_ExpressionStr = originalBlock.ExpressionStr;
			_Address = new BlockAddress(originalBlock._Address);
			_Height = originalBlock._Height;
			_Comments = originalBlock._Comments;
            _Title = originalBlock.Title;
            _IncomingConnectionsAllowed = originalBlock._IncomingConnectionsAllowed;
		}

		#endregion PUBLIC INSTANCE CONSTRUCTORS

		#region PUBLIC INSTANCE METHODS USED THROUGH OUT

		// Copies most common Blocks data - used by the Block DeepCopy
		public void CopyFrom(BlockBase sourceBlock)
		{
			// Unlike the copy constructor, this leaves Type, Title, IncomingConnectionsAllowed,
			// connections and ChangesMade untouched. It also does not reparse the expression, so a
			// caller that needs Expression in step calls StringToExpression afterwards.
			_BlockNumber = sourceBlock._BlockNumber;
			_Height = sourceBlock._Height;
			_Comments = sourceBlock._Comments;
			_Address = new BlockAddress(sourceBlock._Address.Row, sourceBlock._Address.Col);
			_ExpressionStr = sourceBlock._ExpressionStr;
		}

		// Copies Block Connections - Must be done after Blocks have been linked up
		public void CopyConnectionsFrom(BlockBase sourceBlock)
		{
            // The list is cleared first, so repeated calls do not pile up connections. Each
            // connection is copied, and a non-null target is swapped for the block in this
            // flowchart with the same Type and Address. If several blocks match, the last one in
            // Blocks wins; if none match, the copy keeps pointing at the source's target.
            _Connections.Clear();

            foreach (Connection conn in sourceBlock._Connections)
            {
                Connection newconn = new Connection(conn);

                if (newconn.DestBlock != null)
                {
                    foreach (BlockBase bb in this._Flowchart.Blocks)
                    {
                        if (bb.Type == newconn.DestBlock.Type)
                        {
                            if (bb.Address == newconn.DestBlock.Address)
                            {
                                newconn.DestBlock = bb;
                            }
                        }
                    }
                }

                _Connections.Add(newconn);
            }
		}

		/// <summary>
		/// Parses ExpressionStr into the existing Expression object and returns the parser's
		/// success flag. Expression must already be set.
		/// </summary>
		public bool StringToExpression()
		{
			return _Expression.ParseStringIntoExpression(_ExpressionStr);
		}
		/// <summary>
		/// The reverse direction: regenerates ExpressionStr from Expression without raising
		/// ChangesMade.
		/// </summary>
		public void ExpressionToString()
		{
			_ExpressionStr = _Expression.ExpressionToString();
		}

		public virtual Connection FindConnection(ConnectionTypes connectionType)
		{
			return Connections.FindConnection(connectionType);
		}

		#endregion PUBLIC INSTANCE METHODS USED THROUGH OUT

		#region PUBLIC INSTANCE PROPERTIES

		// Used throughout
		public static string FormatBlockNumber(int blkNumber)
		{
			// Plain decimal text, so 12 gives "12". FormattedBlockNumber applies it to Number.
			return blkNumber.ToString();
		}
		public string FormattedBlockNumber { get { return FormatBlockNumber(Number); } }

		/// <summary>
		/// Stores the text without reparsing and without raising ChangesMade, unlike the
		/// ExpressionStr setter. Expression stays out of step until StringToExpression is called.
		/// </summary>
		public void SetExpressionStr(string newExpressionStr)
		{
			_ExpressionStr = newExpressionStr;
		}

		public ErrorList Errors { get { return _Errors; } }

		public EasyTracBlockState EasyTracState
		{
			get { return _EasyTracState; }
			set { _EasyTracState = value; }
		}

		public FlowChart FlowChart
		{
			get { return _Flowchart; }
			set { _Flowchart = value; }
		}

        public Rung Rung
        {
            get { return _Rung; }
            set { _Rung = value; }
        }

		/// <summary>
		/// Setters of this kind raise ChangesMade only when the value changes and never clear it.
		/// Only the ChangesMade setter and construction reset it.
		/// </summary>
		public BlockTypes Type
		{
			get { return _BlockType; }
			set
			{
				if (!value.Equals(_BlockType))
					_ChangesMade = true;
				_BlockType = value;
			}
		}

		public bool IncomingConnectionsAllowed
		{
			get { return _IncomingConnectionsAllowed; }
			set { _IncomingConnectionsAllowed = value; }
		}

		public int Number
		{
			get { return _BlockNumber; }
			set
			{
				if (value != _BlockNumber)
					_ChangesMade = true;
				_BlockNumber = value;
			}
		}

		/// <summary>
		/// Assigning the same text does nothing, and a null value throws because Equals is called
		/// on it. A different value raises ChangesMade, stores the text and reparses it into
		/// Expression; the parse result is discarded here.
		/// </summary>
		public string ExpressionStr
		{
			get { return _ExpressionStr; }
			set
			{
				if (!value.Equals(_ExpressionStr))
				{
					_ChangesMade = true;
					_ExpressionStr = value;
					StringToExpression();
				}
			}
		}
		public ExpressionBase Expression
		{
			get { return _Expression; }
			set { _Expression = value; }
		}

		/// <summary>
		/// Replacing Address does not raise ChangesMade, whereas the Row and Col setters do.
		/// </summary>
		public BlockAddress Address
		{
			get { return _Address; }
			set { _Address = value; }
		}

		public int Height
		{
			get { return _Height; }
			set
			{
				if (!_Height.Equals(value))
					_ChangesMade = true;

				_Height = value;
			}
		}

		public string Comments
		{
			get { return _Comments; }
			set { _Comments = value; }
		}

		public Connections Connections
		{
			get { return _Connections; }
			set { _Connections = value; }
		}

		public bool ChangesMade
		{
			get { return _ChangesMade; }
			set { _ChangesMade = value; }
		}

		/// <summary>
		/// Deleted is only a flag: ToString adds a DELETED marker and CompareByAddress sorts such
		/// blocks after active ones.
		/// </summary>
		public bool Deleted
		{
			get { return _Deleted; }
			set { _Deleted = value; }
		}

		/// <summary>
		/// Only getters are exposed, so callers fill and clear the lists created in CommonCtor in
		/// place.
		/// </summary>
		public List<string> InsideBlockOperatorList
		{
			get { return _InsideBlockOperatorList; }
		}
		public List<string> InsideBlockOperandList
		{
			get { return _InsideBlockOperandList; }
		}
        public List<string> OutsideBlockDiList
        {
            get { return _OutsideBlockDiList; }
        }

        public long DAL_ID
        {
            get { return _DalID; }
            set { _DalID = value; }
        }
        public string Title
        {
            get { return _Title; }
            set
            {
                if (!value.Equals(_Title))
                    _ChangesMade = true;
                _Title = value;
            }
        }

		#region CODEGEN PROPERTIES

		/// <summary>
		/// Writes go straight into the current _Address object and raise ChangesMade only when the
		/// row differs.
		/// </summary>
		public int Row { get { return _Address.Row; }
			set
			{
				if (_Address.Row != value)
					_ChangesMade = true;
				_Address.Row = value;
			}
		}
		public int Col { get { return _Address.Col;}
			set
			{
				if (_Address.Col != value)
					_ChangesMade = true;
				_Address.Col = value;
			}
		}
		/// <summary>
		/// True for Enable, NoOp and RungEnd blocks, whose expression text may be empty; every
		/// other type returns false.
		/// </summary>
		public bool EmptyExpressionIsOK
		{
			get { return (Type == BlockTypes.Enable || Type == BlockTypes.NoOp || Type == BlockTypes.RungEnd); }
		}
		/// <summary>
		/// Returns the localized display name. Note, None and any unlisted type throw, so call this
		/// only on blocks of the listed types.
		/// </summary>
		public string BlockName
		{
			get
			{
				switch (_BlockType)
				{
					case BlockTypes.Control: return FlowChart_Resources.Name_ControlBlock;
					case BlockTypes.Compare: return FlowChart_Resources.Name_CompareBlock;
					case BlockTypes.Decision: return FlowChart_Resources.Name_DecisionBlock;
					case BlockTypes.Message: return FlowChart_Resources.Name_MessageBlock;
					case BlockTypes.Enable: return FlowChart_Resources.Name_EnableBlock;
					case BlockTypes.Math: return FlowChart_Resources.Name_MathBlock;
					case BlockTypes.Move: return FlowChart_Resources.Name_MoveBlock;
					case BlockTypes.Wait: return FlowChart_Resources.Name_WaitBlock;
					case BlockTypes.NoOp: return FlowChart_Resources.Name_NoOpBlock;
					case BlockTypes.RungEnd: return FlowChart_Resources.Name_RungEndBlock;
					default:
						throw new Exception("BlockBase.BlockName Comment block type illegal in this collection");
				}
			}
		}

		/// <summary>
		/// Builds a label from the column header resource for Col 0 to 4, followed by Row +
		/// Limits.FirstRow padded to two digits. For example, a sum of 5 prints as 05 and 123 stays
		/// 123. Any other column gives "???".
		/// </summary>
		public string FormatBlockAddress
		{
			get
			{
				switch (Col)
				{
					case 0: return string.Format("{0}{1:d2}", FlowChart_Resources.Col00_Head, Row + Limits.FirstRow);
					case 1: return string.Format("{0}{1:d2}", FlowChart_Resources.Col01_Head, Row + Limits.FirstRow);
					case 2: return string.Format("{0}{1:d2}", FlowChart_Resources.Col02_Head, Row + Limits.FirstRow);
					case 3: return string.Format("{0}{1:d2}", FlowChart_Resources.Col03_Head, Row + Limits.FirstRow);
					case 4: return string.Format("{0}{1:d2}", FlowChart_Resources.Col04_Head, Row + Limits.FirstRow);
					default: return "???";
				}
			}
		}

		public bool HasIncommingConnection
		{
			get { return _HasIncommingConnection; }
			set { _HasIncommingConnection = value; }
		}

		#endregion CODEGEN PROPERTIES

		public long UBID { get { return _UBID; } }
		#endregion PUBLIC INSTANCE PROPERTIES

		#region PUBLIC DATA ITEM HANDLING METHODS AND PROPERTIES

        /// <summary>
        /// All data item lookups pass through the owning flowchart's Project, so FlowChart must be
        /// set and have a Project before any of these are called.
        /// </summary>
        public DataItem GetDataItem(DITypes diType, int logicalIndex)
        {
			return _Flowchart.Project.GetDataItem(diType, logicalIndex);
        }

        public DataItem GetDataItem(ExpressionOperand operand)
        {
			return _Flowchart.Project.GetDataItem(operand);
        }

        public DataItem GetDataItem(string logicalID)
        {
			return _Flowchart.Project.GetDataItem(logicalID);
        }

        public DataItem GetDataItem(DITypes diType, string tagName)
        {
		    return _Flowchart.Project.GetDataItem(diType,tagName);
        }

        public List<DataItem> GetDataItems(DITypes type, string matchString)
        {
			return _Flowchart.Project.GetDataItems(type, matchString);
        }

        public DataView GetDataItemView(string filter, string sort)
        {
			return _Flowchart.Project.GetDataItemView(filter, sort);
        }

        public void ImportDataItem(IProject sourceProject, bool importTagNames, ExpressionOperand operand, ErrorList importMessages)
        {
			_Flowchart.Project.ImportDataItem(sourceProject, importTagNames, operand, importMessages);
        }

		#endregion PUBLIC DATA ITEM HANDLING METHODS AND PROPERTIES

		#region IDisposable Members

		/// <summary>
		/// Releases only the Expression. The base constructors leave it unset, so a subclass must
		/// have assigned it.
		/// </summary>
		public void Dispose()
		{
			_Expression.Dispose();
		}

		#endregion

		#region PUBLIC METHODS USED IN CODEGEN AND CHART CHECKER

		/// <summary>
		/// Each connection appends its own problems to the shared list, and success is judged by
		/// comparing the count before and after. Earlier entries in the list therefore do not count
		/// against this block. For example, starting at 3 errors, one new error makes 4 and the
		/// result is false.
		/// </summary>
		public bool Validate(ErrorList errors)
		{
			int startErrorCount = errors.Count;

			foreach (Connection conn in _Connections)
				conn.Validate(this, errors);

			return (errors.Count == startErrorCount);
		}

		#endregion PUBLIC METHODS USED IN CODEGEN AND CHART CHECKER

		#region CLASS MEMBER VARIABLES NEEDED FOR CODEGEN

		protected Connections _Connections;
		protected FlowChart _Flowchart;
		private Rung _Rung;
		private EasyTracBlockState _EasyTracState;
		/// <summary>
		/// Protected so subclasses can mark edits directly, as UpdateConnection and the NoOpBlock
		/// copy constructor do.
		/// </summary>
		protected bool _ChangesMade;
		private bool _Deleted;

		private long _DalID;
        private string _Title;
		
		private ExpressionBase _Expression;

		private bool _HasIncommingConnection;

		// Used ONLY by codegen
		protected ErrorList _Errors;
		protected List<string> _InsideBlockOperatorList;
		protected List<string> _InsideBlockOperandList;
        protected List<string> _OutsideBlockDiList;

		#endregion CLASS MEMBER VARIABLES NEEDED FOR CODEGEN

		#region PUBLIC MEMBER VARIABLES READ INTO FROM FILES

		private long _UBID;
		
		private BlockTypes _BlockType;
		
		private bool _IncomingConnectionsAllowed;

		private int _BlockNumber;	// Does not have a null value
		
		private string _ExpressionStr;
		
		private BlockAddress _Address;
		
		private int _Height;
		
		private string _Comments;

		#endregion PUBLIC MEMBER VARIABLES READ INTO FROM FILES

		#region VIRTUAL METHODS

		/// <summary>
		/// NoOpBlock implements DeepCopy through its copy constructor; the connection methods are
		/// implemented per exit layout by OneDestinationBlock and TwoDestinationBlock.
		/// </summary>
		public abstract BlockBase DeepCopy();
		public abstract void UpdateConnection(ConnectionTypes ConnectionType, BlockBase DestinationBlock, Anchors SourceAnchor, Anchors DestinationAnchor);
		public abstract void UpdateConnection(ConnectionTypes ConnectionType, BlockBase DestinationBlock);
		public abstract void NormalizeConnections();
		public abstract void UpdateBlockText();
		public abstract void UpdateXRef();
		public abstract void OffsetDataItems(DataItemOffsetObject dioo);
		public abstract void ImportDataItems(IProject sourceProject, bool importTagNames, ErrorList importMessage);

		#endregion VIRTUAL METHODS
	}
	#endregion CLASS: Block

}
