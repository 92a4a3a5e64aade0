using NanoProject.Blocks;

namespace NanoProject.UI.LogicEditor
{
    /// <summary>
    /// A point of the chart grid that a connector can start or end at: a cell and an anchor of it.
    /// </summary>
    public struct FlowChartPoint
    {
        public BlockAddress Address;
        public Anchors Anchor;

        public FlowChartPoint(BlockAddress address, Anchors anchor)
        {
            Address = address;
            Anchor = anchor;
        }
    }
}
