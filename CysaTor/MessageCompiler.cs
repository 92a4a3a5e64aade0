using System;
using System.Text;
using NanoProject;
using CysaTor.Resources;

namespace CysaTor
{
    /// <summary>
    /// This class compiles a Message object *and* uncompiles a Message object's data into a
    /// usable Uploadable Message form.
    ///
    /// The primary compiled form is in a buffer that will uploaded to NCL.  It can be
    /// downloaded into a message as well.
    /// </summary>
    internal sealed class MessageCompiler
    {
        private CompileMessageTable _CompileMsgTable;

        //
        // This class is internal. Only the compiler should be creating it.
        //
        internal MessageCompiler(CompileMessageTable compileMsgTable)
        {
            _CompileMsgTable = compileMsgTable;
        }

        //
        // When the compiler starts compiling data items, it gets the message name and
        // tries to look it up in the compiled object list.  If it can't find it, then
        // it calls this method to do the initial compilation to create this object.
        //
        // This method can be called by the NCLUpload thread to compile a message, so
        // it cannot bang on gui stuff like UI.MessageRepresentation!!!
        //
        // NOTE: The caller has the responsibility for inserting the created buffer
        // in the right place in the compiled object list.
        //
        internal bool CompileMessage(
            NanoProject.Message message,
            NanoProject.IProject project,
            CompileBuffer compileBuffer)
        {
            int already = compileBuffer.Count;
            bool ret = true;

            // The first byte is the data entry type. A blank message is written as 0x00 and read
            // back without a body; a message without data entry (None) as 0x01 (as Counter), whose
            // body holds all of its fields; every other type is written as its enum value.
            // UncompileMessage reads this byte back the same way.
            switch (message.DataEntryType)
            {
                case DISubTypes.Unconfigured:
                    compileBuffer.Add(message.IsBlank() ? (byte)0x00 : (byte)0x01);
                    break;

                case DISubTypes.Counter:
                    compileBuffer.Add(0x01);
                    break;

                default:
                    compileBuffer.Add((byte)message.DataEntryType);
                    break;
            }

            //
            // Unless the message is blank, output the data entry location and the fields.
            //
            if (message.DataEntryType != DISubTypes.Unconfigured || !message.IsBlank())
            {
                bool isDouble = message.ScaleFactor == 2.0f;

                // On a double-size message, cells 20-39 are shifted up by 20 when compiled. For
                // example, cell 25 is stored as 45. UncompileMessage treats anything in 40-59 as
                // this shifted range and subtracts the 20 again.
                if (isDouble)
                {
                    switch (message.DataEntryLocation / 20)
                    {
                    case 0:
                        compileBuffer.Add((byte)message.DataEntryLocation);
                        break;

                    case 1:
                        compileBuffer.Add((byte)(message.DataEntryLocation + 20));
                        break;
                    }
                }
                else
                {
                    compileBuffer.Add((byte)message.DataEntryLocation);
                }

                byte msgParams = 0;

                // A double-size message shows two text lines across four physical lines. Clearing
                // text line 0 sets bits 0 and 1 (0x03), and clearing text line 1 sets bits 2 and 3
                // (0x0C).
                if (isDouble)
                {
                    if (message.LineClears[0] == 'T')
                    {
                        msgParams |= (byte)0x03;
                    }

                    if (message.LineClears[1] == 'T')
                    {
                        msgParams |= (byte)0x0C;
                    }
                }
                else
                {
                    for (int i = 0; i < message.LineClears.Length; i++)
                    {
                        if (message.LineClears[i] == 'T')
                        {
                            // Bit i is set when LineClears[i] is 'T'. For example, "TFTF" gives
                            // 0x05. Only four bits are free below the destination, so more than
                            // four characters would run into the destination bits.
                            msgParams |= (byte)(1 << i);
                        }
                    }
                }

                // Add destination.
                msgParams |= (byte)(Convert.ToByte(message.Destination) << 4);

                if (isDouble)
                {
                    msgParams |= 0x80;
                }

                compileBuffer.Add(msgParams);

                //
                // TimerTick messages now handle the lines differently.
                // Even though they store 0x00, 0x00 in the nannobutton versiosn
                // of the message display, they expect to be XXXX 00 00
                // on the Nano.  That's because they look for 0 data entries
                // to not display things, but now with an automatic human
                // entry location at the first line, it doesn't work.
                //
                if (message.DataEntryType == DISubTypes.Counter || message.DataEntryType == DISubTypes.Unconfigured || message.DataEntryType == DISubTypes.None)
                {
                    compileBuffer.Add((byte)message.MessageFields.Count);
                }
                else
                {
                    compileBuffer.Add((byte)(message.MessageFields.Count - 1));
                }

                foreach (MessageField field in message.MessageFields)
                {
                    // A failed field does not stop compilation. The result is ANDed so that the
                    // remaining fields are still written and their errors are still reported.
                    ret &= CompileField(field, project, message, compileBuffer);
                }

                // The running field total covers every message compiled into this buffer, not only
                // this one.
                compileBuffer.MsgFieldCount += message.MessageFields.Count;
            }

            return ret;
        }

        //
        // This method uncompiles a message in to its data variables.
        //
        internal bool UncompileMessage(NanoProject.Message message, CompileBuffer uploadBuffer)
        {
            message.Clear();
            // The CRC covers the whole message starting from this read position, including the two
            // schema bytes below.
            int crcStartIdx = uploadBuffer.ReadIndex;

            // Under schema 10 each message is prefixed by two bytes that are skipped here. Under
            // that schema the CRC is also checked at the end.
            if (Cmplr.Schema == 10)
            {
                //
                // The schema starts with 0x00 or 0x01 and count.
                //
                uploadBuffer.GetByte();
                uploadBuffer.GetByte();
            }

            int temp = uploadBuffer.GetByte();

            if (temp == 0x00)
            {
                message.DataEntryType = DISubTypes.Unconfigured;
            }
            else if (temp == 0x01)
            {
                message.DataEntryType = DISubTypes.Counter;
            }
            else
            {
                message.DataEntryType = (DISubTypes)temp;
            }

            // The data item that owns this message must agree with the data entry type just read,
            // so its subtype is updated here too.
            if (message.Project != null)
            {
                DataItem hackDI = message.Project.GetDataItem(message.LogicalID);
                hackDI.SetSubType(message.DataEntryType);
            }

            if (message.DataEntryType != DISubTypes.Unconfigured)
            {
                message.ChangesMade = true;
                message.DataEntryLocation = uploadBuffer.GetByte();
                byte msgParams = uploadBuffer.GetByte();
                message.ScaleFactor = ((msgParams & 0x80) == 0) ? 1.0f : 2.0f;
                message.Destination = (MsgDestination)((msgParams >> 4) & 0x07);
                msgParams &= 0x0f;

                // All four lines start as "no clear" and are then set from the low four bits of
                // msgParams, lowest bit first. A double-size message maps bits 0-1 and bits 2-3 to
                // its two text lines instead.
                message.LineClears.Length = 0;
                message.LineClears.Append("FFFF");

                if (message.ScaleFactor == 2.0f)
                {
                    message.LineClears[0] = ((msgParams & 0x03) != 0) ? 'T' : 'F';
                    message.LineClears[1] = ((msgParams & 0x0C) != 0) ? 'T' : 'F';
                    msgParams = 0;
                }

                for (int i = 0; i < 4; i++)
                {
                    if ((msgParams & 0x01) != 0)
                    {
                        message.LineClears[i] = 'T';
                    }

                    msgParams >>= 1;
                }

                if (message.DataEntryType != DISubTypes.Counter)
                {
                    //
                    // Now, if we're doing a double, change the data
                    // entry location to the right or the left.
                    //
                    if (message.ScaleFactor == 2.0f)
                    {
                        // This undoes the +20 shift that CompileMessage and CompileField apply to
                        // double-size cells.
                        switch (message.DataEntryLocation / 20)
                        {
                        case 0:
                        case 1:
                            break;

                        case 2:
                            message.DataEntryLocation -= 20;
                            break;
                        }
                    }

                    string startFld;

                    switch (message.DataEntryType)
                    {
                    case DISubTypes.Integer:
                        startFld = "&deint;";
                        break;

                    case DISubTypes.Date:
                        startFld = "&dedat;";
                        break;

                    case DISubTypes.Time:
                        startFld = "&detim;";
                        break;

                    case DISubTypes.DayOfWeek:
                        startFld = "&dedow;";
                        break;

                    case DISubTypes.HrsMinSec:
                        startFld = "&dehms;";
                        break;

                    case DISubTypes.MSec:
                        startFld = "&desec;";
                        break;

                    // Only the data entry types listed above can be turned back into a start
                    // field. Any other value read from the buffer stops the upload.
                    default:
                        throw new Exception("Message.Uncompile. Invalid data entry type.!");
                    }

                    message.AddMessageField(message.DataEntryLocation, startFld);
                }

                int totalFields = uploadBuffer.GetByte();

                for (int i = 0; i < totalFields; i++)
                {
                    int msgCell = uploadBuffer.GetByte();

                    if (message.ScaleFactor == 2.0f)
                    {
                        switch (msgCell / 20)
                        {
                        case 0:
                        case 1:
                            break;

                        case 2:
                            msgCell -= 20;
                            break;
                        }
                    }

                    int fieldAttribs = uploadBuffer.GetByte();

                    //
                    // If the field is a data entry...
                    //
                    if ((fieldAttribs & 0x80) != 0)
                    {
                        DITypes diType = Cmplr.TokenToDiType[(fieldAttribs & 0x7f)];
                        int diIdx = uploadBuffer.GetByte();

                        //
                        // Take a dummy AOUT pointer and change it into
                        // a real AOUT pointer.  Since the compiled structure
                        // messed this pointer into the 0x80-0x9f area to
                        // coinside with settings, let's get it back to it's
                        // regular area here.
                        //
                        if ((diType == DITypes.DIOUTPUT) && (diIdx >= Cmplr.DIAOUTOffset))
                        {
                            diType = DITypes.DIAOUT;
                            diIdx -= Cmplr.DIAOUTOffset;
                        }

                        string msgText = string.Format(
                            "&dd{0};",
                            DataItem.MakeLogicalID(diType, diIdx));
                        message.AddMessageField(
                            msgCell,
                            msgText);
                    }
                    else
                    {
                        StringBuilder fieldText = new StringBuilder();
                        int numChars = fieldAttribs & 0x7f;

                        for (int j = 0; j < numChars; j++)
                        {
                            byte c = uploadBuffer.GetByte();

                            // Codes 22-31 are the arrow, button and symbol entities that
                            // CompileField writes. Any other control code is dropped.
                            if (c < 32)
                            {
                                switch (c)
                                {
                                case 22:
                                    fieldText.Append("&UpA;");
                                    break;

                                case 23:
                                    fieldText.Append("&DnA;");
                                    break;
                                case 24:
                                    fieldText.Append("&LfA;");
                                    break;
                                case 25:
                                    fieldText.Append("&RtA;");
                                    break;
                                case 26:
                                    fieldText.Append("&blb;");
                                    break;
                                case 27:
                                    fieldText.Append("&UpD;");
                                    break;
                                case 28:
                                    fieldText.Append("&DnD;");
                                    break;
                                case 29:
                                    fieldText.Append("&LfD;");
                                    break;
                                case 30:
                                    fieldText.Append("&RtD;");
                                    break;
                                case 31:
                                    fieldText.Append("&ok;");
                                    break;
                                default:
                                    fieldText.Append("");
                                    break;
                                }
                            }
                            else
                            {
                                // '&' is escaped so that the text is not read as the start of an
                                // entity. CompileField turns "&amp;" back into a single '&'.
                                if (c == '&')
                                {
                                    fieldText.Append("&amp;");
                                }
                                else
                                {
                                    fieldText.Append((char)c);
                                }
                            }
                        }

                        message.AddMessageField(
                            msgCell,
                            fieldText.ToString());
                    }

                    //
                    // There is no certainty to the order that the message fields
                    // are in a compiled buffer, so after a download, they may
                    // be out of order.  This breaks my NumberEntrySettings and
                    // form and probably everything else to do with this message.
                    //
                    message.MessageFields.Sort(CompareMessageFieldByCell);
                }
            }

            //
            // When reloading this message from its substitution, don't check
            // for validity because Message Objects do not have a CRC to begin
            // with.
            //
            if (Cmplr.Schema == 10)
            {
                // The CRC is checked only under schema 10. Messages reloaded from a substitution
                // have no CRC.
                return uploadBuffer.IsCRCValid(crcStartIdx);
            }

            return true;
        }

        //
        // This method compiles a data item into the compiled buffer for a message.
        //
        // Currently the MessageField class has an associated LogicalID for it, but it
        // may not really need it.
        //
        internal bool CompileField(
            MessageField field,
            NanoProject.IProject project,
            NanoProject.Message message,
            CompileBuffer compileBuffer)
        {
            ASCIIEncoding enc = new ASCIIEncoding();
            int startCellOfs = 0;

            //
            // If this is a double message...
            //
            if (message.ScaleFactor == 2.0f)
            {
                //
                // assume only in columns 0 and 1.
                //
                switch (field.StartCell / 20)
                {
                case 0:
                    break;

                case 1:
                    startCellOfs = 20;
                    break;
                }
            }

            switch (field.Type)
            {
            case MessageField.Types.DataDisplay:
                //
                // Add the starting cell.
                //
                compileBuffer.Add((byte)(field.StartCell + startCellOfs));

                //
                // Let's see if this message is referring to a deleted data item.
                // That wouldn't be good!
                //
                if (field.IsDeleted())
                {
                    compileBuffer.Add((byte)0x00);
                    compileBuffer.Add((byte)0x00);

                    string msg = string.Format(
                        Resources.Resources.CompileError_DeletedDataItemInMessage,
                        field.Message.LogicalID);
                    _CompileMsgTable.AddMessage(
                        CompileMessageTable.MsgTypes.MessageMsg,
                        CompileMessageTable.MsgLevels.Error,
                        msg,
                        field.Message);
                    return false;
                }

                DataItem di = new DataItem(project, field.DataDisplayLID);

                // The token has bit 7 set so that UncompileMessage can tell a data item from a
                // text run.
                compileBuffer.Add((byte)(Cmplr.DiTypeToToken[di.Type] | 0x80));

                //
                // Take a dummy AOUT pointer and change it into a real AOUT pointer.
                // Since the compiled structure messes this pointer into the 0x80-0x9f
                // area to coinside with settings, let's get it back to it's regular
                // area here.
                //
                int compiledValue = di.LogicalIndex;

                // AOUT indexes are moved up by DIAOUTOffset and stored under the AOUT token's
                // slot. UncompileMessage reverses this by subtracting the offset.
                if (di.Type == DITypes.DIAOUT)
                {
                    compiledValue += Cmplr.DIAOUTOffset;
                }

                compileBuffer.Add((byte)compiledValue);
                break;

            case MessageField.Types.StaticText:
                compileBuffer.Add((byte)(field.StartCell + startCellOfs));
                int byteIdx = 0;
                // The length byte is written as a placeholder and patched after the loop, once the
                // number of emitted bytes is known. UncompileMessage reads only the low seven
                // bits, so a run of more than 127 characters would not read back.
                int fieldCountIdx = compileBuffer.Count;
                compileBuffer.Add(0x00);
                {
                    string s;
                    field.GetFirstFieldChar(out s);

                    do
                    {
                        //
                        // If it's an arrow button field control, then we need to parse
                        // the field differently here than we would if it's just text.
                        //
                        if (s.StartsWith("&"))
                        {
                            switch (s)
                            {
                            case "&amp;":
                                compileBuffer.Add((byte)'&');
                                break;

                            case "&UpA;":
                                compileBuffer.Add(22);
                                break;

                            case "&DnA;":
                                compileBuffer.Add(23);
                                break;

                            case "&LfA;":
                                compileBuffer.Add(24);
                                break;

                            case "&RtA;":
                                compileBuffer.Add(25);
                                break;

                            case "&blb;":
                                compileBuffer.Add(26);
                                break;

                            case "&UpD;":
                                compileBuffer.Add(27);
                                break;

                            case "&DnD;":
                                compileBuffer.Add(28);
                                break;

                            case "&LfD;":
                                compileBuffer.Add(29);
                                break;

                            case "&RtD;":
                                compileBuffer.Add(30);
                                break;

                            case "&ok;":
                                compileBuffer.Add(31);
                                break;

                            default:
                                compileBuffer.Add((byte)'?');
                                break;
                            }
                        }
                        else
                        {
                            // ASCIIEncoding turns a non-ASCII character into '?'. Only the first
                            // byte is used because each step handles a single character.
                            byte[] arry = enc.GetBytes(s);
                            compileBuffer.Add(arry[0]);
                        }

                        byteIdx++;
                    }
                    while (field.GetNextFieldChar(out s));
                }
                compileBuffer[fieldCountIdx] = (byte)byteIdx;
                break;

            default:
                break;
            }

            return true;
        }

        internal bool UncompileField(MessageField field, CompileBuffer uploadBuffer)
        {
            return true;
        }

        private static int CompareMessageFieldByCell(MessageField msgField1, MessageField msgField2)
        {
            // Null fields sort ahead of non-null ones. Two nulls compare equal.
            if (msgField1 == null)
            {
                if (msgField2 == null)
                {
                    //
                    // Assuming the message field list cannot be changed,
                    // we should never hit this, but just in case.
                    //
                    return 0;
                }
                else
                {
                    return -1; // these two are not equal.
                }
            }
            else
            {
                if (msgField2 == null)
                {
                    return 1;
                }

                //
                // Else both are not null.
                //
                return msgField1.StartCell.CompareTo(msgField2.StartCell);
            }
        }
    }
}
