namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// The monitor window's tabs; each value is also the index of its table in Project.DebugDS.
    /// </summary>
    internal enum DebugWindowTabs
    {
        FlowChart,
        Block,
        Forces,
        SystemFlags
    }
}
