/*
 * Exposes a PingServerMonitor as a single-instance WCF service. Clients read its records by time
 * range and browse, edit, remove and add its filters, all by querying or changing the monitor's
 * own FilterManager.
 */
using System;
using System.Linq;

namespace BELROREN.Crawler.Library.Wrappers
{
    using Contracts;
    using Core;
    using WCF.Communication;

    using System.ServiceModel;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class PingServerMonitorWrapper : IPingServerMonitorHostContract, IServiceHost
    {
        #region Properties

        public PingServerMonitor PingServerMonitor { get; set; }

        #endregion

        #region Constructors

        public PingServerMonitorWrapper(PingServerMonitor pingServerMonitor)
        {
            PingServerMonitor = pingServerMonitor;
        }

        #endregion

        #region Methods

        public String Version()
        {
            return PingServerMonitor.GetType().Assembly.GetName().Version.ToString();
        }

        public PingServerRecord[] GetRecords(DateTime min, DateTime max)
        {
            // The range is half-open: a record created exactly at min is included and one created
            // at max is not, so back-to-back windows never count a record twice.
            return PingServerMonitor.Records.Where(c => min <= c.Created && c.Created < max).ToArray();
        }

        public Filter[] GetFilterByIds(params int[] id)
        {
            // Null or empty ids give null rather than an empty array; ids that match no filter are
            // skipped.
            if (id == null || id.Length == 0) return null;
            else return PingServerMonitor.FilterManager.Where(c => id.Contains(c.Id)).ToArray();
        }

        public Filter[] GetFilterByParentId(int? id)
        {
            // A null id matches filters whose ParentId is null, because nullable equality treats
            // two nulls as equal.
            return PingServerMonitor.FilterManager.Where(c => c.ParentId == id).ToArray();
        }

        public Boolean UpdateFilter(Filter filter)
        {
            // Copies six fields onto the stored filter with the same Id and keeps the stored
            // object. Id itself is never changed, and false means no filter had that Id.
            Filter temp = PingServerMonitor.FilterManager.Where(c => c.Id == filter.Id).FirstOrDefault();
            if (temp != null)
            {
                temp.Exclude = filter.Exclude;
                temp.Index = filter.Index;
                temp.Enabled = filter.Enabled;
                temp.Name = filter.Name;
                temp.ParentId = filter.ParentId;
                temp.Regexp = filter.Regexp;
                return true;
            }
            else return false;
        }

        public Boolean DeleteFilter(Filter filter)
        {
            // Only filter.Id matters here; the other fields of the passed filter are ignored.
            return PingServerMonitor.FilterManager.Filters.Remove(filter.Id);
        }

        public void AddFilter(Filter filter)
        {
            // filter.Id is not passed on, so any id the caller set has no effect here.
            PingServerMonitor.FilterManager.AddFilter(filter.Regexp, filter.Enabled, filter.Exclude, filter.Index, filter.Name, filter.ParentId);
        }

        #endregion
    }
}
