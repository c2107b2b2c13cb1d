/*
 * Renders a stacked-column PNG chart from query-string parameters and writes the image bytes as
 * the response. ProcessRequest sizes the chart from "width" and "height" and takes its points from
 * ParseQueryStringData, which splits "data" into semicolon-separated records of comma-separated
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.DataVisualization.Charting;
using BELROREN.CrawlerWeb2.Models;
namespace BELROREN.CrawlerWeb2
{
    /// <summary>
    /// WelreRiaChart 的摘要描述
    /// </summary>
    public class WelreRiaChart : IHttpHandler
    {
        private const int MaxSize = 2000;

        /// <summary>
        /// Returning false means ASP.NET does not reuse one handler instance across requests.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "image/png";
            context.Response.ContentEncoding = Encoding.UTF8;
            // The size is capped, so a request cannot make the server draw a bitmap of any size.
            var width = Math.Min(int.Parse(context.Request["width"] ?? "580"), MaxSize);
            // Missing parameters fall back to 580 by 200; a non-numeric value makes int.Parse
            // throw.
            var height = Math.Min(int.Parse(context.Request["height"] ?? "200"), MaxSize);
            Chart chart = new Chart
            {
                Width = width,
                Height = height,
                RenderType = RenderType.BinaryStreaming,
                ImageType = ChartImageType.Png,
                AntiAliasing = AntiAliasingStyles.All

            };
            MemoryStream ms = new MemoryStream();
            chart.Titles.Add(new Title("Statistics (Last 7 days)", Docking.Top,
                new Font("Trebuchet MS", 12, FontStyle.Bold), Color.FromArgb(51, 51, 51)));

            chart.ChartAreas.Add(new ChartArea());
            var series = new Series
            {
                ChartType = SeriesChartType.StackedColumn,
            };
            // YValues[4] is the sixth field of a record, so each record needs at least six fields:
            // "a,1,2,3,4,5" plots X "a" at Y 5.
            foreach (var value in ParseQueryStringData(context))
            {
                series.Points.AddXY(
                    value.XValue,
                    Convert.ToDouble(value.YValues[4]
                ));
            }
            chart.Series.Add(series);
            // The chart is rendered into the memory stream first so its bytes can be written in
            // one call.
            chart.SaveImage(ms);
            //response expect a image, binary type
            context.Response.BinaryWrite(ms.ToArray());
        }

        private static IEnumerable<StatisticsModel> ParseQueryStringData(HttpContext context)
        {
            var data = context.Request["data"];

            if (!string.IsNullOrWhiteSpace(data))
            {
                // RemoveEmptyEntries also drops empty fields below, so "a,,1" shifts later values
                // one position left.
                var dataArray = data.Split(new string[] { ";" },
                    StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in dataArray)
                {
                    var dataSets = item.Split(new string[] { "," },
                        StringSplitOptions.RemoveEmptyEntries);
                    // Records are yielded lazily, parsed one by one as ProcessRequest enumerates
                    // them.
                    yield return new StatisticsModel
                    {
                        XValue = dataSets[0], //date
                        YValues = dataSets.ToList().Skip(1)
                        .Select(x => (object)x).ToArray()
                    };
                }
            }

        }
    }
}
