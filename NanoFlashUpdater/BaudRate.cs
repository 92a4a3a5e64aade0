/*
 * Lists serial baud rates whose numeric values equal the rate in bits per second, so casting a
 * member to int gives the port speed.
 */
namespace NanoFlashUpdater
{
    public enum BaudRate
    {
        /// <summary>
        /// Zero marks an unset or undetected rate, not a usable speed.
        /// </summary>
        BAUD_RATE_UNKNOWN = 0,
        BAUD_RATE_2400    = 2400,
        BAUD_RATE_4800    = 4800,
        BAUD_RATE_7200    = 7200,
        BAUD_RATE_9600    = 9600,
        BAUD_RATE_14400   = 14400,
        BAUD_RATE_19200   = 19200,
        BAUD_RATE_28800   = 28800,
        BAUD_RATE_38400   = 38400,
        BAUD_RATE_57600   = 57600,
        BAUD_RATE_115200  = 115200,
        BAUD_RATE_230400  = 230400
    };
}
