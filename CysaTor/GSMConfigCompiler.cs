/*
 * Turns a GSM configuration into a length-prefixed byte list with a fixed layout, and parses the
 * same layout back from an upload buffer. ToByteBuf writes two length bytes, the schema, a BCD
 * PIN, fixed-width ASCII strings, BCD phone numbers followed by their types, several one-byte
 * settings, a fault bitmask, two delimiters and zero padding, then patches the length in.
 * FromByteBuf reads the fields back in the same order, so a layout change must be made in both.
 * Warnings go to the message table given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;

using NanoProject;
using static NanoProject.NanoConfig;
using Utilities;

namespace CysaTor
{
    internal partial class GSMConfigCompiler
	{
        /// <summary>
        /// Collects compile messages, such as the warning for a zero PIN; it is set once by the
        /// constructor.
        /// </summary>
        private CompileMessageTable     _CompileMsgTable;

        internal GSMConfigCompiler(CompileMessageTable compileMsgTable)
        {
            _CompileMsgTable = compileMsgTable;
        }

        public List<byte> ToByteBuf(GSMConfig config, IProject Project)
        {
            List<byte>  buf = new List<byte>();

            // make room for the length
            buf.Add((byte)0);
            // These two placeholder bytes are overwritten at the end with the total count, and
            // that count includes the two bytes themselves.
            buf.Add((byte)0);

            // Schema
            buf.Add(config.Schema);

            //PIN
            if (config.PIN == 0)
            {
                // A zero PIN only raises a warning; it is still encoded, as the digit string "0".
                _CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.MessageMsg,
                    CompileMessageTable.MsgLevels.Warning,
                    Resources.Resources.Compiler_Warning_NoSIMCardPIN, null);
            }
            AddBCDNumberToByteList(config, buf, config.PIN.ToString(), GSMConfig.lenPIN);

            //SID/MTCU_ID
            AddStringToByteList(buf, config.SID, GSMConfig.lenSID);
            
            //SMS_PWD
            AddStringToByteList(buf, config.SMS_PWD, GSMConfig.lenPWD);

            //GPRS_APN
            AddStringToByteList(buf, config.GPRS_APN, GSMConfig.lenGPRS_APN);

            //GPRS_UN
            AddStringToByteList(buf, config.GPRS_UN, GSMConfig.lenGPRS_UN);

            //GPRS_PW
            AddStringToByteList(buf, config.GPRS_PW, GSMConfig.lenGPRS_PW);

            //phone numbers
            int i;
            string num;
            // All phone numbers are written first and all their types after, so the layout is
            // grouped by field rather than by entry.
            for (i = 0; i < config.PhoneNumbers.Length; i++)
            {
                num = GSMConfig.ExtractPhoneNumber(config.PhoneNumbers[i].Number);
                AddBCDNumberToByteList(config, buf, num, GSMConfig.lenPhoneNumber);
            }

            for (i = 0; i < config.PhoneNumbers.Length; i++)
            {
                buf.Add((byte)config.PhoneNumbers[i].Type);
            }

            // SWT
            buf.Add(config.SWT);

            // SEL
            buf.Add((byte)config.SEL);

            // RSSI
            buf.Add(config.RSSI);

            // Fault Tolerance Options
            byte faultOps = 0;
            // Bit 0 is NoNanoCom, bit 1 LowRSSI and bit 2 SMSWatchdog; any option other than Fault
            // leaves its bit clear. With LowRSSI and SMSWatchdog set to Fault, the byte is 0x06.
            if (config.FTW_NoNanoCom == FaultOptions.Fault)
                faultOps |= 0x01;
            if (config.FTW_LowRSSI == FaultOptions.Fault)
                faultOps |= 0x02;
            if (config.FTW_SMSWatchdog == FaultOptions.Fault)
                faultOps |= 0x04;
            buf.Add(faultOps);

            // MAL
            buf.Add(config.MAL);

            // SMS_SDLM
            AddStringToByteList(buf, config.SMS_SDLM, 2);

            // SMS_EDLM
            AddStringToByteList(buf, config.SMS_EDLM, 2);

            // z runs from 190 to 238 and is never used as an index, so the loop only appends 49
            // zero bytes of padding.
            for (int z = 190; z < 239; z++)
            {
                buf.Add((byte)0);
            }

            // write length of config into the first two bytes
            buf[0] = ByteHelper.lsb((ushort)buf.Count);
            // The ushort cast keeps only the low 16 bits of the count.
            buf[1] = ByteHelper.msb((ushort)buf.Count);

            return buf;
        }


        /// <summary>
        /// Packs digits two to a byte, with the first digit in the high nibble, and pads with 0xF
        /// up to maxNumLength digits; digits beyond that are dropped. Example: "123" with a length
        /// of 4 traces as 1, shifted to 0x10, plus 2 gives 0x12, which is added; then 3, shifted to
        /// 0x30, plus the 0xF pad gives 0x3F, which is added.
        /// </summary>
        private void AddBCDNumberToByteList(GSMConfig config, List<byte> byteList,
            string number, int maxNumLength)
        {
            byte working = 0;
            for (int d = 0; d < maxNumLength; d++)
            {
                if (d < number.Length)
                {
                    working += GSMConfig.PhoneCharToBCD[number[d]];
                }
                else // we need to pad it with 0xF
                {
                    working += 0xF;
                }

                // At an even index the digit is moved to the high nibble to wait for its partner;
                // at an odd index it completes the byte, which is appended before working is
                // reset.
                if ((d & 1) == 0)
                    working <<= 4;
                else
                {
                    byteList.Add(working);
                    working = 0;
                }
            }
        }

        /// <summary>
        /// Writes exactly maxLength bytes: the ASCII bytes of str are truncated to that width or
        /// padded with zeros.
        /// </summary>
        private void AddStringToByteList(List<byte> byteList, string str, int maxLength)
        {
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            byte[] strbytes = enc.GetBytes(str);

            for (int d = 0; d < maxLength; d++)
            {
                if (d < strbytes.Length)
                {
                    byteList.Add(strbytes[d]);
                }
                else
                {
                    byteList.Add(0);
                }
            }
        }

        public void FromByteBuf(GSMConfig config, IProject project, CompileBuffer uploadBuffer)
        {
            ushort byteLen = uploadBuffer.GetUInt16();

            byte schema = uploadBuffer.GetByte();
            // Only schema 1 is accepted. The exception is thrown before any config field is
            // assigned, although the length and schema bytes have already been consumed.
            if (schema != 1)
                throw new Exception("GSMConfig: Invalid Schema");

            // Reads 4 bytes of BCD, so at most 8 digits.
            config.PIN = GetNumberFromBCDByteBuffer(uploadBuffer, 4);
            config.SID = GetStringFromByteBuffer(uploadBuffer, GSMConfig.lenSID);
            config.SMS_PWD = GetStringFromByteBuffer(uploadBuffer, GSMConfig.lenPWD);
            config.GPRS_APN = GetStringFromByteBuffer(uploadBuffer, GSMConfig.lenGPRS_APN);
            config.GPRS_UN = GetStringFromByteBuffer(uploadBuffer, GSMConfig.lenGPRS_UN);
            config.GPRS_PW = GetStringFromByteBuffer(uploadBuffer, GSMConfig.lenGPRS_PW);

            int i;
            for (i = 0; i < config.PhoneNumbers.Length; i++)
            {
                config.PhoneNumbers[i].Number
                    = GetStringFromBCDByteBuffer(config, uploadBuffer, GSMConfig.lenPhoneNumber);
            }

            for (i = 0; i < config.PhoneNumbers.Length; i++)
            {
                config.PhoneNumbers[i].Type = (GSM_PNType)uploadBuffer.GetByte();
            }

            config.SWT = uploadBuffer.GetByte();
            config.SEL = (GSM_SEL)uploadBuffer.GetByte();
            config.RSSI = uploadBuffer.GetByte();

            // Reverses the bitmask from ToByteBuf: a set bit means Fault and a clear bit means
            // Ignore.
            byte faultOps = uploadBuffer.GetByte();
            config.FTW_NoNanoCom = (faultOps & 0x01) != 0 ? FaultOptions.Fault : FaultOptions.Ignore;
            config.FTW_LowRSSI = (faultOps & 0x02) != 0 ? FaultOptions.Fault : FaultOptions.Ignore;
            config.FTW_SMSWatchdog = (faultOps & 0x04) != 0 ? FaultOptions.Fault : FaultOptions.Ignore;

            config.MAL = uploadBuffer.GetByte();

            config.SMS_SDLM = GetStringFromByteBuffer(uploadBuffer, GSMConfig.lenSMS_SDLM);
            config.SMS_EDLM = GetStringFromByteBuffer(uploadBuffer, GSMConfig.lenSMS_EDLM);
        }

        /// <summary>
        /// Builds a decimal value nibble by nibble, high nibble first, and stops adding digits at
        /// the first 0xF. Example: the bytes 0x12 0x3F give 1, then 12, then 123, and then the F
        /// ends the number, so the result is 123.
        /// </summary>
        private uint GetNumberFromBCDByteBuffer(CompileBuffer buffer, int length)
        {
            uint num = 0;
            bool done = false;

            byte convert = 0;
            for (int i = 0; i < length; i++)
            {
                // A byte is read on every pass, even after done is set, so the buffer always
                // advances by exactly length bytes and the next field stays aligned.
                byte working = buffer.GetByte();
                if (!done)
                {
                    convert = (byte)((working & 0xF0) >> 4);
                    if (convert == 0xF)
                    {
                        done = true;
                        continue;
                    }
                    num = (num * 10) + convert;
                }

                if (!done)
                {
                    convert = (byte)(working & 0x0F);
                    if (convert == 0xF)
                    {
                        done = true;
                        continue;
                    }
                    num = (num * 10) + convert;
                }
            }

            return (num);
        }

        /// <summary>
        /// Reads length bytes and maps each byte directly to a char. Zero bytes are skipped
        /// wherever they occur, so the bytes A, 0, B yield "AB".
        /// </summary>
        private string GetStringFromByteBuffer(CompileBuffer buffer, int length)
        {
            string str = "";
            char ch;

            for (int i = 0; i < length; i++)
            {
                ch = (char)buffer.GetByte();
                if (ch != 0)
                    str += ch;               
            }
            return (str);
        }

        /// <summary>
        /// length counts digits, not bytes: a new byte is read only at even indices, so (length +
        /// 1) / 2 bytes are consumed.
        /// </summary>
        private string GetStringFromBCDByteBuffer(GSMConfig config, CompileBuffer buffer, int length)
        {
            StringBuilder str = new StringBuilder(length);
            bool done = false;

            byte working = 0;
            byte convert = 0;
            for (int i = 0; i < length; i++)
            {
                if ((i & 1) == 0)
                {
                    working = buffer.GetByte();
                    convert = (byte)((working >> 4) & 0x0F);
                }
                else
                    convert = (byte)(working & 0x0F);

                // Once an 0xF nibble has been seen, done stays true, so every later nibble is
                // ignored while its bytes are still consumed.
                done |= convert == 0xF;
                if (!done)
                    str.Append(GSMConfig.BCDToPhoneChar.Substring(convert, 1));
            }

            return (str.ToString());
        }


    }
}
