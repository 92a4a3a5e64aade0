/*
 * Names serial ports COM1 to COM9, each valued at its own number, with no zero member.
 */
namespace NanoFlashUpdater
{
    public enum ComPortNumber
    {
        COM1 = 1,
        COM2 = 2,
        COM3 = 3,
        COM4 = 4,
        COM5 = 5,
        COM6 = 6,
        COM7 = 7,
        COM8 = 8,
        COM9 = 9
    }
}
