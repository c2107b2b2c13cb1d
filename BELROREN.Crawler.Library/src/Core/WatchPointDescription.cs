/*
 * Describes one watch point: a URI and its host, snapshot and dump switches, a poll schedule and
 * counters, and the outcome of its last run, with built-in change tracking. Every property setter
 * except Changed's compares the incoming value with the stored one and, when they differ, calls
 * Change. Change raises the Changed flag and stamps _modified with the local time before the new
 * value is stored. Most properties carry SearchField attributes giving a display name and, for
 * some, a field type or a default or unique-identifier flag. Nothing in the class clears Changed,
 * so code that saves or indexes the object must reset it itself.
 */
using System;
using System.ComponentModel;
using BELROREN.Search.Library.Analyzer;
using BELROREN.Search.Library.Core;
using Lucene.Net.Documents;

namespace BELROREN.Crawler.Library.Core{
    [System.ServiceModel.ServiceContract]
    public class WatchPointDescription{
        private string _commentUri;
        /// <summary>
        /// Snapshot and dump switches; their starting values come from the constructor, not from
        /// field initializers.
        /// </summary>
        private bool _postImageSnapShot;
        private bool _blogImageSnapShot;
        private bool _commentImageSnapShot;
        private bool _dumpFiles;
        private string _contentType;
        private DateTime _created;
        private DateTime _modified;
        private TimeSpan _timeUsed;
        private string _encoding;
        private string _generator;
        private int _id;
        private int? _blogEntityId;
        private int _hostId;
        private string _language;
        private string _description;
        /// <summary>
        /// Poll bookkeeping fields; nothing in this class updates them on its own, callers set them
        /// through the properties.
        /// </summary>
        private DateTime _lastPoll;
        private int _lastPollCount;
        private string _name;
        private DateTime _nextPoll;
        private int _pollCount;
        private string _lastExecutionMessage;
        private string _lastExceptionType;
        private string _overrideUserAgent;
        private TimeSpan _schedulePollEvery;
        private SystemWatchPointState _state;
        private SystemWatchPointType _type;
        private string _hostUri;
        private string _uri;
        private string _statusCode;
        /// <summary>
        /// Starts with DumpFiles and BlogImageSnapShot on and the post and comment snapshots off.
        /// The fields are written directly, so a new instance begins with Changed false and
        /// Modified at DateTime.MinValue.
        /// </summary>
        public WatchPointDescription(){
            _dumpFiles = true;
            _postImageSnapShot = false;
            _blogImageSnapShot = true;
            _commentImageSnapShot = false;
        }

        /// <summary>
        /// Format placeholders are out of argument order: {0} Id, {1} HostId, {2} Uri, {3} Name,
        /// {4} Type, {5} State, so the text shows Type and State before Uri and Name. A null Uri or
        /// Name prints as empty.
        /// </summary>
        public override string ToString(){
            return string.Format("WPDescription (Id = {0}, HostId = {1}, Type = {4}, State = {5}, Uri = {2}, Name = {3})",
                Id, HostId, Uri,
                Name, Type, State);
        }

        /// <summary>
        /// Set by Change whenever a setter receives a different value; only an explicit assignment
        /// to Changed sets it back to false.
        /// </summary>
        private bool _changed;

        public bool Changed{
            get { return _changed; }
            set { _changed = value; }
        }

        /// <summary>
        /// Writes _modified through the field rather than the Modified property, which keeps this
        /// from calling itself. DateTime.Now is local time, so stamps follow the host clock and
        /// time zone.
        /// </summary>
        private void Change(){
            Changed = true;
            _modified = DateTime.Now;
        }

        /// <summary>
        /// Marked as the unique identifier and typed Int64 for the search index although the
        /// property is an int; changing it also flags the object as changed like any other edit.
        /// </summary>
        [SearchField(UniqueIdentifier = true, Type = SearchFieldTypes.Int64, DisplayName = "Id")]
        public int Id{
            get { return _id; }
            set{
                if (_id != value)
                    Change();
                _id = value;
            }
        }
        
        [SearchField(DisplayName = "HostId")]
        public int HostId{
            get { return _hostId; }
            set{
                if (_hostId != value)
                    Change();
                _hostId = value;
            }
        }
        
        [SearchField(DisplayName = "OverrideUserAgent")]
        public string OverrideUserAgent{
            get { return _overrideUserAgent; }
            set{
                // String comparison here is the ordinal == operator, so a change only in letter
                // case still counts as a change and stamps Modified.
                if (_overrideUserAgent != value)
                    Change();
                _overrideUserAgent = value;
            }
        }
        
        [SearchField(DisplayName = "BlogImageSnapShot")]
        public bool BlogImageSnapShot{
            get { return _blogImageSnapShot; }
            set{
                if (_blogImageSnapShot != value)
                    Change();
                _blogImageSnapShot = value;
            }
        }
        
        [SearchField(DisplayName = "PostImageSnapShot")]
        public bool PostImageSnapShot{
            get { return _postImageSnapShot; }
            set{
                if (_postImageSnapShot != value)
                    Change();
                _postImageSnapShot = value;
            }
        }
        
        [SearchField(DisplayName = "CommentImageSnapShot")]
        public bool CommentImageSnapShot{
            get { return _commentImageSnapShot; }
            set{
                if (_commentImageSnapShot != value)
                    Change();
                _commentImageSnapShot = value;
            }
        }
        
        [SearchField(DisplayName = "DumpFiles")]
        public bool DumpFiles{
            get { return _dumpFiles; }
            set{
                if (_dumpFiles != value)
                    Change();
                _dumpFiles = value;
            }
        }
        
         [SearchField(DisplayName = "BlogEntityId")]
        public int? BlogEntityId{
            get { return _blogEntityId; }
            set{
                // Lifted nullable comparison: null to 5 or 5 to null counts as a change, null to
                // null does not.
                if (_blogEntityId != value)
                    Change();
                _blogEntityId = value;
            }
        }
         /// <summary>
         /// Kept out of XmlSerializer output because the TimeSpan travels through
         /// SchedulePollEveryStr instead; direct assignments here still go through change tracking.
         /// </summary>
         [System.Xml.Serialization.XmlIgnore]
        public TimeSpan SchedulePollEvery{
            get { return _schedulePollEvery; }
            set{
                if (_schedulePollEvery != value)
                    Change();
                _schedulePollEvery = value;
            }
        }
         
         /// <summary>
         /// Serialized under the element name SchedulePollEvery. The getter uses TimeSpan's
         /// constant format, for example 01:30:00 for ninety minutes, which TryParse reads back.
         /// </summary>
         [System.Xml.Serialization.XmlElement("SchedulePollEvery")]
         public string SchedulePollEveryStr{
             get { return _schedulePollEvery.ToString(); }
             set{
                 // Compares text, not values. TimeSpan text is never empty, so null or empty input
                 // always flags a change even when the stored span is already zero.
                 if (_schedulePollEvery.ToString() != value)
                     Change();
                 if (string.IsNullOrEmpty(value))
                     _schedulePollEvery = TimeSpan.Zero;
                 else
                 {
                     // The TryParse result is discarded. On text it cannot parse, such as abc,
                     // TryParse writes TimeSpan.Zero into the field, so such input resets the
                     // schedule to zero rather than keeping the old one.
                     TimeSpan.TryParse(value,out _schedulePollEvery);
                 }
             }
         }
        
        [SearchField(DisplayName = "Uri")]
        public string Uri{
            get { return _uri; }
            set{
                if (_uri != value)
                    Change();
                _uri = value;
            }
        }
        
        [SearchField(DisplayName = "LastExecutionMessage")]
        public string LastExecutionMessage{
            get { return _lastExecutionMessage; }
            set{
                if (_lastExecutionMessage != value)
                    Change();
                _lastExecutionMessage = value;
            }
        }
        
        [SearchField(DisplayName = "LastExceptionType")]
        public string LastExceptionType{
            get { return _lastExceptionType; }
            set{
                if (_lastExceptionType != value)
                    Change();
                _lastExceptionType = value;
            }
        }
        
        /// <summary>
        /// One of four properties flagged DefaultField, together with CommentUri, Name and
        /// Description.
        /// </summary>
        [SearchField(DefaultField = true, DisplayName = "HostUri")]
        public string HostUri{
            get { return _hostUri; }
            set{
                if (_hostUri != value)
                    Change();
                _hostUri = value;
            }
        }
        
        [SearchField(DefaultField = true, DisplayName = "CommentUri")]
        public string CommentUri{
            get { return _commentUri; }
            set{
                if (_commentUri != value)
                    Change();
                _commentUri = value;
            }
        }
        
        [SearchField(DefaultField = true, DisplayName = "Name")]
        public string Name{
            get { return _name; }
            set{
                if (_name != value)
                    Change();
                _name = value;
            }
        }
        
        /// <summary>
        /// Created, Modified, NextPoll and LastPoll are the four properties given the DateTime
        /// search field type.
        /// </summary>
        [SearchField(SearchFieldTypes.DateTime, DisplayName = "Created")]
        public DateTime Created{
            get { return _created; }
            set{
                if (_created != value)
                    Change();
                _created = value;
            }
        }
        
        [SearchField(SearchFieldTypes.DateTime, DisplayName = "Modified")]
        public DateTime Modified{
            get { return _modified; }
            set{
                // Setting Modified to a new value first calls Change, which stamps the current
                // time, and then overwrites that stamp with the assigned value, so an explicit
                // assignment wins. Example: Modified holds 10:00 and 09:00 is assigned; Change
                // stamps the current time, 12:00, and the property ends at 09:00 with Changed
                // true.
                if (_modified != value)
                    Change();
                _modified = value;
            }
        }
        
        [SearchField(DisplayName = "State")]
        public SystemWatchPointState State{
            get { return _state; }
            set{
                // Enum values compare by their underlying number, so assigning the same state
                // again leaves Changed and Modified untouched.
                if (_state != value)
                    Change();
                _state = value;
            }
        }
        [SearchField(SearchFieldTypes.DateTime, DisplayName = "NextPoll")]
        public DateTime NextPoll{
            get { return _nextPoll; }
            set{
                // Any schedule update, such as moving NextPoll forward after a run, raises Changed
                // and moves Modified to the current time.
                if (_nextPoll != value)
                    Change();
                _nextPoll = value;
            }
        }

        [SearchField(SearchFieldTypes.DateTime, DisplayName = "LastPoll")]
        public DateTime LastPoll{
            get { return _lastPoll; }
            set{
                if (_lastPoll != value)
                    Change();
                _lastPoll = value;
            }
        }
        /// <summary>
        /// Stored as int but indexed with the Int64 search field type, as is LastPollCount.
        /// </summary>
        [SearchField(SearchFieldTypes.Int64, DisplayName = "PollCount")]
        public int PollCount{
            get { return _pollCount; }
            set{
                if (_pollCount != value)
                    Change();
                _pollCount = value;
            }
        }
        [SearchField(SearchFieldTypes.Int64, DisplayName = "LastPollCount")]
        public int LastPollCount{
            get { return _lastPollCount; }
            set{
                if (_lastPollCount != value)
                    Change();
                _lastPollCount = value;
            }
        }


        [SearchField(DisplayName = "Type")]
        public SystemWatchPointType Type{
            get { return _type; }
            set{
                if (_type != value)
                    Change();
                _type = value;
            }
        }

        [SearchField(DisplayName = "ContentType")]
        public string ContentType{
            get { return _contentType; }
            set{
                if (_contentType != value)
                    Change();
                _contentType = value;
            }
        }
        
        [SearchField(DisplayName = "Generator")]
        public string Generator{
            get { return _generator; }
            set{
                if (_generator != value)
                    Change();
                _generator = value;
            }
        }
        
        [SearchField(DisplayName = "Language")]
        public string Language{
            get { return _language; }
            set{
                if (_language != value)
                    Change();
                _language = value;
            }
        }
        /// <summary>
        /// The attribute is separated from the property by a blank line but still applies to
        /// Encoding.
        /// </summary>
        [SearchField(DisplayName = "Encoding")]
   
        public string Encoding{
            get { return _encoding; }
            set{
                if (_encoding != value)
                    Change();
                _encoding = value;
            }
        }
        [SearchField(DefaultField = true, DisplayName = "Description")]
        public string Description{
            get { return _description; }
            set{
                if (_description != value)
                    Change();
                _description = value;
            }
        }
        
        /// <summary>
        /// Held as a string, not a number, so any text, including null, is accepted.
        /// </summary>
        [SearchField(DisplayName = "StatusCode")]
        public string StatusCode{
            get { return _statusCode; }
            set{
                if (_statusCode != value)
                    Change();
                _statusCode = value;
            }
        }
    }
}
