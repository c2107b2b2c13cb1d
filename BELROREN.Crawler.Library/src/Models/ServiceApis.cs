/*
 * Maps one row of the ServiceApis table as an Entity Framework EntityObject. Each property setter
 * reports the change to the change tracker before and after it writes its backing field, so an
 * attached object context records the change for the next save. The Edm attributes bind the class
 * and its properties to the EnvironmentModel conceptual model. Id is the entity key, and every
 * other member is required except ApplicationId. DataContract with IsReference keeps object
 * identity when the entity is serialized in a graph.
 */
using System;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Runtime.Serialization;

namespace BELROREN.Crawler.Library.Models
{
    /// <summary>
    /// A registered service address (table ServiceApis, shared with the web): the crawler writes
    /// its endpoint here with the id of the application that serves it.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EnvironmentModel", Name="ServiceApis")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class ServiceApis : EntityObject
    {
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int Id
        {
            get { return _Id; }
            set
            {
                // Only Id compares before reporting, so setting the same key again raises no
                // change events; the other setters report even when the value is unchanged.
                if (_Id != value)
                {
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                }
            }
        }
        private int _Id;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Name
        {
            get { return _Name; }
            set
            {
                ReportPropertyChanging("Name");
                // SetValidValue with false as its nullability throws ConstraintException for null,
                // which keeps Name required as its attribute declares.
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
            }
        }
        private string _Name;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Uri
        {
            get { return _Uri; }
            set
            {
                ReportPropertyChanging("Uri");
                // Uri follows the same rule as Name: setting it to null throws ConstraintException
                // instead of storing null.
                _Uri = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Uri");
            }
        }
        private string _Uri;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<int> ApplicationId
        {
            get { return _ApplicationId; }
            set
            {
                ReportPropertyChanging("ApplicationId");
                // The nullable overload accepts null, so a row can be saved without an application
                // id.
                _ApplicationId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ApplicationId");
            }
        }
        private Nullable<int> _ApplicationId;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime CreatedDate
        {
            get { return _CreatedDate; }
            set
            {
                ReportPropertyChanging("CreatedDate");
                // DateTime is a value type, so the non-null rule holds by its type alone. The
                // value also reaches the database as whatever Kind it carries.
                _CreatedDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CreatedDate");
            }
        }
        private global::System.DateTime _CreatedDate;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set
            {
                ReportPropertyChanging("ModifiedDate");
                _ModifiedDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ModifiedDate");
            }
        }
        private global::System.DateTime _ModifiedDate;
    }
}
