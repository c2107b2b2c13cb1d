/*
 * Holds a title, field count and comment and post probabilities recorded for an RSS document, all
 * as plain settable values. No range is enforced on the probabilities.
 */
using System.Xml.Serialization;
using System.Xml.XPath;

namespace BELROREN.Crawler.Library.Core
{
    public class RssClassification
    {        
        private RssDocument _document;
        public RssDocument Document
        {
            get { return this._document; }
            set { this._document = value; }
        }

        private string _title;
        public string Title
        {
            get { return this._title; }
            set { this._title = value; }
        }

        private int _fieldCount;
        public int FieldCount
        {
            get { return this._fieldCount; }
            set { this._fieldCount = value; }
        }

        private int _commentProbability;
        public int CommentProbability
        {
            get { return this._commentProbability; }
            set { this._commentProbability = value; }
        }

        private int _postProbability;
        public int PostProbability
        {
            get { return this._postProbability; }
            set { this._postProbability = value; }
        }
    }
}
