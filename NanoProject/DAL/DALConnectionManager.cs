using System;
using System.Collections.Generic;
using System.Linq;

namespace NanoProject.DAL
{
    /// <summary>
    /// This class manages the different DAL connections (e.g. to XML)
    /// The DAL connections are accessed by an index value returned by
    /// calling 'Open'
    /// </summary>
    public class DALConnectionManager : SortedList<int, IProjectDAL>
    {
        private int _NextHandle = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        public DALConnectionManager()
        {
            // Room for three connections before the list grows.
            base.Capacity = 3;
            _NextHandle = 0;
        }

        /// <summary>
        /// Open a new connection to the specified type (XML...)
        /// If a connection to this type already exists, return the handle
        /// to the existing connection rather than creating a new connection.
        /// </summary>
        /// <param name="Type">Connection DB type.</param>
        /// <returns>Handle value to this connection.  This index/handle is used to
        /// access the connection in the list.</returns>
        public int Open(DALTypes Type)
            {
            int lIndex = 0;
            //
            // First check if one is already open...
            //
            for (lIndex = 0; lIndex < base.Count; ++lIndex)
            {
                // Only XML connections are matched; for any other type the loop runs to Count and
                // a new entry is attempted.
                if (Type == DALTypes.XML && this[lIndex] is XMLProjectDAL)
                    break;
            }
            //
            // Create a new one...
            //
            if (lIndex == base.Count)
            {
                switch (Type)
                {
                    case DALTypes.XML:  //xml connection (to NP format)
                        // The handle equals Count, so handles are 0, 1, 2... as long as no entry
                        // has been removed.
                        base.Add(lIndex, new XMLProjectDAL());
                        break;
                }
            }
            // Set on every call, so it records one past the last handle returned, whether reused
            // or new.
            _NextHandle = lIndex + 1;
            return lIndex;
        }

        /// <summary>
        /// Index accessor
        /// </summary>
        public IProjectDAL this[int Handle]
        {
            get { return base[Handle]; }
            set { base[Handle] = value; }
        }
    }   //end class DALConnectionManager
}
