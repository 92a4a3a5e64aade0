/*
 * Shows the flash updater dialog modally, built with the injected communication service and
 * configured through Setup, then returns its result.
 */
using NanoBaseComm;
using Utilities;
using System.Windows.Forms;

namespace NanoFlashUpdater
{
    public class FlashUpdaterService : IFlashUpdaterService
    {
        /// <summary>
        /// Injected through the ServiceDependency attribute and handed to each new dialog.
        /// </summary>
        [ServiceDependency]
        public IBaseCommService BaseCommService { get; set; }

        public DialogResult ShowFlashUpdaterDialog(Control parent, string connectionString, uint comPortNumber, BaudRate baudRate, double oscillatorFrequency, string defaultFwDirectory, string sfxPathname)
        {
            DialogResult returnValue = DialogResult.Cancel;
            // The using block disposes the dialog, because a form shown with ShowDialog is not
            // disposed when it closes.
            using (DlgNanoFlashUpdater dlg = new DlgNanoFlashUpdater(BaseCommService))
            {
                dlg.Setup(parent, connectionString, comPortNumber, baudRate, oscillatorFrequency, defaultFwDirectory, sfxPathname);
                returnValue = dlg.ShowDialog();
            }
            return returnValue;
        }
    }
}
