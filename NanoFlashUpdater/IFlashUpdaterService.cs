/*
 * Contract for showing the flash-update dialog over a parent control, given serial connection
 * settings, oscillator frequency and firmware file locations, and returning how the user closed
 * it.
 */
using System.Windows.Forms;

namespace NanoFlashUpdater
{
    public interface IFlashUpdaterService
    {
        DialogResult ShowFlashUpdaterDialog(Control parent,
                                            string connectionString,
                                            uint comPortNumber,
                                            BaudRate baudRate,
                                            double oscillatorFrequency,
                                            string defaultFwDirectory,
                                            string sfxPathname);
    }
}
