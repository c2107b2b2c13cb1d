/*
 * A block of text plus TextDescriptions, each marking a start–stop character range of Content and
 * optionally tying it to a LogicalElement. Text is appended to Content while ranges are recorded
 * separately, and enumeration returns the ranges in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace BELROREN.Crawler.Library.Core
{
    public class TextBlock : IEnumerable<TextDescription>
    {
        #region Fields

        private readonly List<TextDescription> _descriptions;

        #endregion

        #region Properties

        public String Content { get; set; }

        public String Type { get; set; }

        #endregion
        #region Constructors

        public TextBlock(String content, String type)
        {
            Content = content;
            Type = type;
            _descriptions = new List<TextDescription>();
        }

        #endregion

        #region Methods

        public void AppendText(String text)
        {
            Content += text;
        }

        /// <summary>
        /// Records where the new text lands. With Content "abc" and text "de", start is 3 and stop
        /// is 5, giving a description of "de" with no element. Content must not be null here, since
        /// its Length is read first, whereas AppendText treats a null Content as empty.
        /// </summary>
        public TextDescription AppendTextWithDescription(String text)
        {
            int start = Content.Length;
            Content += text;
            int stop = Content.Length;
            return AddDescription(start, stop, null);
        }

        /// <summary>
        /// Removes by reference, as TextDescription doesn't override Equals; returns false when the
        /// description isn't in this block.
        /// </summary>
        public Boolean Delete(TextDescription description)
        {
            return _descriptions.Remove(description);
        }

        /// <summary>
        /// The range is stored as given, without being checked against Content. A bad range only
        /// fails later, when the description's ToString reads the text.
        /// </summary>
        public TextDescription AddDescription(int start, int stop, LogicalElement metaElement)
        {
            var temp = new TextDescription(start, stop, metaElement, this);
            _descriptions.Add(temp);
            return temp;
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator<TextDescription> GetEnumerator()
        {
            return _descriptions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
