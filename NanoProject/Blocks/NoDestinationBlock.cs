using System;
using System.Drawing.Drawing2D;


namespace NanoProject.Blocks
{
	/// <summary>
  /// Defines <b>NoDestinationBlock</b>, the base type for
  /// StartStop and Processing Blocks
	/// </summary>
  /// <remarks>In the constructors, specify whether we want to add
  /// the connection that is used to get us to our destination</remarks>
  public abstract class NoDestinationBlock : BlockBase
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="flowchart">This block's flowchart</param>
    public NoDestinationBlock(FlowChart flowchart): base(flowchart)
    {
      // The single out connection is added at index 0, which the next two lines rely on.
      _Connections.Add(new Connection());
      _Connections[0]._Type = ConnectionTypes.Out;
      _Connections[0]._SourceAnchor = Anchors.BottomCenter;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="originalBlock">The original block</param>
    public NoDestinationBlock(BlockBase originalBlock) : base (originalBlock)
    {
      // Unlike the other constructor, this one does not set the connection type or anchor.
      // HasConnector searches for an Out connection, so what base(originalBlock) copies decides
      // what it finds.
      _Connections.Add(new Connection());
    }

    /// <summary>
    /// Output information to console
    /// </summary>
    public override void Dump()
    {
      base.Dump ();
    }

    /// <summary>
    /// Update the connection with the given parameters
    /// </summary>
    /// <param name="ConnectionType">Connection to update</param>
    /// <param name="DestinationBlock">Destination for the output connection</param>
    /// <param name="SourceAnchor">Anchor on the source block</param>
    /// <param name="DestinationAnchor">Anchor on the destination block</param>
    /// <remarks>
    ///  This version is only valid for the types that have a destination
    /// </remarks>

    public override void UpdateConnection(ConnectionTypes ConnectionType, BlockBase DestinationBlock, Anchors SourceAnchor, Anchors DestinationAnchor)
    {
      // Any call throws, so callers must not route a connection through this block type.
      throw new Exception("NoDestinationBlock.UpdateConnection - No connections to update");
    }

    /// <summary>
    /// Update the connection with the given parameters
    /// </summary>
    /// <param name="ConnectionType">Connection to update</param>
    /// <param name="DestinationBlock">Destination for the output connection</param>
    /// <remarks>
    ///  This version is only valid for the types that have a destination
    /// </remarks>
    public override void UpdateConnection(
        ConnectionTypes ConnectionType,
        BlockBase DestinationBlock
        )
    {
      // Same rule as the four-argument overload: any call throws.
      throw new Exception("NoDestinationBlock.UpdateConnection - No connections to update");
    }

    /// <summary>
    /// NormalizeConnections reduces the number of possible anchors
    /// </summary>
    public override void NormalizeConnections()
    {
    }

    /// <summary>
    /// Property to allow us to determine if we need a connector
    /// </summary>
    /// <returns>True if we have a destination</returns>
    public bool HasConnector
    {
      get
      {
        // Find returns null when no Out connection exists, and reading DestAnchor on null throws
        // NullReferenceException. An anchor of None means no destination and gives false.
        if( _Connections.Find(new System.Predicate<Connection>(NanoProject.Connections.OutConnection)).DestAnchor == Anchors.None)
        {
          return false;
        }
        else
        {
          return true;
        }
      }
    }
  }
}
