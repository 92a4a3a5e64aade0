/*
 * Declares two enums and a dialog-service interface whose methods each take a parent control and
 * return a WinForms DialogResult, with any other results handed back through out parameters.
 */
using System.Windows.Forms;
using NanoBaseComm.UI;
using NanoProject;
using NanoBaseComm;

namespace NanoBaseComm.UI
{
    public enum AccessPasswordReasons { LockNanoLC, UnlockNanoLC, ChangePassword } ;
    public enum ConnectionManagerActions { Nothing, NewProject, UploadProject, MergeProject } ;

    public interface IBaseCommUIService
    {
        DialogResult ShowConnectionSettingsDialog(System.Windows.Forms.Control parent);
        DialogResult ShowGetPasswordDialog(System.Windows.Forms.Control parent, ushort currentPassword, AccessPasswordReasons reason);
      
        /// <summary>
        /// Two results come back besides the DialogResult: a NanoConfig and a
        /// ConnectionManagerActions value, both of which C# requires every implementation to
        /// assign.
        /// </summary>
        DialogResult ShowConnectionWizard(System.Windows.Forms.Control parent, out NanoConfig nanoConfig, out ConnectionManagerActions action);
        DialogResult ShowSelectComPortDialog(System.Windows.Forms.Control parent, NanoDeviceTypes deviceType);
        DialogResult ShowDateTimeDialog(System.Windows.Forms.Control parent, INanoComm nanoLC);
        DialogResult ShowSetPasswordDialog(System.Windows.Forms.Control parent, ushort currentPassword, out ushort newPassword);
    }
}
