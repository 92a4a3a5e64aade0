/*
 * Identifies one line end on the flowchart grid by a block address, the anchor on that block and
 * the line type. Row and Col are read through the address.
 */
using System;
using NanoProject.Blocks;

namespace NanoProject
{
public struct ConnectorPoint
{
    public BlockAddress Address;
    public int Row { get { return this.Address.Row; } }
    public int Col { get { return this.Address.Col; } }
    public Anchors Anchor;
    public LineTypes Type;

    public ConnectorPoint(BlockAddress newAddress, Anchors newAnchor, LineTypes newType) {
        this.Address = new BlockAddress(newAddress);
        this.Anchor = newAnchor;
        this.Type = newType;
    }

    /// <summary>
    /// Copies by building a new address from row and column rather than reusing the source's
    /// address value.
    /// </summary>
    public ConnectorPoint(ConnectorPoint orgConnectorPoint)
    {
        this.Address = new BlockAddress(orgConnectorPoint.Row, orgConnectorPoint.Col);
        this.Anchor = orgConnectorPoint.Anchor;
        this.Type = orgConnectorPoint.Type;
    }

    public override string ToString()
    {
        return String.Format("{0} : {1} : {2}", this.Address.ToString(), this.Anchor.ToString(), this.Type.ToString());
    }

}
}
