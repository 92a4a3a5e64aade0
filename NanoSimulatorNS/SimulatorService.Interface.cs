using NanoProject;
using NanoBaseComm;


namespace NanoSimulatorNS
{
    /// <summary>
    /// The scan modes of the simulator.
    /// </summary>
    public enum ScanModes : int
    {
        /// <summary>
        /// Explicit values give each mode a fixed integer when cast.
        /// </summary>
        Stopped = 0,
        Running = 1,
        Paused = 2,
        SingleScan = 3,
        SingleStep = 4
    }

    public delegate void StateChangeEventHandler(object sender, StateChangeEventArgs e);

    /// <summary>
    /// The interface a simulator service exposes to its host.
    /// </summary>
    public interface ISimulatorService
    {
        event StateChangeEventHandler StateChangeEvent;

        /// <summary>
        /// Get the current mode of the service.
        /// </summary>
        ScanModes ScanMode
        {
            get;
        }

        /// <param name="project">
        /// A reference to a loaded nano project,
        /// which the simulator should execute.
        /// </param>
        void LoadProject(IProject project);

        /// <summary>
        /// The scan interval is a plain int with no unit stated by this contract.
        /// </summary>
        void Initialize(int scanInterval);

        void Terminate();

        /// <summary>
        /// Create a ModelComm for device connecting.
        /// </summary>
        NanoBaseComm.INanoComm CreateComm();

        /// <summary>
        /// Create a SimulatorUIControl.
        /// </summary>
        NanoSimulatorNS.UI.SimulatorUIControl CreateUIControl();
    }
}
