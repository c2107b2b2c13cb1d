/*
 * Defines a URI that carries a priority, depth, creation time and page type, plus a singly linked
 * FIFO built from chain nodes. Each node's Previous points to the node enqueued after it, toward
 * the tail, so the container dequeues by following Previous from _first. The container holds both
 * ends and is empty when both are null, which HostQueue checks through First.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROREN.Crawler.Library.Contracts;

namespace BELROREN.Crawler.Library.Core
{
    public class PriorityUri
    {
        private Uri _uri;
        public Uri Uri 
        {
            get { return _uri; }
            set { _uri = value; }
        }

        private int _priority;
        public int Priority 
        {
            get { return _priority; }
            set { _priority = value; }
        }

        private int _depth;
        public int Depth
        {
            get { return this._depth; }
            set { this._depth = value; }
        }

        private DateTime _created;
        public DateTime Created
        {
            get { return this._created; }
            set { this._created = value; }
        }
        
        private PageType _pageType;
        public PageType PageType
        {
            get { return this._pageType; }
            set { this._pageType = value; }
        }

        /// <summary>
        /// Sets only Uri and Priority. Depth stays 0, Created stays DateTime.MinValue and PageType
        /// keeps its default.
        /// </summary>
        public PriorityUri(Uri uri, int priority)
        {
            this.Uri = uri;
            this.Priority = priority;
        }

        public override string ToString()
        {
            return Priority.ToString() + " : " + Uri;
        }
    }

    /// <summary>
    /// A queue node whose Previous link points to the next newer node.
    /// </summary>
    public class PriorityUriChain
    {
        private PriorityUri _uri;
        public PriorityUri Uri
        {
            get { return this._uri; }
            set { this._uri = value; }
        }

        public PriorityUriChain(PriorityUri uri)
        {
            this.Uri = uri;
        }

        private PriorityUriChain _previous;
        public PriorityUriChain Previous
        {
            get { return this._previous; }
            set { this._previous = value; }
        }
    }

    public class PriorityUriChainContainer
    {
        private PriorityUriChain _first;
        private PriorityUriChain _last;

        private int _priority;
        public int Priority
        {
            get { return this._priority; }
            internal set { this._priority = value; }
        }

        public PriorityUriChainContainer(int priority)
        {
            this.Priority = priority;
            this._first = null;
            this._last = null;
        }

        /// <summary>
        /// Appends at the tail in constant time. Enqueuing A then B leaves _first = A, _last = B
        /// and A.Previous = B.
        /// </summary>
        public void Enqueue(PriorityUri uri)
        {
            if (this._last == null)
            {
                this._last = new PriorityUriChain(uri);
                this._first = this._last;
            }
            else
            {
                var previousNode = this._last;
                this._last = new PriorityUriChain(uri);

                previousNode.Previous = this._last;
            }
        }

        /// <summary>
        /// Removes up to batch items from the front, and a batch of 0 or less returns an empty
        /// array. Clearing _last when the tail is removed keeps both ends null together. Each
        /// removed node's link and Uri are cleared, but the returned PriorityUri objects stay
        /// intact.
        /// </summary>
        public PriorityUri[] Dequeue(int batch)
        {            
            var uris = new List<PriorityUri>();
            while (0 < batch && this._first != null)
            {
                uris.Add(this._first.Uri);
                
                var first = this._first;
                this._first = this._first.Previous;
                
                if(first == _last)
                    this._last = null;

                first.Previous = null;
                first.Uri = null;

                batch--;
            }

            return (uris.ToArray());
        }

        /// <summary>
        /// Returns null when the queue is empty; otherwise it peeks without removing.
        /// </summary>
        public PriorityUri First
        {
            get
            {
                if (this._first == null)
                    return (null);

                return (this._first.Uri);
            }
        }

        public PriorityUri Last
        {
            get
            {
                if (this._last == null)
                    return (null);

                return (this._last.Uri);
            }
        }
    }    
}
