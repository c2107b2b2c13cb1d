// Stands in for SiteShoter.exe, the outside program the crawler (CrawlerSystem.ProcessBlog) starts to take a
// screenshot of a blog's front page. No browser renders here: it writes a blank white JPEG of the browser's size
// where /Filename tells it. Arguments as the crawler passes them: /URL "<uri>" /Filename "<file>.jpg" /BrowserAutoSize 1
// /JpegQuality 50 /DisableScrollBars 1 /BrowserTimeout 30000.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace SiteShoter
{
    static class Program
    {
        static int Main(string[] args)
        {
            var file = Array.IndexOf(args, "/Filename") + 1;
            if (file == 0 || file == args.Length) return 1;
            using (var image = new Bitmap(1024, 768))
            {
                using (var graphics = Graphics.FromImage(image)) graphics.Clear(Color.White);
                image.Save(args[file], ImageFormat.Jpeg);
            }
            return 0;
        }
    }
}
