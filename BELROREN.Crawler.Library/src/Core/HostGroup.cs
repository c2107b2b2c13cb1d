/*
 * Sorts incoming URIs between a group's watch points. A URI that some watch point matches marks
 * that watch point as due now, and a URI that none match waits in Unknown with the time it was
 * first seen. Adding a watch point later drains any waiting URIs it matches, so URIs and watch
 * points can be added in either order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROREN.Crawler.Library.Core
{
    public class HostGroup
    {
        #region Fields

        public List<HostWatchPoint> WatchPoints;
        private Dictionary<Uri, DateTime> _unknown;
        private String _name;

        #endregion

        #region Properties

        public Dictionary<Uri, DateTime> Unknown
        {
            get { return _unknown; }
            set { _unknown = value; }
        }

        public String Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        #endregion
        #region Constructors

        public HostGroup(String name)
        {
            Name = name;
            WatchPoints = new List<HostWatchPoint>();
            this.Unknown = new Dictionary<Uri, DateTime>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only the first matching watch point in list order is updated. An unmatched URI that is
        /// added again keeps its original timestamp.
        /// </summary>
        public void AddUri(Uri uri)
        {
            foreach (var watchPoint in this.WatchPoints)
            {
                if (watchPoint.IsMatch(uri))
                {
                    watchPoint.Next = DateTime.Now;
                    return;
                }
            }

            if (!this.Unknown.ContainsKey(uri))
                this.Unknown.Add(uri, DateTime.Now);
        }

        public void AddHostWatchPoint(HostWatchPoint hostWatchPoint)
        {
            this.WatchPoints.Add(hostWatchPoint);

            // The keys are copied to an array first, because removing entries while enumerating
            // the dictionary's live key collection would throw.
            foreach (Uri uri in this.Unknown.Keys.ToArray())
            {
                if (hostWatchPoint.IsMatch(uri))
                {
                    hostWatchPoint.Next = DateTime.Now;
                    this.Unknown.Remove(uri);
                }
            }
        }

        #endregion
    }
}
