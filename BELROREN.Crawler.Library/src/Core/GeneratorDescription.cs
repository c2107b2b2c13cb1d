/*
 * Records a generator name seen at a reference URI, with a count that starts at 1 in the
 * constructor so the first sighting counts. Name can be set only at construction, while
 * ReferenceUri and Count stay settable.
 */
using System;

namespace BELROREN.Crawler.Library.Core
{    
    public class GeneratorDescription
    {
        private Uri _uri;
        public Uri ReferenceUri
        {
            get { return this._uri; }
            set { this._uri = value; }
        }

        private string _name;
        public String Name
        {
            get { return this._name; }
            private set { this._name = value; }
        }

        private int _count;
        public int Count
        {
            get { return this._count; }
            set { this._count = value; }
        }

        public GeneratorDescription(Uri uri, String name)
        {
            this.ReferenceUri = uri;
            this.Name = name;
            this.Count = 1;
        }
    }
}
