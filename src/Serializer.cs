/*
 * Converts objects to and from XML through XmlSerializer. The writing side yields an XElement, a
 * string declared as UTF-8, an XmlElement, or a SOAP 1.2 envelope. SerializeToXmlElement builds on
 * SerializeToString, and SerializeToSoapRequest builds on SerializeToXmlElement. Every reading
 * overload ends in the five-argument string Deserialize, which can resolve the target type from
 * the root element name through FindType. FindType keeps its results in the shared static
 * FoundTypes table, and a failed read is retried once with namespace handling flipped.
 */
#region Imports

using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

#endregion

namespace ValraLin.FrameWork
{
	/// <summary>
	/// Serializes and deserializes objects and object collections into and from XML.
	/// </summary>
	public partial class Serializer
	{
		/// <summary>
		/// Writes obj into an in-memory XDocument and returns its root element. The serializer is
		/// picked by obj's runtime type, so obj cannot be null.
		/// </summary>
		public static XElement Deserialize(object obj)
		{
			XDocument doc = new XDocument();
			using (XmlWriter writer = doc.CreateWriter())
			{
				XmlSerializer serializer = new XmlSerializer(obj.GetType());
				serializer.Serialize(writer, obj);
				writer.Flush();
				writer.Close();
			}
			return doc.Root;
		}
		
		public static object Deserialize(XElement xml, Type type)
		{
			return Serializer.Deserialize(xml.ToString(), type);
		}

		public static object Deserialize(XmlDocument obj, Type type)
		{
			return Serializer.Deserialize(obj.DocumentElement, type);
		}

		public static object Deserialize(XmlElement obj, Type type)
		{
			return Serializer.Deserialize(obj.OuterXml, type);
		}

		/// <summary>
		/// Maps each requested name string to its resolved Type for all callers, so "Foo" and
		/// "Ns.Foo" are cached as separate keys.
		/// </summary>
		public static System.Collections.Hashtable FoundTypes = new System.Collections.Hashtable();

		public static System.Type FindType(string typename)
		{
			System.Type atype = (System.Type)(Serializer.FoundTypes[typename]);
			if (atype != null)
			{
				return atype;
			}
			// On a cache miss, every type of every loaded assembly is scanned for a simple or full
			// name match, and the first match in assembly order wins. A name that matches nothing
			// is not cached, so each later call scans again.
			foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (System.Type type in assembly.GetTypes())
				{
					if (type.Name == typename || type.FullName == typename)
					{
						// Add throws if the same key was stored in the meantime; that exception is
						// ignored and the found type is still returned.
						try
						{
							Serializer.FoundTypes.Add(typename, type);
						}
						catch
						{
						}
						return type;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Reporting UTF-8 makes XmlSerializer write encoding="utf-8" in the declaration instead of
		/// StringWriter's UTF-16.
		/// </summary>
		public class Utf8StringWriter : System.IO.StringWriter
		{
			public override System.Text.Encoding Encoding
			{
				get
				{
					return System.Text.Encoding.UTF8;
				}
			}
		}

		/// <summary>
		///     Serializes an object instance to XML.
		/// </summary>
		/// <param name="obj">Object to Serialize</param>
		/// <param name="nsPrefix">Optional - XML Namespace prefix</param>
		/// <param name="nameSpaceName">Optional - XML Namespace name</param>
		/// <returns></returns>
		public static string SerializeToString(object obj, string nsPrefix = "", string nameSpaceName = "")
		{
			try
			{
				var ser = new XmlSerializer(obj.GetType());

				// *** Create an empty namespace instance
				var ns = new XmlSerializerNamespaces();

				var writer = new Utf8StringWriter();
				// Registering this single prefix and namespace pair, which is empty by default,
				// keeps the serializer from adding its default xsi and xsd declarations to the
				// root.
				ns.Add(nsPrefix, nameSpaceName);
				ser.Serialize(writer, obj, ns);
				writer.Flush();
				writer.Close();
				return writer.ToString();
			}
			catch (Exception ex)
			{
				// Errors come back as a message string rather than an exception. Because that text
				// is not XML, LoadXml in SerializeToXmlElement throws on it.
				var innerMessage = ex.InnerException != null ? ex.InnerException.Message : "";
				return "Exception while serializing object. " + ex.Message + " " + innerMessage;
			}
		}



		internal class EncodedStringWriter : StringWriter
		{
			public EncodedStringWriter(Encoding encoding)
			{
				Encoding = encoding;
			}
			public override Encoding Encoding { get; }
		}

		public static XmlElement SerializeToXmlElement(object obj)
		{
			var xmlFragment = SerializeToString(obj, "", "");
			var xDoc = new XmlDocument();
			xDoc.LoadXml(xmlFragment);

			return xDoc.DocumentElement;
		}

		public static string SerializeToSoapRequest(object obj)
		{
			var sb = new StringBuilder();
			sb.AppendLine("<soap:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'");
			sb.AppendLine("               xmlns:xsd='http://www.w3.org/2001/XMLSchema'");
			sb.AppendLine("               xmlns:soap='http://www.w3.org/2003/05/soap-envelope'>");
			sb.AppendLine("  <soap:Body> ");
			// OuterXml of the element carries no XML declaration, so it can sit inside Body.
			sb.AppendLine(SerializeToXmlElement(obj).OuterXml);
			sb.AppendLine("  </soap:Body>");
			sb.AppendLine("</soap:Envelope>");

			return sb.ToString();
		}

		public static object DeserializeFromSoapResponse(string soap, Type type)
		{
			var xDoc = new XmlDocument();
			xDoc.LoadXml(soap);
			// Matches elements whose qualified name equals type.Name; only the first in document
			// order is used, and null is returned when there is none.
			var typeNodes = xDoc.GetElementsByTagName(type.Name);
			if(typeNodes.Count == 0) return null;

			var node = typeNodes[0];

			return Serializer.Deserialize(node.OuterXml, type);
		}

		/// <summary>
		/// Used to remove all namespaces from an XML document
		/// </summary>
		/// <param name="xmlDocument"></param>
		/// <returns></returns>
		public static XElement RemoveAllNamespaces(XElement xmlDocument)
		{
			// A leaf element is rebuilt with its local name, its text and its non-declaration
			// attributes. Attributes from different namespaces that share a local name collapse
			// into the last one written.
			if (!xmlDocument.HasElements)
			{
				var xElement = new XElement(xmlDocument.Name.LocalName) { Value = xmlDocument.Value };

				foreach (var attribute in xmlDocument.Attributes().Where(a => !a.IsNamespaceDeclaration))
					xElement.SetAttributeValue(attribute.Name.LocalName, attribute.Value);

				return xElement;
			}
			// An element with children is rebuilt from its child elements only, recursively, so
			// any text mixed in beside them is not copied.
			var parent = new XElement(xmlDocument.Name.LocalName, xmlDocument.Elements().Select(RemoveAllNamespaces));

			foreach (var attribute in xmlDocument.Attributes().Where(a => !a.IsNamespaceDeclaration))
				parent.SetAttributeValue(attribute.Name.LocalName, attribute.Value);

			return parent;
		}

		/// <summary>
		///     Deserializes XML into an object using an XmlSerializer.
		/// </summary>
		/// <remarks>
		///     Tries twice - the second time with namespace handling switched
		/// </remarks>
		/// <param name="xml">XML String to deserialize</param>
		/// <param name="type">
		///     The Type of the object (if null it is looked up by the name of
		///     the root element and the type assembly must be loaded for this to work!)
		/// </param>
		public static object Deserialize(string xml, Type type)
		{
			return Serializer.Deserialize(xml, type, false, null);
		}

		public static object Deserialize(string xml, bool useNamespaces)
		{
			return Serializer.Deserialize(xml, null, useNamespaces, null);
		}

		public static object Deserialize(string xml, Type type, bool useNamespaces)
		{
			return Serializer.Deserialize(xml, type, useNamespaces, null);
		}

		public static object Deserialize(string xml, Type type, bool useNamespaces, XmlDeserializationEvents? events)
		{
			return Serializer.Deserialize(xml, type, useNamespaces, events, true);
		}

		public static object Deserialize(string xml, Type type, bool useNamespaces, XmlDeserializationEvents? events, bool retry)
		{
			// An empty string returns null here, while a null string throws at the Length check.
			if (xml.Length <= 0)
			{
				return null;
			}

			var sr = new StringReader(xml);
			var xtr = new XmlTextReader(sr) { XmlResolver = null };
			// IsStartElement moves past the declaration, whitespace and comments to the root.
			// xtr.Name is then the root's qualified name, prefix included, which FindType must
			// match.
			xtr.Read();
			if (!xtr.IsStartElement())
			{
				return null;
			}

			// *** Read the type name from the XML element
			if (type == null)
			{
				type = Serializer.FindType(xtr.Name);
				if (type == null)
				{
					return null;
				}
			}

			var ser = new XmlSerializer(type);

			// A fresh reader is needed because the first one has already advanced, and Namespaces
			// can only be set before reading starts.
			sr = new StringReader(xml);
			xtr = new XmlTextReader(sr) { Namespaces = useNamespaces, XmlResolver = null };
			// If the root does not match what the serializer expects, null is returned and no
			// retry happens.
			if (!ser.CanDeserialize(xtr))
			{
				return null;
			}

			try
			{
				return events != null ? ser.Deserialize(xtr, (XmlDeserializationEvents)events) : ser.Deserialize(xtr);
			}
			catch (Exception)
			{
				if (retry)
				{
					// The retry passes retry as false, so there are at most two attempts. For
					// example, Deserialize(xml, type) tries with namespaces off, then on; a second
					// failure propagates to the caller.
					return Serializer.Deserialize(xml, type, !useNamespaces, events, false);
				}

				throw;
			}
		}
	}
}
