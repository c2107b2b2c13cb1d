/*
 * Shared fields for AddressDescription, ApplicationDescription and ExecutableDescription: an
 * integer Id, Modified and Created times, description text and a name. The class is Serializable,
 * and each get and set accessor carries OperationContract.
 */
using System;

namespace BELROREN.Process.Library.Description
{
    [Serializable, System.ServiceModel.ServiceContract]
    public class BaseDescription
    {
        /// <summary>
        /// Only Id gets a non-default value. The timestamps stay at the minimum DateTime and the
        /// strings stay null until they are assigned.
        /// </summary>
        public BaseDescription()
        {
            Id = -1;
        }

        public int Id
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public DateTime Modified
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public DateTime Created
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public string Description
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public string Name
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }
    }
}
