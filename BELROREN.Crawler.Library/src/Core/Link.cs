/*
 * Pairs a link's target URI with its text; the constructor sets both, and both can still be
 * changed afterwards.
 */
using System;

namespace BELROREN.Crawler.Library.Core
{
    public class Link
    {
        #region Properties

        public Uri Uri { get; set; }

        public String Text { get; set; }

        #endregion
        #region Constructors

        public Link(Uri uri, String text)
        {
            Uri = uri;
            Text = text;
        }

        #endregion
    }
}
