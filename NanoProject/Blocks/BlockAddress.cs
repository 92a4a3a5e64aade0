using System;
using System.Diagnostics;
using Utilities;

namespace NanoProject.Blocks
{
    /// <summary>
    /// This structure 	stores a Row and Column index
    /// </summary>
    public struct BlockAddress : IComparable
    {
        public int Row;
        public int Col;

        public BlockAddress(int newRow, int newCol)
        {
            this.Row = newRow;
            this.Col = newCol;
        }


        public BlockAddress(BlockAddress blockaddress)
        {
            this.Row = blockaddress.Row;
            this.Col = blockaddress.Col;
        }

        public static BlockAddress None
        {
            get { return new BlockAddress(-1, -1); }
        }

        /// <summary>
        /// Set the address row and col indexes
        /// </summary>
        /// <param name="row">row</param>
        /// <param name="col">col</param>
        public void SetRowCol(int row, int col)
        {
            this.Row = row;
            this.Col = col;
        }

        /// <summary>
        /// Returns address as a string. Column is in Alpha (A,B,C...)
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // None is tested first so its -1 indexes never reach the asserts below.
            if (this == BlockAddress.None)
                return string.Format("-none-");
                
            Debug.Assert(this.Col >= 0);
            Debug.Assert(this.Col <= App.Product.MaxColIndex);
            Debug.Assert(this.Row >= 0);
            Debug.Assert(this.Row <= App.Product.MaxRowIndex);

            // Asserts are compiled out of release builds. This check keeps DebugColIDs from being
            // indexed out of range and shows the raw indexes instead.
            if (this.Col < 0 || this.Col > App.Product.MaxColIndex || this.Row < 0 || this.Row > App.Product.MaxRowIndex)
                return string.Format("??[{0},{1}]", this.Row, this.Col);

            // The label row is offset by Limits.FirstRow, while the brackets keep the zero-based
            // indexes. For example, if FirstRow is 1, Row 2 and Col 1 give the ID at index 1
            // followed by "3[2,1]".
            return string.Format("{0}{1}[{2},{3}]", Resources.FlowChart_Resources.DebugColIDs[this.Col], this.Row + Limits.FirstRow, this.Row, this.Col);

        }

        /// <summary>
        /// Returns address as a string. Column is in Alpha (A,B,C...).
        /// This is the same as ToString() but without the debug info.
        /// </summary>
        /// <returns></returns>
        public string ToDisplayString()
        {
            // None fails this range check, so it shows as "??".
            if (this.Col < 0 || this.Col > App.Product.MaxColIndex || this.Row < 0 || this.Row > App.Product.MaxRowIndex)
                return string.Format("??");

            return string.Format("{0}{1}", Resources.FlowChart_Resources.DebugColIDs[this.Col], this.Row + Limits.FirstRow);
        }


        public override bool Equals(object obj)
        {
            // A boxed value of another type returns false here instead of throwing on the cast
            // below.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return (this.Row == ((BlockAddress)obj).Row && this.Col == ((BlockAddress)obj).Col);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        
        public static bool operator ==(BlockAddress C1, BlockAddress C2)
        {
            if (object.ReferenceEquals(C1, null) && object.ReferenceEquals(C2, null))
            {
                return true;
            }

            if (object.ReferenceEquals(C1, null))
            {
                return false;
            }


            return C1.Equals(C2);
        }

        public static bool operator !=(BlockAddress C1, BlockAddress C2)
        {
            if (object.ReferenceEquals(C1, null) && object.ReferenceEquals(C2, null))
            {
                return true;
            }

            if (object.ReferenceEquals(C1, null))
            {
                return false;
            }


            return (!C1.Equals(C2));
        }
 
        /// <summary>
        /// Adds two values to make a new BlockAddress.
        /// </summary>
        /// <param name="b1">first block address</param>
        /// <param name="b2">second block address</param>
        /// <returns>sum of the two block addresses</returns>
        public static BlockAddress operator +(BlockAddress b1, BlockAddress b2)
        {
            // The sum is not range-checked. Adding None subtracts one from each index, so (2,3) +
            // None gives (1,2).
            return new BlockAddress(b1.Row + b2.Row, b1.Col + b2.Col);
        }
 
        /// <summary>
        /// Calls the static Compare().
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // A non-BlockAddress argument throws InvalidCastException, and null throws
            // NullReferenceException on unboxing.
            return Compare(this, (BlockAddress)obj);
        }

        /// <summary>
        /// Compares two block addresses. Uses row first, then col
        /// </summary>
        /// <param name="address1"></param>
        /// <param name="address2"></param>
        /// <returns>-1 address1 is smaller</returns>
        /// <returns>1 address1 is larger</returns>
        /// <returns>0 they are equal</returns>
        public static int Compare(BlockAddress address1, BlockAddress address2)
        {
            // The column decides only within the same row, so (0,5) sorts before (1,0).
            if (address1.Row == address2.Row)
                return address1.Col.CompareTo(address2.Col);

            return address1.Row.CompareTo(address2.Row);
        }    }
}
