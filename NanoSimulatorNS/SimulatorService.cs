/*
 * Wraps a single NanoSimulator for the rest of the program; LoadProject creates it and replaces it
 * on every later load. Initialize and Terminate only forward to a loaded simulator, and CreateComm
 * and CreateUIControl return null until one exists. State-change subscribers are attached to the
 * current simulator and also remembered, so each new simulator receives them too.
 */
using NanoBaseComm;
using NanoProject;


namespace NanoSimulatorNS
{
    public class SimulatorService : ISimulatorService
    {
        #region Member Variables
        private NanoSimulator _simulator;
        private NanoProject.IProject _project;
        /// <summary>
        /// Combined delegate of every subscriber, kept so LoadProject can attach it to each new
        /// simulator.
        /// </summary>
        private StateChangeEventHandler _stateChangeHandlers;
        #endregion

        #region Events
        public event StateChangeEventHandler StateChangeEvent
        {
            // Subscribing before a project is loaded throws because the simulator is still null.
            // Handlers are also kept here and attached to any simulator created by a later
            // LoadProject.
            add { _simulator.StateChangeEvent += value; _stateChangeHandlers += value; }
            remove { _simulator.StateChangeEvent -= value; _stateChangeHandlers -= value; }
        }
        #endregion

        #region Properties
        public ScanModes ScanMode
        {
            // Reports Stopped before any project is loaded.
            get { return _simulator == null ? ScanModes.Stopped : _simulator.ScanMode; }
        }
        #endregion

        #region Constructors
        public SimulatorService()
        {
        }
        #endregion

        #region Public Methods
        public void Initialize(int scanInterval)
        {
            // Does nothing until LoadProject has created a simulator.
            if (_simulator != null)
            {
                _simulator.Initialize(scanInterval);
            }
        }

        public void Terminate()
        {
            if (_simulator != null)
            {
                _simulator.Terminate();
            }
        }

        public void LoadProject(IProject project)
        {
            if (_simulator != null)
            {
                // The previous simulator is terminated before it is replaced.
                _simulator.Terminate();
            }

            this._project = project;
            _simulator = new NanoSimulator(project);
            if (_stateChangeHandlers != null)
            {
                _simulator.StateChangeEvent += _stateChangeHandlers;
            }
        }

        public INanoComm CreateComm()
        {
            if (_simulator == null)
            {
                return null;
            }
            // Each call makes a new comm object bound to the current simulator and project.
            return new NanoCommSimulator(_simulator, _project, NanoDeviceTypes.nanoSimulator);
        }

        public NanoSimulatorNS.UI.SimulatorUIControl CreateUIControl()
        {
            NanoSimulatorNS.UI.SimulatorUIControl simulatorUI = null;
            
            if (_simulator != null)
            {
                simulatorUI = new NanoSimulatorNS.UI.SimulatorUIControl(_simulator, _project);
            }

            return simulatorUI;
        }
#endregion
    }
}
