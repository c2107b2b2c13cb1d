/*
 * Declares the WCF contracts shared by hosts and clients: every host answers Version, which
 * WcfClientWrapper calls as a connection probe, and a control host adds IsRunning, Start and Stop
 * for managing the service program remotely.
 */
using System;
using System.ServiceModel;

namespace BELROREN.WCF.Communication
{
    [ServiceContract]
    public interface IServiceHost
    {
        [OperationContract]
        string Version();
    }

    [ServiceContract]
    public interface IServiceControlHost : IServiceHost
    {
        /// <summary>
        /// サービスプログラムが動作しているか
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        bool IsRunning();

        /// <summary>
        /// サービスプログラムを停止します
        /// </summary>
        [OperationContract]
        void Stop();

        /// <summary>
        /// サービスプログラムを開始します
        /// </summary>
        [OperationContract]
        void Start();
    }
}
