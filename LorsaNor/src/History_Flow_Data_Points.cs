using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks changes in flow logs.
    /// </summary>
    public class History_Flow_Data_Points : HistoryEntryBase
    {
        /// <summary>
        /// This enumeration defines the possible data point types.
        /// </summary>
        public enum DataPointType
        {
            /// <summary>
            /// This value represents the Weir size/type as flow.
            /// </summary>
            FLOW,
            /// <summary>
            /// This value represents the Weir size/type as area.
            /// </summary>
            AREA
        };

        /// <summary>
        /// Gets the type of the point.
        /// </summary>
        /// <value>The type of the point.</value>
        public DataPointType PointType { get; private set; }
        /// <summary>
        /// Gets the head.
        /// </summary>
        /// <value>The head.</value>
        public double Head { get; private set; }
        /// <summary>
        /// Gets the flow or area.
        /// </summary>
        /// <value>The flow or area.</value>
        public double FlowOrArea { get; private set; }
        /// <summary>
        /// Gets the name of the sysproc.
        /// </summary>
        /// <value>The name of the sysproc.</value>
        public string SysprocName { get; private set; }

        /// <summary>
        /// A single head value paired with either a flow or an area, as PointType says.
        /// </summary>
        public History_Flow_Data_Points(DateTime timeStamp, DataPointType pointType, double head,
            double flowOrArea, string sysprocName)
            : base(timeStamp)
        {
            PointType = pointType;
            Head = head;
            FlowOrArea = flowOrArea;
            SysprocName = sysprocName;
        }

        public override string ToString()
        {
            // The format receives PointType, so it is the format that decides whether the second
            // number reads as flow or area.
            return FLStrings.CM_FlowDataPointsFormat(PointType, Head, FlowOrArea, SysprocName);
        }
    }
}
