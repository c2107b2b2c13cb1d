/*
 * Keeps crawl state for a host and its watch points and stores it as plain files under a root
 * path. A SystemHost holds its description, its watch points and a map of unmatched URIs with
 * error counts. AddUri gives a URI to the first watch point whose decision tree accepts it, or
 * else records it as unknown. A watch point keeps known links with optional integer values plus
 * excluded links, and RebuildRules trains its tree from them, so IsMatch needs Root set first.
 * Dirty flags let SaveToDisk rewrite only changed files, and LoadFromDisk clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using BELROREN.Crawler.Library.ID3;
using BELROREN.Search.Library.Analyzer;
using BELROREN.Search.Library.Core;
using BELROREN.Crawler.Library.Contracts;

namespace BELROREN.Crawler.Library.Core
{
    /// <summary>
    /// A watch point learns which URLs belong to it. Links are positive examples, ExcludeLinks are
    /// negative ones, and Root is the decision tree built from both.
    /// </summary>
    public class SystemHostWatchPoint
    {
        private readonly HashSet<string> _excludeLinks;
        /// <summary>
        /// Maps each known link to an optional integer value. A newly added link starts with null.
        /// </summary>
        private readonly Dictionary<string, int?> _links;

        private Rule[] _commentRules;
        private DecisionTreeNode _root;
        private Rule[] _rules;

        /// <summary>
        /// This constructor is used before LoadFromDisk, which resets the flags set here. Until
        /// then every part counts as changed, so a first save writes all files that have content.
        /// </summary>
        public SystemHostWatchPoint()
        {
            Description = new WatchPointDescription();
            _links = new Dictionary<string, int?>();
            _excludeLinks = new HashSet<string>();

            DecisionTreeChanged = true;
            ExcludedLinksChanged = true;
            LinksChanged = true;
            RulesChanged = true;
            CommentsRulesChanged = true;
        }

        /// <summary>
        /// Builds a new watch point in state New that polls every ten minutes. All dirty flags
        /// start true so SaveToDisk persists it completely.
        /// </summary>
        public SystemHostWatchPoint(string uri, SystemHost owner, int id, SystemWatchPointType type, string name)
        {
            DecisionTreeChanged = true;
            ExcludedLinksChanged = true;
            LinksChanged = true;
            RulesChanged = true;
            CommentsRulesChanged = true;

            Owner = owner;
            Description = new WatchPointDescription
            {
                Created = DateTime.Now,
                Uri = uri,
                State = SystemWatchPointState.New,
                SchedulePollEvery = TimeSpan.FromMinutes(10),
                Id = id,
                Type = type,
                Name = name,
            };

            _links = new Dictionary<string, int?>();
            _excludeLinks = new HashSet<string>();

            AddExcludeLink("http://www.vg.no/nyheter/innenriks/artikkel.php?artid=10015958");
        }

        public WatchPointDescription Description { get; set; }

        public IEnumerable<string> ExcludeLinks { get { return _excludeLinks; } }

        public IEnumerable<string> Links { get { return _links.Keys; } }

        public Rule[] Rules
        {
            get { return _rules; }
            set
            {
                // The comparison is by reference, so assigning a different array with equal
                // contents still marks the rules changed.
                if (_rules != value) RulesChanged = true;
                _rules = value;
            }
        }

        public Rule[] CommentRules
        {
            get { return _commentRules; }
            set
            {
                if (_commentRules != value) CommentsRulesChanged = true;
                _commentRules = value;
            }
        }

        public DecisionTreeNode Root
        {
            get { return _root; }
            set
            {
                if (_root != value) DecisionTreeChanged = true;
                _root = value;
            }
        }

        public SystemHost Owner { get; set; }

        /// <summary>
        /// These dirty flags are set by the mutators and cleared only by LoadFromDisk or by
        /// SaveToDisk after each file is written.
        /// </summary>
        protected bool ExcludedLinksChanged { get; set; }

        protected bool LinksChanged { get; set; }

        protected bool RulesChanged { get; set; }

        protected bool CommentsRulesChanged { get; set; }

        protected bool DecisionTreeChanged { get; set; }

        public bool AddExcludeLink(string link)
        {
            // The set ignores duplicates. The flag stays true once set and only becomes true here
            // when a new link was actually added.
            var retVal = _excludeLinks.Add(link);
            ExcludedLinksChanged = ExcludedLinksChanged || retVal;
            return retVal;
        }

        /// <summary>
        /// Returns null for an empty or malformed link, for an unknown link, and for a known link
        /// with no value, so callers cannot tell these cases apart.
        /// </summary>
        public int? GetLinkValue(string link)
        {
            if (string.IsNullOrEmpty(link)) return null;

            try
            {
                // The Uri is built only to validate the string. An unparsable or relative string
                // throws, and that rejects it.
                var uri = new Uri(link);
            }
            catch (Exception)
            {
                return null;
            }

            int? value;
            return _links.TryGetValue(link, out value) ? value : null;
        }

        /// <summary>
        /// Only updates links that are already known. It returns true for a known link even when
        /// the value is unchanged, but sets LinksChanged only when the value differs.
        /// </summary>
        public bool AssignValueToLink(string link, int? value)
        {
            if (string.IsNullOrEmpty(link)) return false;

            try
            {
                var uri = new Uri(link);
            }
            catch (Exception)
            {
                return false;
            }

            if (_links.ContainsKey(link))
            {
                if (_links[link] != value)
                {
                    _links[link] = value;
                    LinksChanged = true;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a link with no value. It returns false if the link is empty, malformed or already
        /// present.
        /// </summary>
        public bool AddLink(string link)
        {
            if (string.IsNullOrEmpty(link)) return false;

            try
            {
                var uri = new Uri(link);
            }
            catch (Exception)
            {
                return false;
            }

            int? value;
            if (!_links.TryGetValue(link, out value))
            {
                _links.Add(link, null);
                LinksChanged = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses the string before matching, so a malformed URI throws here instead of returning
        /// false.
        /// </summary>
        public bool IsMatch(string uri)
        {
            return IsMatch(new Uri(uri));
        }

        /// <summary>
        /// Reads the watch point from &lt;path&gt;/watchpoints/&lt;id&gt;. It returns false if the
        /// folder or description.xml is missing. links.txt, excludedlinks.txt, decisiontree.xml and
        /// rules.xml are optional.
        /// </summary>
        public bool LoadFromDisk(string path, int id, SystemHost owner)
        {
            Owner = owner;
            var dirPath = Path.Combine(path, "watchpoints", id.ToString());

            if (Directory.Exists(dirPath))
            {
                var filePath = Path.Combine(dirPath, "description.xml");
                if (!File.Exists(filePath)) return false;
                Description = Serialization.FromFile<WatchPointDescription>(filePath);

                filePath = Path.Combine(dirPath, "links.txt");
                string stringLine;
                int indexOfSpace;
                string valueString;
                int? value;

                if (File.Exists(filePath))
                    foreach (var line in File.ReadAllLines(filePath))
                    {
                        stringLine = line;
                        indexOfSpace = stringLine.IndexOf(" ");
                        if (0 < indexOfSpace && indexOfSpace < 5)
                        {
                            valueString = stringLine.Substring(0, indexOfSpace);
                            value = null;
                            // int.Parse throws on a prefix that is not a number, and that
                            // exception ends the whole load.
                            if (!string.IsNullOrEmpty(valueString))
                                value = int.Parse(valueString);
                            _links.Add(stringLine.Substring(indexOfSpace).Trim(), value);
                        }
                        else
                            _links.Add(stringLine.Trim(), null);
                    }
                filePath = Path.Combine(dirPath, "excludedlinks.txt");
                if (File.Exists(filePath))
                    foreach (var line in File.ReadAllLines(filePath))
                        _excludeLinks.Add(line.Trim());

                filePath = Path.Combine(dirPath, "decisiontree.xml");
                if (File.Exists(filePath))
                {
                    Root = Serialization.FromFile<DecisionTreeNode>(filePath);
                }
                filePath = Path.Combine(dirPath, "rules.xml");
                if (File.Exists(filePath))
                {
                    Rules = Serialization.FromFile<Rule[]>(filePath);
                }

                // Root and Rules were assigned through setters that raise the flags, so all flags
                // are cleared here to keep freshly loaded data from counting as unsaved.
                DecisionTreeChanged = false;
                ExcludedLinksChanged = false;
                LinksChanged = false;
                RulesChanged = false;
                CommentsRulesChanged = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes under &lt;path&gt;/watchpoints/&lt;Description.Id&gt;. Each file is rewritten
        /// only when its flag is set, and the flag is cleared right after that write.
        /// </summary>
        public void SaveToDisk(string path)
        {
            var dirPath = Path.Combine(path, "watchpoints", Description.Id.ToString());
            string filePath;
            if (Description.Changed)
            {
                // The folder is created only in this branch, when the description has changed.
                Directory.CreateDirectory(dirPath);
                filePath = Path.Combine(dirPath, "description.xml");
                Serialization.ToFile(Description, new FileInfo(filePath));
                Description.Changed = false;
            }

            if (ExcludedLinksChanged)
            {
                filePath = Path.Combine(dirPath, "excludedlinks.txt");
                File.WriteAllText(filePath, string.Join("\r\n", from c in ExcludeLinks select c));
                ExcludedLinksChanged = false;
            }

            if (LinksChanged)
            {
                filePath = Path.Combine(dirPath, "links.txt");
                // Each line is "value key". A null value gives an empty string, so the line starts
                // with a space, and LoadFromDisk reads that back as null.
                File.WriteAllText(filePath,
                                  string.Join("\r\n", from c in _links select c.Value + " " + c.Key));
                LinksChanged = false;
            }

            // Rules and the tree are skipped while null, so their flags stay set until there is
            // something to write.
            if (Rules != null && RulesChanged)
            {
                filePath = Path.Combine(dirPath, "rules.xml");
                Serialization.ToFile(Rules, new FileInfo(filePath));
                RulesChanged = false;
            }

            if (Root != null && DecisionTreeChanged)
            {
                filePath = Path.Combine(dirPath, "decisiontree.xml");
                Serialization.ToFile(Root, new FileInfo(filePath));
                DecisionTreeChanged = false;
            }
        }

        /// <summary>
        /// Splits the URI into path and query elements and asks Root for a decision. Only
        /// DecisionMatch.Valid counts as a match, and Invalid, NotFound and any other result all
        /// give false.
        /// </summary>
        public bool IsMatch(Uri uri)
        {
            var dataElements = UriToDataElements(uri);
            switch (Root.Match(dataElements))
            {
                case DecisionMatch.Valid:
                    return true;
                case DecisionMatch.Invalid:
                    return false;
                case DecisionMatch.NotFound:
                    return false;
                default:
                    return false;
            }
        }

        public static IEnumerable<DataElement> UriToDataElements(string uri)
        {
            return UriToDataElements(new Uri(uri));
        }

        public static IEnumerable<DataElement> UriToDataElements(Uri uri)
        {
            var dataElements = new List<DataElement>();
            var count = 0;

            string value;
            var path = uri.AbsolutePath;
            foreach (var tmpValue in path.Split(new[] { "/" }, StringSplitOptions.RemoveEmptyEntries))
                dataElements.Add(new DataElement(count++, value = tmpValue));

            var qurey = uri.Query;

            // Query starts with "?", and splitting on it together with "&" while dropping empty
            // entries leaves just the name=value pairs.
            foreach (var tmp in qurey.Split(new[] { "?", "&" }, StringSplitOptions.RemoveEmptyEntries))
                dataElements.Add(new DataElement(count++, value = tmp));

            return dataElements;
        }

        /// <summary>
        /// Trains a new tree in which every link is a positive example and every excluded link is a
        /// negative one, then reduces its rules. Assigning Root sets DecisionTreeChanged.
        /// </summary>
        public void RebuildRules()
        {
            var dataset = new List<DataSet>();

            foreach (var link in Links)
                dataset.Add(new DataSet(true, false, 0, UriToDataElements(link).ToArray()));

            foreach (var exclude in ExcludeLinks)
                dataset.Add(new DataSet(false, false, 0, UriToDataElements(exclude).ToArray()));

            Root = DecisionTreeNode.CreateDecisionTreeNode(dataset, new int[0]);

            DecisionTreeNode.RuleReduction(Root);
        }

        /// <summary>
        /// Compares the character at index across all strings, ignoring case. An empty array gives
        /// False, and any string too short gives End. For example, ["Abc","abd"] gives True at
        /// index 1, False at index 2 and End at index 3.
        /// </summary>
        public static MatchType IsExact(string[] strings, int index)
        {
            if (strings.Length == 0)
                return MatchType.False;

            // if the first item is short, then the same goes for the rest
            if (strings[0].Length <= index) return MatchType.End;

            for (var i = 1; i < strings.Length; i++)
            {
                // found one that is short
                if (strings[i].Length <= index) return MatchType.End;

                if (char.ToLower(strings[i][index]) != char.ToLower(strings[0][index]))
                    return MatchType.False;
            }
            return MatchType.True;
        }

        /// <summary>
        /// Works like IsExact but compares character classes from CharToType. For example, "a1" and
        /// "b2" give True at both index 0 and index 1.
        /// </summary>
        public static MatchType IsTypeExact(string[] strings, int index)
        {
            if (strings.Length == 0)
                return MatchType.False;

            // if the first item is short, then the same goes for the rest
            if (strings[0].Length <= index)
                return MatchType.End;

            for (var i = 1; i < strings.Length; i++)
            {
                // found one that is short
                if (strings[i].Length <= index)
                    return MatchType.End;

                if (CharToType(strings[i][index]) != CharToType(strings[0][index]))
                    return MatchType.False;
            }
            return MatchType.True;
        }

        /// <summary>
        /// The order of the checks decides overlapping classes. A space is both white space and a
        /// separator, so it returns Space because that check comes first.
        /// </summary>
        public static CharType CharToType(char c)
        {
            if (char.IsNumber(c)) return CharType.Number;
            if (char.IsSymbol(c)) return CharType.Symbol;
            if (char.IsWhiteSpace(c)) return CharType.Space;
            if (char.IsSeparator(c)) return CharType.Separator;
            if (char.IsLetter(c)) return CharType.Letter;
            return CharType.Unknown;
        }
    }

    /// <summary>
    /// Owns a host's watch points and the URIs that no watch point has claimed yet. It persists
    /// both under &lt;path&gt;/hosts/&lt;Description.Id&gt;.
    /// </summary>
    public class SystemHost
    {
        /// <summary>
        /// Maps each unmatched URI string to its error count, which starts at 0.
        /// </summary>
        private readonly SerializableXmlDictionary<string, int> _unknown;
        private readonly List<SystemHostWatchPoint> _watchPoints;

        public SystemHost()
        {
            WatchPointChanged = true;
            Description = new SystemHostDescription();
            _watchPoints = new List<SystemHostWatchPoint>();
            _unknown = new SerializableXmlDictionary<string, int>();
        }

        public SystemHost(string name)
        {
            WatchPointChanged = true;
            Description = new SystemHostDescription { Name = name };
            _watchPoints = new List<SystemHostWatchPoint>();
            _unknown = new SerializableXmlDictionary<string, int>();
        }

        private bool WatchPointChanged { get; set; }

        private bool UnknownsChanged { get; set; }

        public IEnumerable<KeyValuePair<string, int>> Unknown
        {
            get { return _unknown; }
        }

        public IEnumerable<SystemHostWatchPoint> WatchPoints
        {
            get { return _watchPoints; }
        }

        public SystemHostDescription Description { get; set; }

        public bool RemoveUnknown(string uri)
        {
            var retVal = _unknown.Remove(uri);
            // When the map is empty the host is marked Ready, even if this call removed nothing.
            if (!_unknown.Any()) Description.State = SystemHostState.Ready;
            UnknownsChanged = UnknownsChanged || retVal;
            return retVal;
        }

        public int UnknownErrorCount(string uri)
        {
            return _unknown.ContainsKey(uri) ? _unknown[uri] : 0;
        }

        /// <summary>
        /// Only counts errors for URIs that are already recorded as unknown. It returns false for
        /// any other URI.
        /// </summary>
        public bool IncUnknownError(string uri)
        {
            if (_unknown.ContainsKey(uri))
            {
                UnknownsChanged = true;
                _unknown[uri]++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns whether something new was stored, either a new link in the matching watch point
        /// or a new unknown entry. The out parameters say which of the two paths was taken.
        /// </summary>
        public bool AddUri(Uri uri, out bool isUnkownUri, out WatchPointDescription watchPointDescription)
        {
            isUnkownUri = true;
            watchPointDescription = null;
            // Iterates over a snapshot of the list, and the first watch point that matches wins
            // even when the link is already there.
            foreach (var wp in WatchPoints.ToArray())
                if (wp.IsMatch(uri))
                {
                    isUnkownUri = false;
                    watchPointDescription = wp.Description;
                    return wp.AddLink(uri.ToString());
                }

            // The check and the add happen under the same lock, so two callers cannot both insert
            // the same unknown URI.
            lock (_unknown)
                if (!_unknown.ContainsKey(uri.ToString()))
                {
                    _unknown.Add(uri.ToString(), 0);
                    UnknownsChanged = true;
                    return true;
                }
            return false;
        }

        public bool AddUnknown(Uri uri)
        {
            lock (_unknown)
                if (!_unknown.ContainsKey(uri.ToString()))
                {
                    _unknown.Add(uri.ToString(), 0);
                    UnknownsChanged = true;
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Reads description.xml, unknowns.log and watchpointIds.log. Each watch point loads itself
        /// from the same root path with this host as owner.
        /// </summary>
        public bool LoadFromDisk(string path, int id)
        {
            var dirPath = Path.Combine(path, "hosts", id.ToString());

            if (Directory.Exists(dirPath))
            {
                var filePath = Path.Combine(dirPath, "description.xml");
                if (!File.Exists(filePath)) return false;
                Description = Serialization.FromFile<SystemHostDescription>(filePath);

                filePath = Path.Combine(dirPath, "unknowns.log");
                string line;
                string[] splitted;
                if (File.Exists(filePath))
                    foreach (var stringLine in File.ReadAllLines(filePath))
                    {
                        line = stringLine;
                        // Lines must split into exactly a URI and a count on tabs, and other lines
                        // are skipped. A count that is not a number makes int.Parse throw.
                        splitted = line.Split(new[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                        if (splitted.Length == 2)
                        {
                            _unknown.Add(splitted[0], int.Parse(splitted[1]));
                        }
                    }

                filePath = Path.Combine(dirPath, "watchpointIds.log");
                string tmpLine;
                int watchPointId;
                SystemHostWatchPoint split;

                if (File.Exists(filePath))
                    foreach (var line1 in File.ReadAllLines(filePath))
                    {
                        tmpLine = line1;
                        // Lines that are not numbers are skipped, and so are ids whose folder or
                        // description is missing, because those loads return false.
                        if (int.TryParse(tmpLine, out watchPointId))
                        {
                            split = new SystemHostWatchPoint();
                            if (split.LoadFromDisk(path, watchPointId, this))
                                _watchPoints.Add(split);
                        }
                    }

                // The loaded state matches the files, so no flag is left set that would make the
                // next save rewrite them.
                UnknownsChanged = false;
                WatchPointChanged = false;
                Description.Changed = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves this host's own files first. It then always calls SaveToDisk on every watch point,
        /// and each one decides for itself which of its files to write.
        /// </summary>
        public void SaveToDisk(string path)
        {
            var dirPath = Path.Combine(path, "hosts", Description.Id.ToString());
            string filePath;
            if (Description.Changed)
            {
                Directory.CreateDirectory(dirPath);
                filePath = Path.Combine(dirPath, "description.xml");
                Serialization.ToFile(Description, new FileInfo(filePath));
                Description.Changed = false;
            }

            if (UnknownsChanged)
            {
                filePath = Path.Combine(dirPath, "unknowns.log");
                File.WriteAllText(filePath,
                                  string.Join("\r\n", from c in _unknown select c.Key + "\t" + c.Value));
                UnknownsChanged = false;
            }

            if (WatchPointChanged)
            {
                filePath = Path.Combine(dirPath, "watchpointIds.log");
                // Writes one watch point id per line, which is the format LoadFromDisk reads back.
                File.WriteAllText(filePath, string.Join("\r\n", from c in WatchPoints select c.Description.Id));
                WatchPointChanged = false;
            }
            foreach (var wp in WatchPoints.ToArray())
                wp.SaveToDisk(path);
        }

        /// <summary>
        /// Registers the watch point, stamps it with this host's id, and moves every unknown URI it
        /// matches into its links. It returns the moved URIs.
        /// </summary>
        public IEnumerable<string> AddWatchPoint(SystemHostWatchPoint watchPoint)
        {
            lock (_watchPoints)
            {
                _watchPoints.Add(watchPoint);
                watchPoint.Description.HostId = Description.Id;
                WatchPointChanged = true;

                // The matches are collected first and removed after the loop, so _unknown is not
                // modified while it is being enumerated.
                var tmp = new HashSet<string>();
                foreach (var key in Unknown)
                    if (watchPoint.IsMatch(key.Key))
                    {
                        tmp.Add(key.Key);
                        watchPoint.AddLink(key.Key);
                    }

                foreach (var key in tmp)
                {
                    _unknown.Remove(key);
                    UnknownsChanged = true;
                }

                return tmp;
            }
        }

        /// <summary>
        /// Marks the id list as changed even when the watch point was not in the list.
        /// </summary>
        public bool RemoveWatchPoint(SystemHostWatchPoint wp)
        {
            lock (_watchPoints)
            {
                WatchPointChanged = true;
                return _watchPoints.Remove(wp);
            }
        }
    }
}
