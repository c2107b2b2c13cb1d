/*
 * A description record that adds an Address property, typed as DateTime, to the BaseDescription
 * fields.
 */
using System;

namespace BELROREN.Process.Library.Description
{
    [Serializable, System.ServiceModel.ServiceContract]
    public class AddressDescription : BaseDescription
    {
        public DateTime Address
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }
    }
}
