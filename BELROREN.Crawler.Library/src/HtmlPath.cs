/*
 * Models an HTML location as an ordered chain of steps and works out relations between such
 * chains. HtmlPath keeps its steps in a linked list and also points each step's Next at the
 * following step, so AddFirst, AddLast and RemoveLast update both together. HtmlPathItem is one
 * step: a node, attribute, position or text entry with an optional value, a weight and nested
 * attribute steps that print as an XPath-like predicate. Intersect finds the leading steps two
 * paths share, and RelativePath expresses one path from another using ".." steps. Both rely on
 * HtmlPathItem.Equals, which treats its receiver as a pattern. NodeToPathMapping pairs a parsed
 * HTML node with a step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ude;
using HtmlAgilityPack;
using Ude.Core;
using System.Xml.Serialization;

namespace BELROREN.Crawler.Library
{
    public class HtmlPath
    {
        private LinkedList<HtmlPathItem> pathItems;

        public HtmlPath()
        {
            this.PathItems = new LinkedList<HtmlPathItem>();
        }

        /// <summary>
        /// Drops the tail step and clears the new tail's Next so it no longer refers to the removed
        /// step; on an empty list LinkedList.RemoveLast throws InvalidOperationException.
        /// </summary>
        public void RemoveLast()
        {
            this.PathItems.RemoveLast();
            if (this.PathItems.Last != null)
            {
                this.PathItems.Last.Value.Next = null;
            }
        }
        /// <summary>
        /// No Next reference needs changing here, because no remaining step points at the removed
        /// head.
        /// </summary>
        public void RemoveFirst()
        {
            this.PathItems.RemoveFirst();
        }

        /// <summary>
        /// Copy constructor: each step is cloned and re-added through AddLast, which rebuilds the
        /// Next chain among the copies, since Clone leaves Next unset.
        /// </summary>
        public HtmlPath(HtmlPath path)
            : this()
        {
            foreach (HtmlPathItem item in path)
            {
                this.AddLast(item.Clone() as HtmlPathItem);
            }
        }

        public string Type { get; set; }
        [XmlIgnore]
        public LinkedList<HtmlPathItem> PathItems { get => pathItems; set => pathItems = value; }
        /// <summary>
        /// Array view of the steps, serialized in place of the XmlIgnore'd PathItems; the getter
        /// copies the list into a new array of the same step objects, and the setter replaces the
        /// whole list.
        /// </summary>
        public HtmlPathItem[] Items
        {
            get
            {
                return PathItems.ToArray();
            }
            set
            {
                PathItems = new LinkedList<HtmlPathItem>(value);
            }
        }
        public HtmlPathItem First
        {
            get
            {
                if (this.PathItems.First != null)
                    return this.PathItems.First.Value;
                return null;
            }
        }
        public string Path
        {
            get
            {
                return this.ToString();
            }
        }

        /// <summary>
        /// Puts the step at the head and points its Next at the former head, if there is one.
        /// </summary>
        public void AddFirst(HtmlPathItem item)
        {
            var first = this.PathItems.First;
            this.PathItems.AddFirst(item);
            if (first != null)
                item.Next = first.Value;
        }

        /// <summary>
        /// Appends the step and links the former tail's Next to it, keeping the Next chain in list
        /// order.
        /// </summary>
        public void AddLast(HtmlPathItem item)
        {
            var last = this.PathItems.Last;
            this.PathItems.AddLast(item);
            if (last != null)
                last.Value.Next = item;
        }

        public override string ToString()
        {
            return string.Join("/", this.PathItems);
        }

        /// <summary>
        /// Returns clones of the leading steps both paths share, or null if the first steps already
        /// differ or either path is empty. Each comparison is a's step .Equals b's step, so a's
        /// steps act as patterns. Example: html/body/div and html/body/span give html/body.
        /// </summary>
        public static HtmlPath Intersect(HtmlPath a, HtmlPath b)
        {
            IEnumerator<HtmlPathItem> enumeratorA = a.GetEnumerator();
            IEnumerator<HtmlPathItem> enumeratorB = b.GetEnumerator();

            HtmlPath intersection = new HtmlPath();
            // The && short-circuits, so B is not advanced once A has run out.
            while (enumeratorA.MoveNext() && enumeratorB.MoveNext())
            {
                if (!enumeratorA.Current.Equals(enumeratorB.Current))
                {
                    break;
                }
                intersection.AddLast(enumeratorA.Current.Clone() as HtmlPathItem);
            }

            if (intersection.PathItems.Count == 0)
                return null;
            return intersection;
        }

        /// <summary>
        /// Builds a path leading from root to relative: one ".." for each remaining Node step of
        /// root after the shared prefix, then the unmatched steps of relative. Example: root
        /// html/body/div/p and relative html/body/span/a stop matching at div versus span, giving
        /// ../../span/a; identical paths give ".", and relative html/body from root html/body/div
        /// gives "..".
        /// </summary>
        public static HtmlPath RelativePath(HtmlPath root, HtmlPath relative)
        {
            IEnumerator<HtmlPathItem> enumeratorA = root.GetEnumerator();
            IEnumerator<HtmlPathItem> enumeratorB = relative.GetEnumerator();

            HtmlPath path = new HtmlPath();
            bool hasNextA = false;
            bool hasNextB = false;

            // Advances both enumerators together until one ends or their current steps differ;
            // hasNextA and hasNextB then tell which case stopped it, and on a mismatch both stay
            // on the first differing steps.
            while (true)
            {
                hasNextA = enumeratorA.MoveNext();
                hasNextB = enumeratorB.MoveNext();

                if (!hasNextA || !hasNextB)
                {
                    break;
                }

                if (!enumeratorA.Current.Equals(enumeratorB.Current))
                {
                    break;
                }
            }

            while (hasNextB)
            {
                // A's current item is read only while A still has items; once A has ended, the
                // remaining steps of relative are treated as following a Node step.
                if (!hasNextA || enumeratorA.Current.Type == HtmlPathItemType.Node)
                {
                    if (enumeratorB.Current.Type == HtmlPathItemType.Node)
                    {
                        // Two different Node steps mean the paths branch here, so the loop stops;
                        // the later loops add ".." for root and copy the rest of relative.
                        if (hasNextA && !enumeratorA.Current.Equals(enumeratorB.Current))
                        {
                            if (hasNextB)
                                break;
                        }
                    }
                    else
                    {
                        // Relative has reached a non-Node step: each remaining Node step of root,
                        // up to root's first non-Node step, becomes a "..", and the scan ends with
                        // relative's current step left for the final loop to copy.
                        while (hasNextA)
                        {
                            if (enumeratorA.Current.Type == HtmlPathItemType.Node)
                                path.AddFirst(new HtmlPathItem { Name = "..", Type = HtmlPathItemType.Node });
                            else
                            {
                                break;
                            }
                            hasNextA = enumeratorA.MoveNext();
                        }
                        break;
                    }
                }
                else
                {
                    // Root's current step is not a Node step, so matching ends here.
                    break;
                }

                // Reached only when root has ended, or when both current steps are equal Node
                // steps; relative's step is copied and kept.
                path.AddLast(enumeratorB.Current.Clone() as HtmlPathItem);
                hasNextB = enumeratorB.MoveNext();
            }
            // Any Node steps left in root each add a "..", while other step types add nothing;
            // AddFirst keeps every ".." ahead of the steps taken from relative.
            while (hasNextA)
            {
                if(enumeratorA.Current.Type == HtmlPathItemType.Node)
                    path.AddFirst(new HtmlPathItem { Name = "..", Type = HtmlPathItemType.Node });
                hasNextA = enumeratorA.MoveNext();
            }
            // Copies whatever remains of relative, starting with its current step.
            while (hasNextB)
            {
                path.AddLast(enumeratorB.Current.Clone() as HtmlPathItem);
                hasNextB = enumeratorB.MoveNext();
            }

            // There is nothing to climb or descend, so the result is the single step ".".
            if (path.First == null)
            {
                path.AddLast(new HtmlPathItem { Name = ".", Type = HtmlPathItemType.Node });
            }

            return path;
        }


        public IEnumerator<HtmlPathItem> GetEnumerator()
        {
            return this.PathItems.GetEnumerator();
        }

        /// <summary>
        /// Spreads weight evenly across the attributes of every step.
        /// </summary>
        public void SetWeight()
        {
            if (this.Items != null)
                foreach(var item in this.Items)
                {
                    item.SetWeight();
                }
        }
    }
    /// <summary>
    /// One step of a path. Equals is asymmetric, and Clone copies every field except Next, so a
    /// cloned step can be relinked into a new path.
    /// </summary>
    public class HtmlPathItem : IEquatable<HtmlPathItem>, ICloneable
    {
        private string _value;
        private string name;
        private double weight;
        private HtmlPathItemType _type;
        private HtmlPathItem next;
        private List<HtmlPathItem> children;

        /// <summary>
        /// Attributes starts as an empty list, which ToString, Clone and Equals iterate.
        /// </summary>
        public HtmlPathItem()
        {
            this.Attributes = new List<HtmlPathItem>();
        }

        public string Name {
            get => name;
            set => name = value;
        }
        public string Value { 
            get {
                return _value;
            }
            set {
                _value = value;
            }
        }
            
        public double Weight { get => weight; set => weight = value; }
        public HtmlPathItemType Type { get => _type; set => _type = value; }
        public HtmlPathItem Next { get => next; set => next = value; }
        public List<HtmlPathItem> Attributes { get => children; set => children = value; }

        /// <summary>
        /// Gives each attribute the weight 1 / count, e.g. 0.25 each for four attributes; with no
        /// attributes the loop does not run, so no division happens.
        /// </summary>
        public void SetWeight()
        {
            if (this.Attributes != null)
                foreach (var item in this.Attributes)
                {
                    item.Weight = 1.0 / (double)Attributes.Count;
                }
        }

        /// <summary>
        /// Attributes are cloned one by one, so changes to the copy's attributes do not reach this
        /// step.
        /// </summary>
        public object Clone()
        {
            var clone = new HtmlPathItem
            {
                Name = this.Name,
                Type = this.Type,
                Value = this.Value,
                Weight = this.Weight,
                Attributes = this.Attributes.Select(c => c.Clone() as HtmlPathItem).ToList(),
            };

            return clone;
        }

        public bool Equals(HtmlPathItem other)
        {
            if (other == null) 
                return false;

            if (other.Name != this.Name)
                return false;
            if (other.Type != this.Type)
                return false;
            if(!string.IsNullOrEmpty(this.Value))
                if (this.Value != other.Value)
                    return false;

            foreach (var item in this.Attributes)
            {
                bool valid = false;
                foreach (var child in other.Attributes)
                    if (item.Equals(child))
                        valid = true;
                if (!valid)
                    return false;
            }

            return true;
        }

        private string ChildrenToString()
        {
            string result = "";
            if (this.Attributes.Count != 0)
            {
                result = "[" + string.Join(" and ", this.Attributes) + "]";
            }
            return result;
        }

        public override string ToString()
        {
            string result = "";
            switch (this.Type)
            {
                case HtmlPathItemType.Node:
                    result += this.Name + this.ChildrenToString();
                    break;
                case HtmlPathItemType.Attribute:
                    if (string.IsNullOrEmpty(this.Value))
                        result += "@" + this.Name;
                    else result += "@" + this.Name + "='" + this.Value + "'";
                    break;
                case HtmlPathItemType.SplittedAttribute:
                    result += "@" + this.Name + "='" + this.Value + "'";
                    break;
                case HtmlPathItemType.Position:
                    result += this.Name + "='" + this.Value + "'";
                    break;
                case HtmlPathItemType.Text:
                    result += this.Name + this.ChildrenToString();
                    break;
            } 
            return result;
        }

        /// <summary>
        /// Builds a step holding only the name, type and value on which a and b agree; fields that
        /// differ keep their defaults.
        /// </summary>
        public static HtmlPathItem Intersect(HtmlPathItem a, HtmlPathItem b)
        {
            var item = new HtmlPathItem();
            if (a.Name == b.Name)
                item.Name = a.Name;
            if (a.Type == b.Type)
                item.Type = a.Type;
            if (a.Value == b.Value)
                item.Value = a.Value;

            foreach(var attribute in a.Attributes)
            {

            }

            return item;
        }
    }
    /// <summary>
    /// Plain holder tying a parsed HtmlAgilityPack node to a path step, with a value string and a
    /// weight.
    /// </summary>
    public class NodeToPathMapping
    {
        public HtmlAgilityPack.IHtmlBaseNode Node { get => node; set => node = value; }

        public HtmlPathItem PathItem { get => pathItem; set => pathItem = value; }
        public string Value { get => value; set => this.value = value; }
        public double Weight { get => weight; set => weight = value; }

        private IHtmlBaseNode node;
        private HtmlPathItem pathItem;
        private string value;
        private double weight;
    }

}
