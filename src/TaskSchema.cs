/*
 * Holds a repeat interval in seconds, 60 by default, and computes the next run by adding that
 * interval to a given time. PerMinutes is a view of the same value that is left out of the XML.
 */
using System;
using System.Xml.Serialization;

namespace ValraLin.FrameWork
{
    [Serializable]
    public class TaskSchema
    {
        public TaskSchema()
        {
            this.PerSeconds = 60L;
        }
        public DateTime NextRun(DateTime current)
        {
            return current.AddSeconds(PerSeconds);
        }

        public long PerSeconds { set; get; }
        [XmlIgnore]
        public int PerMinutes { get { return (int)(PerSeconds / 60); } set { this.PerSeconds = value * 60; } }

        public string SerializeToString()
        {
            return Serializer.SerializeToString(this);
        }

        public static TaskSchema Deserialize(string xml)
        {
            TaskSchema schema = null;
            try
            {
                schema = Serializer.Deserialize(xml, typeof(TaskSchema)) as TaskSchema;
            }
            catch { }
            // Malformed XML, or XML that yields another type, gives a default 60-second schema
            // instead of null or an exception.
            if (schema == null)
                schema = new TaskSchema();

            return schema;
        }
    }
}
