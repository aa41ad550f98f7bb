// Stands in for Gigasoft ProEssentials (the Pego and Pesgo chart controls), a commercial charting
// library that can't be had here. Only the members Telnovex.UI calls (MGDDataDialog, GraphControl)
// are kept: the settings are held, and the control draws each subset of PeData as a plain
// polyline with the main title, the subset labels and the axis labels.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Gigasoft.ProEssentials.Enums
{
    public enum AllowUserInterface { None, DisableKeyboard }
    public enum AllowZooming { None }
    public enum DataShadows { None }
    public enum FontSize { Small, Large }
    public enum GraphPlottingMethod { Line, PointsPlusLine }
    public enum SGraphPlottingMethod { Line, Step }
    public enum GridLineControl { Both, None, XAxis }
    public enum GridStyle { Thin, Dash }
    public enum LegendStyle { TwoLine, OneLineInsideAxis }
    public enum LineType { ThinSolid, Dash, Dot }
    public enum ManualScaleControl { None, Max, MinMax }
    public enum MultiAxisStyle { SeparateAxes, GroupAllAxes }
    public enum PointSize { Medium, Small }
    public enum PointType { DotSolid, DiamondSolid, UpTriangleSolid }
    public enum PointsToGraphInit { FirstPoints, LastPoints }
    public enum QuickStyle { None, LightInset }
    public enum TextShadows { NoShadows, AllText }
}

namespace Gigasoft.ProEssentials
{
    using Gigasoft.ProEssentials.Enums;

    /// <summary>An index-settable list that grows on demand, as the chart's property arrays do.</summary>
    public class PeArray<T>
    {
        private List<T> m_items = new List<T>();
        public T this[int index]
        {
            get { return index < m_items.Count ? m_items[index] : default(T); }
            set
            {
                while (m_items.Count <= index) m_items.Add(default(T));
                m_items[index] = value;
            }
        }
        public int Count { get { return m_items.Count; } }
        public void Clear() { m_items.Clear(); }
    }

    /// <summary>PeData.X[subset, point] and PeData.Y[subset, point].</summary>
    public class PeMatrix
    {
        private Dictionary<long, float> m_values = new Dictionary<long, float>();
        public float this[int subset, int point]
        {
            get { float v; return m_values.TryGetValue(((long)subset << 32) | (uint)point, out v) ? v : 0f; }
            set { m_values[((long)subset << 32) | (uint)point] = value; }
        }
        public bool Has(int subset, int point) { return m_values.ContainsKey(((long)subset << 32) | (uint)point); }
        public void Clear() { m_values.Clear(); }
    }

    public class PeData
    {
        public bool AutoScaleData { get; set; }
        public double NullDataValue { get; set; }
        public int Points { get; set; }
        public int Subsets { get; set; }
        public PeMatrix X { get; } = new PeMatrix();
        public PeMatrix Y { get; } = new PeMatrix();
    }

    public class PeShow { public bool Show { get; set; } }
    public class PeAxisShow { public bool XShow { get; set; } public bool YShow { get; set; } }
    public class PeLineShow { public bool XAxisShow { get; set; } public bool YAxisShow { get; set; } }
    public class PeAnnotation
    {
        public bool Show { get; set; }
        public PeAxisShow Axis { get; } = new PeAxisShow();
        public PeShow Graph { get; } = new PeShow();
        public PeLineShow Line { get; } = new PeLineShow();
        public PeShow Table { get; } = new PeShow();
    }

    public class PeColor
    {
        public bool BitmapGradientMode { get; set; }
        public Color Desk { get; set; } = Color.White;
        public Color GraphBackground { get; set; } = Color.White;
        public QuickStyle QuickStyle { get; set; }
        public PeArray<Color> SubsetColors { get; } = new PeArray<Color>();
        public Color YAxis { get; set; }
    }

    public class PeConfigure
    {
        public bool CacheBmp { get; set; }
        public bool PrepareImages { get; set; }
        public TextShadows TextShadows { get; set; }
    }

    public class PeBold { public bool Bold { get; set; } }
    public class PeFont
    {
        public bool Fixed { get; set; }
        public FontSize FontSize { get; set; }
        public PeBold Label { get; } = new PeBold();
        public PeBold MainTitle { get; } = new PeBold();
        public PeBold SubTitle { get; } = new PeBold();
    }

    public class PeGridConfigure
    {
        public double ManualMaxX { get; set; }
        public double ManualMaxY { get; set; }
        public double ManualMinX { get; set; }
        public double ManualMinY { get; set; }
        public ManualScaleControl ManualScaleControlX { get; set; }
        public ManualScaleControl ManualScaleControlY { get; set; }
    }
    public class PeGridOption { public MultiAxisStyle MultiAxisStyle { get; set; } }
    public class PeGrid
    {
        public PeGridConfigure Configure { get; } = new PeGridConfigure();
        public GridLineControl LineControl { get; set; }
        public PeArray<int> MultiAxesSubsets { get; } = new PeArray<int>();
        public PeGridOption Option { get; } = new PeGridOption();
        public PeArray<int> OverlapMultiAxes { get; } = new PeArray<int>();
        public GridStyle Style { get; set; }
        public int WorkingAxis { get; set; }
    }

    public class PeLegend
    {
        public bool SimpleLine { get; set; }
        public bool SimplePoint { get; set; }
        public LegendStyle Style { get; set; }
        public PeArray<LineType> SubsetLineTypes { get; } = new PeArray<LineType>();
        public PeArray<PointType> SubsetPointTypes { get; } = new PeArray<PointType>();
    }

    public class PePlotOption { public bool NullDataGaps { get; set; } }
    public class PePlot<TMethod>
    {
        public DataShadows DataShadows { get; set; }
        public TMethod Method { get; set; }
        public PePlotOption Option { get; } = new PePlotOption();
        public PointSize PointSize { get; set; }
    }

    public class PeSpecial
    {
        public int HObject { get; internal set; }
        public int LogicalLimit { get; set; }
    }

    public class PeString
    {
        public string MainTitle { get; set; } = "";
        public PeArray<string> PointLabels { get; } = new PeArray<string>();
        public string SubTitle { get; set; } = "";
        public PeArray<string> SubsetLabels { get; } = new PeArray<string>();
        public TextShadows TextShadows { get; set; }
        public string XAxisLabel { get; set; } = "";
        public string YAxisLabel { get; set; } = "";
    }

    public class PeAllow
    {
        public bool Customization { get; set; }
        public bool FocalRect { get; set; }
        public bool Maximization { get; set; }
        public AllowUserInterface UserInterface { get; set; }
        public AllowZooming Zooming { get; set; }
    }
    public class PeScrollbar
    {
        public int PointsToGraph { get; set; }
        public PointsToGraphInit PointsToGraphInit { get; set; }
    }
    public class PeUserInterface
    {
        public PeAllow Allow { get; } = new PeAllow();
        public PeScrollbar Scrollbar { get; } = new PeScrollbar();
    }

    public class PeFunction
    {
        private Control m_owner;
        internal PeFunction(Control owner) { m_owner = owner; }
        /// <summary>
        /// Only repaints here; in ProEssentials this call also rebuilds the chart image from the
        /// current property settings.
        /// </summary>
        public void ReinitializeResetImage() { m_owner.Invalidate(); }
    }

    /// <summary>The part Pego (graph) and Pesgo (scientific graph) share.</summary>
    public abstract class PeChart : Control
    {
        private static int s_nextHandle = 1;
        internal static Dictionary<int, PeChart> s_charts = new Dictionary<int, PeChart>();

        public PeAnnotation PeAnnotation { get; } = new PeAnnotation();
        public PeColor PeColor { get; } = new PeColor();
        public PeConfigure PeConfigure { get; } = new PeConfigure();
        public PeData PeData { get; } = new PeData();
        public PeFont PeFont { get; } = new PeFont();
        public PeFunction PeFunction { get; }
        public PeGrid PeGrid { get; } = new PeGrid();
        public PeLegend PeLegend { get; } = new PeLegend();
        public PeSpecial PeSpecial { get; } = new PeSpecial();
        public PeString PeString { get; } = new PeString();
        public PeUserInterface PeUserInterface { get; } = new PeUserInterface();

        protected PeChart()
        {
            PeFunction = new PeFunction(this);
            PeSpecial.HObject = s_nextHandle++;
            s_charts[PeSpecial.HObject] = this;
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        /// <summary>X of a point: Pesgo charts use PeData.X, Pego charts the point index.</summary>
        protected abstract float PointX(int subset, int point);

        /// <summary>
        /// Only the titles, axis labels, subset labels and subset colours are used here. Manual
        /// scales, grid, legend, point types and multiple axes are held but ignored, whereas
        /// ProEssentials draws with them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(PeColor.Desk);
            Rectangle plot = new Rectangle(40, 24, Math.Max(1, Width - 60), Math.Max(1, Height - 60));
            g.DrawRectangle(Pens.Black, plot);
            g.DrawString(PeString.MainTitle ?? "", Font, Brushes.Black, 4, 4);
            g.DrawString(PeString.XAxisLabel ?? "", Font, Brushes.Black, plot.Left, plot.Bottom + 18);
            g.DrawString(PeString.YAxisLabel ?? "", Font, Brushes.Black, 2, plot.Bottom + 4);

            float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
            for (int s = 0; s < PeData.Subsets; s++)
                for (int p = 0; p < PeData.Points; p++)
                {
                    // A NullDataValue point always breaks the line here, whatever
                    // PePlot.Option.NullDataGaps is set to. In ProEssentials that option decides
                    // whether the line bridges the gap.
                    if (PeData.Y[s, p] == (float)PeData.NullDataValue) continue;
                    minX = Math.Min(minX, PointX(s, p)); maxX = Math.Max(maxX, PointX(s, p));
                    minY = Math.Min(minY, PeData.Y[s, p]); maxY = Math.Max(maxY, PeData.Y[s, p]);
                }
            if (minX > maxX) return;
            if (maxX == minX) maxX = minX + 1;
            if (maxY == minY) maxY = minY + 1;

            for (int s = 0; s < PeData.Subsets; s++)
            {
                Color c = PeColor.SubsetColors[s];
                using (Pen pen = new Pen(c.A == 0 ? Color.Black : c))
                {
                    PointF? last = null;
                    for (int p = 0; p < PeData.Points; p++)
                    {
                        if (PeData.Y[s, p] == (float)PeData.NullDataValue) { last = null; continue; }
                        PointF pt = new PointF(plot.Left + (PointX(s, p) - minX) / (maxX - minX) * plot.Width,
                                               plot.Bottom - (PeData.Y[s, p] - minY) / (maxY - minY) * plot.Height);
                        if (last.HasValue) g.DrawLine(pen, last.Value, pt);
                        last = pt;
                    }
                    g.DrawString(PeString.SubsetLabels[s] ?? "", Font, pen.Brush, plot.Left + 4 + s * 60, plot.Top + 2);
                }
            }
        }
    }

    public class Pego : PeChart
    {
        public PePlot<GraphPlottingMethod> PePlot { get; } = new PePlot<GraphPlottingMethod>();
        protected override float PointX(int subset, int point) { return point; }

        /// <summary>Appends one value per subset at the end, dropping the first point.</summary>
        internal void AppendY(float[] values)
        {
            for (int s = 0; s < PeData.Subsets; s++)
            {
                for (int p = 1; p < PeData.Points; p++) PeData.Y[s, p - 1] = PeData.Y[s, p];
                PeData.Y[s, PeData.Points - 1] = (s < values.Length) ? values[s] : 0f;
            }
        }

        internal void AppendLabel(string label)
        {
            for (int p = 1; p < PeData.Points; p++) PeString.PointLabels[p - 1] = PeString.PointLabels[p];
            PeString.PointLabels[PeData.Points - 1] = label;
        }
    }

    public class Pesgo : PeChart
    {
        public PePlot<SGraphPlottingMethod> PePlot { get; } = new PePlot<SGraphPlottingMethod>();
        protected override float PointX(int subset, int point) { return PeData.X[subset, point]; }
    }

    public static class Api
    {
        private const int PEP_faAPPENDYDATA = 3276;
        private const int PEP_szaAPPENDPOINTLABELDATA = 3277;

        /// <summary>Appends Y data (3276) or a point label (3277) to a scrolling Pego.</summary>
        public static int PEvsetW(int hObject, int property, object data, int count)
        {
            PeChart chart;
            Pego pego = (PeChart.s_charts.TryGetValue(hObject, out chart)) ? chart as Pego : null;
            if (pego == null) return 0;
            if (property == PEP_faAPPENDYDATA && data is float[]) pego.AppendY((float[])data);
            else if (property == PEP_szaAPPENDPOINTLABELDATA) pego.AppendLabel(Convert.ToString(data));
            else return 0;
            return 1;
        }
    }
}
