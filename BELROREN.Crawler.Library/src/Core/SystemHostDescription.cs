/*
 * Holds a host's searchable metadata and tracks whether it has been edited since the last save.
 * Every indexed property setter compares the new value with the stored one and, when it differs,
 * calls Change. Change raises Changed and stamps Modified with the current time, and the owning
 * host reads and resets Changed when it saves.
 */
using System;
using System.ServiceModel;
using BELROREN.Search.Library.Core;
using BELROREN.Search.Library.Analyzer;
using BELROREN.Crawler.Library.Contracts;

namespace BELROREN.Crawler.Library.Core
{
    [ServiceContract]
    public class SystemHostDescription
    {
        private UserInfo _owner;
        private int _id;
        private string _name;
        private SystemHostState _state;
        private DateTime _created;
        private DateTime _modified;
        private string _overrideUserAgent;

        /// <summary>
        /// State is set through its setter, so Changed follows that setter's rule here. _created is
        /// written to the field directly, which skips Change.
        /// </summary>
        public SystemHostDescription()
        {
            State = SystemHostState.New;
            _created = DateTime.Now;
        }

        public override string ToString()
        {
            return string.Format("HostDescription (Created = {0}, State = {1}, Id = {2}, Name = {3})", Created, State,
                                 Id, Name);
        }

        /// <summary>
        /// This is the dirty flag. Callers reset it to false after writing the description to disk
        /// or loading it from disk.
        /// </summary>
        public bool Changed { get; set; }

        [SearchField(DisplayName = "OverrideUserAgent")]
        public string OverrideUserAgent
        {
            get
            {
                return _overrideUserAgent;
            }
            set
            {
                if (_overrideUserAgent != value) Change();
                _overrideUserAgent = value;
            }
        }

        [SearchField(DisplayName = "State")]
        public SystemHostState State
        {
            get
            {
                return _state;
            }
            set
            {
                // Change runs before the field is assigned, so an unchanged value never marks the
                // object dirty or moves Modified.
                if (_state != value) Change();
                _state = value;
            }
        }

        [SearchField(SearchFieldTypes.DateTime, DisplayName = "Modified")]
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Change first sets _modified to the current time, and the next line then replaces
                // it with the value given. An explicit Modified therefore wins, while Changed
                // still becomes true.
                if (_modified != value) Change();
                _modified = value;
            }
        }

        [SearchField(DisplayName = "Owner")]
        public UserInfo Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                if (_owner != value) Change();
                _owner = value;
            }
        }

        [SearchField(SearchFieldTypes.DateTime, DisplayName = "Created")]
        public DateTime Created
        {
            get
            {
                return _created;
            }
            set
            {
                if (_created != value) Change();
                _created = value;
            }
        }

        /// <summary>
        /// Writes _modified directly rather than through the Modified setter, so stamping the time
        /// does not call Change a second time.
        /// </summary>
        private void Change()
        {
            Changed = true;
            _modified = DateTime.Now;
        }

        [SearchField(SearchFieldTypes.Int, UniqueIdentifier = true, DisplayName = "Id")]
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value) Change();
                _id = value;
            }
        }

        [SearchField(DefaultField = true, DisplayName = "Name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Strings compare by value here, so assigning an equal name does not mark the
                // description changed.
                if (_name != value) Change();
                _name = value;
            }
        }
    }
}
