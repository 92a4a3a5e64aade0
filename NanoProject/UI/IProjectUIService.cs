/*
 * Declares the service that creates the editor forms and the block magnifier and shows the modal
 * project dialogs. Each Show method returns a DialogResult, and any text the user picks comes back
 * through its out parameter.
 */
using System.Drawing;
using System.Windows.Forms;

using NanoBaseComm;

namespace NanoProject.UI
{
    /// <summary>
    /// Passed to ShowConfigurator as its change-committed callback.
    /// </summary>
    public delegate void ConfiguratorChangeCommitted();
    /// <summary>
    /// Passed to ShowChartExplorer as its debug-stopped callback.
    /// </summary>
    public delegate void DebugStoppedInChartExplorer();

    public interface IProjectUIService
    {
        void ClearPasteBuffer();
        FrmFlowChartEditor CreateFlowChartEditor(IHost host);
        FrmLadderDiagramEditor CreateLadderDiagramEditor(IHost host);
        FrmDataItemEditor CreateDataItemEditor(IHost host, IProject project);
        FrmMessageEditor CreateMessageEditor(IHost host, IProject project, int initialMessageIndex);
        FrmBlockMagnifier CreateBlockMagnifier(Point upperRightCorner);
        /// <summary>
        /// The value the user enters comes back as text in value, whatever the data item type.
        /// </summary>
        DialogResult ShowEnterDebugValueDialog(Control parent, IProject project, DITypes diType, DISubTypes diSubType, TCFields tcFields, string title, bool allowCancel, out string value);
        DialogResult ShowConfigurator(IHost host, IProject project, INanoComm nanoLC, bool allowCancel, ConfiguratorChangeCommitted changeCommitedCallback);
        DialogResult ShowChartExplorer(IHost host, IProject project, INanoComm nanoLC, DebugStoppedInChartExplorer debugStoppedCallback, out string chartToOpen);
        DialogResult ShowRenameChartDialog(Control parent, IProject project, string defaultName, bool allowSameNameChange, out string newName);
        DialogResult ShowProjectPropertiesDialog(Control parent, IProject project);
    }
}
