using System;
using System.Collections.Generic;
using System.Text;

using NanoProject;
using NanoProject.NanoConfig;
using Utilities;

namespace CysaTor
{
    internal class GSMConfigCompiler
	{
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
            buf.Add((byte)0);

            // Schema
            buf.Add(config.Schema);

            //PIN
            if (config.PIN == 0)
            {
                _CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.MessageMsg,
                    CompileMessageTable.MsgLevels.Warning,
                    Resources.Resources.Compiler_Warning_NoSIMCardPIN, null);
            }
            // The PIN goes in as its decimal digits, so any leading zeros are lost.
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
            // All numbers are written first and all types after them, and FromByteBuf reads them
            // in the same order. Both loops must keep it.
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
            if (config.FTW_NoNanoCom == FaultOptions.Include)
                faultOps |= 0x01;
            if (config.FTW_LowRSSI == FaultOptions.Include)
                faultOps |= 0x02;
            if (config.FTW_SMSWatchdog == FaultOptions.Include)
                faultOps |= 0x04;
            buf.Add(faultOps);

            // MAL
            buf.Add(config.MAL);

            // SMS_SDLM
            AddStringToByteList(buf, config.SMS_SDLM, 2);

            // SMS_EDLM
            AddStringToByteList(buf, config.SMS_EDLM, 2);

            // Adds 49 zero bytes (z runs 190 to 238) after the end delimiter, so the block has a
            // fixed tail whatever the fields before it hold.
            for (int z = 190; z < 239; z++)
            {
                buf.Add((byte)0);
            }

            // write length of config into the first two bytes
            buf[0] = ByteHelper.lsb((ushort)buf.Count);
            buf[1] = ByteHelper.msb((ushort)buf.Count);

            return buf;
        }


        /// <summary>
        /// Packs digits two per byte, first digit in the high nibble. Positions beyond the string
        /// are padded with 0xF, which the readers treat as the end of the number. Example: "123"
        /// with maxNumLength 4 gives 0x12, 0x3F.
        /// </summary>
        private void AddBCDNumberToByteList(GSMConfig config, List<byte> byteList,
            string number, int maxNumLength)
        {
            byte working = 0;
            for (int d = 0; d < maxNumLength; d++)
            {
                if (d < number.Length)
                {
                    // Each character is mapped through PhoneCharToBCD, so only characters that
                    // table knows can be packed.
                    working += GSMConfig.PhoneCharToBCD[number[d]];
                }
                else // we need to pad it with 0xF
                {
                    working += 0xF;
                }

                // After an even position the nibble moves to the high half. The odd position that
                // follows fills the low half and writes the byte.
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
        /// Writes exactly maxLength bytes. Longer strings are cut off, and shorter ones are padded
        /// with zero bytes. Characters outside ASCII come out as whatever ASCIIEncoding
        /// substitutes.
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

        /// <summary>
        /// Writes two size bytes and then one bitmask per data item type. For each type, bit 0x02
        /// of a row's Attributes sets the bit at that row's logical index.
        /// </summary>
        private void AddLogMasksToByteList(List<byte> byteList, IProject project)
        {
            // get the total sizes
            int uqd = Cmplr.MaxDataItems[DITypes.UQD] / 8;
            byteList.Add((byte)uqd);

            int cqi = Cmplr.MaxDataItems[DITypes.CQI] / 8;
            int uqui = Cmplr.MaxDataItems[DITypes.UQUI] / 8;
            byteList.Add((byte)((uqui << 4) + cqi));

            int curSize = 0;
            // Each section starts on a byte boundary, sized (max + 7) / 8. Example: a maximum of
            // 20 custom commands takes 3 bytes, so the UQD section starts at byte 3.
            int ccStart = curSize;
            int uqStart = curSize += (Cmplr.MaxDataItems[DITypes.CustomCQ] + 7) / 8;
            int byStart = curSize += (Cmplr.MaxDataItems[DITypes.UQD] + 7) / 8;
            int lgStart = curSize += (Cmplr.MaxDataItems[DITypes.BDF] + 7) / 8;
            int mgStart = curSize += (Cmplr.MaxDataItems[DITypes.LDF] + 7) / 8;
            int smStart = curSize += (Cmplr.MaxDataItems[DITypes.MDF] + 7) / 8;
            int cqiStart = curSize += (Cmplr.MaxDataItems[DITypes.SDF] + 7) / 8;
            int uquiStart = curSize += (Cmplr.MaxDataItems[DITypes.CQI] + 7) / 8;
            curSize += (Cmplr.MaxDataItems[DITypes.UQUI] + 7) / 8;

            int length = curSize;
            
            // loop and set bits for each guy
            System.Data.DataView items;
            BitBuffer bits = new BitBuffer(length);

            // custom commands
            items = project.GetDataItemView(DITypes.CustomCQ);
            foreach (System.Data.DataRowView row in items)
            {
                if (Convert.ToBoolean((uint)row["Attributes"] & 0x00000002))
                {
                    bits.SetBit((ccStart * 8) + DataItem.GetLogicalIndex(row));
                }
            }

            // unsigned sql define
            items = project.GetDataItemView(DITypes.UQD);
            foreach (System.Data.DataRowView row in items)
            {
                if (Convert.ToBoolean((uint)row["Attributes"] & 0x00000002))
                {
                    bits.SetBit((uqStart * 8) + DataItem.GetLogicalIndex(row));
                }
            }

            // byte defines
            items = project.GetDataItemView(DITypes.BDF);
            foreach (System.Data.DataRowView row in items)
            {
                if (Convert.ToBoolean((uint)row["Attributes"] & 0x00000002))
                {
                    bits.SetBit((byStart * 8) + DataItem.GetLogicalIndex(row));
                }
            }

            // long define
            items = project.GetDataItemView(DITypes.LDF);
            foreach (System.Data.DataRowView row in items)
            {
                if (Convert.ToBoolean((uint)row["Attributes"] & 0x00000002))
                {
                    bits.SetBit((lgStart * 8) + DataItem.GetLogicalIndex(row));
                }
            }

            // medium define
            items = project.GetDataItemView(DITypes.MDF);
            foreach (System.Data.DataRowView row in items)
            {
                if (Convert.ToBoolean((uint)row["Attributes"] & 0x00000002))
                {
                    bits.SetBit((mgStart * 8) + DataItem.GetLogicalIndex(row));
                }
            }

            // short define
            items = project.GetDataItemView(DITypes.SDF);
            foreach (System.Data.DataRowView row in items)
            {
                if (Convert.ToBoolean((uint)row["Attributes"] & 0x00000002))
                {
                    bits.SetBit((smStart * 8) + DataItem.GetLogicalIndex(row));
                }
            }

            // CONTROLLER_QUALIFIER
            items = project.GetDataItemView(DITypes.CQI);
            foreach (System.Data.DataRowView row in items)
            {
                if (Convert.ToBoolean((uint)row["Attributes"] & 0x00000002))
                {
                    bits.SetBit((cqiStart * 8) + DataItem.GetLogicalIndex(row));
                }
            }

            // UNIT_QUALIFIER_INSTANCE
            items = project.GetDataItemView(DITypes.UQUI);
            foreach (System.Data.DataRowView row in items)
            {
                if (Convert.ToBoolean((uint)row["Attributes"] & 0x00000002))
                {
                    bits.SetBit((uquiStart * 8) + DataItem.GetLogicalIndex(row));
                }
            }

            // add the masks to the buffer
            byteList.AddRange(bits);
        }

        /// <summary>
        /// Fields are read in the same order ToByteBuf writes them. The stored length is read but
        /// not used to check how much is consumed.
        /// </summary>
        public void FromByteBuf(GSMConfig config, IProject project, CompileBuffer uploadBuffer)
        {
            ushort byteLen = uploadBuffer.GetUInt16();

            byte schema = uploadBuffer.GetByte();
            // Only schema 1 is accepted. Any other value stops the read before any field of config
            // is changed.
            if (schema != 1)
                throw new Exception("GSMConfig: Invalid Schema");

            // The PIN takes 4 bytes, up to 8 digits, and decoding stops at the first 0xF nibble.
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

            byte faultOps = uploadBuffer.GetByte();
            config.FTW_NoNanoCom = (faultOps & 0x01) != 0 ? FaultOptions.Include : FaultOptions.Exclude;
            config.FTW_LowRSSI = (faultOps & 0x02) != 0 ? FaultOptions.Include : FaultOptions.Exclude;
            config.FTW_SMSWatchdog = (faultOps & 0x04) != 0 ? FaultOptions.Include : FaultOptions.Exclude;

            config.MAL = uploadBuffer.GetByte();

            config.SMS_SDLM = GetStringFromByteBuffer(uploadBuffer, GSMConfig.lenSMS_SDLM);
            config.SMS_EDLM = GetStringFromByteBuffer(uploadBuffer, GSMConfig.lenSMS_EDLM);
        }

        /// <summary>
        /// Builds a decimal value from packed nibbles, high nibble first. Once a 0xF nibble is
        /// seen, the rest of the bytes are still read, so the buffer position stays aligned, but
        /// they are ignored. Example: 0x12, 0x3F gives 123.
        /// </summary>
        private uint GetNumberFromBCDByteBuffer(CompileBuffer buffer, int length)
        {
            uint num = 0;
            bool done = false;

            byte convert = 0;
            for (int i = 0; i < length; i++)
            {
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
        /// Zero bytes are dropped wherever they occur, not only at the end, so padding never shows
        /// in the result.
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
        /// Here length counts digits, not bytes. A new byte is read on each even index. Digits
        /// after the first 0xF nibble are consumed but not appended.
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

                done |= convert == 0xF;
                if (!done)
                    str.Append(GSMConfig.BCDToPhoneChar.Substring(convert, 1));
            }

            return (str.ToString());
        }


        /// <summary>
        /// Reads the layout written by AddLogMasksToByteList and sets or clears bit 0x02 in each
        /// row's Attributes.
        /// </summary>
        private bool GetLogMasksFromByteBuffer(CompileBuffer uploadBuffer, IProject Project)
        {
            // get lengths
            byte lengths = uploadBuffer.GetByte();
            // Only the low nibble of the first size byte is used for the UQD mask length.
            int uqd = lengths & 0x0F;
            lengths = uploadBuffer.GetByte();
            int cqi = lengths & 0x0F;
            int uqui = (lengths >> 4) & 0x0F;

            int i = 0;
            BitBuffer mask;
            System.Data.DataView dataItems;

            // Custom Commands
            i = 0;
            mask = new BitBuffer(uploadBuffer, (Cmplr.MaxDataItems[DITypes.CustomCQ] + 7) / 8);
            dataItems = Project.GetDataItemView(DITypes.CustomCQ);
            // For this type and all others except UQD, bits are matched to rows by their order in
            // the view, not by logical index.
            foreach (System.Data.DataRowView row in dataItems)
            {
                uint flags = (uint)row["Attributes"];
                if (mask.GetBit(i++))
                    flags |= 0x00000002;
                else
                    flags &= 0xfffffffd;
                row["Attributes"] = flags;
            }

            // UQD
            mask = new BitBuffer(uploadBuffer, uqd);
            dataItems = Project.GetDataItemView(DITypes.UQD);
            foreach (System.Data.DataRowView row in dataItems)
            {
                DataItem di = new DataItem(row);
                // UQD rows are matched by logical index, and rows whose index is beyond the
                // maximum are left untouched.
                if (Cmplr.MaxDataItems[DITypes.UQD] <= di.LogicalIndex)
                    continue;

                uint flags = (uint)row["Attributes"];
                if (mask.GetBit(di.LogicalIndex))
                    flags |= 0x00000002;
                else
                    flags &= 0xfffffffd;
                row["Attributes"] = flags;
            }

            // BDF
            i = 0;
            mask = new BitBuffer(uploadBuffer, (Cmplr.MaxDataItems[DITypes.BDF] + 7) / 8);
            dataItems = Project.GetDataItemView(DITypes.BDF);
            foreach (System.Data.DataRowView row in dataItems)
            {
                uint flags = (uint)row["Attributes"];
                if (mask.GetBit(i++))
                    flags |= 0x00000002;
                else
                    flags &= 0xfffffffd;
                row["Attributes"] = flags;
            }

            // LDF
            i = 0;
            mask = new BitBuffer(uploadBuffer, (Cmplr.MaxDataItems[DITypes.LDF] + 7) / 8);
            dataItems = Project.GetDataItemView(DITypes.LDF);
            foreach (System.Data.DataRowView row in dataItems)
            {
                uint flags = (uint)row["Attributes"];
                if (mask.GetBit(i++))
                    flags |= 0x00000002;
                else
                    flags &= 0xfffffffd;
                row["Attributes"] = flags;
            }

            // MDF
            i = 0;
            mask = new BitBuffer(uploadBuffer, (Cmplr.MaxDataItems[DITypes.MDF] + 7) / 8);
            dataItems = Project.GetDataItemView(DITypes.MDF);
            foreach (System.Data.DataRowView row in dataItems)
            {
                uint flags = (uint)row["Attributes"];
                if (mask.GetBit(i++))
                    flags |= 0x00000002;
                else
                    flags &= 0xfffffffd;
                row["Attributes"] = flags;
            }

            // SDF
            i = 0;
            mask = new BitBuffer(uploadBuffer, (Cmplr.MaxDataItems[DITypes.SDF] + 7) / 8);
            dataItems = Project.GetDataItemView(DITypes.SDF);
            foreach (System.Data.DataRowView row in dataItems)
            {
                uint flags = (uint)row["Attributes"];
                if (mask.GetBit(i++))
                    flags |= 0x00000002;
                else
                    flags &= 0xfffffffd;
                row["Attributes"] = flags;
            }

            // CQI
            i = 0;
            // The CQI and UQUI mask lengths come from the size nibbles in the data itself, not
            // from Cmplr.MaxDataItems.
            mask = new BitBuffer(uploadBuffer, cqi);
            dataItems = Project.GetDataItemView(DITypes.CQI);
            foreach (System.Data.DataRowView row in dataItems)
            {
                uint flags = (uint)row["Attributes"];
                if (mask.GetBit(i++))
                    flags |= 0x00000002;
                else
                    flags &= 0xfffffffd;
                row["Attributes"] = flags;
            }

            // UQUI
            i = 0;
            mask = new BitBuffer(uploadBuffer, uqui);
            dataItems = Project.GetDataItemView(DITypes.UQUI);
            foreach (System.Data.DataRowView row in dataItems)
            {
                uint flags = (uint)row["Attributes"];
                if (mask.GetBit(i++))
                    flags |= 0x00000002;
                else
                    flags &= 0xfffffffd;
                row["Attributes"] = flags;
            }

            return (true);
        }

    }
}
