/*
 * Entity Framework ObjectContext and entity classes for a model whose sets include applications
 * and computers. The context exposes one ObjectSet per entity set; each is created on first read
 * and cached for the life of the context. AddTo methods add objects by entity-set name.
 * cw_Application and cw_Computer are change-tracked EntityObjects whose setters notify the context
 * before and after each assignment, with partial hooks around those notifications. The two
 * entities are linked by the FK_cw_Application_cw_Computer relationship: an application references
 * at most one computer, and a computer holds the collection of its applications.
 */
using System;
using System.ComponentModel;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace BELROREN.Crawler.Library.Models
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public partial class EnvironmentEntities : ObjectContext
    {
        #region Private Fields
        /// <summary>
        /// These backing fields stay null until the matching property is first read. From then on,
        /// that same ObjectSet is reused for the life of this context.
        /// </summary>
        private ObjectSet<cw_Application> _cw_Application;

        private ObjectSet<cw_Computer> _cw_Computer;

        private ObjectSet<cw_Event> _cw_Event;

        private ObjectSet<cw_EventType> _cw_EventType;

        private ObjectSet<cw_Statistic> _cw_Statistic;

        private ObjectSet<cw_StatisticType> _cw_StatisticType;

        private ObjectSet<ServiceApis> _ServiceApis;
        #endregion
    
        #region Constructors
        /// <summary>
        /// Initializes a new EnvironmentEntities object using the connection string found in the 'EnvironmentEntities' section of the application configuration file.
        /// </summary>
        public EnvironmentEntities() : 
                base("name=EnvironmentEntities", "EnvironmentEntities")
        {
            // With lazy loading on, reading a navigation property such as cw_Computer on an
            // attached entity loads the related data on first access instead of returning an
            // unloaded empty value.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initializes a new EnvironmentEntities object.
        /// </summary>
        public EnvironmentEntities(string connectionString) : 
                base(connectionString, "EnvironmentEntities")
        {
            // connectionString may be a full entity connection string or a "name=..." reference
            // into configuration. The default container name stays EnvironmentEntities either way.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new EnvironmentEntities object.
        /// </summary>
        public EnvironmentEntities(System.Data.Entity.Core.EntityClient.EntityConnection connection) : 
                base(connection, "EnvironmentEntities")
        {
            // Passing the default container name is what lets CreateObjectSet and AddObject below
            // use bare entity-set names such as "cw_Application".
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion
        #region ObjectSet Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<cw_Application> cw_Application
        {
            get
            {
                // The set is created only once per context, so every query or addition through
                // this property shares the same context's change tracking.
                if ((_cw_Application == null))
                {
                    // The string must match an entity-set name in the model's container; a
                    // mismatched name fails on first access rather than when the context is
                    // constructed.
                    _cw_Application = base.CreateObjectSet<cw_Application>("cw_Application");
                }
                return _cw_Application;
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<cw_Computer> cw_Computer
        {
            get
            {
                if ((_cw_Computer == null))
                {
                    // Same lazy pattern as cw_Application. If the model's set is renamed, the
                    // string and the type argument must change together.
                    _cw_Computer = base.CreateObjectSet<cw_Computer>("cw_Computer");
                }
                return _cw_Computer;
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<cw_Event> cw_Event
        {
            get
            {
                if ((_cw_Event == null))
                {
                    // Creating the set here costs nothing until it is read, so contexts that never
                    // touch events do no work for it.
                    _cw_Event = base.CreateObjectSet<cw_Event>("cw_Event");
                }
                return _cw_Event;
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<cw_EventType> cw_EventType
        {
            get
            {
                if ((_cw_EventType == null))
                {
                    // The set name is passed explicitly because CreateObjectSet would otherwise
                    // have to find the set from the type alone.
                    _cw_EventType = base.CreateObjectSet<cw_EventType>("cw_EventType");
                }
                return _cw_EventType;
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<cw_Statistic> cw_Statistic
        {
            get
            {
                if ((_cw_Statistic == null))
                {
                    // Queries built from this set run against the store only when enumerated,
                    // using this context's connection.
                    _cw_Statistic = base.CreateObjectSet<cw_Statistic>("cw_Statistic");
                }
                return _cw_Statistic;
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<cw_StatisticType> cw_StatisticType
        {
            get
            {
                if ((_cw_StatisticType == null))
                {
                    // Like the other sets, this one is bound to this context instance and must not
                    // be reused after the context is disposed.
                    _cw_StatisticType = base.CreateObjectSet<cw_StatisticType>("cw_StatisticType");
                }
                return _cw_StatisticType;
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<ServiceApis> ServiceApis
        {
            get
            {
                if ((_ServiceApis == null))
                {
                    // Same pattern as the cw_ sets; only the set name differs.
                    _ServiceApis = base.CreateObjectSet<ServiceApis>("ServiceApis");
                }
                return _ServiceApis;
            }
        }
        #endregion

        #region AddTo Methods
        /// <summary>
        /// Deprecated Method for adding a new object to the cw_Application EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocw_Application(cw_Application cw_Application)
        {
            // AddObject puts the entity into the Added state in this context. Nothing is written
            // to the store until SaveChanges is called.
            base.AddObject("cw_Application", cw_Application);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the cw_Computer EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocw_Computer(cw_Computer cw_Computer)
        {
            // The entity-set name string picks the target set here, so it must agree with the type
            // of object passed.
            base.AddObject("cw_Computer", cw_Computer);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the cw_Event EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocw_Event(cw_Event cw_Event)
        {
            // Related objects reachable from the added entity are added with it as part of the
            // same graph.
            base.AddObject("cw_Event", cw_Event);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the cw_EventType EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocw_EventType(cw_EventType cw_EventType)
        {
            base.AddObject("cw_EventType", cw_EventType);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the cw_Statistic EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocw_Statistic(cw_Statistic cw_Statistic)
        {
            // Equivalent to calling Add on the cw_Statistic ObjectSet.
            base.AddObject("cw_Statistic", cw_Statistic);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the cw_StatisticType EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocw_StatisticType(cw_StatisticType cw_StatisticType)
        {
            base.AddObject("cw_StatisticType", cw_StatisticType);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the ServiceApis EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToServiceApis(ServiceApis serviceApis)
        {
            base.AddObject("ServiceApis", serviceApis);
        }
        #endregion
    }

    #endregion

    #region Entities
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EnvironmentModel", Name="cw_Application")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class cw_Application : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new cw_Application object.
        /// </summary>
        public static cw_Application Createcw_Application(int id, global::System.DateTime created, global::System.DateTime modified, string version, global::System.Guid guid, string path, string name)
        {
            // The factory sets only the non-nullable properties. ComputerId and HeartBeat stay
            // null, and the cw_Computer reference stays empty.
            cw_Application cw_Application = new cw_Application();
            // Each assignment goes through its property setter, so the change notifications and
            // partial hooks run even on this new, unattached object.
            cw_Application.Id = id;
            cw_Application.Created = created;
            cw_Application.Modified = modified;
            cw_Application.Version = version;
            cw_Application.Guid = guid;
            cw_Application.Path = path;
            cw_Application.Name = name;
            return cw_Application;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Only the key setter skips unchanged values, so assigning the current Id raises
                // no events. The other setters report a change on every assignment, even when the
                // value is the same.
                if (_Id != value)
                {
                    // The order matters: the partial hook runs first, then the tracker is told
                    // before and after the field is stored. A hook that throws therefore leaves
                    // the field untouched.
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private int _Id;
        /// <summary>
        /// These are partial method declarations. If no other part of cw_Application implements
        /// them, calls to them do nothing and their arguments are not evaluated.
        /// </summary>
        partial void OnIdChanging(int value);
        partial void OnIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.DateTime Created
        {
            get
            {
                return _Created;
            }
            set
            {
                // Created is non-nullable, so if it is never set it keeps default(DateTime) rather
                // than null.
                OnCreatedChanging(value);
                ReportPropertyChanging("Created");
                _Created = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Created");
                OnCreatedChanged();
            }
        }
        private global::System.DateTime _Created;
        partial void OnCreatedChanging(global::System.DateTime value);
        partial void OnCreatedChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime Modified
        {
            get
            {
                return _Modified;
            }
            set
            {
                // Modified follows the same notify-before-and-after order as Created and accepts
                // any DateTime value.
                OnModifiedChanging(value);
                ReportPropertyChanging("Modified");
                _Modified = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Modified");
                OnModifiedChanged();
            }
        }
        private global::System.DateTime _Modified;
        partial void OnModifiedChanging(global::System.DateTime value);
        partial void OnModifiedChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<int> ComputerId
        {
            get
            {
                return _ComputerId;
            }
            set
            {
                OnComputerIdChanging(value);
                ReportPropertyChanging("ComputerId");
                // ComputerId is nullable, so null can be assigned here and is reported like any
                // other change.
                _ComputerId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ComputerId");
                OnComputerIdChanged();
            }
        }
        private Nullable<int> _ComputerId;
        partial void OnComputerIdChanging(Nullable<int> value);
        partial void OnComputerIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Version
        {
            get
            {
                return _Version;
            }
            set
            {
                OnVersionChanging(value);
                ReportPropertyChanging("Version");
                // The false argument marks the value as non-nullable, so assigning null throws a
                // ConstraintException instead of storing it.
                _Version = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Version");
                OnVersionChanged();
            }
        }
        private string _Version;
        partial void OnVersionChanging(string value);
        partial void OnVersionChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Guid
        {
            get
            {
                return _Guid;
            }
            set
            {
                OnGuidChanging(value);
                ReportPropertyChanging("Guid");
                // Guid is a value type and cannot be null; if it is never set it stays Guid.Empty.
                _Guid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Guid");
                OnGuidChanged();
            }
        }
        private global::System.Guid _Guid;
        partial void OnGuidChanging(global::System.Guid value);
        partial void OnGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Path
        {
            get
            {
                return _Path;
            }
            set
            {
                OnPathChanging(value);
                ReportPropertyChanging("Path");
                // Path has the same non-null rule as Version; an empty string still passes,
                // because only null is rejected.
                _Path = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Path");
                OnPathChanged();
            }
        }
        private string _Path;
        partial void OnPathChanging(string value);
        partial void OnPathChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> HeartBeat
        {
            get
            {
                return _HeartBeat;
            }
            set
            {
                OnHeartBeatChanging(value);
                ReportPropertyChanging("HeartBeat");
                // HeartBeat is nullable, so clearing it to null is allowed.
                _HeartBeat = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HeartBeat");
                OnHeartBeatChanged();
            }
        }
        private Nullable<global::System.DateTime> _HeartBeat;
        partial void OnHeartBeatChanging(Nullable<global::System.DateTime> value);
        partial void OnHeartBeatChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                OnNameChanging(value);
                ReportPropertyChanging("Name");
                // Name is non-nullable, and a null assignment throws before ReportPropertyChanged
                // runs, so the change is never completed.
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
                OnNameChanged();
            }
        }
        private string _Name;
        partial void OnNameChanging(string value);
        partial void OnNameChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EnvironmentModel", "FK_cw_Application_cw_Computer", "cw_Computer")]
        public cw_Computer cw_Computer
        {
            get
            {
                // Reads Value of the relationship's reference end. With lazy loading on and the
                // entity attached, an unloaded computer is fetched first. The result is null when
                // no computer is related.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<cw_Computer>("EnvironmentModel.FK_cw_Application_cw_Computer", "cw_Computer").Value;
            }
            // Assigning Value changes the relationship itself, and the relationship manager keeps
            // the computer's cw_Application collection in step. Assigning null removes the link.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<cw_Computer>("EnvironmentModel.FK_cw_Application_cw_Computer", "cw_Computer").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<cw_Computer> cw_ComputerReference
        {
            get
            {
                // Returns the EntityReference object, which exposes Load, IsLoaded and EntityKey;
                // the plain navigation property hides these.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<cw_Computer>("EnvironmentModel.FK_cw_Application_cw_Computer", "cw_Computer");
            }
            set
            {
                // A null assignment is ignored. InitializeRelatedReference attaches a supplied
                // reference object, such as one rebuilt by deserialization.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<cw_Computer>("EnvironmentModel.FK_cw_Application_cw_Computer", "cw_Computer", value);
                }
            }
        }
        #endregion
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EnvironmentModel", Name="cw_Computer")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class cw_Computer : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new cw_Computer object.
        /// </summary>
        public static cw_Computer Createcw_Computer(int id, global::System.DateTime created, string name, global::System.Guid guid)
        {
            // Only the required values are set, and the cw_Application collection starts empty.
            cw_Computer cw_Computer = new cw_Computer();
            cw_Computer.Id = id;
            cw_Computer.Created = created;
            cw_Computer.Name = name;
            cw_Computer.Guid = guid;
            return cw_Computer;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // As in cw_Application, only the key setter compares before notifying, so
                // reassigning the same Id is silent.
                if (_Id != value)
                {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private int _Id;
        partial void OnIdChanging(int value);
        partial void OnIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.DateTime Created
        {
            get
            {
                return _Created;
            }
            set
            {
                OnCreatedChanging(value);
                ReportPropertyChanging("Created");
                // Created is stored as given; no rounding or conversion is applied by the setter
                // itself.
                _Created = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Created");
                OnCreatedChanged();
            }
        }
        private global::System.DateTime _Created;
        partial void OnCreatedChanging(global::System.DateTime value);
        partial void OnCreatedChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                OnNameChanging(value);
                ReportPropertyChanging("Name");
                // A null Name throws a ConstraintException here, the same as the string properties
                // of cw_Application.
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
                OnNameChanged();
            }
        }
        private string _Name;
        partial void OnNameChanging(string value);
        partial void OnNameChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Guid
        {
            get
            {
                return _Guid;
            }
            set
            {
                OnGuidChanging(value);
                ReportPropertyChanging("Guid");
                // The Guid setter reports every assignment, including one that repeats the current
                // value.
                _Guid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Guid");
                OnGuidChanged();
            }
        }
        private global::System.Guid _Guid;
        partial void OnGuidChanging(global::System.Guid value);
        partial void OnGuidChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EnvironmentModel", "FK_cw_Application_cw_Computer", "cw_Application")]
        public EntityCollection<cw_Application> cw_Application
        {
            get
            {
                // Returns the live collection for the other end of FK_cw_Application_cw_Computer.
                // Adding an application to it sets that application's cw_Computer, and removing
                // one clears it.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<cw_Application>("EnvironmentModel.FK_cw_Application_cw_Computer", "cw_Application");
            }
            set
            {
                // A null assignment is ignored; a non-null collection is attached as the initial
                // contents of this relationship end.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<cw_Application>("EnvironmentModel.FK_cw_Application_cw_Computer", "cw_Application", value);
                }
            }
        }

        #endregion
    }
    #endregion
}
