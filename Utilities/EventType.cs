namespace Utilities
{
    /// <summary>
    /// Event ids of the editor traces; Paint is the id the paint traces are written with.
    /// </summary>
    public enum EventType
    {
        Paint = 10,
    }
}
