/*
 * Provides two diagnostic panels and the document that prints them. TextControl shows a text
 * section, and GraphControl collects X/Y points and pushes them into a ProEssentials Pesgo chart.
 * Each panel shows new data only after Redraw. To print or preview, each panel builds a fresh
 * Diagnostic2PrintDocument with an empty site name, so no heading is printed. That document keeps
 * an ordered list of strings and chart bitmaps, plus an index that carries across pages as the
 * items flow page to page.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Gigasoft.ProEssentials;

// The diagnostic panels and print document CMDiagnosticControl and CMDiagnosticControl2 use, whose
// source is not in the suite (written from those two callers).
namespace Telnovex.UI
{
	/// <summary>Shows one text section of a diagnostic record.</summary>
	internal class TextControl : UserControl, IPanel
	{
		private TextBox m_text = new TextBox();

		public TextControl()
		{
			m_text.Multiline = true;
			m_text.ReadOnly = true;
			m_text.ScrollBars = ScrollBars.Vertical;
			m_text.Dock = DockStyle.Fill;
			Controls.Add(m_text);
			Height = 120;
		}

		/// <summary>
		/// Setting this does not update the box; Redraw copies it in.
		/// </summary>
		public string Contents { get; set; }

		public void Redraw()
		{
			m_text.Text = Contents;
		}

		public void Print(PrintDialog dlgPrint)
		{
			Diagnostic2PrintDocument doc = new Diagnostic2PrintDocument("");
			doc.AddText(Contents);
			dlgPrint.Document = doc;
			// Printing happens only when the user confirms the dialog.
			if (dlgPrint.ShowDialog(this) == DialogResult.OK)
			{
				doc.Print();
			}
		}

		public void PrintPreview(PrintPreviewDialog dlgPrintPreview)
		{
			Diagnostic2PrintDocument doc = new Diagnostic2PrintDocument("");
			doc.AddText(Contents);
			dlgPrintPreview.Document = doc;
			dlgPrintPreview.ShowDialog(this);
		}
	}

	/// <summary>Plots one tabular section of a diagnostic record as X/Y points.</summary>
	internal class GraphControl : UserControl, IPanel
	{
		private Pesgo m_pesgo = new Pesgo();
		/// <summary>
		/// Points are stored as floats, so the doubles passed to AddPoint lose precision here.
		/// </summary>
		private List<PointF> m_points = new List<PointF>();

		public GraphControl()
		{
			m_pesgo.Dock = DockStyle.Fill;
			Controls.Add(m_pesgo);
			Height = 250;
		}

		public Pesgo Pesgo
		{
			get { return m_pesgo; }
		}

		public string Title { get; set; }
		public string XAxisLabel { get; set; }
		public string YAxisLabel { get; set; }

		public void ClearData()
		{
			m_points.Clear();
		}

		public void AddPoint(double x, double y)
		{
			m_points.Add(new PointF((float)x, (float)y));
		}

		public void Redraw()
		{
			m_pesgo.PeString.MainTitle = Title;
			m_pesgo.PeString.XAxisLabel = XAxisLabel;
			m_pesgo.PeString.YAxisLabel = YAxisLabel;
			// One subset sized to the collected points; the X and Y arrays are then filled at
			// subset index 0.
			m_pesgo.PeData.Subsets = 1;
			m_pesgo.PeData.Points = m_points.Count;
			for (int i = 0; i < m_points.Count; i++)
			{
				m_pesgo.PeData.X[0, i] = m_points[i].X;
				m_pesgo.PeData.Y[0, i] = m_points[i].Y;
			}
			// Called after the titles and data are set so the chart takes them up.
			m_pesgo.PeFunction.ReinitializeResetImage();
		}

		public void Print(PrintDialog dlgPrint)
		{
			Diagnostic2PrintDocument doc = new Diagnostic2PrintDocument("");
			// Captures the chart as it looks now, at its current on-screen size.
			doc.AddGraphic(m_pesgo);
			dlgPrint.Document = doc;
			if (dlgPrint.ShowDialog(this) == DialogResult.OK)
			{
				doc.Print();
			}
		}

		public void PrintPreview(PrintPreviewDialog dlgPrintPreview)
		{
			Diagnostic2PrintDocument doc = new Diagnostic2PrintDocument("");
			doc.AddGraphic(m_pesgo);
			dlgPrintPreview.Document = doc;
			dlgPrintPreview.ShowDialog(this);
		}
	}

	/// <summary>
	/// Prints the site name, then each added text and graph in the order added, starting a new
	/// page when the next one does not fit.
	/// </summary>
	internal class Diagnostic2PrintDocument : PrintDocument
	{
		private string m_siteName;
		/// <summary>
		/// Each item is either a string or a Bitmap; OnPrintPage tells them apart with an "as
		/// string" test.
		/// </summary>
		private List<object> m_items = new List<object>();
		/// <summary>
		/// Index of the next item to print; it carries over between pages.
		/// </summary>
		private int m_next;

		public Diagnostic2PrintDocument(string siteName)
		{
			m_siteName = siteName;
			DocumentName = siteName;
		}

		public void AddText(string text)
		{
			// Null becomes "" so the item still passes the string test and is never cast to
			// Bitmap.
			m_items.Add(text ?? "");
		}

		public void AddGraphic(Pesgo pesgo)
		{
			// A zero-sized Bitmap throws, so a chart with no size still yields a 1x1 image.
			Bitmap bitmap = new Bitmap(System.Math.Max(1, pesgo.Width), System.Math.Max(1, pesgo.Height));
			pesgo.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
			m_items.Add(bitmap);
		}

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			// Reset here so a preview followed by a print starts again from the first item.
			m_next = 0;
			base.OnBeginPrint(e);
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			Rectangle area = e.MarginBounds;
			float y = area.Top;
			using (Font font = new Font("Arial", 10))
			{
				// The heading prints only while no item has been printed yet, and only when a site
				// name was given.
				if (m_next == 0 && m_siteName.Length > 0)
				{
					using (Font title = new Font("Arial", 14, FontStyle.Bold))
					{
						e.Graphics.DrawString(m_siteName, title, Brushes.Black, area.Left, y);
						y += title.GetHeight(e.Graphics) + 10;
					}
				}
				while (m_next < m_items.Count)
				{
					string text = m_items[m_next] as string;
					// Text is measured wrapped to the margin width. A bitmap is scaled to the full
					// margin width with its aspect ratio kept; for example, 400x300 on a 650-wide
					// area is drawn 650x487.5.
					SizeF size = (text != null)
						? e.Graphics.MeasureString(text, font, area.Width)
						: new SizeF(area.Width, ((Bitmap)m_items[m_next]).Height * area.Width / (float)((Bitmap)m_items[m_next]).Width);
					// An item that doesn't fit waits for the next page. At the very top of a page
					// it is drawn anyway, clipped, so each page makes progress.
					if (y + size.Height > area.Bottom && y > area.Top)
					{
						break;
					}
					if (text != null)
					{
						e.Graphics.DrawString(text, font, Brushes.Black, new RectangleF(area.Left, y, area.Width, size.Height));
					}
					else
					{
						e.Graphics.DrawImage((Bitmap)m_items[m_next], area.Left, y, size.Width, size.Height);
					}
					y += size.Height + 10;
					m_next++;
				}
			}
			// More pages are requested while unprinted items remain.
			e.HasMorePages = m_next < m_items.Count;
		}
	}
}
