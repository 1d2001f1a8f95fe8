/*
 * Self-referencing generic base, used as class Foo : SerializableObject<Foo>, that gives a type
 * static Deserialize methods taking an XmlElement, an XElement or a string. Each casts
 * Serializer's result to T with "as", so a result of another type becomes null. The instance
 * methods hand the object to Serializer to get its string or XML forms.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace ValraLin.FrameWork
{
    [Serializable]
    abstract public class SerializableObject<T> where T : SerializableObject<T>
    {
        public SerializableObject()
        { }

        public static T Deserialize(XmlElement xml)
        {
            return (Serializer.Deserialize(xml, typeof(T))) as T;
        }

        public static T Deserialize(XElement xml)
        {
            return (Serializer.Deserialize(xml, typeof(T))) as T;
        }

        public static T Deserialize(String xml)
        {
            return (Serializer.Deserialize(xml, typeof(T))) as T;
        }

        public String SerializeToString()
        {
            return Serializer.SerializeToString(this);
        }

        public XElement SerializeToXElement()
        {
            return Serializer.Deserialize(this);
        }

        public XmlElement SerializeToXmlElement()
        {
            return Serializer.SerializeToXmlElement(this);
        }
    }
}
