/*
 * One logical part of a PhysicalDocument, holding an ordered list of TextBlocks.
 */
using System;
using System.Collections.Generic;

namespace BELROREN.Crawler.Library.Core
{
    public class LogicalDocument
    {
        #region Fields

        private readonly List<TextBlock> _textBlocks;

        #endregion

        #region Constructors

        public LogicalDocument()
        {
            _textBlocks = new List<TextBlock>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the block, keeps it in this document in creation order, and returns it so the
        /// caller can go on filling it. The list has no public accessor here.
        /// </summary>
        public TextBlock CreateTextBlock(String content, String type)
        {
            var temp = new TextBlock(content, type);
            _textBlocks.Add(temp);
            return temp;
        }

        #endregion
    }
}
