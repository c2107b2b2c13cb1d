/*
 * Turns parsed HTML into trees of entities by applying rules whose XPath and XValue expressions
 * pick nodes and values. Rules are either passed in directly or registered per page generator and
 * then chosen from the page's generator meta tag. ProcessRule builds one entity per node matched
 * by a root rule. Nested rules recurse through the four-argument ProcessHtml, which adds child
 * entities to their parent. Entities with an identity are also registered in the shared
 * EntityResult.RootEntities dictionary, and that dictionary is how repeated identities across
 * rules and levels get skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using BELROREN.Process.Library;
using BELROREN.Crawler.Library.Core;
using BELROREN.Console.Helper;
using System.Xml.Serialization;

namespace BELROREN.Crawler.Library {
    public class RuleProcessor {
        /// <summary>
        /// Node selector used for rule XPath expressions. The constructor leaves it unset, so it
        /// must be assigned before ProcessRule or the nested ProcessHtml run.
        /// </summary>
        public HtmlPathGenerator Generator;
        /// <summary>
        /// Keys are lower-cased on both insert and lookup, so matching ignores case but is
        /// otherwise exact.
        /// </summary>
        private Dictionary<string, List<Rule>> _generatorToRule;

        public RuleProcessor() {
            _generatorToRule = new Dictionary<string, List<Rule>>();
        }

        /// <summary>
        /// Creates the list on first use for that generator; adding the same rule twice keeps it
        /// twice.
        /// </summary>
        public void AddRuleEntity(Rule ruleEntity, string generator) {
            generator = generator.ToLower();

            if (!_generatorToRule.ContainsKey(generator))
                _generatorToRule.Add(generator, new List<Rule>());

            _generatorToRule[generator].Add(ruleEntity);
        }

        public EntityResult ProcessHtml(HtmlDocument htmlDocument, string uri, params Rule[] rules) {
            return (ProcessHtml(htmlDocument, new Uri(uri), rules));
        }

        /// <summary>
        /// Runs the root rules in order against the document root and collects everything into one
        /// EntityResult. Identities are checked against that shared result, so a node already
        /// registered by an earlier rule is skipped by later ones.
        /// </summary>
        public EntityResult ProcessHtml(HtmlDocument htmlDocument, Uri uri, params Rule[] rules) {
            EntityResult result = new EntityResult(uri);

            string fullRules = "";
            string fullIdentities = "";

            foreach (var rule in rules) {
                fullRules += rule.XPath + "\r\n";
                if (rule.Identity != null)
                    fullIdentities += rule.Identity.XPath + "\r\n";
            }

            foreach (var rule in rules) {
                ProcessRule(htmlDocument.DocumentNode, rule, result);
            }
            return result;
        }

        /// <summary>
        /// Chooses rules from the page itself: it lower-cases the content of the first head meta
        /// tag named generator and looks it up among registered rules. For example, content
        /// "SiteGen 2" matches rules added as "sitegen 2" but not "sitegen". Returns null when the
        /// tag is absent or nothing is registered for that value.
        /// </summary>
        public EntityResult ProcessHtml(HtmlDocument htmlDocument, Uri uri) {
            var generator = htmlDocument.DocumentNode.SelectSingleNode("//head/meta[@name='generator' and @content]");
            if (generator != null) {
                string content = generator.Attributes["content"].Value.ToLower();
                List<Rule> rules;
                if (_generatorToRule.TryGetValue(content, out rules)) {
                    return ProcessHtml(htmlDocument, uri, rules.ToArray());
                }
            }
            return (null);
        }

        /// <summary>
        /// Evaluates XValue relative to the node and takes the raw inner text of the first match.
        /// Returns null on no match, so callers leave the attribute out.
        /// </summary>
        public EntityElement ProcessAttribute(HtmlNode node, RuleElement element) {
            EntityElement result = new EntityElement
            {
                Type = element.Type
            };

            var selNode = node.SelectSingleNode(element.XValue);
            if (selNode != null)
                result.Value = selNode.InnerText;
            else {
                return null;
            }
            return (result);
        }

        /// <summary>
        /// Selects with Generator using the rule's XPath and keeps only the first result, cleaned
        /// by BaseBlogElement.CleanText. A null selection returns null, but an empty one returns an
        /// element whose Value was never assigned, which ProcessRule checks separately.
        /// </summary>
        public EntityElement ProcessAttribute(HtmlNode node, Rule element) {
            EntityElement result = new EntityElement
            {
                Type = element.Type
            };

            var selectedNodes = Generator.Select(node, element.XPath);
            if (selectedNodes != null) {
                foreach (var nodeToPath in selectedNodes) {
                    result.Value = BaseBlogElement.CleanText(nodeToPath.Value);
                    break;
                }
            } else {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Prunes bottom-up: children are cleaned first, so a child that empties after losing its
        /// own children is removed too. Returns true when no children remain and Value is null or
        /// empty; attributes are not considered. The loop walks a ToArray copy so that Remove can
        /// run inside it.
        /// </summary>
        public static bool CleanupEntity(Entity entity) {
            foreach (var s in entity.SubEntities.ToArray()) {
                if (CleanupEntity(s))
                    entity.SubEntities.Remove(s);
            }
            if (entity.SubEntities.Count == 0 && string.IsNullOrEmpty(entity.Value))
                return true;
            return false;
        }

        /// <summary>
        /// Each node matched by the root rule becomes one entity of the rule's type. Any exception
        /// for a node, including the identity errors thrown below, is written to the console, and
        /// only that node is skipped.
        /// </summary>
        public void ProcessRule(HtmlNode node, Rule rule, EntityResult entityResult) {
            var selectedNodes = Generator.Select(node, rule.XPath);

            foreach (var nodeInfo in selectedNodes) {
                try {
                    Entity entity = new Entity
                    {
                        Type = rule.Type
                    };
                    
                    if (rule.Identity != null) {
                        entity.Identity = ProcessAttribute(nodeInfo.Node as HtmlNode, rule.Identity);
                        if (entity.Identity == null)
                            throw new Exception("Missing identity....");

                        if (entity.Identity.Value == null)
                            throw new Exception("Identity extraction is null");

                        // The identity text is the dictionary key, so two nodes yielding the same
                        // text share one slot and the first one wins.
                        if (!entityResult.RootEntities.ContainsKey(entity.Identity.Value))
                            entityResult.RootEntities.Add(entity.Identity.Value, entity);
                        else {
                            // A duplicate identity skips only the current node; the remaining
                            // nodes for this rule are still processed.
                            continue;
                        }
                    }

                    IHtmlBaseNode htmlNode = null;
                    if (!string.IsNullOrEmpty(rule.XValue))
                        htmlNode = (nodeInfo.Node as HtmlNode).SelectSingleNode(rule.XValue);

                    if (htmlNode != null)
                        entity.Value = htmlNode.InnerText;

                    //attributes
                    foreach (var attribute in rule.Attributes) {
                        // Attribute rules are evaluated against the matched node; an attribute
                        // whose expression matches nothing is left out rather than stored as null.
                        var entityAttribute = ProcessAttribute(nodeInfo.Node as HtmlNode, attribute.Value);
                        if (entityAttribute != null)
                            entity.Attributes.Add(attribute.Key, entityAttribute);
                    }

                    foreach (var subRule in rule.Rules)
                        ProcessHtml(nodeInfo.Node as HtmlNode, subRule, entity, entityResult);

                    // Runs after nested rules have attached children, so empty sub-entities are
                    // pruned. The return value is ignored, so this entity itself stays even if it
                    // is empty.
                    CleanupEntity(entity);
                    entity.Add("HtmlData", (nodeInfo.Node as HtmlNode).OuterHtml);
                } catch (Exception fe) {
                    ConsoleHelper.WriteLine(fe);
                }
            }
        }

        /// <summary>
        /// With XValue, every node it selects inside a matched node becomes its own child entity;
        /// without it, each matched node becomes one. One exception abandons the remaining value
        /// nodes of that matched node, because the try wraps them all.
        /// </summary>
        public void ProcessHtml(HtmlNode node, Rule rule, Entity parent, EntityResult entityResult) {
            foreach (var nodeInfo in Generator.Select(node, rule.XPath)) {
                try {
                    bool set = false;

                    if (!string.IsNullOrEmpty(rule.XValue)) {
                        // SelectNodes returns an empty collection when nothing matches, so this
                        // node adds no entity.
                        var valueNodes = (nodeInfo.Node as HtmlNode).SelectNodes(rule.XValue);
                        
                        foreach (var htmlNode in valueNodes) {
                            var theNode = htmlNode;
                            var entity = new Entity
                            {
                                Type = rule.Type,
                                Start = (nodeInfo.Node as HtmlNode).StreamPosition,
                                Stop = StopStream(nodeInfo.Node as HtmlNode, -1)
                            };

                            // The identity is read from the matched node, not the value node.
                            // Every value node under one matched node therefore gets the same
                            // identity, and only the first can be kept; the rest take the
                            // duplicate branch.
                            if (rule.Identity != null) {
                                entity.Identity = ProcessAttribute(nodeInfo.Node as HtmlNode, rule.Identity);
                                if (entity.Identity == null)
                                    throw new Exception("Missing identity....");

                                if (!entityResult.RootEntities.ContainsKey(entity.Identity.Value))
                                    entityResult.RootEntities.Add(entity.Identity.Value, entity);
                                else {
                                    // As with root rules, a duplicate identity skips only this
                                    // value node.
                                    continue;
                                }
                            }
                            // Decoded and trimmed, so " &amp; Co " becomes "& Co".
                            entity.Value = System.Web.HttpUtility.HtmlDecode(theNode.InnerText).Trim();
                            if (theNode is HtmlNode) {
                                //ignore script data....
                                if (theNode.ParentNode.Name == "script") {
                                    continue;
                                }

                                // Narrows the span to the value node: Stop is where the content
                                // after it begins, or -1 at the end of the document.
                                entity.Start = (theNode as HtmlNode).StreamPosition;
                                entity.Stop = StopStream(theNode as HtmlNode, -1);
                            }

                            //attributes
                            foreach (var attribute in rule.Attributes) {
                                var entityAttribute = ProcessAttribute(nodeInfo.Node as HtmlNode, attribute.Value);
                                if (entityAttribute != null)
                                    entity.Attributes.Add(attribute.Key, entityAttribute);
                            }
                            set = true;
                            foreach (var subRule in rule.Rules)
                                ProcessHtml(nodeInfo.Node as HtmlNode, subRule, entity, entityResult);

                            if (theNode is HtmlNode) {
                                // When the value node is its parent's only child, such as the text
                                // inside a lone span, the parent's markup is stored so that the
                                // tag is kept.
                                if ((theNode as HtmlNode).ParentNode != null && (theNode as HtmlNode).ParentNode.ChildNodes.Count == 1)
                                    entity.Add("HtmlData", (theNode as HtmlNode).ParentNode.OuterHtml);
                                else
                                    entity.Add("HtmlData", (theNode as HtmlNode).OuterHtml);
                            }

                            parent.Add(entity);

                        }
                    } else {
                        var entity = new Entity
                        {
                            Type = rule.Type,
                            Start = (nodeInfo.Node as HtmlNode).StreamPosition,
                            Stop = StopStream(nodeInfo.Node as HtmlNode, -1)
                        };

                        if (rule.Identity != null) {
                            entity.Identity = ProcessAttribute(nodeInfo.Node as HtmlNode, rule.Identity);
                            if (entity.Identity == null)
                                throw new Exception("Missing identity....");

                            if (!entityResult.RootEntities.ContainsKey(entity.Identity.Value))
                                entityResult.RootEntities.Add(entity.Identity.Value, entity);
                            else {
                                // Unlike the value-node branch, a duplicate identity here returns
                                // from the whole method, so the remaining matched nodes for this
                                // rule are not processed.
                                return;
                            }
                        }

                        IHtmlBaseNode htmlNode = null;
                        if (!string.IsNullOrEmpty(rule.XValue))
                            htmlNode = (nodeInfo.Node as HtmlNode).SelectSingleNode(rule.XValue);
        
                        if (htmlNode != null) {
                            entity.Value = System.Web.HttpUtility.HtmlDecode(htmlNode.InnerText).Trim();
                            if (htmlNode is HtmlNode) {
                                if (htmlNode.ParentNode.Name == "script") {
                                    continue;
                                }

                                entity.Start = (htmlNode as HtmlNode).StreamPosition;
                            }
                        }

                        //attributes
                        foreach (var attribute in rule.Attributes) {
                            var entityAttribute = ProcessAttribute(nodeInfo.Node as HtmlNode, attribute.Value);
                            if (entityAttribute != null)
                                entity.Attributes.Add(attribute.Key, entityAttribute);
                        }

                        foreach (var subRule in rule.Rules)
                            ProcessHtml(nodeInfo.Node as HtmlNode, subRule, entity, entityResult);

                        entity.Add("HtmlData", (nodeInfo.Node as HtmlNode).OuterHtml);
                        parent.Add(entity);
                    }
                } catch (Exception t) {
                    ConsoleHelper.WriteLine(t);
                }
            }
        }

        /// <summary>
        /// Returns the stream position of the node's next sibling, or else of the next sibling of
        /// the nearest ancestor that has one. For a text node that ends a p followed by a div, it
        /// returns the div's position. If nothing up the chain has a next sibling, max is returned;
        /// the callers here pass -1.
        /// </summary>
        public static int StopStream(HtmlNode htmlNode, int max) {
            while (htmlNode != null) {
                if (htmlNode.NextSibling != null) {
                    return htmlNode.NextSibling.StreamPosition;
                }
                htmlNode = htmlNode.ParentNode;
            }
            return max;
        }
    }
}
