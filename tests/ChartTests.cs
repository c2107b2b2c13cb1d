/*
 * Runs the chart handler inside WebHost.Run on a request built by WebRequest.Begin, then decodes
 * the bytes WebRequest.Sent captured to check the PNG type and size.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BELROREN.CrawlerWeb2;
using Xunit;

namespace BELROREN.Tests
{
    public class ChartTests
    {
        [Fact]
        public void ChartHandlerDrawsAPngOfTheGivenSize()
        {
            WebHost.Run(() =>
            {
                // The data parameter holds rows split by %3b, a URL-encoded semicolon, each a date
                // and five numbers; width and height give the image size.
                var context = WebRequest.Begin("/welreRiaChart.ashx", "data=01.01.2024,1,2,0,0,3%3b02.01.2024,0,1,0,0,5&width=300&height=120");
                new WelreRiaChart().ProcessRequest(context);

                Assert.Equal("image/png", context.Response.ContentType);
                using (var image = Image.FromStream(new MemoryStream(WebRequest.Sent(context))))
                {
                    Assert.Equal(ImageFormat.Png, image.RawFormat);
                    Assert.Equal(new Size(300, 120), image.Size);
                }

                // A size beyond the largest is drawn at the largest.
                context = WebRequest.Begin("/welreRiaChart.ashx", "data=01.01.2024,1,2,0,0,3&width=100000&height=100000");
                new WelreRiaChart().ProcessRequest(context);
                using (var image = Image.FromStream(new MemoryStream(WebRequest.Sent(context))))
                {
                    // Both dimensions of 100000 come back as 2000.
                    Assert.Equal(new Size(2000, 2000), image.Size);
                }
            });
        }
    }
}
