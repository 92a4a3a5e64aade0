/*
 * Gives single-exit blocks one Out connection, kept at index 0 and leaving from the bottom-center
 * anchor. The copy constructor duplicates that connection's fields, including its target, which
 * still belongs to the original's flowchart until CopyConnectionsFrom repoints it.
 * UpdateConnection accepts only the Out type. It either rewrites target and anchors, or, when
 * given just a target, changes the target alone. CoilBlock adds nothing on top.
 */
using System;

namespace NanoProject.Blocks
{
	#region CLASS OneDestinationBlock - COMMON BASE for ALL Out Blocks
	public abstract class OneDestinationBlock : BlockBase
	{
		#region CONSTRUCTORS
		public OneDestinationBlock(FlowChart flowchart)
			: base(flowchart)
		{
			_Connections.Add(new Connection());
			_Connections[0]._Type = ConnectionTypes.Out;
			_Connections[0]._SourceAnchor = Anchors.BottomCenter;
		}

		public OneDestinationBlock(BlockBase originalBlock)
			: base(originalBlock)
		{
			this._Connections.Add(new Connection());
			// Reads index 0 of the original directly, so the original must have at least one
			// connection.
			_Connections[0]._Type = originalBlock.Connections[0]._Type;
			_Connections[0]._SourceAnchor = originalBlock.Connections[0]._SourceAnchor;
			_Connections[0]._DestAnchor = originalBlock.Connections[0]._DestAnchor;
			_Connections[0]._DestBlock = originalBlock.Connections[0]._DestBlock;
		}
		#endregion CONSTRUCTORS

		#region CLASS DEBUGGING
		public override void Dump()
		{
			base.Dump();
		}

		public override string ToString()
		{
            if (Deleted)
                return string.Format("{0,-14} ({1}) {2} *** DELETED ***", BlockDebugNames[Type], Address.ToString(), GetToStringID());

            // An Out connection must exist here. A RungEnd target gets a RungEnd@ prefix, and a
            // missing target prints null.
            BlockBase @out = this.FindConnection(ConnectionTypes.Out).DestBlock;
            string outType = (@out != null && @out.Type == BlockTypes.RungEnd) ? "RungEnd@" : "";

            return string.Format("{0,-14} ({1}) {2} Out->{3}{4}", BlockDebugNames[Type], Address.ToString(), GetToStringID(), outType, @out == null ? "null" : @out.Address.ToString());
		}
		#endregion CLASS DEBUGGING

		#region PUBLIC INSTANCE METHODS

		public override void UpdateConnection(ConnectionTypes ConnectionType, BlockBase DestinationBlock, Anchors SourceAnchor, Anchors DestinationAnchor)
		{
			if (ConnectionType != ConnectionTypes.Out)
			{
				throw new Exception("OneDestinationBlock:UpdateConnection - Connection type passed is not OUT");
			}
			
			// The full form always raises ChangesMade, even when the values are unchanged.
			Connection outConnection = _Connections.Find(Connections.OutConnection);
			outConnection._DestBlock = DestinationBlock;
			outConnection._SourceAnchor = SourceAnchor;
			outConnection._DestAnchor = DestinationAnchor;

            _ChangesMade = true;
		}

		public override void UpdateConnection(ConnectionTypes ConnectionType, BlockBase DestinationBlock)
		{
			if (ConnectionType != ConnectionTypes.Out)
			{
				throw new Exception("OneDestinationBlock:UpdateConnection - Connection type passed is not OUT");
			}

            // Clearing also resets DestAnchor to None, so HasConnector turns false. Setting a
            // target leaves the anchors as they were and does not raise ChangesMade.
            if (DestinationBlock == null)
            {
                _Connections.Find(Connections.OutConnection).DestBlock = null;
                _Connections.Find(Connections.OutConnection).DestAnchor = Anchors.None; 
                return;
            }

			_Connections.Find(Connections.OutConnection).DestBlock = DestinationBlock;
		}

        /// <summary>
        /// Nothing to reorder with a single connection.
        /// </summary>
        public override void NormalizeConnections()
        {
        }

		#endregion PUBLIC INSTANCE METHODS

		#region PUBLIC INSTANCE PROPERTIES
		public bool HasConnector
		{
			get
			{
				// A connector is indicated by a DestAnchor other than None, not by a non-null
				// target.
				return (_Connections.Find(Connections.OutConnection).DestAnchor != Anchors.None);
			}
		}
		#endregion PUBLIC INSTANCE PROPERTIES
	}
	#endregion CLASS OneDestinationBlock - COMMON BASE for ALL Out Blocks

	#region CLASS CoilBlock - COMMON BASE for ALL outputs
	public abstract class CoilBlock : OneDestinationBlock
	{
		#region COMMON CONSTRUCTORS
		public CoilBlock(FlowChart flowchart)
			: base(flowchart)
		{
		}

		public CoilBlock(BlockBase originalBlock)
			: base(originalBlock)
		{
		}
		#endregion COMMON CONSTRUCTORS
	}
	#endregion CLASS CoilBlock - COMMON BASE for ALL outputs
}
