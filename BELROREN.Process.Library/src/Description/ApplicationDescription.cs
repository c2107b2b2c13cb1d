/*
 * Extends BaseDescription with Version, Type and Path strings. Like the other description types,
 * the class is Serializable and both accessors of each property carry OperationContract.
 */
using System;

namespace BELROREN.Process.Library.Description
{
    [Serializable, System.ServiceModel.ServiceContract]
    public class ApplicationDescription : BaseDescription
    {
        public String Version
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public String Type
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public String Path
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }
    }
}
