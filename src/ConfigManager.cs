/*
 * Loads and saves an application's settings in an XML file named after the assembly that holds a
 * given type plus ".config". Configuration<T>() works out that path, reads the file into a
 * ConfigManager when it exists, and records the path in Location, Folder and Filename, which are
 * kept out of the XML. Save writes back to Location, so it depends on a ConfigManager obtained
 * from Configuration<T>(). For an existing file Save rewrites only the appSettings section and
 * leaves every other part of the document as it was.
 */
using ValraLin.FrameWork.Config;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ValraLin.FrameWork
{
    /// <summary>
    /// The root element is named configuration, the same name Save looks for when it merges into a
    /// file that already exists.
    /// </summary>
    [XmlRoot("configuration")]
    public class ConfigManager
    {
        /// <summary>
        /// This one name serves both as the serialized element name of AppSettings and as the
        /// section Save searches for, so both stay in step.
        /// </summary>
        private const string c_SectionAppSettings = "appSettings";

        [XmlElement(c_SectionAppSettings)]
        public AppSettings AppSettings { get; set; }

        public ConfigManager()
        {
            this.AppSettings = new AppSettings();
        }

        /// <summary>
        /// XmlIgnore keeps the path out of the file; only Configuration&lt;T&gt;() sets it, so a
        /// ConfigManager built with new has no target for Save.
        /// </summary>
        [XmlIgnore]
        internal string Location { get; set; }

        /// <summary>
        /// The path is the assembly's own file path plus ".config", so a type in "C:\app\Lib.dll"
        /// gives "C:\app\Lib.dll.config"; when the file is missing, the result holds default
        /// settings.
        /// </summary>
        public static ConfigManager Configuration<T>()
        {
            var location = typeof(T).Assembly.Location + ".config";
            var folder = Path.GetDirectoryName(location);
            var filename = Path.GetFileName(location);
            var result = new ConfigManager();

            if (File.Exists(location))
            {
                var xml = File.ReadAllText(location);
                // A null result from the serializer is replaced with a fresh instance, so callers
                // get usable settings instead of null.
                result = Serializer.Xml.Deserialize<ConfigManager>(xml, false) ?? new ConfigManager();
            }

            result.Location = location;
            result.Folder = folder;
            result.Filename = filename;

            return result;
        }

        [XmlIgnore]
        internal string Filename { get; set; }

        [XmlIgnore]
        internal string Folder { get; set; }

        /// <summary>
        /// With an existing file, only the children of each appSettings element under a
        /// configuration element are replaced, which keeps any other sections and comments. Without
        /// a file, the whole object is serialized as a new document.
        /// </summary>
        public void Save()
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the file
            // refers to.
            document.XmlResolver = null;

            if (File.Exists(this.Location))
            {
                document.Load(this.Location);
                // A file without an appSettings section gets an empty one, which is filled below.
                if (document.DocumentElement?.Name == "configuration" && document.DocumentElement[c_SectionAppSettings] == null)
                {
                    document.DocumentElement.AppendChild(document.CreateElement(c_SectionAppSettings));
                }
                foreach (XmlNode configurationNode in document.GetElementsByTagName("configuration"))
                {
                    if (configurationNode.HasChildNodes)
                    {
                        foreach (XmlNode node in configurationNode.ChildNodes)
                        {
                            if (node.Name == c_SectionAppSettings)
                            {
                                // The settings are serialized on their own and parsed again so
                                // their inner XML can be moved into the existing node, which keeps
                                // the node and its attributes in place.
                                string xml = Serializer.Xml.Serialize(this.AppSettings, "", "");
                                XmlDocument settingsDocument = new XmlDocument();
                                settingsDocument.XmlResolver = null;
                                settingsDocument.Load(new StringReader(xml));
                                if (settingsDocument.DocumentElement?.InnerXml != null)
                                {
                                    node.InnerXml = settingsDocument.DocumentElement.InnerXml;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With no file yet, the whole object is serialized, which writes a configuration
                // root with an appSettings child.
                string xml = Serializer.Xml.Serialize(this, "", "");
                document.Load(new StringReader(xml));
            }

            document.Save(this.Location);
        }
    }
}
