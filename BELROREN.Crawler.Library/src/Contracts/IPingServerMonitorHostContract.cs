/*
 * Declares the WCF service for the ping server monitor: it returns records between a min and a max
 * time, and reads filters by ids or by a nullable parent id, then adds, updates or deletes them.
 */
using System;
using System.ServiceModel;
using BELROREN.Crawler.Library.Core;
using BELROREN.Crawler.Library.Wrappers;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Contracts
{
    [ServiceContract]
    public interface IPingServerMonitorHostContract:IServiceHost
    {
        [OperationContract]
        PingServerRecord[] GetRecords(DateTime min, DateTime max);

        [OperationContract]
        Filter[] GetFilterByIds(params int[] id);

        [OperationContract]
        Filter[] GetFilterByParentId(int? id);

        [OperationContract]
        bool UpdateFilter(Filter filter);

        [OperationContract]
        bool DeleteFilter(Filter filter);

        [OperationContract]
        void AddFilter(Filter filter);
    }
}
