using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ValraLin.FrameWork
{
    public partial class Serializer
    {
    public static class Xml
    {
        /// <summary>
        /// StringWriter reports UTF-16 by default, so the XML declaration would say utf-16; this
        /// writer makes it declare UTF-8.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding => Encoding.UTF8;
        }
        /// <summary>
        /// Lets the caller choose which encoding the XML declaration states.
        /// </summary>
        public class EncodedStringWriter : StringWriter
        {
            public EncodedStringWriter(Encoding encoding)
            {
                this.Encoding = encoding;
            }

            public override Encoding Encoding { get; }
        }

        /// <summary>
        /// Returns an error message string instead of throwing when serialization fails, so callers
        /// must not assume the result is XML.
        /// </summary>
        public static string Serialize(object obj, string nsPrefix = "", string nameSpaceName = "")
        {
            try
            {
                var xmlSerializer = new XmlSerializer(obj.GetType());
                var xns = new XmlSerializerNamespaces();
                var writer = new Utf8StringWriter();
                // With the default empty prefix and namespace, the default xsi and xsd
                // declarations are suppressed on the root element.
                xns.Add(nsPrefix, nameSpaceName);
                xmlSerializer.Serialize(writer, obj, xns);
                writer.Flush();
                writer.Close();
                return writer.ToString();
            }
            catch (Exception ex)
            {
                var innerMessage = ex.InnerException?.Message ?? "";
                return "Exception while serializing object. " + ex.Message + " " + innerMessage;
            }
        }
        /// <summary>
        /// Wraps the serialized object in a SOAP 1.2 envelope; the body element is the object's own
        /// root element.
        /// </summary>
        public static string SerializeToSoapRequest(object obj)
        {
            XmlElement SerializeToXmlElement(object x)
            {
                var serialized = Serialize(x);
                var doc = new XmlDocument();
                // If Serialize failed, its error text is not XML and LoadXml throws here.
                doc.LoadXml(serialized);
                return doc.DocumentElement;
            }
            var soap = new StringBuilder();
            // write soapheader 
            soap.AppendLine("<soap:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'");
            soap.AppendLine("               xmlns:xsd='http://www.w3.org/2001/XMLSchema'");
            soap.AppendLine("               xmlns:soap='http://www.w3.org/2003/05/soap-envelope'>");
            soap.AppendLine("  <soap:Body> ");
            // write body
            soap.AppendLine(SerializeToXmlElement(obj).OuterXml);
            // write end
            soap.AppendLine("  </soap:Body>");
            soap.AppendLine("</soap:Envelope>");

            return soap.ToString();

        }
        /// <summary>
        /// Deserialize an eventually SOAP response message and content
        /// </summary>
        /// <param name="soap">The SOAP response message</param>
        /// <param name="type">The System.Type of the message content you are expecting to retrieve from the SOAP message.</param>
        /// <remarks>if your content class name has a different name in the soap message, you'll have to override like this
        /// XmlElement elem = (XmlElement)doc.GetElementsByTagName("RemoteSoftwareStartInfo").Item(0);
        /// soap = @"<soap:Envelope><soap:Body><RemoteProcessStartInfo>" + elem.InnerXml + "</RemoteProcessStartInfo></soap:Body></soap:Envelope>";
        /// </remarks>
        /// <returns>The .NET object representation of the content provided in the SOAP response message</returns>
        public static T DeserializeFromSoapResponse<T>(string soap, Type type)
        {
            var soapResult = new XmlDocument();
            soapResult.LoadXml(soap);
            // Matches by element tag name, so the content's root element must carry the type name;
            // the first match wins and no match yields default.
            var nodeList = soapResult.GetElementsByTagName(type.Name);
            if (nodeList.Count == 0)
                return default;
            var node = nodeList[0];
            string xml = node.OuterXml;
            return Xml.Deserialize<T>(xml);
        }

        /// <summary>
        /// Rebuilds the tree with local names only, dropping namespaces from elements and
        /// attributes; leaf elements keep their text value, and of attributes that share a local
        /// name the last one stays.
        /// </summary>
        public static XElement RemoveAllNamespaces(XElement xmlDocument)
        {
            if (!xmlDocument.HasElements)
            {
                var xElement = new XElement(xmlDocument.Name.LocalName)
                {
                    Value = xmlDocument.Value
                };

                foreach (var attribute in xmlDocument.Attributes().Where(a => !a.IsNamespaceDeclaration))
                    xElement.SetAttributeValue(attribute.Name.LocalName, attribute.Value);

                return xElement;
            }
            // Child text mixed with child elements is dropped, because only Elements() are copied.
            var element = new XElement(xmlDocument.Name.LocalName, xmlDocument.Elements().Select(RemoveAllNamespaces));

            foreach (var attribute in xmlDocument.Attributes().Where(a => !a.IsNamespaceDeclaration))
                element.SetAttributeValue(attribute.Name.LocalName, attribute.Value);

            return element;
        }

        /// <summary>
        /// On failure it retries once with the namespace setting flipped before rethrowing.
        /// </summary>
        public static T Deserialize<T>(string xml, bool useNamespaces = false)
        {
            return Deserialize<T>(xml, useNamespaces, true);
        }

        private static T Deserialize<T>(string xml, bool useNamespaces, bool retry)
        {
            // Throws on a null string; an empty string yields default.
            if (xml.Length <= 0)
                return default;

            var document = new XmlTextReader(new StringReader(xml));
            // The first node must be a start element, so input that opens with a declaration or
            // whitespace returns default here.
            document.Read();
            if (!document.IsStartElement())
                return default;

            var xmlSerializer = new XmlSerializer(typeof(T));
            var reader = new XmlTextReader(new StringReader(xml))
            {
                Namespaces = useNamespaces
            };
            // A root element the serializer does not expect yields default rather than an
            // exception.
            if (!xmlSerializer.CanDeserialize(reader))
                return default;

            try
            {
                return (T)xmlSerializer.Deserialize(reader);
            }
            catch (Exception)
            {
                // The retry flag is false on the second attempt, which stops the recursion after
                // one retry.
                if (retry)
                    return Deserialize<T>(xml, !useNamespaces, false);

                throw;
            }

        }

    }
    }
}
