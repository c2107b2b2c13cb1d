/*
 * Holds a list of rules with a Uri string, and provides a generic dictionary that XmlSerializer
 * can read and write. The dictionary writes each entry as an Item element holding Key and Value
 * elements, each serialized with its own XmlSerializer. ReadXml expects exactly that layout back.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BELROREN.Crawler.Library {
    public class RuleSet {
        private List<Rule> _rules;
        private string _domain;

        /// <summary>
        /// Created empty by the constructor and replaceable only inside the class, so callers add
        /// to that same list.
        /// </summary>
        public List<Rule> Rules { 
            get { return _rules; }
            private set { _rules = value; }
        }
        
        /// <summary>
        /// Stored in the _domain field.
        /// </summary>
        public string Uri { 
            get { return _domain; }
            set { _domain = value; }
        }

        public RuleSet() {
            Rules = new List<Rule>();
        }
    }

    /// <summary>
    /// The key and value types must themselves be serializable by XmlSerializer; when used as a
    /// root, the element is named Dictionary.
    /// </summary>
    [Serializable]
    [XmlRoot("Dictionary")]
    public class SerializableXmlDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable {
        #region Implementation of IXmlSerializable

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            var keySerializer = new System.Xml.Serialization.XmlSerializer(typeof(TKey));
            var valueSerializer = new System.Xml.Serialization.XmlSerializer(typeof(TValue));

            // An empty wrapper element has no items and no end tag to consume, so the method
            // returns right after stepping past it.
            var wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            // Entries are added to whatever the dictionary already holds, so a key that repeats in
            // the XML or matches existing content makes Add throw.
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("Item");

                reader.ReadStartElement("Key");
                var key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("Value");
                var value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                Add(key, value);

                reader.ReadEndElement();
                reader.MoveToContent();
            }

            // Consumes the wrapper's end tag, leaving the reader on whatever follows.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes only the Item elements; the enclosing element is written by XmlSerializer or the
        /// caller.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            var keySerializer = new System.Xml.Serialization.XmlSerializer(typeof(TKey));
            var valueSerializer = new System.Xml.Serialization.XmlSerializer(typeof(TValue));

            foreach (TKey key in Keys)
            {
                writer.WriteStartElement("Item");

                writer.WriteStartElement("Key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("Value");
                TValue value = this[key];
                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
