/*
 * Gives a Dictionary an XML form that XmlSerializer can write and read. WriteXml writes each entry
 * as an item element holding a key element and a value element, each filled by an XmlSerializer
 * for its type. ReadXml reads back that same shape and adds the entries to this dictionary. The
 * caller writes the wrapping element; ReadXml reads past both its start and end tags.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Utility
{
    /// <summary>
    /// A dictionary that XmlSerializer writes and reads: one item element per entry, each with a
    /// key and a value element
    /// </summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader poReader)
        {
            XmlSerializer loKeySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer loValueSerializer = new XmlSerializer(typeof(TValue));

            // Taken before Read moves past it, because an empty element such as <dictionary/> has
            // no end tag for the final ReadEndElement to consume.
            bool lblnEmpty = poReader.IsEmptyElement;
            poReader.Read();
            if (lblnEmpty)
            {
                return;
            }

            poReader.MoveToContent();
            // MoveToContent skips whitespace between items, so the loop stops at the wrapper's end
            // tag.
            while (poReader.NodeType != XmlNodeType.EndElement)
            {
                poReader.ReadStartElement("item");
                poReader.ReadStartElement("key");
                TKey lKey = (TKey)loKeySerializer.Deserialize(poReader);
                poReader.ReadEndElement();
                poReader.ReadStartElement("value");
                TValue lValue = (TValue)loValueSerializer.Deserialize(poReader);
                poReader.ReadEndElement();
                // Add throws on a key that appears twice, so such XML fails to read.
                this.Add(lKey, lValue);
                poReader.ReadEndElement();
                poReader.MoveToContent();
            }
            poReader.ReadEndElement();
        }

        public void WriteXml(XmlWriter poWriter)
        {
            XmlSerializer loKeySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer loValueSerializer = new XmlSerializer(typeof(TValue));

            // Items are written in the dictionary's enumeration order.
            foreach (KeyValuePair<TKey, TValue> lEntry in this)
            {
                poWriter.WriteStartElement("item");
                poWriter.WriteStartElement("key");
                loKeySerializer.Serialize(poWriter, lEntry.Key);
                poWriter.WriteEndElement();
                poWriter.WriteStartElement("value");
                loValueSerializer.Serialize(poWriter, lEntry.Value);
                poWriter.WriteEndElement();
                poWriter.WriteEndElement();
            }
        }
    }
}
