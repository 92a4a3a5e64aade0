using System;
using System.ComponentModel;
using System.Windows.Forms;
using NanoBaseComm;
using Utilities;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI
{
    /// <summary>
    /// The delegates in this interface file facilitate UI to communicate with the host
    /// </summary>
    public interface IHost
    {
        /// <summary>
        /// This event occurs when a project is connected to a controller or a connected controller is no longer connected.
        /// </summary>
        event EventHandler<ConnectionStateEventArgs> ConnectionStateChangeEvent;
        /// <summary>
        /// Owner used when the host parents dialogs.
        /// </summary>
        Control DialogOwner { get; }
        INanoComm NanoLC { get; }
        bool ShowNotes { get; set; }
        ICommandService CommandService { get; }
        FrmBlockMagnifier BlockMagnifierForm { get; }
        DoNotShowDialogOptions DoNotShowAgainOption { get; set; }
        CloseOptions EditorCloseOption { get; }
        bool IsShuttingDown { get; }
        bool IsMonitoring { get; }
        bool IsOnline { get; }
        /// <summary>
        /// Tells whether the given editor owns the current EasyTrac session.
        /// </summary>
        bool IsCurrentEasyTracSession(FrmLogicEditorBase editor);
        bool IsActiveEditor(FrmLogicEditorBase editor);
        bool HasUnhandledExceptionOccured { get; }
        FormWindowState PreferredInitialState { get; }

        /// <summary>
        /// Callers lock on this object around EasyTrac work so they share a single lock.
        /// </summary>
        object EasyTracLock { get; }
        DialogResult ShowModalDialog(Component dlg);
    }

    /// <summary>
    /// Picks which tab a block edit dialog opens on.
    /// </summary>
    public enum EditDialogTab
    {
        Expression,
        Properties
    }
}
