/*
 * Holds a settings section that XmlSerializer maps to repeated clear, remove and add elements.
 * Lookups go through Get, which returns the value of the first add entry with the key, or an empty
 * string. The typed getters pass that string to General converters. Set changes the first matching
 * add entry or appends a new one. The delete methods drop only the first match. AddRemoveItem
 * keeps remove keys unique.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ValraLin.FrameWork.Config
{
    [Serializable]
    public class AppSettings
    {
        public bool HasClear()
        {
            // A clear entry carries no data, so only whether any exist matters.
            return ClearItems.Count > 0;
        }

        public bool HasRemove(string key)
        {
            return RemoveItems.Count(x => x.Key == key) > 0;
        }

        public string Get(string key)
        {
            var val = AddItems.FirstOrDefault(x => x.Key == key)?.Value;
            return val ?? string.Empty;
        }

        public DateTime GetDate(string key)
        {
            return General.SafeDateTime(Get(key));
        }

        public bool GetBoolean(string key)
        {
            return General.SafeBoolean(Get(key));
        }

        public int GetInt(string key)
        {
            return General.SafeInt(Get(key));
        }

        public void Set(string key, string value)
        {
            // Where is lazy over AddItems, so only the first match is changed and the method
            // returns at once.
            foreach (var item in AddItems.Where(item => item.Key == key))
            {
                item.Value = value;
                return;
            }
            var add = new Add
            {
                Key = key,
                Value = value
            };
            AddItems.Add(add);
        }

        public void Delete(string key)
        {
            // Returning right after Remove is required: going on with the lazy Where over the list
            // just modified would throw InvalidOperationException.
            foreach (var item in AddItems.Where(item => item.Key == key))
            {
                AddItems.Remove(item);
                return;
            }
        }

        public void DeleteRemoveItem(string key)
        {
            // Same pattern as Delete: only the first matching remove entry goes, and the loop
            // stops before the changed list is enumerated again.
            foreach (var item in RemoveItems.Where(item => item.Key == key))
            {
                RemoveItems.Remove(item);
                return;
            }
        }

        public void AddRemoveItem(string key)
        {
            if (HasRemove(key))
                return;

            RemoveItems.Add(new Remove() { Key = key });
        }

        public void DeleteClear()
        {
            ClearItems.Clear();
        }

        /// <summary>
        /// The three lists are created here so every method can use them without null checks.
        /// </summary>
        public AppSettings()
        {
            AddItems = new List<Add>();
            ClearItems = new List<Clear>();
            RemoveItems = new List<Remove>();
        }

        [XmlElement("clear")]
        public List<Clear> ClearItems { get; internal set; }

        [XmlElement("remove")]
        public List<Remove> RemoveItems { get; internal set; }

        [XmlElement("add")]
        public List<Add> AddItems { get; internal set; }

    }

    public class Add
    {
        [XmlAttribute("key")]
        public string Key { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }
    }

    public class Remove
    {
        [XmlAttribute("key")]
        public string Key { get; set; }
    }

    public class Clear
    {

    }
}
