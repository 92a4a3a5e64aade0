/*
 * Contract for a block edit dialog: Setup passes the host, project, editor, block and first tab,
 * and Result and HasChanges report back.
 */
using System.Windows.Forms;

using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI.BlockEditDialogs
{
    interface IBlockEditDialog
    {
        void Setup(IHost host, IProject project, FrmLogicEditorBase editor, BlockBase block, EditDialogTab tab);
        DialogResult Result { get; }
        bool HasChanges { get; }
    }
}
