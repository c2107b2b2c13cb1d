/*
 * A half-open character range [Start, Stop) over its TextBlock's Content, with an optional
 * element; Length is Stop minus Start.
 */
using System;

namespace BELROREN.Crawler.Library.Core
{
    public class TextDescription
    {
        #region Fields

        private String _value;

        #endregion

        #region Properties

        public int Start
        {
            get;
            private set;
        }

        public int Stop
        {
            get;
            private set;
        }

        public LogicalElement Element
        {
            get;
            set;
        }

        public TextBlock TextBlock
        {
            get;
            set;
        }

        public int Length
        {
            get { return Stop - Start; }
        }

        #endregion
        #region Constructors

        public TextDescription(int start, int stop, LogicalElement element, TextBlock textBlock)
        {
            Start = start;
            Stop = stop;
            Element = element;
            this.TextBlock = textBlock;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the text on the first call and caches it, so later appends to the block don't
        /// change the result. For Start 3 and Stop 5 over "abcde" it returns "de". A range outside
        /// Content throws from Substring.
        /// </summary>
        public override string ToString()
        {
            if (_value == null)
                _value = this.TextBlock.Content.Substring(Start, Length);
            return _value;
        }

        #endregion
    }
}
