/*
 * Holds a property name and its value, and can fill them by splitting text at a delimiter, which
 * is "=" by default.
 */
namespace ValraLin.FrameWork
{
    [System.Serializable]

    public class PropertyValue
    {
        public string Property { get; set; }

        public string Value { get; set; }

        public PropertyValue()
        {
        }

        public PropertyValue(string text)
        {
            this.Set(text);
        }

        public PropertyValue(string property, string value)
        {
            this.Set(property, value);
        }

        public PropertyValue(string text, char delimiterChar)
        {
            this.Set(text, delimiterChar);
        }

        public void Set(string property, string value)
        {
            this.Property = property;
            this.Value = value;
        }

        public void Set(string text)
        {
            this.Set(text, '=');
        }

        /// <summary>
        /// Text is split at the first delimiter: "key=value" gives "key" and "value". A delimiter
        /// at position 0, or none at all, leaves the whole text as the property and an empty value.
        /// Requiring pos &gt; 0 keeps the length passed to Left above zero.
        /// </summary>
        public void Set(string text, char delimiterChar)
        {
            this.Property = string.Empty;
            this.Value = string.Empty;
            var pos = text.IndexOf(delimiterChar);
            if (pos > 0)
            {
                this.Property = General.Left(text, pos);
                this.Value = General.Right(text, text.Length - pos - 1);
            }
            else
            {
                this.Property = text;
            }
        }
    }
}
