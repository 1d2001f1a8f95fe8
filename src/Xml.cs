using System;
using System.Xml;

namespace ValraLin.FrameWork
{
    public class Xml
    {
        /// <summary>
        /// parsed an object to an xml-format and add this as xml-node to the requested XmlNode
        /// </summary>
        /// <param name="obj">the object you want to parse</param>
        /// <param name="node">the xml-Node to which you want to append your xml</param>
        public static void AddObjectToDocument(Object obj, XmlNode node)
        {
            String xml = Serializer.SerializeToString(obj);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            // The new element takes the runtime type name, and only the inner XML of the
            // serialized root is copied, so the root's attributes are dropped.
            XmlElement element = node.OwnerDocument.CreateElement(obj.GetType().Name);
            element.InnerXml = doc.DocumentElement.InnerXml;
            node.AppendChild(element);
        }

        public static void AddXmlToDocument(string nodename, string xml, XmlNode node)
        {
            // Assigning InnerXml throws when the xml fragment is not well-formed.
            XmlElement element = node.OwnerDocument.CreateElement(nodename);
            element.InnerXml = xml;
            node.AppendChild(element);
        }

        /// <summary>
        /// Deze functie hernoemt een Xml Element doormiddel van deze element te verwijderen, en hier een nieuwe van te maken
        /// En alle attributen en childnodes over te zetten
        /// </summary>
        public static XmlElement RenameXmlElement(XmlElement element, string newName)
        {
            XmlDocument doc = element.OwnerDocument;
            XmlElement newElement = doc.CreateElement(newName);
            // transfer all children to the new element
            while (element.HasChildNodes)
            {
                // AppendChild moves the node, so FirstChild advances on each pass until the old
                // element is empty.
                newElement.AppendChild(element.FirstChild);
            }

            // transfer all attributes to the new element
            XmlAttributeCollection attributes = element.Attributes;
            while (attributes.Count > 0)
            {
                // Appending moves the attribute out of the old collection, so index 0 always holds
                // the next one.
                newElement.Attributes.Append(attributes[0]);
            }

            XmlNode parent = element.ParentNode;
            // Needs a parent node; for a detached element, ParentNode is null and this call
            // throws.
            parent.ReplaceChild(newElement, element);
            return newElement;
        }
    }
}
