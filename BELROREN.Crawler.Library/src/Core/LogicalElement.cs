/*
 * Base for typed elements; Type is a free string set by subclasses or callers.
 */
using System;

namespace BELROREN.Crawler.Library.Core
{
    public class LogicalElement
    {
        #region Properties

        public String Type { get; set; }

        #endregion
    }
}
