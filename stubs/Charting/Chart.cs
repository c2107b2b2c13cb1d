// Stands in for System.Web.UI.DataVisualization.Charting (Microsoft Chart Controls for ASP.NET, not in Mono): the
// members the web's chart handler (welreRiaChart.ashx.cs) calls, drawing with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum RenderType { ImageTag, BinaryStreaming, ImageMap }

    public enum ChartImageType { Bmp, Jpeg, Png, Emf, Gif, Tiff }

    [Flags]
    public enum AntiAliasingStyles { None = 0, Text = 1, Graphics = 2, All = 3 }

    public enum Docking { Top, Right, Bottom, Left }

    /// <summary>
    /// ChartType is never read here: every series is drawn as a column stacked on the series before
    /// it, whereas the library draws several Column series side by side and stacks only
    /// StackedColumn.
    /// </summary>
    public enum SeriesChartType { Column, StackedColumn }

    public class Title
    {
        public Title(string text, Docking docking, Font font, Color foreColor)
        {
            Text = text;
            Docking = docking;
            Font = font;
            ForeColor = foreColor;
        }

        public string Text { get; set; }
        public Docking Docking { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
    }

    /// <summary>
    /// Empty here, unlike the library's ChartArea with its axes and other settings; SaveImage only
    /// checks that at least one exists.
    /// </summary>
    public class ChartArea
    {
    }

    public class DataPoint
    {
        public object XValue { get; set; }
        public double YValue { get; set; }
    }

    public class DataPointCollection : List<DataPoint>
    {
        public int AddXY(object xValue, double yValue)
        {
            Add(new DataPoint { XValue = xValue, YValue = yValue });
            return Count - 1;
        }
    }

    public class Series
    {
        public Series()
        {
            Points = new DataPointCollection();
        }

        public SeriesChartType ChartType { get; set; }
        public DataPointCollection Points { get; private set; }
    }

    public class Chart
    {
        private static readonly Color[] Palette = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.IndianRed };

        public Chart()
        {
            Width = 300;
            Height = 300;
            Titles = new List<Title>();
            ChartAreas = new List<ChartArea>();
            Series = new List<Series>();
        }

        public int Width { get; set; }
        public int Height { get; set; }
        public RenderType RenderType { get; set; }
        /// <summary>
        /// Defaults to Bmp here, the first enum member, whereas the library's Chart defaults
        /// ImageType to Png.
        /// </summary>
        public ChartImageType ImageType { get; set; }
        /// <summary>
        /// Defaults to None here, so nothing is smoothed unless it is set; the library's Chart
        /// defaults to All.
        /// </summary>
        public AntiAliasingStyles AntiAliasing { get; set; }
        public List<Title> Titles { get; private set; }
        public List<ChartArea> ChartAreas { get; private set; }
        public List<Series> Series { get; private set; }

        /// <summary>
        /// Draws the titles and, in the first chart area, the columns of all series (stacked per X value), and writes
        /// the picture in ImageType.
        /// </summary>
        public void SaveImage(Stream imageStream)
        {
            using (var bitmap = new Bitmap(Width, Height))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = (AntiAliasing & AntiAliasingStyles.Graphics) != 0 ? SmoothingMode.AntiAlias : SmoothingMode.None;
                g.TextRenderingHint = (AntiAliasing & AntiAliasingStyles.Text) != 0 ? TextRenderingHint.AntiAlias : TextRenderingHint.SystemDefault;
                g.Clear(Color.White);
                var area = new RectangleF(0, 0, Width, Height);
                foreach (var title in Titles)
                {
                    var size = g.MeasureString(title.Text, title.Font);
                    var top = title.Docking == Docking.Bottom ? area.Bottom - size.Height : area.Top;
                    using (var brush = new SolidBrush(title.ForeColor))
                        g.DrawString(title.Text, title.Font, brush, area.Left + (area.Width - size.Width) / 2, top);
                    area = title.Docking == Docking.Bottom
                        ? new RectangleF(area.Left, area.Top, area.Width, area.Height - size.Height)
                        : new RectangleF(area.Left, area.Top + size.Height, area.Width, area.Height - size.Height);
                }
                if (ChartAreas.Count > 0)
                    DrawArea(g, area);
                bitmap.Save(imageStream, Format);
            }
        }

        private ImageFormat Format
        {
            get
            {
                switch (ImageType)
                {
                    case ChartImageType.Bmp: return ImageFormat.Bmp;
                    case ChartImageType.Jpeg: return ImageFormat.Jpeg;
                    case ChartImageType.Emf: return ImageFormat.Emf;
                    case ChartImageType.Gif: return ImageFormat.Gif;
                    case ChartImageType.Tiff: return ImageFormat.Tiff;
                    default: return ImageFormat.Png;
                }
            }
        }

        private void DrawArea(Graphics g, RectangleF area)
        {
            var xValues = Series.SelectMany(s => s.Points).Select(p => Convert.ToString(p.XValue)).Distinct().ToList();
            var totals = xValues.Select(x => Series.Sum(s => s.Points.Where(p => Convert.ToString(p.XValue) == x).Sum(p => p.YValue))).ToList();
            var max = Math.Max(1, totals.DefaultIfEmpty(0).Max());
            using (var font = new Font(FontFamily.GenericSansSerif, 8))
            {
                var labelWidth = g.MeasureString(max.ToString(), font).Width + 4;
                var labelHeight = font.GetHeight(g) + 4;
                var plot = new RectangleF(area.Left + labelWidth, area.Top + 4, area.Width - labelWidth - 8, area.Height - labelHeight - 8);
                if (plot.Width <= 0 || plot.Height <= 0)
                    return;
                g.DrawLine(Pens.Gray, plot.Left, plot.Top, plot.Left, plot.Bottom);
                g.DrawLine(Pens.Gray, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                g.DrawString(max.ToString(), font, Brushes.Black, area.Left, plot.Top);
                g.DrawString("0", font, Brushes.Black, area.Left, plot.Bottom - labelHeight);
                if (xValues.Count == 0)
                    return;
                var slot = plot.Width / xValues.Count;
                for (int i = 0; i < xValues.Count; i++)
                {
                    var bottom = plot.Bottom;
                    for (int s = 0; s < Series.Count; s++)
                    {
                        var y = Series[s].Points.Where(p => Convert.ToString(p.XValue) == xValues[i]).Sum(p => p.YValue);
                        var height = (float)(y / max * plot.Height);
                        using (var brush = new SolidBrush(Palette[s % Palette.Length]))
                            g.FillRectangle(brush, plot.Left + i * slot + slot * 0.15f, bottom - height, slot * 0.7f, height);
                        bottom -= height;
                    }
                    var size = g.MeasureString(xValues[i], font);
                    g.DrawString(xValues[i], font, Brushes.Black, plot.Left + i * slot + (slot - size.Width) / 2, plot.Bottom + 2);
                }
            }
        }
    }
}
