/*
 * Builds a Windows Forms cursor from a byte buffer by reading it through a memory stream, which is
 * closed once the cursor exists.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace NanoProject.UI
{
    static class CursorUtilities
    {
        public static Cursor Load(Byte[] buffer)
        {
            Cursor returnCursor = null;

            Stream cursorStream = new MemoryStream(buffer);

            returnCursor = new Cursor(cursorStream);

            cursorStream.Close();

            return returnCursor;
        }
    }
}
