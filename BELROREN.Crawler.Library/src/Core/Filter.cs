/*
 * A named, ordered regex rule with enabled, exclusion and optional parent settings, matched
 * case-insensitively against a URI's absolute form. Equality and hashing use only Id, so two
 * filters with the same Id are equal even if every other field differs, and ReferenceId plays no
 * part. The regex is compiled once, on the first IsMatch call.
 */
using System;
using System.Text.RegularExpressions;
using System.ServiceModel;

namespace BELROREN.Crawler.Library.Core
{
    [ServiceContract]
    public class Filter : IEquatable<Filter>
    {
        /// <summary>
        /// _id backs ReferenceId, while _id1 backs Id. Only Id takes part in equality.
        /// </summary>
        private int? _id;
        public int? ReferenceId
        {
            [OperationContract]
            get { return this._id; }
            [OperationContract]
            set { this._id = value; }
        }

        private bool _enabled;
        public bool Enabled
        {
            [OperationContract]
            get { return this._enabled; }
            [OperationContract]
            set { this._enabled = value; }
        }

        private String _name;
        public String Name
        {
            [OperationContract]
            get { return this._name; }
            [OperationContract]
            set { this._name = value; }
        }

        private String _regexp;
        public String Regexp
        {
            [OperationContract]
            get { return this._regexp; }
            [OperationContract]
            set { this._regexp = value; }
        }

        private int? _parentId;
        public int? ParentId
        {
            [OperationContract]
            get { return this._parentId; }
            [OperationContract]
            set { this._parentId = value; }
        }

        private int _index;
        public int Index
        {
            [OperationContract]
            get { return this._index; }
            [OperationContract]
            set { this._index = value; }
        }

        private bool _exclude;
        public bool Exclude
        {
            [OperationContract]
            get { return this._exclude; }
            [OperationContract]
            set { this._exclude = value; }
        }

        private int _id1;
        public int Id
        {
            [OperationContract]
            get { return this._id1; }
            [OperationContract]
            set { this._id1 = value; }
        }

        private DateTime _created;
        public DateTime Created
        {
            [OperationContract]
            get { return this._created; }
            [OperationContract]
            set { this._created = value; }
        }

        /// <summary>
        /// Compares only Id.
        /// </summary>
        public bool Equals(Filter other)
        {
            return this.Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            // Returns false for null and for any non-Filter object, since "is" is false for null.
            if (obj is Filter)
                return (obj as Filter).Id == this.Id;
            else
                return (false);
        }

        /// <summary>
        /// Hashes Id to stay consistent with Equals. Changing Id while the filter is in a hash set
        /// or is a dictionary key makes it unreachable there.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        /// <summary>
        /// The regex is cached after the first IsMatch, so a later change to Regexp is not seen by
        /// the already built regex.
        /// </summary>
        private Regex _regex;
        public bool IsMatch(Uri uri)
        {
            if (_regex == null)
                _regex = new Regex(Regexp, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            return (_regex.IsMatch(uri.AbsoluteUri));
        }
    }
}
