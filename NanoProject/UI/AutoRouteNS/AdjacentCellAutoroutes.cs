/*
 * Holds one DataTable named RouteDescriptor with six typed columns, which the DataSet constructor
 * builds and adds so the table exists before any row is read or written. The table overrides
 * GetRowType and NewRowFromBuilder so every row it creates is a RouteDescriptorRow. That row's
 * properties read and write the columns by name, with a cast.
 */
using System;
using System.Data;

namespace NanoProject.UI.AutoRouteNS
{
    /// <summary>
    /// Typed DataSet of the route table file that AutoRoute reads and DumpRoutes writes: one
    /// RouteDescriptor row per adjacent-cell route, the steps kept as a string of U/D/L/R letters.
    /// </summary>
    internal sealed class AdjacentCellAutoroutes : DataSet
    {
        private readonly RouteDescriptorDataTable _RouteDescriptor;

        public AdjacentCellAutoroutes()
        {
            // DataSetName becomes the root element name when the set is written to or read from
            // XML, so changing it changes what files match.
            DataSetName = "AdjacentCellAutoroutes";
            _RouteDescriptor = new RouteDescriptorDataTable();
            Tables.Add(_RouteDescriptor);
        }

        public RouteDescriptorDataTable RouteDescriptor
        {
            get { return _RouteDescriptor; }
        }

        public sealed class RouteDescriptorDataTable : DataTable
        {
            public RouteDescriptorDataTable()
                : base("RouteDescriptor")
            {
                // Column names here must match the strings the row properties index by, because
                // looking up an unknown name throws ArgumentException.
                Columns.Add("RouteCode", typeof(ushort));
                Columns.Add("StartAnchor", typeof(short));
                Columns.Add("EndAnchor", typeof(short));
                Columns.Add("DestCellDirection", typeof(short));
                Columns.Add("DirectionList", typeof(string));
                Columns.Add("RoutePriority", typeof(ushort));
            }

            public RouteDescriptorRow NewRouteDescriptorRow()
            {
                // The row comes back detached; it joins the table only when it is passed to
                // Rows.Add.
                return (RouteDescriptorRow)NewRow();
            }

            protected override Type GetRowType()
            {
                return typeof(RouteDescriptorRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // DataTable calls this for every new row, which is what lets the cast in
                // NewRouteDescriptorRow succeed.
                return new RouteDescriptorRow(builder);
            }
        }

        public sealed class RouteDescriptorRow : DataRow
        {
            internal RouteDescriptorRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public ushort RouteCode
            {
                // A column left unset holds DBNull, and casting that to ushort throws
                // InvalidCastException; the same holds for every getter below, including the
                // string one.
                get { return (ushort)this["RouteCode"]; }
                set { this["RouteCode"] = value; }
            }

            public short StartAnchor
            {
                get { return (short)this["StartAnchor"]; }
                set { this["StartAnchor"] = value; }
            }

            public short EndAnchor
            {
                get { return (short)this["EndAnchor"]; }
                set { this["EndAnchor"] = value; }
            }

            public short DestCellDirection
            {
                get { return (short)this["DestCellDirection"]; }
                set { this["DestCellDirection"] = value; }
            }

            public string DirectionList
            {
                get { return (string)this["DirectionList"]; }
                set { this["DirectionList"] = value; }
            }

            public ushort RoutePriority
            {
                get { return (ushort)this["RoutePriority"]; }
                set { this["RoutePriority"] = value; }
            }
        }
    }
}
