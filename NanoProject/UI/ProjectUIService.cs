using System;
using System.Drawing;
using System.Windows.Forms;

using NanoBaseComm;
using NanoProject.UI.Configurator;
using NanoProject.UI.PasteBuffer;
using Utilities;

namespace NanoProject.UI
{
    /// <summary>Service for the project UI</summary>
    /// <remarks>
    /// Creates the chart editors, the data item and message editors and the block magnifier, and
    /// shows the project dialogs (configurator, chart explorer, rename chart, project properties,
    /// value entry). All editors of a session share one paste buffer, so blocks copied in one
    /// chart can be pasted into another.
    /// </remarks>
    public class ProjectUIService : IProjectUIService
    {
        private IProjectService _projectService;
        private readonly ProjectPasteBuffer _pasteBuffer = new ProjectPasteBuffer();
        private static string _lastPrinterName = string.Empty;

        /// <summary>The project service, used by the chart explorer to import charts.</summary>
        [ServiceDependency]
        public IProjectService ProjectService
        {
            get { return _projectService; }
            set { _projectService = value; }
        }

        /// <summary>The printer last chosen in a chart print dialog; empty for the default printer.</summary>
        public static string LastPrinterName
        {
            get { return _lastPrinterName; }
            set { _lastPrinterName = value ?? string.Empty; }
        }

        /// <summary>Empty the copy/paste buffer shared by the editors.</summary>
        public void ClearPasteBuffer()
        {
            _pasteBuffer.Clear();
            _pasteBuffer.SourceFlowchart = null;
        }

        public FrmFlowChartEditor CreateFlowChartEditor(IHost host)
        {
            return new FrmFlowChartEditor(host, _pasteBuffer);
        }

        public FrmLadderDiagramEditor CreateLadderDiagramEditor(IHost host)
        {
            return new FrmLadderDiagramEditor(host, _pasteBuffer);
        }

        public FrmDataItemEditor CreateDataItemEditor(IHost host, IProject project)
        {
            FrmDataItemEditor editor = new FrmDataItemEditor();
            editor.Setup(host, project);
            return editor;
        }

        public FrmMessageEditor CreateMessageEditor(IHost host, IProject project, int initialMessageIndex)
        {
            FrmMessageEditor editor = new FrmMessageEditor();
            editor.Setup(host, project, initialMessageIndex);
            return editor;
        }

        public FrmBlockMagnifier CreateBlockMagnifier(Point upperRightCorner)
        {
            return new FrmBlockMagnifier(upperRightCorner);
        }

        public DialogResult ShowEnterDebugValueDialog(Control parent, IProject project, DITypes diType, DISubTypes diSubType, TCFields tcFields, string title, bool allowCancel, out string value)
        {
            using (DlgEnterDebugValue dlg = new DlgEnterDebugValue())
            {
                dlg.Setup(parent, project, diType, diSubType, tcFields, title, allowCancel);
                dlg.ShowDialog(parent);
                value = dlg.Value;
                return dlg.Result;
            }
        }

        /// <summary>
        /// Shows the hardware configurator on a copy of the project's configuration. On OK the
        /// changed modules are applied to the project, which adds or removes their data items,
        /// and the other settings are taken over.
        /// </summary>
        public DialogResult ShowConfigurator(IHost host, IProject project, INanoComm nanoLC, bool allowCancel, ConfiguratorChangeCommitted changeCommitedCallback)
        {
            using (DlgConfigurator dlg = new DlgConfigurator())
            {
                dlg.Setup(host, project, nanoLC, allowCancel);
                host.ShowModalDialog(dlg);
                if (dlg.Result != DialogResult.OK)
                    return DialogResult.Cancel;

                dlg.Commit();
                if (changeCommitedCallback != null)
                    changeCommitedCallback();
                return DialogResult.OK;
            }
        }

        public DialogResult ShowChartExplorer(IHost host, IProject project, INanoComm nanoLC, DebugStoppedInChartExplorer debugStoppedCallback, out string chartToOpen)
        {
            using (DlgFlowChartExplorer dlg = new DlgFlowChartExplorer(_projectService))
            {
                dlg.Setup(host, project, nanoLC, debugStoppedCallback);
                DialogResult result = host.ShowModalDialog(dlg);
                chartToOpen = dlg.ChartToOpen;
                return result;
            }
        }

        public DialogResult ShowRenameChartDialog(Control parent, IProject project, string defaultName, bool allowSameNameChange, out string newName)
        {
            using (DlgFlowChartRename dlg = new DlgFlowChartRename())
            {
                dlg.SetupShowCancel(parent, project, defaultName, allowSameNameChange);
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ShowDialog(parent);
                newName = dlg.Result == DialogResult.OK ? dlg.FlowChartName : defaultName;
                return dlg.Result;
            }
        }

        public DialogResult ShowProjectPropertiesDialog(Control parent, IProject project)
        {
            using (DlgProjectProperties dlg = new DlgProjectProperties())
            {
                dlg.Setup(project);
                return dlg.ShowDialog(parent);
            }
        }
    }
}
