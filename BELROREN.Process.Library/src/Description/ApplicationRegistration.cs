/*
 * A standalone registration record. It does not inherit BaseDescription but repeats its Id,
 * timestamps, Description and Name, and adds Path, Type, Version and ComputerId. The class is
 * Serializable and every accessor is marked OperationContract.
 */
using System;

namespace BELROREN.Process.Library.Description
{
    [Serializable, System.ServiceModel.ServiceContract]
    public class ApplicationRegistration
    {
        /// <summary>
        /// Id starts at -1 rather than the int default of 0, as in BaseDescription and
        /// ComputerRegistration. Modified and Created are not set here and stay at the minimum
        /// DateTime.
        /// </summary>
        public ApplicationRegistration()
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

        public string Path
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public string Type
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public string Version
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        /// <summary>
        /// This is an int, the same type as ComputerRegistration.Id and not its Guid property.
        /// </summary>
        public int ComputerId
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }
    }
}
