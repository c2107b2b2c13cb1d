/*
 * Describes one host taken from a URI, with a validity flag and a generator string. Host is taken
 * from the URI only at construction and does not follow later changes to ReferenceUri.
 */
using System;

namespace BELROREN.Crawler.Library.Core
{
    public class HostDescription
    {
        private Uri _uri;
        public Uri ReferenceUri
        {
            get { return this._uri; }
            set { this._uri = value; }
        }

        private string _host;
        public string Host
        {
            get { return this._host; }
            private set { this._host = value; }
        }
        
        public HostDescription(Uri uri)
        {
            this.ReferenceUri = uri;
            // uri must not be null. The host is lowercased, so "Example.COM" becomes
            // "example.com".
            this.Host = uri.Host.ToLower();
        }

        private bool _valid;
        public bool Valid
        {
            get { return this._valid; }
            set { this._valid = value; }
        }

        private string _generator;
        public string Generator
        {
            get { return this._generator; }
            set { this._generator = value; }
        }
    }
}
