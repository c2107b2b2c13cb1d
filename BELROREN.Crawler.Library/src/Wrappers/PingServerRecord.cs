/*
 * Carries figures for one monitor record: when it was created, counts of new and existing hosts
 * and of included and excluded items, and a Duration. GetRecords selects records by Created.
 */
using System;

namespace BELROREN.Crawler.Library.Wrappers
{
    using System.ServiceModel;

    [ServiceContract]
    public class PingServerRecord
    {
        #region Properties

        public DateTime Created { [OperationContract] get; [OperationContract] set; }

        public Int32 NewHosts { [OperationContract] get; [OperationContract] set; }

        public Int32 ExistingHosts { [OperationContract] get; [OperationContract] set; }

        public Int32 IncludedItems { [OperationContract] get; [OperationContract] set; }

        public Int32 ExcludedItems { [OperationContract] get; [OperationContract] set; }

        public TimeSpan Duration { [OperationContract] get; [OperationContract] set; }

        #endregion
    }
}
