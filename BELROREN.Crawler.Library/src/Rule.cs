/*
 * Describes extraction rules as a tree. RuleElement is a typed value made of Type and XValue. Rule
 * adds an HtmlPath that locates it, child rules, named attribute elements and an Identity rule
 * that defaults to null. Child rules and attribute elements are exposed without setters and grow
 * through AddRule and AddAttributeRule. SetWeight applies HtmlPath weighting to the rule's own
 * path and, on request, to the whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BELROREN.Crawler.Library
{
    public class RuleElement
    {
        private string type;
        private string _value;

        public RuleElement()
        {
        }

        public RuleElement(string xValue, string type)
        {
            this.XValue = xValue;
            this.Type = type;
        }

        public string Type { get => type; set => type = value; }
        public string XValue { get => _value; set => _value = value; }
    }
    public class Rule : RuleElement
    {
        private SerializableXmlDictionary<string, RuleElement> _attributes;
        [XmlIgnore]
        private List<Rule> _rules;
        private Rule identity;
        private HtmlPath xPath;

        public List<Rule> Rules
        {
            get
            {
                return _rules;
            }
        }
        public SerializableXmlDictionary<string, RuleElement> Attributes
        {
            get
            {
                return _attributes;
            }
        }

        public Rule Identity { get => identity; set => identity = value; }
        public HtmlPath XPath { get => xPath; set => xPath = value; }
        /// <summary>
        /// Chains to the main constructor with every argument null.
        /// </summary>
        public Rule():this(null, null, null, null)
        {
            _rules = new List<Rule>();
        }
        /// <summary>
        /// The Value argument becomes XValue through the base constructor, the Rule argument
        /// becomes Identity, and both collections start empty.
        /// </summary>
        public Rule(HtmlPath XPath, string Value = null, string Type = null, Rule Rule = null) : base(Value, Type)
        {
            this.Identity = Rule;
            this.XPath = XPath;
            _rules = new List<Rule>();
            _attributes = new SerializableXmlDictionary<string, RuleElement>();
        }

        /// <summary>
        /// Returns its argument so a caller can keep configuring the child just added.
        /// </summary>
        public Rule AddRule(Rule rule)
        {
            _rules.Add(rule);
            return rule;
        }
        public RuleElement AddAttributeRule(string name, RuleElement ruleElement)
        {
            _attributes.Add(name, ruleElement);
            return ruleElement;
        }

        /// <summary>
        /// The path text follows the bracket with no separator, e.g. Rule [Type=item]html/body/div.
        /// </summary>
        public override string ToString()
        {
            return "Rule [Type=" + Type + "]" + this.XPath;
        }


        /// <summary>
        /// One CRLF-terminated line per direct child rule's path; grandchildren are not listed.
        /// </summary>
        public string AllSubRulesStr
        {
            get {
                string result = "";
                foreach (var sub in this.Rules)
                    result += sub.XPath + "\r\n";
                return result;
            }
        }

        /// <summary>
        /// Weights this rule's path steps; with recursive set, each descendant rule does the same,
        /// depth first.
        /// </summary>
        public void SetWeight(bool recursive)
        {
            this.XPath.SetWeight();
            if (recursive)
            {
                foreach(var rule in this.Rules)
                {
                    rule.SetWeight(recursive);
                }
            }
        }
    }
}
