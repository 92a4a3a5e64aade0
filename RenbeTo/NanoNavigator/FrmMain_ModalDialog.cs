/*
 * Shows a Form or CommonDialog modally while tracking it as the current focus dialog. The previous
 * focus dialog is pushed on a stack and restored afterwards, so nested dialogs unwind in order.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Utilities;

namespace RenbeTo.NanoNavigator
{
   // VarNNav42098: To support launching modal dialogs
   public sealed partial class FrmMain
   {
      public DialogResult ShowModalDialog(System.ComponentModel.Component dlg)
      {
         // store focus dialog
         string Indent = string.Format("{{0,-{0}}}", (this._FocusDialogStack.Count * 3));
         // The indent grows three characters per stacked dialog: at depth 2 the format is
         // "{0,-6}", padding "." to six characters.
         string Msg = string.Format(Indent, ".");

         // Saving the outer dialog first lets a nested call restore it when the inner dialog
         // returns.
         _FocusDialogStack.Push(_FocusDialog);
         _FocusDialog = dlg;

         DialogResult dlgResult;

         if (dlg is Form)
         {
            dlgResult = ((Form)dlg).ShowDialog();
         }
         else if (dlg is CommonDialog)
         {
            dlgResult = ((CommonDialog)dlg).ShowDialog();
         }
         else
         {
            System.Diagnostics.Debug.Assert(false, "Do not call ShowModalDialog without a Form or CommonDialog object");
            // Any other component is not shown and reports Cancel.
            dlgResult = DialogResult.Cancel;
         }

         if (this._FocusDialogStack.Count > 0)
         {
            _FocusDialog = _FocusDialogStack.Pop();
         }
         else
         {
            _FocusDialog = null;
         }
         return dlgResult;
      }
   }
}
