/*
 * Records one connector change for undo/redo, pairing the connector's ID with a snapshot taken
 * through DeepCopy when the step is built.
 */
using System;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI.UndoRedo
{
    public sealed class ConnectorStep : RecorderStep
    {
        #region Private members

        private int _ConnectorID;
        private FCEConnector _Connector;

        #endregion

        #region Accessors

        internal int ConnectorID
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _ConnectorID; }
        }

        internal FCEConnector Connector
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _Connector; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _Connector = value; }
        }

        #endregion

        #region Constructor

        internal ConnectorStep(RecorderStepActions operation, int connectorID, FCEConnector connector)
            : base(FlowChartObjectTypes.Connector, operation)
        {
            _ConnectorID = connectorID;
            // Stores the DeepCopy result rather than the passed reference, so connector must not
            // be null; the Connector setter, by contrast, stores whatever it is given.
            _Connector = connector.DeepCopy();
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            // Example: connector ID 7 gives "Connector.<action>: #7 <connector text>".
            return string.Format("Connector.{0}: #{1} <{2}>", Action.ToString(), _ConnectorID, _Connector.ToString());
        }

        public override void Dump()
        {
        }

        #endregion
    }
}
