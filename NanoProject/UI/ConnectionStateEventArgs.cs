/*
 * Event data holding one Boolean connection state, set once in the constructor and readable only
 * through ConnectState.
 */
using System;

namespace NanoProject.UI
{
    public class ConnectionStateEventArgs : EventArgs
    {
        private readonly Boolean _ConnectState;

        public ConnectionStateEventArgs(Boolean connectState)
        {
            this._ConnectState = connectState;
        }

        public Boolean ConnectState
        {
            get { return this._ConnectState; }
        }
    }
}
