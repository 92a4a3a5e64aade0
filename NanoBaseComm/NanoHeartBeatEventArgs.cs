using System;

namespace NanoBaseComm
{
    /// <summary>
    /// Arguments of the HeartBeatEvent and HeartBeatErrorEvent raised by a connection.
    /// </summary>
    public class NanoHeartBeatEventArgs : EventArgs
    {
    }
}
