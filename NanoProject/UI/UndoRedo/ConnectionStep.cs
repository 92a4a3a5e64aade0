/*
 * Records one flow-chart connection for the undo/redo recorder, keeping its connection type, the
 * source and destination block addresses and types, both anchors and the one-scan-wait flag. These
 * are read from the source block and the connection when the step is built. SwapOperation lets an
 * existing step take over another step's recorded connection, and ToString renders the step as a
 * one-line debug string.
 */
using System;

using NanoProject.Blocks;

namespace NanoProject.UI.UndoRedo
{
	public sealed class ConnectionStep : RecorderStep
	{
		private ConnectionTypes _ConnectionType;
		private BlockAddress _SourceAddress;
		private BlockAddress _DestAddress;
		private Anchors _SourceAnchor;
		private Anchors _DestAnchor;
		private bool _OneScanWait;

		private BlockTypes _SourceType;
		private BlockTypes _DestType;

		internal ConnectionTypes ConnectionType { get { return _ConnectionType; } }
		internal BlockAddress SourceAddress { get { return _SourceAddress; } }
		internal BlockAddress DestAddress { get { return _DestAddress; } }
		internal Anchors SourceAnchor { get { return _SourceAnchor; } }
		internal Anchors DestAnchor { get { return _DestAnchor; } }
		internal bool OneScanWait { get { return _OneScanWait; } }
		
		internal BlockTypes SourceType { get { return _SourceType; } }
		internal BlockTypes DestType { get { return _DestType; } }

		#region Constructors

		public ConnectionStep(RecorderStepActions operation, BlockBase sourceBlock, Connection connection)
			: base(FlowChartObjectTypes.Connection, operation)
		{
			_ConnectionType = connection.Type;
			_SourceType = sourceBlock.Type;
			_SourceAddress = sourceBlock.Address;
			// A connection with no destination block is recorded as BlockAddress.None and
			// BlockTypes.None, so ToString later prints an empty destination.
			if (connection.DestBlock == null)
			{
				_DestAddress = BlockAddress.None;
				_DestType = BlockTypes.None;
			}
			else
			{
				_DestAddress = connection.DestBlock.Address;
				_DestType = connection.DestBlock.Type;
			}
			_SourceAnchor = connection.SourceAnchor;
			_DestAnchor = connection.DestAnchor;
			_OneScanWait = connection.OneScanWait;
		}

		#endregion

		/// <summary>
		/// Overwrites every recorded connection field with newConnectionStep's values. The Action
		/// given to the base constructor is not touched, so this step keeps its own operation but
		/// now describes the other connection.
		/// </summary>
		public void SwapOperation(ConnectionStep newConnectionStep)
		{
			this._ConnectionType = newConnectionStep.ConnectionType;
			this._SourceAddress = newConnectionStep._SourceAddress;
			this._DestAddress = newConnectionStep._DestAddress;
			this._SourceAnchor = newConnectionStep._SourceAnchor;
			this._DestAnchor = newConnectionStep._DestAnchor;
			this._OneScanWait = newConnectionStep._OneScanWait;

			this._SourceType = newConnectionStep._SourceType;
			this._DestType = newConnectionStep._DestType;
		}

		public override string ToString()
		{
			string destAddrStr;
			// Destination is empty when unset, prefixed "RungEnd@" for rung-end blocks, and
			// otherwise just the address text.
			if (_DestAddress == BlockAddress.None)
				destAddrStr = string.Empty;// just to make sure nothing appears
			else if (_DestType == BlockTypes.RungEnd)
				destAddrStr = string.Format("RungEnd@{0}", _DestAddress.ToString());
			else
				destAddrStr = string.Format("{0}", _DestAddress.ToString());

			string sourceAddrStr;
			if (_SourceType == BlockTypes.RungEnd)
				sourceAddrStr = string.Format("RungEnd@{0}", _SourceAddress.ToString());
			else
				sourceAddrStr = string.Format("{0}", _SourceAddress.ToString());

			// Anchor names are looked up in BlockBase.AnchorDebugNames by anchor value, so every
			// anchor used must have an entry there.
			return String.Format("Connection.{0}: <SrcBlk={1}, Type='{2}',SrcA={3},DstA={4},DstBlk={5}>", this.Action, sourceAddrStr, this._ConnectionType.ToString(), BlockBase.AnchorDebugNames[this._SourceAnchor], BlockBase.AnchorDebugNames[this._DestAnchor], destAddrStr );
		}


		public override void Dump()
		{
	
		}
	}
}
