/*
 * Copies a per-item mask flag between a project's data item tables and a packed bit image.
 * AddLogMasksToByteList writes two header bytes of section sizes, then one bit per data item, in
 * sections ordered CustomCQ, UQD, BDF, LDF, MDF, SDF, CQI, UQUI. Each section is sized from
 * Cmplr.MaxDataItems. GetLogMasksFromByteBuffer reads the header and sections back from an upload
 * buffer in the same order, and sets or clears bit 0x2 of each row's Attributes. The reader takes
 * bytes from the buffer one section after another, so the two methods must keep the same section
 * order.
 */
using System;
using System.Collections.Generic;

using NanoProject;
using Utilities;

namespace CysaTor
{
    // The log masks of the first commit: nothing calls these two methods, and the data item types they
    // name (UQD, CQI, UQUI, CustomCQ, BDF, LDF, MDF, SDF) stand in no part, so this piece stays out of
    // the build (nanoNavigator.csproj).
    internal partial class GSMConfigCompiler
    {
        /// <summary>
        /// Each row whose Attributes has bit 0x2 set puts a 1 at its logical index within its
        /// type's section of the BitBuffer. Rows without that bit are not touched. The two header
        /// bytes go into byteList before the BitBuffer bytes.
        /// </summary>
        private void AddLogMasksToByteList(List<byte> byteList, IProject project)
        {
            // get the total sizes
            int uqd = Cmplr.MaxDataItems[DITypes.UQD] / 8;
            // The first header byte holds the UQD maximum divided by 8, truncated. A maximum of 20
            // gives 2, and the cast keeps only the low 8 bits.
            byteList.Add((byte)uqd);

            int cqi = Cmplr.MaxDataItems[DITypes.CQI] / 8;
            int uqui = Cmplr.MaxDataItems[DITypes.UQUI] / 8;
            // The second header byte packs UQUI into the high nibble and CQI into the low nibble.
            // For example, 16 UQUI and 8 CQI items give (2 << 4) + 1 = 0x21. A CQI value of 16 or
            // more carries into the UQUI nibble.
            byteList.Add((byte)((uqui << 4) + cqi));

            // Each ...Start variable is the byte offset of one section. curSize grows by the byte
            // size of each section in turn, rounded up with (max + 7) / 8. With 20 custom
            // commands, (20 + 7) / 8 = 3 bytes, so ccStart is 0 and uqStart is 3.
            int curSize = 0;
            int ccStart = curSize;
            int uqStart = curSize += (Cmplr.MaxDataItems[DITypes.CustomCQ] + 7) / 8;
            int byStart = curSize += (Cmplr.MaxDataItems[DITypes.UQD] + 7) / 8;
            int lgStart = curSize += (Cmplr.MaxDataItems[DITypes.BDF] + 7) / 8;
            int mgStart = curSize += (Cmplr.MaxDataItems[DITypes.LDF] + 7) / 8;
            int smStart = curSize += (Cmplr.MaxDataItems[DITypes.MDF] + 7) / 8;
            int cqiStart = curSize += (Cmplr.MaxDataItems[DITypes.SDF] + 7) / 8;
            int uquiStart = curSize += (Cmplr.MaxDataItems[DITypes.CQI] + 7) / 8;
            curSize += (Cmplr.MaxDataItems[DITypes.UQUI] + 7) / 8;

            // length is the byte total of all eight sections, and the BitBuffer is created with
            // that size.
            int length = curSize;
            
            // loop and set bits for each guy
            System.Data.DataView items;
            BitBuffer bits = new BitBuffer(length);

            // custom commands
            items = project.GetDataItemView(DITypes.CustomCQ);
            foreach (System.Data.DataRowView row in items)
            {
                // Bit 0x2 of the uint Attributes value selects the item. Convert.ToBoolean is true
                // for any non-zero result.
                if (Convert.ToBoolean((uint)row["Attributes"] & 0x00000002))
                {
                    // The bit position is the section start in bits plus the logical index. A
                    // custom command with logical index 5 sets bit 0 * 8 + 5 = 5. A logical index
                    // at or above the section's bit count lands in the next section.
                    bits.SetBit((ccStart * 8) + DataItem.GetLogicalIndex(row));
                }
            }

            // unsigned sql define
            items = project.GetDataItemView(DITypes.UQD);
            foreach (System.Data.DataRowView row in items)
            {
                if (Convert.ToBoolean((uint)row["Attributes"] & 0x00000002))
                {
                    // UQD items start at uqStart, the byte after the custom command section. With
                    // a 3-byte custom section, logical index 5 sets bit 3 * 8 + 5 = 29.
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
                    // CQI comes after all four define sections, so cqiStart is the sum of the
                    // sizes of the six sections before it.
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
        /// Each BitBuffer built from uploadBuffer consumes its byte count from that buffer. The
        /// sections must therefore be created in exactly the writer's order. This method has no
        /// path that returns false.
        /// </summary>
        private bool GetLogMasksFromByteBuffer(CompileBuffer uploadBuffer, IProject Project)
        {
            // get lengths
            byte lengths = uploadBuffer.GetByte();
            // Only the low nibble of the first header byte is kept, as the UQD section's length in
            // bytes.
            int uqd = lengths & 0x0F;
            lengths = uploadBuffer.GetByte();
            int cqi = lengths & 0x0F;
            // The second header byte gives the CQI section length in its low nibble and the UQUI
            // length in its high nibble, mirroring the packing in AddLogMasksToByteList.
            int uqui = (lengths >> 4) & 0x0F;

            int i = 0;
            BitBuffer mask;
            System.Data.DataView dataItems;

            // Custom Commands
            i = 0;
            // For custom commands, the bits are matched to rows by their order in the view. i
            // counts rows, not logical indexes.
            mask = new BitBuffer(uploadBuffer, (Cmplr.MaxDataItems[DITypes.CustomCQ] + 7) / 8);
            dataItems = Project.GetDataItemView(DITypes.CustomCQ);
            foreach (System.Data.DataRowView row in dataItems)
            {
                uint flags = (uint)row["Attributes"];
                // A set bit turns 0x2 on in Attributes. A clear bit turns it off with the mask
                // 0xfffffffd, and all other flag bits keep their values.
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
                // UQD rows are matched by logical index rather than by row order. A row whose
                // index is at or past the type's maximum is skipped, so its flag keeps its current
                // value.
                DataItem di = new DataItem(row);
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
            // The CQI and UQUI sections take their byte lengths from the second header byte. The
            // define sections instead recompute theirs from MaxDataItems.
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
