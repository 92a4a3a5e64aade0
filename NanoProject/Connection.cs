using System;
using System.Diagnostics;

using Utilities;

using NanoProject.Blocks;


namespace NanoProject
{
	/// <summary>
	/// Connection of blocks.
	/// </summary>
	public class Connection
	{
		#region Data

		internal BlockBase _DestBlock;
		public BlockBase DestBlock {get{return(_DestBlock);}set {_DestBlock =value;}}

		internal ConnectionTypes _Type;
		public ConnectionTypes Type {get{return(_Type);}}

		/// <summary>
		///  indicates that one operation will occur before this transition is detected.
		/// </summary>
		internal bool _OneScanWait;
		public bool OneScanWait {get{return(_OneScanWait);}set{_OneScanWait =value;}}

		internal Anchors _SourceAnchor;
		public Anchors SourceAnchor {get{return(_SourceAnchor);}set{_SourceAnchor =value;}}

		internal Anchors _DestAnchor;
		public Anchors DestAnchor {get{return(_DestAnchor);}set{_DestAnchor =value;}}

		internal bool _Routed;
		public bool Routed {get{return(_Routed);}set{_Routed =value;}}

		#endregion Data

		#region Methods

		/// <summary>
		/// Starts unconnected, with no type and both anchors None.
		/// </summary>
		internal Connection()
		{
			_DestBlock     = null;
			_Type          = ConnectionTypes.None;
			_OneScanWait   = false;
			_SourceAnchor  = Anchors.None;
			_DestAnchor    = Anchors.None;
		}

		/// <summary>
		/// Copy constructor: the destination block is shared, not copied, and _Routed is not
		/// copied, so it starts false.
		/// </summary>
		internal Connection(Connection orgConnection)
		{
			// MemberwiseClone does not allocate objects and therefore keeps reference to original

			_DestBlock     = orgConnection._DestBlock;
			_Type          = orgConnection._Type;
			_OneScanWait   = orgConnection._OneScanWait;
			_SourceAnchor  = orgConnection._SourceAnchor;
			_DestAnchor    = orgConnection._DestAnchor;
		}

		internal Connection(BlockBase destBlock, ConnectionTypes type)
		{
			_DestBlock     = destBlock;
			_Type          = type;
			_OneScanWait   = false;
			_SourceAnchor  = Anchors.None;
			_DestAnchor    = Anchors.None;
		}

		internal Connection(BlockBase destBlock, ConnectionTypes type, bool oneScanWait, Anchors sourceAnchor, Anchors destAnchor)
		{
			_DestBlock     = destBlock;
			_Type          = type;
			_OneScanWait   = oneScanWait;
			_SourceAnchor  = sourceAnchor;
			_DestAnchor    = destAnchor;
		}

/*
* 	public create, update, select, delete for Connection are a bad idea,
* 		why? 
* 		1 DALs used to update DB are no longer accessable anywhere except
* 			within FlowChart
* 		2 FlowChart has collection of blocks, block has connections,
* 			therefore a connection does not know parent's PK,
* 			a create would never have all the info it needed 
* 		3 Same goes for delete
* 		4 a public updated would have to look through all blocks for 
* 			block.connection.DAL_ID==This.DAL_ID
* 			then it would have to get a reference rather than set a b value
* 		5 Select of Connection by UserID and FlowChart_Blocks_Connection_DAL_ID
* 			is more useful if done through Blocks, however
* 
* */

		#region Debug Utility

		public override string ToString()
		{
			if (_DestBlock == null)
			{
				return(String.Format("Type='{0}',SrcA={1},DstA={2},DstBlk=null",
					_Type.ToString(),BlockBase.AnchorDebugNames[_SourceAnchor],BlockBase.AnchorDebugNames[_DestAnchor]));
			}
			else if (_DestBlock.Type == BlockTypes.RungEnd)
			{
				return(String.Format("Type='{0}',SrcA={1},DstA={2},DstBlk={3}<RungEnd>",
					_Type.ToString(),BlockBase.AnchorDebugNames[_SourceAnchor],BlockBase.AnchorDebugNames[_DestAnchor],_DestBlock.Address.ToString()));
			}
			else
			{
				return(String.Format("Type='{0}',SrcA={1},DstA={2},DstBlk={3}",
					_Type.ToString(),BlockBase.AnchorDebugNames[_SourceAnchor],BlockBase.AnchorDebugNames[_DestAnchor],_DestBlock.Address.ToString()));
			}
		}

		/// <summary>
		/// Checks the connection against the chart's connectors and repairs the first fault found.
		/// Returns 0 when valid or the code 2 to 6 of the repair made, in which case
		/// block.ChangesMade is set; only one fault is repaired per call.
		/// </summary>
		public int Validate(BlockBase block, ErrorList errors)
		{
			int count = errors.Count;

			// With no destination block, only a destination anchor other than None is a fault; the
			// source anchor is not checked.
			if (_DestBlock == null)
			{
				// Which Destination Anchor is valid
				if (_DestAnchor != Anchors.None)
				{
					errors.Add(String.Format("Invalid Connection (Code=2); No DestBlock, DestAnchor should be None; SrcBlk:({0}), Conn:{1})",
						block.Address.ToString(),this.ToString()));
					errors.Add(String.Format("  Destination anchor was reset to Anchors.None!"));
					_DestAnchor = Anchors.None;
					block.ChangesMade = true;
					return(2);
				}
			}
			else
			{
				if (_SourceAnchor == Anchors.None)
				{
					errors.Add(String.Format("Invalid Connection (Code=3); DestBlock valid, SourceAnchor should NOT be None; SrcBlk:({0}); Connection:({1})",
						block.Address.ToString(),this.ToString()));
					// A missing source anchor gets a default: bottom-centre for single-exit
					// blocks. For two-exit blocks it goes on the right when that side is free,
					// otherwise bottom-centre.
					if (block is OneDestinationBlock)
					{
						_SourceAnchor = Anchors.BottomCenter;
					}
					else if (block is TwoDestinationBlock)
					{
						// Which SourceAnchor is better? This logic is duplicated in decoder:
						if (block.Connections.Find(Connections.RightSideAnchor_Source)==null)
						{
							// An even block height has no middle row, so the right-bottom anchor
							// is used; for example height 4 gives no single centre row.
							if (block.Height % 2 == 0)
							{
								_SourceAnchor = Anchors.BlockRightBottomSide;
							}
							else
							{
								_SourceAnchor = Anchors.BlockRightSide;
							}
						}
						else
						{
							_SourceAnchor = Anchors.BottomCenter;
						}
					}
					errors.Add(String.Format("  Source Anchor was reset to {0}.",_SourceAnchor));
					block.ChangesMade = true;
					return(3);
				}
				// Row offset within the block where the source anchor sits: Height-1 for
				// bottom-centre, otherwise (Height-1)/2, for example 2 for a height of 5.
				int centerHeight = 0;
				if (_SourceAnchor == Anchors.BottomCenter)
				{
					// Must be last row of block
					centerHeight = block.Height -1;
				}
				else
				{
					// SourceAnchor is on right, 1/2 the heigth
					centerHeight = (block.Height - 1)/2;
				}

				int connectorKey = -1;
				// Finds the connector whose first point lies at the source anchor's row and
				// column; the first match wins, and -1 means none starts here.
				foreach (int key in block.FlowChart.Connectors.Keys)
				{
					ConnectorPoint connector = block.FlowChart.Connectors[key][0];
					if ((connector.Address.Row == block.Row + centerHeight) &&
						(connector.Address.Col == block.Col) &&
						(connector.Anchor == _SourceAnchor))
					{
						connectorKey = key;
						break;
					}
				}

				// SourceAnchor is reset to ConnectorPoint[0].Anchor
				// blank or None  DestAnchor indicates this is bogus

				if ((_DestAnchor == Anchors.None) || (_DestAnchor == Anchors.NullConnectorAnchor))
				{
					// Verify there are no connections in Connections
					if (connectorKey != -1)
					{
						errors.Add(String.Format("Invalid Connection (Code=4); DestAnchor is None, no connector should start here; SrcBlk:({0}); Connection:({1})",
							block.Address.ToString(),this.ToString()));
						_DestAnchor = block.FlowChart.Connectors[connectorKey][block.FlowChart.Connectors[connectorKey].Count-1].Anchor;
						errors.Add(String.Format("  Destination Anchor was reset to {0}.",_DestAnchor));
						block.ChangesMade = true;
						return(4);
					}
				}
				else
				{
					// Verify there IS A connection in the Connections.(final Connector exists)
					if (connectorKey == -1)
					{
						errors.Add(String.Format("Invalid Connection (Code=5); DestAnchor is valid, but no Connector starts here; SrcBlk:({0}); Connection:({1})",
							block.Address.ToString(),this.ToString()));
						_DestAnchor = Anchors.None;
						errors.Add(String.Format("  Destination Anchor was reset to Anchors.None."));
						block.ChangesMade = true;
						return(5);
					}
					else
					{
						// Finally, verify final ConnectorPoint end goes to Destination Block with 
						// same anchor as conn.DestAnchor.
						ConnectorPoint finalConnPt = block.FlowChart.Connectors[connectorKey][
							block.FlowChart.Connectors[connectorKey].Count-1];

						// The connector's last point must sit on the destination block at the same
						// anchor; a connector ending anywhere else is removed.
						if ((finalConnPt.Address.Row != DestBlock.Row) ||
							(finalConnPt.Address.Col != DestBlock.Col) ||
							(finalConnPt.Anchor != _DestAnchor))
						{
							errors.Add(String.Format("Invalid Connection (Code=6); DestAnchor is valid, but Connector does not end at DestBlock; SrcBlk:({0}); Connection:({1})",
								block.Address.ToString(),this.ToString()));
							block.FlowChart.Connectors.RemoveAt(connectorKey);
							errors.Add(String.Format("  Connector was removed."));
							block.ChangesMade = true;
							return(6);
						}
					}
				}
			}
			return(0);
		}

		#endregion Debug Utility

		#endregion Methods
	}
}
