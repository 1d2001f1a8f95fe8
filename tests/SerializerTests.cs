/*
 * Tests the framework's XML serializer, SOAP wrapping, namespace stripping, JSON option presets,
 * task schedule, XmlDocument helpers and config manager, all against one fixed sample item.
 * ShopItem and ShopItemList derive from the framework's generic serializable bases, so their
 * static Deserialize and instance serialize methods can be called directly. AssertPen is the
 * shared check that a result is a ShopItem holding the sample's two values. Most tests write text,
 * read it back by several routes, and check that bad input gives null, a default object or an
 * exception. The config test overwrites the config file beside the test assembly and restores or
 * deletes it in finally.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace ValraLin.FrameWork.Tests
{
    /// <summary>
    /// Two public read-write properties, so the serialized form is a ShopItem root with Name and
    /// Size children, as the XmlDocument helper test asserts exactly.
    /// </summary>
    public class ShopItem : SerializableObject<ShopItem>
    {
        public string Name { get; set; }
        public int Size { get; set; }
    }

    /// <summary>
    /// Adds no members, so any list behaviour tested below comes from the generic base.
    /// </summary>
    public class ShopItemList : SerializableList<ShopItem>
    {
    }

    public class SerializerTests
    {
        /// <summary>
        /// Shared by every test, and no test changes it, because AssertPen expects exactly these
        /// two values.
        /// </summary>
        private static readonly ShopItem Item = new ShopItem { Name = "pen", Size = 3 };

        private static void AssertPen(object value)
        {
            // IsType requires the exact runtime type, so a subclass or a list would fail here.
            var item = Assert.IsType<ShopItem>(value);
            Assert.Equal("pen", item.Name);
            Assert.Equal(3, item.Size);
        }

        [Fact]
        public void Serializer_RoundTripsByTypeAndByRootElementName()
        {
            var xml = Serializer.SerializeToString(Item);
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", xml);
            // The sample's XML must carry no namespace declarations at all.
            Assert.DoesNotContain("xmlns", xml);
            AssertPen(Serializer.Deserialize(xml, typeof(ShopItem)));
            // No type is passed, so the type has to come from the XML itself, whose root here is
            // ShopItem.
            AssertPen(Serializer.Deserialize(xml, false));
            AssertPen(ShopItem.Deserialize(xml));
            AssertPen(ShopItem.Deserialize(Item.SerializeToXElement()));
            AssertPen(ShopItem.Deserialize(Item.SerializeToXmlElement()));
            var doc = new XmlDocument();
            doc.LoadXml(Item.SerializeToString());
            AssertPen(Serializer.Deserialize(doc, typeof(ShopItem)));
            // The cast to object selects the overload that turns an object into an element; its
            // local name is the class name.
            Assert.Equal("ShopItem", Serializer.Deserialize((object)Item).Name.LocalName);
            Assert.Equal(typeof(ShopItem), Serializer.FindType("ValraLin.FrameWork.Tests.ShopItem"));
            // The random suffix makes a real type of that name unlikely, and the lookup must
            // answer null rather than throw.
            Assert.Null(Serializer.FindType("NoSuchType" + Guid.NewGuid().ToString("N")));

            var list = new ShopItemList { Item, new ShopItem { Name = "ink" } };
            Assert.Contains("<ArrayOfShopItem>", list.SerializeToString());
            Assert.Equal(2, list.SerializeToXmlElement().ChildNodes.Count);
            // A single item's XML read through the list type still yields the item, so this
            // Deserialize is not tied to the ArrayOfShopItem root.
            AssertPen(ShopItemList.Deserialize(xml));
            AssertPen(ShopItemList.Deserialize(Item.SerializeToXmlElement()));
            // A serialization failure comes back inside the returned string, starting with a fixed
            // message, not as a thrown exception; the Uri is the object the serializer rejects.
            Assert.StartsWith("Exception while serializing object.", Serializer.SerializeToString(new Uri("http://localhost")));
        }

        [Fact]
        public void Deserializers_GiveNothingForEmptyTextOrAnotherRoot()
        {
            // Empty text, a foreign root, an unknown root and an empty SOAP body all give null;
            // only the last case, a matching root with a non-numeric Size, throws.
            Assert.Null(Serializer.Deserialize("", typeof(ShopItem)));
            Assert.Null(Serializer.Deserialize("<Other><Name>x</Name></Other>", typeof(ShopItem)));
            Assert.Null(Serializer.Deserialize("<NoSuchRootType/>", false));
            Assert.Null(ShopItem.Deserialize("<Other/>"));
            Assert.Null(Serializer.Xml.Deserialize<ShopItem>(""));
            Assert.Null(Serializer.Xml.Deserialize<ShopItem>("<Other/>"));
            Assert.Null(Serializer.DeserializeFromSoapResponse("<Envelope><Body/></Envelope>", typeof(ShopItem)));
            Assert.Null(Serializer.Xml.DeserializeFromSoapResponse<ShopItem>("<Envelope/>", typeof(ShopItem)));
            Assert.ThrowsAny<Exception>(() => Serializer.Deserialize("<ShopItem><Size>x</Size></ShopItem>", typeof(ShopItem)));
        }

        [Fact]
        public void Soap_WrapsAndUnwrapsTheObject()
        {
            var soap = Serializer.SerializeToSoapRequest(Item);
            // Body is looked up in the SOAP 1.2 envelope namespace, and its first child must be
            // the serialized item.
            var body = XDocument.Parse(soap).Root.Element(XName.Get("Body", "http://www.w3.org/2003/05/soap-envelope"));
            Assert.Equal("ShopItem", ((XElement)body.FirstNode).Name.LocalName);
            AssertPen(Serializer.DeserializeFromSoapResponse(soap, typeof(ShopItem)));

            soap = Serializer.Xml.SerializeToSoapRequest(Item);
            // The replacement drops one space after the Body tag, so the check holds whether or
            // not the output is indented.
            Assert.Contains("<soap:Body>", soap.Replace("<soap:Body> ", "<soap:Body>"));
            AssertPen(Serializer.Xml.DeserializeFromSoapResponse<ShopItem>(soap, typeof(ShopItem)));
        }

        [Fact]
        public void RemoveAllNamespaces_DropsNamespacesAndTheirDeclarations()
        {
            var defaultNs = XElement.Parse("<r xmlns=\"urn:x\"><c k=\"1\">t</c></r>");
            var prefixed = XElement.Parse("<s:Envelope xmlns:s=\"urn:s\" s:a=\"v\" xmlns:t=\"urn:t\" t:a=\"v\"><s:Body><Item>1</Item></s:Body></s:Envelope>");
            // The static and the Serializer.Xml versions run through the same assertions, so they
            // must agree.
            foreach (Func<XElement, XElement> remove in new Func<XElement, XElement>[] { Serializer.RemoveAllNamespaces, Serializer.Xml.RemoveAllNamespaces })
            {
                Assert.Equal("<r><c k=\"1\">t</c></r>", remove(defaultNs).ToString(SaveOptions.DisableFormatting));
                // Attributes keep only their local names: s:a and t:a both become a, and only one
                // a remains in the result.
                Assert.Equal("<Envelope a=\"v\"><Body><Item>1</Item></Body></Envelope>", remove(prefixed).ToString(SaveOptions.DisableFormatting));
            }
            var reply = XElement.Parse("<ShopItem xmlns=\"urn:shop\"><Name>pen</Name><Size>3</Size></ShopItem>");
            // Namespaces are stripped first so that the reply's root matches the plain ShopItem
            // form that serialization produces.
            AssertPen(Serializer.Deserialize(Serializer.RemoveAllNamespaces(reply), typeof(ShopItem)));
        }

        [Fact]
        public void XmlSerializer_RoundTripsGenerically()
        {
            var xml = Serializer.Xml.Serialize(Item);
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", xml);
            AssertPen(Serializer.Xml.Deserialize<ShopItem>(xml));
            // Passing a prefix and a namespace adds a declaration for that prefix to the output.
            Assert.Contains("xmlns:p=\"urn:p\"", Serializer.Xml.Serialize(Item, "p", "urn:p"));
            Assert.StartsWith("Exception while serializing object.", Serializer.Xml.Serialize(new Uri("http://localhost")));
        }

        [Fact]
        public void JsonOptions_IndentAndIgnoreCase()
        {
            var json = JsonSerializer.Serialize(Item, Serializer.JsonOptions.IndentedCaseInsensitive);
            // Indented output uses two spaces, and property names keep their C# casing.
            Assert.Contains("\n  \"Name\": \"pen\"", json);
            // The case-insensitive preset matches name and SIZE to Name and Size.
            AssertPen(JsonSerializer.Deserialize<ShopItem>("{\"name\":\"pen\",\"SIZE\":3}", Serializer.JsonOptions.CaseInsensitive));
        }

        [Fact]
        public void TaskSchema_SchedulesAndRoundTripsWithDefaultOnBadXml()
        {
            var schema = new TaskSchema { PerMinutes = 2 };
            // PerSeconds is derived from PerMinutes: 2 minutes times 60 gives 120.
            Assert.Equal(120, schema.PerSeconds);
            var now = new DateTime(2024, 1, 1, 12, 0, 0);
            // NextRun adds the interval to the time it is given, here two minutes.
            Assert.Equal(now.AddMinutes(2), schema.NextRun(now));
            var back = TaskSchema.Deserialize(schema.SerializeToString());
            Assert.Equal(120, back.PerSeconds);
            Assert.Equal(2, back.PerMinutes);
            // Unparsable text, empty text and a foreign root do not give null; each gives a schema
            // with the 60-second default.
            Assert.Equal(60, TaskSchema.Deserialize("not xml").PerSeconds);
            Assert.Equal(60, TaskSchema.Deserialize("").PerSeconds);
            Assert.Equal(60, TaskSchema.Deserialize("<Other/>").PerSeconds);
        }

        [Fact]
        public void XmlDocumentHelpers_AddAndRenameElements()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<root/>");
            // The object is appended as a child element with no declaration or namespaces.
            Xml.AddObjectToDocument(Item, doc.DocumentElement);
            // The fragment is parsed and wrapped in a new element named by the first argument.
            Xml.AddXmlToDocument("extra", "<a>1</a>", doc.DocumentElement);
            var extra = (XmlElement)doc.DocumentElement.LastChild;
            extra.SetAttribute("id", "7");
            // The returned element takes the old one's place and keeps its attribute and children.
            var renamed = Xml.RenameXmlElement(extra, "renamed");
            Assert.Equal("<root><ShopItem><Name>pen</Name><Size>3</Size></ShopItem><renamed id=\"7\"><a>1</a></renamed></root>", doc.OuterXml);
            Assert.Same(renamed, doc.DocumentElement.LastChild);
            // A malformed fragment throws XmlException instead of being appended.
            Assert.Throws<XmlException>(() => Xml.AddXmlToDocument("bad", "<a>", doc.DocumentElement));
        }
    }

    public class ConfigTests
    {
        [Fact]
        public void ConfigManager_EditsAppSettingsAndKeepsOtherSections()
        {
            // The manager reads the file named after the assembly location plus ".config".
            var file = typeof(ConfigTests).Assembly.Location + ".config";
            // The prior content is kept so that finally can put it back.
            var original = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                // The startup section checks that saving keeps sections other than appSettings;
                // the value "ja" must read as true.
                File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <startup><supportedRuntime version=\"v4.0\" /></startup>\n" +
                    "  <appSettings>\n    <clear />\n    <add key=\"Count\" value=\"7\" />\n    <add key=\"On\" value=\"ja\" />\n" +
                    "    <add key=\"Day\" value=\"2024-05-01\" />\n  </appSettings>\n</configuration>");
                var config = ConfigManager.Configuration<ConfigTests>();
                var settings = config.AppSettings;
                Assert.Equal(7, settings.GetInt("Count"));
                Assert.True(settings.GetBoolean("On"));
                Assert.Equal(new DateTime(2024, 5, 1), settings.GetDate("Day"));
                // Keys are case-sensitive, and a missing key gives an empty string, not null.
                Assert.Equal("", settings.Get("count"));
                Assert.True(settings.HasClear());
                settings.DeleteClear();
                settings.Set("Count", "8");
                settings.Set("New", "n");
                settings.Delete("On");
                settings.AddRemoveItem("Old");
                // Adding the same remove entry twice leaves one entry, so after Older is deleted
                // exactly one remains.
                settings.AddRemoveItem("Old");
                settings.AddRemoveItem("Older");
                settings.DeleteRemoveItem("Older");
                config.Save();

                Assert.NotNull(XDocument.Load(file).Root.Element("startup"));
                var again = ConfigManager.Configuration<ConfigTests>().AppSettings;
                Assert.Equal("8", again.Get("Count"));
                Assert.Equal("n", again.Get("New"));
                Assert.Equal("", again.Get("On"));
                Assert.False(again.HasClear());
                Assert.True(again.HasRemove("Old"));
                Assert.False(again.HasRemove("Older"));
                Assert.Single(again.RemoveItems);

                // Save writes the loaded settings over whatever the file now holds, so Count 8
                // survives the overwrite.
                File.WriteAllText(file, "<configuration><startup /></configuration>");
                config.Save();
                Assert.Equal("8", ConfigManager.Configuration<ConfigTests>().AppSettings.Get("Count"));

                // With no file, the settings start empty, and Save creates a file whose root is
                // configuration.
                File.Delete(file);
                var fresh = ConfigManager.Configuration<ConfigTests>();
                Assert.Empty(fresh.AppSettings.AddItems);
                fresh.AppSettings.Set("k", "v");
                fresh.Save();
                Assert.Equal("configuration", XDocument.Load(file).Root.Name.LocalName);
                Assert.Equal("v", ConfigManager.Configuration<ConfigTests>().AppSettings.Get("k"));
            }
            finally
            {
                // A file that did not exist before the test is deleted rather than left behind.
                if (original != null)
                    File.WriteAllText(file, original);
                else
                    File.Delete(file);
            }
        }
    }
}
