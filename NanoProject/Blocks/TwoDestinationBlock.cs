/*
 * Gives two-exit blocks a Yes and a No connection. Yes starts at index 0 leaving bottom center,
 * and No at index 1 leaving the block's right side. The full UpdateConnection keeps the two exits
 * from sharing a source anchor by handing the other exit the anchor just vacated.
 * NormalizeConnections and SwapYesNo rearrange the pair, and ConnectionsSwapped reports when index
 * 0 no longer holds Yes. ContactBlock adds nothing, and NoOpBlock is a concrete contact that
 * creates its own NoOpExpression and has nothing to update.
 */
using System;
using Utilities;

namespace NanoProject.Blocks
{
	#region CLASS CompareBase - COMMON BASE for MATH and COMPARE Blocks
	public abstract class TwoDestinationBlock : BlockBase
	{
		#region CONSTRUCTORS

		public TwoDestinationBlock(FlowChart flowchart)
			: base(flowchart)
		{
			Connections.Add(new Connection());
			_Connections[0]._Type = ConnectionTypes.Yes;
			_Connections[0]._SourceAnchor = Anchors.BottomCenter;
			Connections.Add(new Connection());
			_Connections[1]._Type = ConnectionTypes.No;
			_Connections[1]._SourceAnchor = Anchors.BlockRightSide;
		}

		public TwoDestinationBlock(BlockBase originalBlock)
			: base(originalBlock)
		{
			// Copies indexes 0 and 1 position by position, so the original must have two
			// connections, and a swapped original stays swapped. The copied targets still refer to
			// the original's blocks.
			_Connections.Add(new Connection());
			_Connections[0]._Type = originalBlock.Connections[0]._Type;
			_Connections[0]._SourceAnchor = originalBlock.Connections[0]._SourceAnchor;
			_Connections[0]._DestAnchor = originalBlock.Connections[0]._DestAnchor;
			_Connections[0]._DestBlock = originalBlock.Connections[0]._DestBlock;
			
			_Connections.Add(new Connection());
			_Connections[1]._Type = originalBlock.Connections[1]._Type;
			_Connections[1]._SourceAnchor = originalBlock.Connections[1]._SourceAnchor;
			_Connections[1]._DestAnchor = originalBlock.Connections[1]._DestAnchor;
			_Connections[1]._DestBlock = originalBlock.Connections[1]._DestBlock;
		}

		#endregion CONSTRUCTORS

		#region CLASS DEBUGGING
		public override void Dump()
		{
			base.Dump();
			Connection yesConnection = this.Connections.FindConnection(ConnectionTypes.Yes);
			Connection noConnection = this.Connections.FindConnection(ConnectionTypes.Yes);
		}

		public override string ToString()
		{
            if (Deleted)
                return string.Format("{0,-14} ({1}) {2} *** DELETED ***", BlockDebugNames[Type], Address.ToString(), GetToStringID());

            // Both Yes and No connections must exist. Each target is printed by address, with
            // RungEnd@ before a RungEnd target and null when unconnected.
            BlockBase yes = this.FindConnection(ConnectionTypes.Yes).DestBlock;
            BlockBase no = this.FindConnection(ConnectionTypes.No).DestBlock;
            string yesType = (yes != null && yes.Type == BlockTypes.RungEnd) ? "RungEnd@" : "";
            string noType = (no != null && no.Type == BlockTypes.RungEnd) ? "RungEnd@" : "";

            return string.Format("{0,-14} ({1}) {2} Yes->{3}{4} No->{5}{6}", BlockDebugNames[Type], Address.ToString(), GetToStringID(), yesType, yes == null ? "null" : yes.Address.ToString(), noType, no == null ? "null" : no.Address.ToString());
		}


		#endregion CLASS DEBUGGING

		#region PUBLIC INSTANCE METHODS
		public override void UpdateConnection(ConnectionTypes ConnectionType, BlockBase DestinationBlock, Anchors SourceAnchor, Anchors DestinationAnchor)
		{
			// Both connections are found by type rather than index, so this works whether or not
			// the pair has been swapped.
			Connection yesConnection = _Connections.Find(Connections.YesConnection);
			Connection noConnection = _Connections.Find(Connections.NoConnection);
			if (yesConnection == null || noConnection == null)
			{
				throw new Exception("TwoDestinationBlock.UpdateConnection - Yes or No connection not found in connection collection.");
			}

            // Holds the updated exit's previous source anchor so it can be handed to the other
            // exit.
            Anchors lastSourceAnchor;

            switch (ConnectionType)
			{
				case ConnectionTypes.Yes:
                    lastSourceAnchor = yesConnection._SourceAnchor;
					yesConnection._DestBlock = DestinationBlock;
					yesConnection._SourceAnchor = SourceAnchor;
					yesConnection._DestAnchor = DestinationAnchor;
                    // If the new source anchor equals the other exit's, the other exit takes the
                    // anchor just vacated. For example, with Yes at BottomCenter and No at
                    // BlockRightSide, moving Yes to BlockRightSide leaves No at BottomCenter.
                    if (noConnection.SourceAnchor == yesConnection._SourceAnchor)
                        noConnection.SourceAnchor = lastSourceAnchor;
					break;
				case ConnectionTypes.No:
                    lastSourceAnchor = noConnection._SourceAnchor;
					noConnection._DestBlock = DestinationBlock;
					noConnection._SourceAnchor = SourceAnchor;
					noConnection._DestAnchor = DestinationAnchor;
					if (yesConnection.SourceAnchor == noConnection._SourceAnchor)
                        yesConnection.SourceAnchor = lastSourceAnchor;
					break;
				default:
					throw new Exception("TwoDestinationBlock.UpdateConnection - Connection Type passed is neither Yes or No");
			}

			_ChangesMade = true;
		}

		public override void UpdateConnection(ConnectionTypes connectionType, BlockBase destinationBlock)
		{
            // Clearing resets DestAnchor to None, so HasYesConnector or HasNoConnector turns
            // false. A non-null target only changes DestBlock, keeping the anchors and not raising
            // ChangesMade.
            if (destinationBlock == null)
            {
                Connection conn;

                switch (connectionType)
                {
                    case ConnectionTypes.Yes:
                        conn = _Connections.Find(Connections.YesConnection);
                        break;
                    case ConnectionTypes.No:
                        conn = _Connections.Find(Connections.NoConnection);
                        break;
                    default:
                        throw new Exception("TwoDestinationBlock:UpdateConnection - Connection type passed is not YES or NO");
                }

                conn.DestBlock = null;
                conn._DestAnchor = Anchors.None; 
                
                return;
            }

			switch (connectionType)
			{
				case ConnectionTypes.Yes:
					_Connections.Find(Connections.YesConnection).DestBlock = destinationBlock;
					break;
				case ConnectionTypes.No:
					_Connections.Find(Connections.NoConnection).DestBlock = destinationBlock;
					break;
				default:
					throw new Exception("TwoDestinationBlock:UpdateConnection - Connection type passed is not YES or NO");
			}
		}

        public override void NormalizeConnections()
        {
            // Puts the connection at index 0 last whenever it does not leave from BottomCenter,
            // swapping list positions even if index 1 does not leave from there either. Each
            // connection keeps its type, so after a swap index 0 may be No and ConnectionsSwapped
            // reports true.
            if (_Connections[0].SourceAnchor != Anchors.BottomCenter)
            {
                // swap yes and no
                Connection temp = _Connections[0];
                _Connections[0] = _Connections[1];
                _Connections[1] = temp;
            }
        }
        public void SwapYesNo()
        {
            // Hands the exchange to Connections.SwapYesNo and marks the block edited.
            _Connections.SwapYesNo();
            _ChangesMade = true;
        }

		#endregion PUBLIC INSTANCE METHODS

		#region PUBLIC INSTANCE PROPERTIES
        public bool ConnectionsSwapped
        {
            get
            {
                // Judged by index 0's type only, so it is true after NormalizeConnections has
                // moved No to the front.
                return (_Connections[0].Type != ConnectionTypes.Yes);
            }
        }
		public bool HasYesConnector
		{
			get
			{
				// True when the Yes exit has a destination anchor, whatever its target.
				return (_Connections.Find(Connections.YesConnection).DestAnchor != Anchors.None);
			}
		}
		public bool HasNoConnector
		{
			get
			{
				return (_Connections.Find(Connections.NoConnection).DestAnchor != Anchors.None);
			}
		}
		#endregion PUBLIC INSTANCE PROPERTIES
	}
	#endregion CLASS CompareBase - COMMON BASE for MATH and COMPARE Blocks
	
	#region CLASS ContactBlock - COMMON BASE for ALL Contacts
	public abstract class ContactBlock : TwoDestinationBlock
	{
		#region CONSTRUCTOR
		#region CONSTRUCTOR USED BY PALETTE
		public ContactBlock(FlowChart flowchart)
			: base(flowchart)
		{
		}
		#endregion CONSTRUCTOR USED BY PALETTE

		#region COPY CONSTRUCTOR USED BY CTRL-C/V and PASTE ALTERNATE
		public ContactBlock(BlockBase originalBlock)
			: base(originalBlock)
		{
		}
		#endregion COPY CONSTRUCTOR USED BY CTRL-C/V and PASTE ALTERNATE
		#endregion CONSTRUCTOR
	}
	#endregion CLASS ContactBlock - COMMON BASE for ALL Contacts
	
	#region CLASS NoOpBlock 
	public class NoOpBlock : ContactBlock
	{
		#region CONSTRUCTOR

		private void CommonCtor()
		{
			// Setting Type through the property raises ChangesMade because the base constructor
			// left it None, so a palette-created NoOp starts as edited. The Expression must be
			// created here before anything parses ExpressionStr.
			Type = BlockTypes.NoOp;
			Expression = new NoOpExpression(this); 
		}

		#region CONSTRUCTOR USED BY PALETTE
		public NoOpBlock(FlowChart flowchart)
			: base(flowchart)
		{
			CommonCtor();
		}
		#endregion CONSTRUCTOR USED BY PALETTE

		#region COPY CONSTRUCTOR USED BY CTRL-C/V and PASTE ALTERNATE
		public NoOpBlock(BlockBase originalBlock)
			: base(originalBlock)
		{
			// CommonCtor must run first so that the copied expression text is parsed into this
			// block's new NoOpExpression. The copy is then marked edited by hand, since Type is
			// already NoOp and the setter would not do it.
			CommonCtor();
			this.StringToExpression();
			_ChangesMade = true;
		}
		#endregion COPY CONSTRUCTOR USED BY CTRL-C/V and PASTE ALTERNATE
		#endregion CONSTRUCTOR
		
		#region EXPRESSION PARSING

		/// <summary>
		/// Hides the base property with a typed view. The getter casts, so it throws
		/// InvalidCastException if some other ExpressionBase was assigned.
		/// </summary>
		new public NoOpExpression Expression
		{
			get { return (NoOpExpression)base.Expression; }
			set { base.Expression = value; }
		}

		#endregion EXPRESSION PARSING
		
		#region VIRTUAL METHODS
		/// <summary>
		/// Produces a full copy through the copy constructor, with a new UBID. Its connections
		/// still target the original's blocks until CopyConnectionsFrom is applied.
		/// </summary>
		public override BlockBase DeepCopy()
		{
			return new NoOpBlock(this);
		}
		/// <summary>
		/// A NoOp has no block text, cross-references or data items, so these overrides do nothing.
		/// </summary>
		public override void UpdateBlockText()
		{
		}
		
		public override void UpdateXRef()
		{
		}

		public override void OffsetDataItems(DataItemOffsetObject dioo)
		{
		}

		public override void ImportDataItems(IProject sourceProject, bool importTagNames, ErrorList importMessage)
		{
		}
		#endregion VIRTUAL METHODS
	}
	#endregion CLASS NoOpBlock
	
}
