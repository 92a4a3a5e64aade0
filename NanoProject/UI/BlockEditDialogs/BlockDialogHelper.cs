using System.Windows.Forms;
using static NanoProject.NanoConfig;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;


namespace NanoProject.UI.BlockEditDialogs
{
    /// <summary>
    /// Helpers shared by block edit dialogs for HSC setup and operand defaults.
    /// </summary>
    static class BlockDialogHelper
    {
        /// <summary>
        /// If the data item is not configured for HSC, ask the user to confirm
        /// and enable HSC if they consent.
        /// </summary>
        /// <remarks>
        /// Also, if the item doesn't have a value/initial value set, open the
        /// debug dialog to set the value.
        /// </remarks>
        /// <param name="parent">
        /// The form/control to serve as the owner of the dialog box (if any).
        /// </param>
        /// <param name="project">The current project.</param>
        /// <param name="operand">
        /// Block operand -- we're interested only if the type is HSC or PWMHSC.
        /// </param>
        /// <remarks>
        /// Helper used by block edit dialogs managed by
        /// <see cref="DlgBlockEditorBase" />.
        /// </remarks>
        internal static void ConfigureHSC(Control parent, IProject project, ExpressionOperand operand)
        {
            // Null means the operand resolves to no data item, so there is nothing to enable or
            // initialise.
            DataItem dataItem = project.GetDataItem(operand);
            if (dataItem == null)
            {
                return;
            }

            // auto-enable HSC if the editor isn't already configured for HSC at the logical index
            if (project.Configuration.HSC[dataItem.LogicalIndex].Mode == HSCModes.Disabled)
            {
                // HSC is enabled first and only then reported, so the message is a notice rather
                // than a question; the user cannot decline.
                project.Configuration.HSC[dataItem.LogicalIndex].EnableWithDefaults();
                string msg = string.Format(Resources.Resources.BlockEdit_EnableHSC, dataItem.LogicalIndex);
                MessageBox.Show(msg, Resources.Resources.MsgBox_EnableHSC, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // Only an unset initial value prompts the dialog; an existing value is never
            // overwritten here.
            if (string.IsNullOrEmpty(dataItem.InitialValue))
            {
                using (DlgEnterDebugValue dlg = new DlgEnterDebugValue())
                {
                    dlg.Setup(parent, project, operand.DiType, operand.DiSubType, TCFields.None, Resources.Resources.ConstantEntryTitle_Done, true);
                    dlg.ShowDialog(parent);
                    // Cancelling leaves the initial value empty, so the prompt appears again on
                    // the next call.
                    if (dlg.Result == DialogResult.OK)
                    {
                        dataItem.InitialValue = dlg.Value;
                    }
                }
            }
        }


        /// <summary>
        /// Set the default underlying type annotated by the <paramref name="operand"/> and
        /// set the text of the associated control.
        /// </summary>
        /// <param name="project">The current project.</param>
        /// <param name="operand">The block operand being filled in.</param>
        /// <param name="diEntry">
        /// The child control used to enter/select data items.
        /// </param>
        /// <remarks>
        /// If no data items match the pattern given by the <paramref name="operand"/>
        /// parameter, the control is cleared. If a match is found, it is used to set
        /// the subtype and logical index of the operand and the control's text is reset.
        /// </remarks>
        internal static void SetOperandDefault(IProject project, ExpressionOperand operand, CustomControls.DIEntryControl diEntry)
        {
            // The view is disposed at the end of this method, so rows taken from it are read
            // before that point.
            System.Data.DataView items = DlgFindDataItem.QueryDataItems(project, operand, false, false, true, diEntry.SubTypeList);
            System.Data.DataRowView defaultRow = null;
            if (items.Count > 0)
            {
                // Non-HSC operands take the first matching row as the default.
                if (operand.DiType != DITypes.DIHSC)
                {
                    defaultRow = items[0];
                }
                else
                {
                    // HSC: look for one that is already enabled
                    foreach (System.Data.DataRowView item in items)
                    {
                        // An HSC row is chosen only if its counter is already enabled; if none is,
                        // no default is set and the control is cleared.
                        int logicalIndex = DataItem.GetLogicalIndex(item);
                        if (project.Configuration.HSC[logicalIndex].Mode != HSCModes.Disabled)
                        {
                            defaultRow = item;
                            break;
                        }
                    }
                }
            }
            // Operand subtype and logical index change only when a default row was found.
            if (defaultRow != null)
            {
                operand.DiSubType = DataItem.GetSubType(defaultRow);
                operand.LogicalIndex = DataItem.GetLogicalIndex(defaultRow);
                diEntry.ResetText();
            }
            else
            {
                diEntry.ClearText();
            }
            items.Dispose();
        }

    }
}
