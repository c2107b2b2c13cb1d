/*
 * Exposes a Worker as a single-instance WCF service for IWorkerContract. QueueStatus and
 * TriggerMoreData forward straight to the wrapped worker, matching the calls WorkerClient makes
 * from the other side. Version reports the assembly version of the worker's runtime type. The
 * constructor does not set Control.
 */
using System;

namespace BELROREN.Crawler.Library.Wrappers
{
    using Contracts;
    using Core;
    using Process.Library;
    using WCF.Communication;
    using System.ServiceModel;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class WorkerWrapper : IWorkerContract, IServiceHost
    {
        #region Properties

        public Worker Worker { get; set; }

        public IControl Control { get; set; }

        #endregion

        #region Constructors

        public WorkerWrapper(Worker worker)
        {
            Worker = worker;
        }

        #endregion

        #region Methods

        public String Version()
        {
            return Worker.GetType().Assembly.GetName().Version.ToString();
        }

        public BatchDescription QueueStatus()
        {
            return Worker.QueueStatus();
        }

        public void TriggerMoreData()
        {
            Worker.TriggerMoreData();
        }

        #endregion
    }
}
