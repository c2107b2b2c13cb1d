/*
 * Extends BaseDescription with the Path and Executable name strings and a Started time. Started
 * remains the minimum DateTime until it is assigned.
 */
using System;

namespace BELROREN.Process.Library.Description
{
    [Serializable, System.ServiceModel.ServiceContract]
    public class ExecutableDescription : BaseDescription
    {
        public String Path
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public String Executable
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public DateTime Started
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }
    }
}
