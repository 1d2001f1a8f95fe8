/*
 * Base for lists whose items serialize themselves. Instance methods pass the whole list to
 * Serializer. The static Deserialize methods parse the XML as a single T rather than as a list and
 * return null when the result is not a T.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace ValraLin.FrameWork
{
    [Serializable]
    abstract public class SerializableList<T> : List<T> where T : SerializableObject<T>
    {
        public SerializableList()
        { }

        public static T Deserialize(XmlElement xml)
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

        public XmlElement SerializeToXmlElement()
        {
            return Serializer.SerializeToXmlElement(this);
        }
    }
}
