/*
 * Turns ~n, ~b and ~t markers in message text into line breaks, bulleted lines and indented lines.
 * When the OS major version is 6, single ~n marks are dropped and only ~n~n becomes a blank line:
 * "A~nB~n~nC" gives "AB\n\nC" there and "A\nB\n\nC" elsewhere.
 */
using System;

namespace Utilities
{
    public static class RichText
    {
        public static string Format(string message)
        {
            OperatingSystem winOS = Environment.OSVersion;
            String msg = message;

            // See if it's Windows Vista
            if (winOS.Version.Major == 6)
            {
                // Pairs are shielded as ~~ before single marks are removed; a literal ~~ in the
                // input also becomes a blank line.
                msg = msg.Replace("~n~n", "~~");
                msg = msg.Replace("~n", "");
                msg = msg.Replace("~~", "\n\n");
                msg = msg.Replace("~b", "\n  - ");
                msg = msg.Replace("~t", "\n     ");
            }
            else
            {
                msg = msg.Replace("~n", "\n");
                msg = msg.Replace("~b", "\n  - ");
                msg = msg.Replace("~t", "\n     ");
            }
            return msg;
        }
    }
}
