/*
 * A logical element for an image, carrying its URI and its height and width as integers.
 */
using System;

namespace BELROREN.Crawler.Library.Core
{
    public class ImageElement : LogicalElement
    {
        #region Properties

        public Uri Uri { get; set; }

        public Int32 Height { get; set; }

        public Int32 Width { get; set; }

        #endregion
    }
}
