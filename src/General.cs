/*
 * Static helpers that turn loosely typed values (objects, text, nullable values) into strings,
 * numbers, dates, GUIDs and booleans, usually falling back to a default rather than throwing.
 * Numeric conversions all pass through SafeNumber, which normalizes text with either comma or dot
 * decimals into invariant form before parsing. Text helpers (Left, Right, Fill, TextCorrection and
 * the Only* filters) build on one another and on SafeString, which also defines how dates and
 * nulls compare. The file also holds image conversion, GUID creation ordered for SQL Server, and
 * version string formatting.
 */
using ValraLin.FrameWork.Extensions;
using ValraLin.FrameWork.Testing;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace ValraLin.FrameWork
{
    public static class General
    {
        /// <summary>
        /// The value is turned into lowercased text and matched against a fixed set of affirmative
        /// words in several languages. Anything else gives false, so "YES" is true while "no", "2"
        /// and "" are false.
        /// </summary>
        public static bool SafeBoolean(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            return SafeString(obj).ToLower() switch
            {
                "1" or "y" or "yes" or "w" or "waar" or "j" or "ja" or "t" or "true" => true,
                _ => false,
            };
        }

        /// <summary>
        /// This is true only when every bit of mask is set in value. For example, value 6 with mask
        /// 2 gives true, and mask 0 always gives true.
        /// </summary>
        public static bool IsBit(int value, int mask)
        {
            return (value & mask) == mask;
        }

        public static bool IsBit1(int value)
        {
            return IsBit(value, 1);
        }

        public static bool IsBit2(int value)
        {
            return IsBit(value, 2);
        }

        /// <summary>
        /// Mask 3 covers two bits, so this needs both of the two lowest bits set: 7 gives true and
        /// 5 gives false. IsBit4 tests the single bit of value 4.
        /// </summary>
        public static bool IsBit3(int value)
        {
            return IsBit(value, 3);
        }

        public static bool IsBit4(int value)
        {
            return IsBit(value, 4);
        }

        /// <summary>
        /// The culture is created once and reused. It sets the Dutch day-before-month order that
        /// SafeDutchDate uses for parsing.
        /// </summary>
        private static readonly CultureInfo Dutch = new CultureInfo("nl-NL");

        /// <summary>
        /// Null and blank give different results so callers can tell them apart: null gives
        /// MinValue and empty or whitespace text gives MaxValue.
        /// </summary>
        public static DateTime SafeDutchDate(object obj)
        {
            var result = DateTime.MinValue;

            if (obj == null)
            {
                return result;
            }

            var text = obj.ToString();

            if (string.IsNullOrWhiteSpace(text))
            {
                return DateTime.MaxValue;
            }

            // On a failed parse TryParse leaves result at default, which equals MinValue.
            DateTime.TryParse(text, Dutch, DateTimeStyles.None, out result);
            return result;
        }

        /// <summary>
        /// This works like SafeDutchDate, except that parsing uses the current culture, so the same
        /// text can give a different date on another machine.
        /// </summary>
        public static DateTime SafeDateTime(object obj)
        {
            var result = DateTime.MinValue;

            if (obj == null)
            {
                return result;
            }

            var text = obj.ToString();

            if (string.IsNullOrWhiteSpace(text))
            {
                return DateTime.MaxValue;
            }

            DateTime.TryParse(text, out result);
            return result;
        }

        /// <summary>
        /// A missing value, or any value before the floor built above, is replaced by that floor;
        /// later values pass through unchanged.
        /// </summary>
        public static DateTime SafeDatePicker(DateTime? value)
        {
            var localValue = new DateTime(1900, 1, 1);

            if (!value.HasValue)
            {
                return localValue;
            }

            if (value.Value >= localValue)
            {
                return value.Value;
            }

            return localValue;
        }

        /// <summary>
        /// This is the lowest value SQL Server's datetime type accepts. Each access builds a new
        /// DateTime.
        /// </summary>
        public static DateTime SqlMinDate => new DateTime(1753, 1, 1);

        /// <summary>
        /// A non-empty result is an XML (ISO 8601) date-time written in UTC mode, so it can be read
        /// back with XmlConvert.
        /// </summary>
        public static string EmptyWhenMinDate(DateTime value)
        {
            return value == DateTime.MinValue
                ? string.Empty
                : XmlConvert.ToString(value, XmlDateTimeSerializationMode.Utc);
        }

        public static string EmptyWhenSqlMinDate(DateTime value)
        {
            return value == SqlMinDate
                ? string.Empty
                : XmlConvert.ToString(value, XmlDateTimeSerializationMode.Utc);
        }

        public static bool IsNullOrMinValue(DateTime? value)
        {
            return !value.HasValue || value.Value == DateTime.MinValue;
        }

        /// <summary>
        /// The lower bound is checked first, so value 5 with bounds 0 and 3 gives 3, and value -1
        /// gives 0.
        /// </summary>
        public static DateTime MinMax(DateTime value, DateTime minvalue, DateTime maxvalue)
        {
            return value < minvalue ? minvalue : value > maxvalue ? maxvalue : value;
        }

        /// <summary>
        /// Build counts days since 2000-01-01 and Revision counts 2-second units; e.g. Build 9000,
        /// Revision 21600 gives 2024-08-22 12:00, shown as "1.2.40822.1200" for version 1.2.
        /// </summary>
        public static string FormattedAssemblyVersion(Version version)
        {
            var origin = new DateTime(2000, 1, 1);
            origin = origin.AddDays(version.Build);
            var parsed = origin.AddSeconds(version.Revision * 2);
            // Right(parsed.Year, 1) keeps only the last digit of the year, so the third part is
            // that digit followed by month and day, and years ten apart look the same.
            var date = $"{Right(parsed.Year, 1)}{parsed:MMdd}";
            var time = $"{parsed:HHmm}";
            return $"{version.Major}.{version.Minor}.{date}.{time}";
        }

        /// <summary>
        /// GetExecutingAssembly returns the assembly that contains this class, not the caller's, so
        /// this reports the version of this library.
        /// </summary>
        public static string FormattedAssemblyVersion()
        {
            // Build revision: day value based on 2000-01-01 (Dutch format 2000-1-1)
            // Numbering revision: time value based on 00:00 hours (2 seconds per 1 unit number)
            return FormattedAssemblyVersion(Assembly.GetExecutingAssembly().GetName().Version);
        }

        public static long MinMax(long value, long minvalue, long maxvalue)
        {
            return value < minvalue ? minvalue : value > maxvalue ? maxvalue : value;
        }

        /// <summary>
        /// This uses the same clamping order as the DateTime overload.
        /// </summary>
        public static int MinMax(int value, int minvalue, int maxvalue)
        {
            return value < minvalue ? minvalue : value > maxvalue ? maxvalue : value;
        }

        #region Image Methods

        /// <summary>
        /// Only the first two characters count, after lowercasing: "France" gives "fr" and then FR,
        /// and "nl-BE" gives NL. Single letters such as "f" match only when the input is that one
        /// letter. Empty input gives "--", and anything unmatched throws.
        /// </summary>
        public static string SafeLanguage(string lang)
        {
            if (IsEmpty(lang))
            {
                return "--";
            }

            return Left(lang.ToLower(), 2) switch
            {
                "be" or "b" => "BE",
                "de" or "d" => "DE",
                "us" or "en" => "EN",
                "es" => "ES",
                "fr" or "f" => "FR",
                "31" or "nl" or "n" => "NL",
                "pl" or "p" => "PL",
                _ => throw new Exception($"Language [{lang}] is not recognized"),
            };
        }

        /// <summary>
        /// The Guid constructor is used as the test, and any exception it raises means false.
        /// </summary>
        public static bool IsGuid(string value)
        {
            if (IsEmpty(value))
            {
                return false;
            }

            try
            {
                _ = new Guid(value);
                return true;
            }
            catch
            {
            }

            return false;
        }

        public static bool IsEmpty(Guid? value)
        {
            return !value.HasValue || value.Value == Guid.Empty;
        }
        public static bool IsNotEmpty(Guid? value)
        {
            return !IsEmpty(value);
        }

        /// <summary>
        /// The last eight bytes carry the current ticks, the high six bytes in bytes 10 to 15 and the
        /// low two in bytes 8 and 9, so IDs made later sort higher in SQL Server uniqueidentifier
        /// ordering, which compares bytes 10 to 15 first and then 8 and 9.
        /// </summary>
        public static Guid NewDBGuid()
        {
            var dtb = BitConverter.GetBytes(DateTime.Now.Ticks);
            var guid = Guid.NewGuid().ToByteArray();
            guid[8] = dtb[1];
            guid[9] = dtb[0];
            guid[10] = dtb[7];
            guid[11] = dtb[6];
            guid[12] = dtb[5];
            guid[13] = dtb[4];
            guid[14] = dtb[3];
            guid[15] = dtb[2];
            return new Guid(guid);
        }

        /// <summary>
        /// The parent's bytes 8 to 15, which carry the ordering ticks, are kept, and only bytes 0
        /// to 7 come from a new ID. Children of one parent therefore share the parent's place in
        /// SQL Server ordering and differ only in the bytes compared last.
        /// </summary>
        public static Guid NewDBChildGuid(Guid parent)
        {
            var child = NewDBGuid().ToByteArray();
            var byteParent = parent.ToByteArray();
            byteParent[0] = child[0];
            byteParent[1] = child[1];
            byteParent[2] = child[2];
            byteParent[3] = child[3];
            byteParent[4] = child[4];
            byteParent[5] = child[5];
            byteParent[6] = child[6];
            byteParent[7] = child[7];
            return new Guid(byteParent);
        }

        /// <summary>
        /// A Guid passes through as it is. Anything else is parsed from its text, and a value that
        /// fails to parse gives Guid.Empty instead of an exception.
        /// </summary>
        public static Guid SafeGuid(object obj)
        {
            if (obj == null)
            {
                return Guid.Empty;
            }

            try
            {
                return obj is Guid guid ? guid : new Guid(obj.ToString() ?? string.Empty);
            }
            catch
            {
            }

            return Guid.Empty;
        }

        public static byte[] ImageToByteArray(Image value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            using var stream = new MemoryStream();
            // The image is encoded as PNG, whatever its source format.
            value.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }

        public static Image ByteArrayToImage(byte[] value)
        {
            // The stream is not disposed, because an image created with Image.FromStream needs its
            // stream for as long as the image is used.
            return value == null
                ? throw new ArgumentNullException(nameof(value))
                : Image.FromStream(new MemoryStream(value));
        }

        /// <summary>
        /// The smaller of the two scale ratios is applied to both sides, so the aspect ratio is
        /// kept and the result fits inside size. For example, 400x200 into 100x100 gives ratios
        /// 0.25 and 0.5, and the result is 100x50. Smaller sources are scaled up.
        /// </summary>
        public static Image ResizeImage(Image imgToResize, Size size)
        {
            if (imgToResize == null)
            {
                throw new ArgumentNullException(nameof(imgToResize));
            }

            var srcWidth = imgToResize.Width;
            var srcHeight = imgToResize.Height;
            var ratioWidth = (float)size.Width / srcWidth;
            var ratioHeight = (float)size.Height / srcHeight;
            var ratio = ratioHeight < ratioWidth ? ratioHeight : ratioWidth;
            // At least one pixel is kept, since truncation can give zero for a very thin image,
            // which the Bitmap constructor rejects.
            var dstWidth = Math.Max(1, (int)(srcWidth * ratio));
            var dstHeight = Math.Max(1, (int)(srcHeight * ratio));

            var bmp = new Bitmap(dstWidth, dstHeight);
            var graphicsHandler = Graphics.FromImage(bmp);
            graphicsHandler.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphicsHandler.DrawImage(imgToResize, 0, 0, dstWidth, dstHeight);
            graphicsHandler.Dispose();

            return bmp;
        }

        public static Image CropImage(Image img, Rectangle cropArea)
        {
            if (img == null)
            {
                throw new ArgumentNullException(nameof(img));
            }

            // The source is first copied into a Bitmap so any Image subclass can be cropped. The
            // temporary copy is disposed once the cloned area is returned.
            using var bmpImage = new Bitmap(img);
            return bmpImage.Clone(cropArea, bmpImage.PixelFormat);
        }

        #endregion

        #region Number Methods

        /// <summary>
        /// The text is first normalized by SafeNumber, so null and blank give 0; a fraction is cut
        /// off, and a value beyond the target type's range still throws.
        /// </summary>
        public static int SafeInt(object obj)
        {
            return (int)decimal.Parse(SafeNumber(obj), NumberStyles.Any, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Exponent text is kept by SafeNumber, so "1,5E+3" becomes "1.5E+3" and parses as 1500.
        /// </summary>
        public static double SafeDouble(object obj)
        {
            return double.Parse(SafeNumber(obj), NumberStyles.Any, CultureInfo.InvariantCulture);
        }

        public static float SafeFloat(object obj)
        {
            return float.Parse(SafeNumber(obj), NumberStyles.Any, CultureInfo.InvariantCulture);
        }

        public static long SafeLong(object obj)
        {
            return (long)decimal.Parse(SafeNumber(obj), NumberStyles.Any, CultureInfo.InvariantCulture);
        }

        public static decimal SafeDecimal(object obj)
        {
            return decimal.Parse(SafeNumber(obj), NumberStyles.Any, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each argument goes through SafeInt, so null or blank arguments add 0. LINQ's Sum for int
        /// and long uses checked arithmetic, so a total out of range throws.
        /// </summary>
        public static int AddInt(params object[] args)
        {
            return args.Sum(SafeInt);
        }

        public static double AddDouble(params object[] args)
        {
            return args.Sum(SafeDouble);
        }

        public static float AddFloat(params object[] args)
        {
            return args.Sum(SafeFloat);
        }

        public static long AddLong(params object[] args)
        {
            return args.Sum(SafeLong);
        }

        public static decimal AddDecimal(params object[] args)
        {
            return args.Sum(SafeDecimal);
        }

        /// <summary>
        /// This reverses a string while keeping each text element whole. srcIndex is the first
        /// position holding a mark or surrogate; the characters before it are single code units and
        /// are reversed one by one into the tail of the buffer. From srcIndex on, each text element
        /// is copied as a block, moving leftward. For example, "a" followed by a surrogate pair
        /// gives the pair first, still in its order, and then "a".
        /// </summary>
        private static string InternalStrReverse(string expression, int srcIndex, int length)
        {
            var buffer = new StringBuilder(length) { Length = length };
            var textElements = StringInfo.GetTextElementEnumerator(expression, srcIndex);
            if (!textElements.MoveNext())
            {
                return string.Empty;
            }

            for (int index = 0; index < srcIndex; index++)
            {
                // Character i of the simple prefix goes to position length-1-i, which is where a
                // plain reversal would put it.
                buffer[length - 1 - index] = expression[index];
            }

            int currpos = textElements.ElementIndex;
            int bufferend = length - srcIndex;
            while (bufferend > 0)
            {
                srcIndex = currpos;
                // The end of the current element is the start of the next one, or the string
                // length once there are no more elements.
                currpos = textElements.MoveNext() ? textElements.ElementIndex : length;

                // Copying from the element's last character down to its first, into a position
                // that moves left, keeps the element's own order inside the reversed output.
                for (int index = currpos - 1; index >= srcIndex; index--)
                {
                    buffer[bufferend - 1] = expression[index];
                    bufferend--;
                }
            }

            return buffer.ToString();
        }
        #endregion

        public static bool IsEmpty(object obj)
        {
            // Only null or empty text counts as empty; whitespace and objects whose text is
            // non-empty do not.
            return obj == null || string.IsNullOrEmpty(obj.ToString());
        }

        public static bool IsNotEmpty(object obj)
        {
            return !IsEmpty(obj);
        }

        public static bool IsEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotEmpty(string value)
        {
            return !IsEmpty(value);
        }

        public static bool IsNullOrWhiteSpace(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// True if any value is empty. AreEmpty needs all of them to be empty. With no values, this
        /// gives false and AreEmpty gives true.
        /// </summary>
        public static bool IsEmpty(params string[] values)
        {
            return values.Any(IsEmpty);
        }

        public static bool AreEmpty(params string[] values)
        {
            return values.All(IsEmpty);
        }

        /// <summary>
        /// True when at least one value is non-empty, whereas AreNotEmpty needs every value to be
        /// non-empty.
        /// </summary>
        public static bool IsNotEmpty(params string[] values)
        {
            return values.Any(IsNotEmpty);
        }

        public static bool AreNotEmpty(params string[] values)
        {
            return values.All(IsNotEmpty);
        }

        /// <summary>
        /// Only the last dot-separated part is incremented, after SafeInt normalizes it: "1.2.9"
        /// gives "1.2.10", and a single part "7" gives "8".
        /// </summary>
        public static string UpdateVersion(string value)
        {
            var parts = value.Split('.');
            var patch = SafeInt(parts[parts.Length - 1]) + 1;
            parts[parts.Length - 1] = SafeString(patch);
            return string.Join(".", parts);
        }

        /// <summary>
        /// The result is invariant-culture number text that always parses. Null, blank and
        /// digit-free text give "0".
        /// </summary>
        public static string SafeNumber(object obj)
        {
            if (obj == null)
            {
                return "0";
            }

            var negative = false;
            var numeric = SafeString(obj);
            if (string.IsNullOrWhiteSpace(numeric))
            {
                return "0";
            }
            // A minus sign counts only at the very start. OnlyNumeric removes it later, so it is
            // noted here and added back at the end.
            if (numeric.StartsWith("-"))
            {
                negative = true;
            }
            // An exponent such as "E-05" in "1E-05" is kept aside, because OnlyNumeric would strip
            // its letter and sign, and it is added again at the end.
            var exponent = Regex.Match(numeric, @"(?<=\d)[eE][+-]?\d+$").Value;
            numeric = numeric.Substring(0, numeric.Length - exponent.Length);

            // Whichever separator appears last is taken as the decimal point. "1.234,56" has its
            // dots dropped and its comma turned into a dot, giving "1234.56". "1,234.56" and text
            // with neither separator have their commas dropped.
            var positionComma = numeric.LastIndexOf(',');
            var positionDot = numeric.LastIndexOf('.');

            if (positionComma > positionDot)
            {
                numeric = numeric.Replace(".", "");
                numeric = numeric.Replace(",", ".");
            }
            else
            {
                numeric = numeric.Replace(",", "");
            }
            numeric = OnlyNumeric(numeric);
            // Anything from a second dot on is cut off, so "1.2.3" becomes "1.2".
            var firstDot = numeric.IndexOf('.');
            if (firstDot > 0 && numeric.Length > firstDot)
            {
                var secondDot = numeric.IndexOf('.', firstDot + 1);
                if (secondDot > 0)
                {
                    numeric = Left(numeric, secondDot);
                }
            }
            // Leading zeros are removed, and trailing zeros only after a dot, so "100" keeps its
            // zeros. A leading "0" is put back when needed: "-0.50" becomes ".50", then ".5", then
            // "0.5", and finally "-0.5".
            numeric = numeric.TrimStart('0');
            if (numeric.Contains("."))
            {
                numeric = numeric.TrimEnd('0');
            }
            numeric = numeric.TrimEnd('.');
            if (numeric.Length == 0 || numeric.StartsWith("."))
            {
                numeric = "0" + numeric;
            }

            if (negative)
            {
                numeric = "-" + numeric;
            }

            return numeric + exponent;
        }

        public static bool Compare(string value1, string value2, DsComparision comparision)
        {
            // Each case compares with the ordinal Compare below. An enum value not listed gives
            // false.
            return comparision switch
            {
                DsComparision.Equal => Compare(value1, value2) == 0,
                DsComparision.GreaterEqual => Compare(value1, value2) >= 0,
                DsComparision.LessEqual => Compare(value1, value2) <= 0,
                DsComparision.Less => Compare(value1, value2) < 0,
                DsComparision.Greater => Compare(value1, value2) > 0,
                DsComparision.NotEqual => Compare(value1, value2) != 0,
                _ => false,
            };
        }

        public static int Compare(string value1, string value2)
        {
            // Null is treated as an empty string, and characters are compared by code value, so
            // "B" sorts before "a".
            return string.Compare(SafeString(value1), SafeString(value2), StringComparison.Ordinal);
        }

        public static bool Equal(string value1, string value2)
        {
            return Compare(value1, value2) == 0;
        }

        public static bool NotEqual(string value1, string value2)
        {
            return Compare(value1, value2) != 0;
        }

        public static int CompareCi(string value1, string value2)
        {
            return string.Compare(SafeString(value1), SafeString(value2), StringComparison.OrdinalIgnoreCase);
        }

        public static bool EqualCi(string value1, string value2)
        {
            return CompareCi(value1, value2) == 0;
        }

        public static bool NotEqualCi(string value1, string value2)
        {
            return CompareCi(value1, value2) != 0;
        }

        public static byte[] SafeByteArray(object obj)
        {
            // Only a value whose exact runtime type is byte[] is returned. Anything else,
            // including null, gives an empty array.
            return obj?.GetType() == typeof(byte[]) ? (byte[])obj : Array.Empty<byte>();
        }

        public static string SafeString(object obj)
        {
            return obj switch
            {
                null => string.Empty,
                DateTime dateTime => dateTime.ToString("s"),
                _ => obj.ToString()
            };
        }

        /// <summary>
        /// This returns the text of the first argument whose text is not empty, or an empty string.
        /// With two arguments, the compiler picks this overload over the params one.
        /// </summary>
        public static string Either(object obj1, object obj2)
        {
            if (obj1 != null)
            {
                var value = obj1.ToString();
                if (IsNotEmpty(value))
                {
                    return value;
                }
            }

            if (obj2 != null)
            {
                var value = obj2.ToString();
                if (IsNotEmpty(value))
                {
                    return value;
                }
            }

            return string.Empty;
        }

        public static string Either(params object[] objects)
        {
            if (objects == null)
            {
                return string.Empty;
            }

            foreach (var o in objects)
            {
                if (o != null)
                {
                    var value = o.ToString();
                    if (value != string.Empty)
                    {
                        return value;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Zero is judged on the normalized decimal, so "0.00", blank and non-numeric text all give
        /// "". Any other value returns its original text, not the normalized number.
        /// </summary>
        public static string EmptyWhenZero(object number)
        {
            return SafeDecimal(number) == 0 ? string.Empty : SafeString(number);
        }


        #region Select & Separators

        /// <summary>
        /// Each flag selects the character at the same index in value. The first true flag wins, so
        /// ("ABC", false, true, true) gives "B", and a flag past the end of value gives "".
        /// </summary>
        public static string SelectFirst(string value, params bool[] args)
        {
            if (IsEmpty(value) || args == null || args.Length == 0)
            {
                return string.Empty;
            }

            for (var x = 0; x < args.Length; x++)
            {
                if (args[x])
                {
                    return x >= value.Length ? string.Empty : value[x].ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Exactly one true flag must point inside value. ("ABC", false, true, false) gives "B",
        /// while two true flags, or a true flag past the end, give "".
        /// </summary>
        public static string SelectSingle(string value, params bool[] args)
        {
            if (IsEmpty(value) || args == null || args.Length == 0)
            {
                return string.Empty;
            }

            var result = string.Empty;

            for (var x = 0; x < args.Length; x++)
            {
                if (args[x])
                {
                    if (x >= value.Length || IsNotEmpty(result))
                    {
                        // singular selection (> character length) or >1 OR-found
                        return string.Empty;
                    }

                    result = value[x].ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// The characters of every true flag are joined in order, so ("ABC", true, false, true)
        /// gives "AC". Reading stops at the first true flag past the end of value.
        /// </summary>
        public static string SelectMultiple(string value, params bool[] args)
        {
            if (IsEmpty(value) || args == null || args.Length == 0)
            {
                return string.Empty;
            }

            var result = string.Empty;

            for (var x = 0; x < args.Length; x++)
            {
                if (args[x])
                {
                    if (x >= value.Length)
                    {
                        break;
                    }

                    result += value[x].ToString();
                }
            }

            return result;
        }

        public static PropertyValue SplitAfterFirst(string source, string delimiter)
        {
            Assert.IsNotNull(source);
            Assert.IsNotNull(delimiter);
            // Only the first occurrence splits, so "a=b=c" with "=" gives "a" and "b=c". Without a
            // match, all of source becomes the property and the value is empty.
            var delimiterIndex = source.IndexOf(delimiter, StringComparison.Ordinal);
            if (delimiterIndex == -1)
            {
                return new PropertyValue(source, string.Empty);
            }
            var left = source.Substring(0, delimiterIndex);
            var right = source.Substring(delimiterIndex + delimiter.Length);
            return new PropertyValue(left, right);
        }
        #endregion

        public static string WordsWithSpaces(params object[] objects)
        {
            Assert.IsNotNull(objects);
            return string.Empty.SeparatorAdd(objects, " ", true);
        }

        public static string WordsWithSpaces(System.Collections.Generic.List<object> objects)
        {
            Assert.IsNotNull(objects);
            return string.Empty.SeparatorAdd(objects, " ", true);
        }

        /// <summary>
        /// A space is added before an uppercase letter that follows a lowercase one, and before a
        /// run of digits. A letter right after digits is uppercased and starts a new word. Other
        /// characters are dropped and do not change the state. For example, "myHTTPValue2go" gives
        /// "my HTTPValue 2 Go", and a leading digit gives a leading space.
        /// </summary>
        public static string PascalWordsWithSpaces(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }

            string text = obj.ToString() ?? string.Empty;

            var result = new StringBuilder();

            string lastType = "";

            foreach (char value in text)
            {
                var lower = (value >= 'a' && value <= 'z');
                var upper = (value >= 'A' && value <= 'Z');
                var digit = (value >= '0' && value <= '9');

                if (lower)
                {
                    if (lastType == "Number")
                    {
                        result.Append(" ");
                        result.Append(value.ToString().ToUpper());
                        lastType = "Upper";
                    }
                    else
                    {
                        result.Append(value);
                        lastType = "Lower";
                    }
                }
                else if (upper)
                {
                    if (lastType == "Lower")
                    {
                        result.Append(" ");
                    }
                    result.Append(value);
                    lastType = "Upper";
                }
                else if (digit)
                {
                    if (lastType != "Number")
                    {
                        result.Append(" ");
                    }
                    result.Append(value);
                    lastType = "Number";
                }
            }

            return result.ToString();
        }

        public static string Quoted(object value)
        {
            return Embraced(value, '\'');
        }

        public static string DQuoted(object value)
        {
            return Embraced(value, '"');
        }

        public static string Embraced(object value)
        {
            return Embraced(value, '<');
        }

        public static string Embraced(object obj, char code)
        {
            Assert.IsNotNull(code);
            var textvalue = obj == null ? string.Empty : obj.ToString();
            // The four opening brackets get their matching closer, and any other character wraps
            // both sides, so Quoted gives 'x' and Embraced(value) gives <x>.
            char endcode = code switch
            {
                '(' => ')',
                '{' => '}',
                '[' => ']',
                '<' => '>',
                _ => code
            };
            return $"{code}{textvalue}{endcode}";
        }

        public static bool HasOnlyCharactersIn(string value, string allowed)
        {
            // The check is per character against allowed, so an empty value gives true.
            return value.All(t => allowed.IndexOf(t) >= 0);
        }

        public static string Reverse(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }

            var expression = obj.ToString();
            int length = expression.Length;
            if (length == 0)
            {
                return string.Empty;
            }
            // A string with no marks or surrogates is reversed as a plain character array. At the
            // first mark or surrogate, the work passes to InternalStrReverse from that index.
            for (int k = 0; k < length; k++)
            {
                var charcategory = char.GetUnicodeCategory(expression[k]);
                switch (charcategory)
                {
                    case UnicodeCategory.NonSpacingMark:
                    case UnicodeCategory.SpacingCombiningMark:
                    case UnicodeCategory.EnclosingMark:
                    case UnicodeCategory.Surrogate:
                        {
                            return InternalStrReverse(expression, k, length);
                        }
                }
            }

            var arr = expression.ToCharArray();
            Array.Reverse(arr);
            return new string(arr);
        }

        public static string Left(object obj, int length, char filler)
        {
            var result = Left(obj, length);
            // Shorter text is padded on the right, so ("ab", 4, '*') gives "ab**". Longer text is
            // cut to length.
            return result.Length < length ? result + Fill(filler, length - result.Length) : result;
        }

        public static string Left(object obj, int length)
        {
            Assert.IsNotNull(obj);
            Assert.IsTrue(length > 0, "Length must be greater than zero");
            string value = SafeString(obj);
            if (value.Length == 0)
            {
                return "";
            }

            // Text no longer than length is returned whole, so the result can be shorter than
            // length.
            return length < value.Length ? value.Substring(0, length) : value;
        }

        /// <summary>
        /// The text of obj is repeated count times, so ("ab", 3) gives "ababab".
        /// </summary>
        public static string Fill(object obj, int count)
        {
            Assert.IsTrue(count > 0, "Count must be greater than zero");
            Assert.IsNotNull(obj);

            var result = new StringBuilder();
            for (var i = 0; i < count; i++)
            {
                result.Append(obj);
            }

            return result.ToString();
        }

        public static string Right(object obj, int length, char filler)
        {
            var result = Right(obj, length);
            // Shorter text is padded on the left, so ("ab", 4, '0') gives "00ab". Longer text
            // keeps its last length characters.
            return result.Length < length ? Fill(filler, length - result.Length) + result : result;
        }

        public static string Right(object obj, int length)
        {
            Assert.IsNotNull(obj);
            Assert.IsTrue(length > 0, "Length must be greater than zero");
            string value = SafeString(obj);
            if (value.Length == 0)
            {
                return "";
            }

            return length < value.Length ? value.Substring(value.Length - length, length) : value;
        }

        /// <summary>
        /// Converts characters with an accent or diacritic (or otherwise) into an equivalent character without.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string TextCorrection(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }

            var expression = obj.ToString();

            var result = new StringBuilder();

            for (var x = 0; x < expression.Length; x++)
            {
                var c = expression[x].ToString();
                // The two strings are parallel: a character found at some index in the first
                // string is replaced by the character at the same index in the second. The search
                // is ordinal, and characters not listed are copied unchanged.
                var position = @"¢£¥ª²³µ¹ºÀÁÂÃÄÅÆÇÈÉÊËÌÍÎÏÐÑÒÓÔÕÖ×ØÙÚÛÜÝÞßàáâãäåæçèéêëìíîïðñòóôõöøùúûüýþ".IndexOf(c, StringComparison.Ordinal);
                if (position >= 0)
                {
                    result.Append(@"cFYa23u1oAAAAAAACEEEEIIIIDNOOOOOx0UUUUYpBaaaaaaaceeeeiiiionooooo0uuuuyp"[position]);
                }
                else
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns only 0-9 and .,
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string OnlyNumeric(object obj)
        {
            // The minus sign, spaces and exponent letters are removed too, which is why SafeNumber
            // records the sign and exponent before calling this.
            return obj == null ? string.Empty : OnlyNumericChrs(obj);
        }

        /// <summary>
        /// Returns only capital A-Z and 0-9
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string OnlyAtoZ(object obj)
        {
            // Lowercase letters are kept as capitals, and accented letters are first mapped by
            // TextCorrection, so they can survive as plain capitals.
            return obj == null ? string.Empty : OnlyAtoZChrs(obj);
        }

        /// <summary>
        /// Returns only capital A-Z, a-z, 0-9, "-", "_" and space
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string OnlyAscii(object obj)
        {
            return obj == null ? string.Empty : OnlyAsciiChrs(obj);
        }

        #region private methods

        private static string OnlyNumericChrs(object obj)
        {
            var expression = obj.ToString();
            var result = new StringBuilder();
            foreach (char c in expression)
            {
                var isValid = "0123456789,.".Contains(c);
                if (isValid)
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        private static string OnlyAtoZChrs(object obj)
        {
            var expression = obj.ToString();
            var result = new StringBuilder();
            foreach (char c in expression)
            {
                // Uppercasing and then TextCorrection run before the test. Each maps one character
                // to one character, so the Contains check always tests a single character.
                var value = c.ToString().ToUpper();
                value = TextCorrection(value);
                if ("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789".Contains(value))
                {
                    result.Append(value);
                }
            }

            return result.ToString();
        }

        private static string OnlyAsciiChrs(object obj)
        {
            var expression = obj.ToString();
            var result = new StringBuilder();
            foreach (char c in expression)
            {
                var value = c.ToString();
                // Unlike OnlyAtoZChrs, case is kept, and spaces, "-" and "_" are allowed.
                value = TextCorrection(value);
                if ("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_-0123456789 ".Contains(value))
                {
                    result.Append(value);
                }
            }

            return result.ToString();
        }

        #endregion
    }
}
