/*
 * xUnit tests for the General helpers and their neighbours: loose parsing of numbers, booleans,
 * dates and guids, cutting and padding strings, the Testing guards, DebugWrite formatting, version
 * and language helpers, sequential database guids, image conversion, hex IPv4 conversion and
 * PropertyValue splitting. The Testing Assert is aliased as Check so that it does not clash with
 * xUnit's Assert in the same test. The tests check return values only and share no state.
 */
using System;
using System.Drawing;
using ValraLin.FrameWork.DebugMessages;
using ValraLin.FrameWork.Exceptions;
using ValraLin.FrameWork.Extensions;
using Xunit;
using Check = ValraLin.FrameWork.Testing.Assert;

namespace ValraLin.FrameWork.Tests
{
    public class GeneralTests
    {
        [Fact]
        public void SafeConversions_ParseLooseInput()
        {
            Assert.Equal(42, General.SafeInt("42"));
            Assert.Equal(0, General.SafeInt(null));
            // Comma and dot are both accepted as the decimal separator.
            Assert.Equal(2.5, General.SafeDouble("2,5"));
            Assert.Equal(1.5f, General.SafeFloat("1.5"));
            // Thousand dots combined with a decimal comma parse, so 1.234.567,00 becomes 1234567,
            // and the currency prefix before 12,30 is ignored.
            Assert.Equal(1234567L, General.SafeLong("1.234.567,00"));
            Assert.Equal(12.3m, General.SafeDecimal("EUR 12,30"));
            Assert.Equal(1E-05, General.SafeDouble(1E-05));
            // The double 1.5 gives 1, so the fraction is truncated, not rounded.
            Assert.Equal(1, General.SafeInt(1.5));
            Assert.Equal("x", General.SafeString("x"));
            Assert.Equal("2024-05-01T10:00:00", General.SafeString(new DateTime(2024, 5, 1, 10, 0, 0)));
            Assert.Equal(new byte[] { 1 }, General.SafeByteArray(new byte[] { 1 }));
            // Anything that is not a byte array yields an empty array rather than null.
            Assert.Empty(General.SafeByteArray("x"));
            Assert.Equal(new DateTime(2024, 1, 2), General.SafeDateTime("2024-01-02"));
            // Null gives DateTime.MinValue but blank text gives DateTime.MaxValue, so the two
            // empty cases can be told apart.
            Assert.Equal(DateTime.MinValue, General.SafeDateTime(null));
            Assert.Equal(DateTime.MaxValue, General.SafeDateTime(" "));
            Assert.Equal(new DateTime(2024, 12, 31), General.SafeDutchDate("31-12-2024"));
            var guid = Guid.NewGuid();
            Assert.Equal(guid, General.SafeGuid(guid.ToString()));
            Assert.Equal(Guid.Empty, General.SafeGuid("bad"));
            // Null is skipped and mixed inputs are summed: 1 + 2 + 3.0 = 6.
            Assert.Equal(6, General.AddInt(1, "2", null, 3.0));
            Assert.Equal(0.75, General.AddDouble(0.5, "0,25"));
            Assert.Equal(3f, General.AddFloat("1,5", 1.5f));
            Assert.Equal(5L, General.AddLong(2L, "3"));
            Assert.Equal(1.1m, General.AddDecimal("1", "0.1"));
            // The arguments are value, minimum and maximum: 5 is capped at 3, -5 is raised to 1,
            // and MinValue is raised to SqlMinDate.
            Assert.Equal(3, General.MinMax(5, 1, 3));
            Assert.Equal(1L, General.MinMax(-5L, 1L, 3L));
            Assert.Equal(General.SqlMinDate, General.MinMax(DateTime.MinValue, General.SqlMinDate, DateTime.MaxValue));
            // The number in the name acts as a mask whose bits must all be set: 7 holds both bits
            // of 3, while 1 lacks the 2 bit.
            Assert.True(General.IsBit3(7));
            Assert.False(General.IsBit3(1));
            Assert.True(General.IsBit1(1) && General.IsBit2(2) && General.IsBit4(4) && General.IsBit(12, 8));
        }

        [Fact]
        public void SafeBooleanAndSafeNumber_FollowTheirRules()
        {
            // Each value is passed as the failure message, so a failing item is named in the
            // output.
            foreach (var yes in new object[] { "1", "Y", "yes", "w", "Waar", "j", "JA", "t", "true", 1, true })
                Assert.True(General.SafeBoolean(yes), yes.ToString());
            foreach (var no in new object[] { null, "0", "no", "nee", "", false })
                Assert.False(General.SafeBoolean(no));

            // Both 1.234,50 and 1,234.50 give 1234.5, and 1.2.3 keeps only 1.2. Leading and
            // trailing zeros are dropped, and blank, null or non-numeric text gives 0.
            Assert.Equal("1234.5", General.SafeNumber("1.234,50"));
            Assert.Equal("1234.5", General.SafeNumber("1,234.50"));
            Assert.Equal("-0.5", General.SafeNumber("-0,50"));
            Assert.Equal("1.2", General.SafeNumber("1.2.3"));
            Assert.Equal("100", General.SafeNumber("0100.00"));
            Assert.Equal("0", General.SafeNumber(" "));
            Assert.Equal("0", General.SafeNumber(null));
            Assert.Equal("0", General.SafeNumber("abc"));
        }

        [Fact]
        public void StringHelpers_CutPadSelectAndCompare()
        {
            Assert.Equal("cba", General.Reverse("abc"));
            // The emoji's surrogate pair is kept together instead of having its two chars swapped.
            Assert.Equal("b\U0001F600a", General.Reverse("a\U0001F600b"));
            Assert.Equal("Cafe Creme", General.TextCorrection("Café Crème"));
            Assert.Equal("1,2.3", General.OnlyNumeric("a1,2.3b"));
            // Both fold é to e. OnlyAtoZ then upper-cases the text and drops the dash but keeps
            // the digit, while OnlyAscii keeps _, - and spaces and drops the !.
            Assert.Equal("ABE1", General.OnlyAtoZ("ab-é1"));
            Assert.Equal("a_b-e 1", General.OnlyAscii("a_b-é 1!"));
            // Words split before each capital and between letters and digits, and the lone
            // trailing x is upper-cased.
            Assert.Equal("order Line 2 X", General.PascalWordsWithSpaces("orderLine2x"));
            Assert.Equal("a b c", General.WordsWithSpaces(" a ", "b", "c "));
            Assert.Equal("'x' \"x\" <x> (x) |x|",
                General.WordsWithSpaces(General.Quoted("x"), General.DQuoted("x"), General.Embraced("x"), General.Embraced("x", '('), General.Embraced("x", '|')));
            // The flags pick characters by position. SelectSingle gives empty text when more than
            // one is picked, and SelectMultiple ignores flags past the end of the text.
            Assert.Equal("b", General.SelectFirst("abc", false, true, true));
            Assert.Equal("", General.SelectSingle("abc", false, true, true));
            Assert.Equal("b", General.SelectSingle("abc", false, true));
            Assert.Equal("ac", General.SelectMultiple("abc", true, false, true, false, true));
            // Only the first = splits, so b=c stays in Value; without a separator the whole text
            // is the Property and the Value is empty.
            var split = General.SplitAfterFirst("a=b=c", "=");
            Assert.Equal("a|b=c", split.Property + "|" + split.Value);
            Assert.Equal("x|", General.SplitAfterFirst("x", "=").Property + "|" + General.SplitAfterFirst("x", "=").Value);
            Assert.Equal("b", General.Either(null, "b"));
            Assert.Equal("c", General.Either("", null, "c"));
            // Only an exact zero is blanked, so 0,5 is kept.
            Assert.Equal("", General.EmptyWhenZero("0"));
            Assert.Equal("5", General.EmptyWhenZero(5));
            Assert.Equal("0,5", General.EmptyWhenZero("0,5"));
            Assert.True(General.Compare("a", "b", DsComparision.Less));
            Assert.False(General.Compare("a", "b", DsComparision.GreaterEqual));
            // Null and empty count as equal, and the plain comparisons are case-sensitive while
            // the Ci variants are not.
            Assert.True(General.Equal(null, "") && General.NotEqual("a", "A"));
            Assert.True(General.EqualCi("a", "A") && General.NotEqualCi("a", "b") && General.CompareCi("B", "a") > 0);
            Assert.True(General.HasOnlyCharactersIn("abba", "ab"));
            Assert.False(General.HasOnlyCharactersIn("abc", "ab"));
            // With several values IsEmpty and IsNotEmpty succeed when any one value matches, while
            // AreNotEmpty fails as soon as one value is empty.
            Assert.True(General.IsEmpty((string)null) && General.IsNotEmpty(1) && General.IsEmpty("a", ""));
            Assert.True(General.AreEmpty("", null) && General.IsNotEmpty("", "a"));
            Assert.False(General.AreNotEmpty("a", ""));
            Assert.True(General.IsNullOrWhiteSpace(" \t"));
            // The last part is incremented as a number, so 9 becomes 10 with no carry into the
            // middle part.
            Assert.Equal("1.2.10", General.UpdateVersion("1.2.9"));
        }

        [Fact]
        public void LeftRightAndFill_PadOnlyShortText()
        {
            Assert.Equal("ab", General.Left("abc", 2));
            // Without a fill character short text comes back unpadded; with one it is padded on
            // the right to the length, and longer text is cut either way.
            Assert.Equal("ab", General.Left("ab", 4));
            Assert.Equal("ab**", General.Left("ab", 4, '*'));
            Assert.Equal("abcd", General.Left("abcd", 4, '*'));
            Assert.Equal("abcd", General.Left("abcdef", 4, '*'));
            Assert.Equal("bc", General.Right("abc", 2));
            // Right pads on the left and cuts from the start, so 7 becomes 007 and abcdef becomes
            // def.
            Assert.Equal("007", General.Right(7, 3, '0'));
            Assert.Equal("abc", General.Right("abc", 3, '0'));
            Assert.Equal("def", General.Right("abcdef", 3, '0'));
            Assert.Equal("abab", General.Fill("ab", 2));
            // A zero length, null text and a zero repeat count all throw AssertFailedException.
            Assert.Throws<AssertFailedException>(() => General.Left("abc", 0));
            Assert.Throws<AssertFailedException>(() => General.Right(null, 2));
            Assert.Throws<AssertFailedException>(() => General.Fill("x", 0));
        }

        [Fact]
        public void Assert_ThrowsAssertFailedExceptionOnEachFailure()
        {
            Check.IsNotNull(1);
            Check.IsNotEmpty("a");
            Check.IsTrue(true, "never");
            Assert.Throws<AssertFailedException>(() => Check.IsNotNull(null));
            Assert.Throws<AssertFailedException>(() => Check.IsNotEmpty(""));
            Assert.Throws<AssertFailedException>(() => Check.IsNotEmpty(null));
            // The message passed to IsTrue must appear in the exception text.
            Assert.Contains("why", Assert.Throws<AssertFailedException>(() => Check.IsTrue(false, "why")).Message);
        }

        [Fact]
        public void DebugWrite_FormatsMessagesWithTheExceptionChain()
        {
            Assert.Equal("Information: i", DebugWrite.Information("i"));
            Assert.Equal("Warning: w", DebugWrite.Warning("w"));
            Assert.Equal("Error: e", DebugWrite.Error("e"));
            // With an exception the text lists the outer exception before the inner one.
            var text = DebugWrite.Error("m", new Exception("outer", new Exception("inner")));
            Assert.StartsWith("Error: m", text);
            Assert.True(text.IndexOf("outer") < text.IndexOf("inner"));
        }

        [Fact]
        public void DatesVersionsAndLanguages()
        {
            // Null and dates before 1900 become 1 Jan 1900, while later dates pass unchanged.
            Assert.Equal(new DateTime(1900, 1, 1), General.SafeDatePicker(null));
            Assert.Equal(new DateTime(1900, 1, 1), General.SafeDatePicker(new DateTime(1800, 5, 5)));
            Assert.Equal(new DateTime(2000, 5, 5), General.SafeDatePicker(new DateTime(2000, 5, 5)));
            Assert.Equal(new DateTime(1753, 1, 1), General.SqlMinDate);
            // The two minimum dates become empty text, and other dates are written as ISO text
            // that keeps the UTC Z.
            Assert.Equal("", General.EmptyWhenMinDate(DateTime.MinValue));
            Assert.Equal("", General.EmptyWhenSqlMinDate(General.SqlMinDate));
            var utc = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc);
            Assert.Equal("2024-05-01T10:00:00Z", General.EmptyWhenMinDate(utc));
            Assert.Equal("2024-05-01T10:00:00Z", General.EmptyWhenSqlMinDate(utc));
            Assert.True(General.IsNullOrMinValue(null) && General.IsNullOrMinValue(DateTime.MinValue));
            Assert.False(General.IsNullOrMinValue(utc));
            // The first two parts pass through, and the last two are rewritten to five and four
            // digits.
            Assert.Equal("1.2.40822.1200", General.FormattedAssemblyVersion(new Version(1, 2, 9000, 21600)));
            Assert.Equal("1.0.00101.0000", General.FormattedAssemblyVersion());

            // Several input forms map to an upper-case two-letter code; empty text gives -- and an
            // unknown value throws with the input shown in brackets.
            Assert.Equal("NL", General.SafeLanguage("nl-BE"));
            Assert.Equal("BE", General.SafeLanguage("b"));
            Assert.Equal("EN", General.SafeLanguage("US"));
            Assert.Equal("NL", General.SafeLanguage("31"));
            Assert.Equal("--", General.SafeLanguage(""));
            Assert.Contains("[xx]", Assert.Throws<Exception>(() => General.SafeLanguage("xx")).Message);
        }

        [Fact]
        public void Guids_CheckOrderAndConvert()
        {
            Assert.False(General.IsGuid("not a guid"));
            Assert.True(General.IsGuid(Guid.NewGuid().ToString()));
            Assert.True(General.IsEmpty((Guid?)null) && General.IsEmpty((Guid?)Guid.Empty));
            Assert.True(General.IsNotEmpty((Guid?)Guid.NewGuid()));

            // SqlGuid compares the last bytes first, and the later guid must sort higher, so the
            // sleep makes sure the clock has moved on.
            var parent = General.NewDBGuid();
            System.Threading.Thread.Sleep(2);
            var later = General.NewDBGuid().ToByteArray();
            var tail = parent.ToByteArray();
            Assert.True(new System.Data.SqlTypes.SqlGuid(later).CompareTo(new System.Data.SqlTypes.SqlGuid(tail)) > 0);
            // A child keeps the parent's last eight bytes and gets new first eight bytes.
            var child = General.NewDBChildGuid(parent).ToByteArray();
            Assert.Equal(Convert.ToBase64String(tail, 8, 8), Convert.ToBase64String(child, 8, 8));
            Assert.NotEqual(Convert.ToBase64String(tail, 0, 8), Convert.ToBase64String(child, 0, 8));

            // The number's decimal digits fill the end of an otherwise zero guid, and AsInteger
            // and AsLong read them back.
            Assert.Equal("00000000-0000-0000-0000-000000000042", 42.AsGuid().ToString());
            Assert.Equal(42, 42.AsGuid().AsInteger());
            Assert.Equal(12345678901L, 12345678901L.AsGuid().AsLong());
        }

        [Fact]
        public void Images_RoundTripResizeAndCrop()
        {
            using (var bmp = new Bitmap(400, 200))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.Clear(Color.Red);
                var back = (Bitmap)General.ByteArrayToImage(General.ImageToByteArray(bmp));
                Assert.Equal(new Size(400, 200), back.Size);
                Assert.Equal(Color.Red.ToArgb(), back.GetPixel(10, 10).ToArgb());
                // Resizing into 100x100 keeps the 2:1 aspect ratio and gives 100x50, while
                // cropping returns exactly the rectangle's size.
                Assert.Equal(new Size(100, 50), General.ResizeImage(bmp, new Size(100, 100)).Size);
                Assert.Equal(new Size(50, 20), General.CropImage(bmp, new Rectangle(10, 10, 50, 20)).Size);
            }
            // Null input throws ArgumentNullException here, not the Testing guards'
            // AssertFailedException.
            Assert.Throws<ArgumentNullException>(() => General.ImageToByteArray(null));
            Assert.Throws<ArgumentNullException>(() => General.ByteArrayToImage(null));
        }

        [Fact]
        public void Networking_ConvertsBetweenHexAndIpv4()
        {
            // Short hex is left-padded to eight digits, so A0001 reads as 00 0A 00 01, and blank
            // text gives 0.0.0.0.
            Assert.Equal("192.168.1.1", Networking.HexToIPV4("C0A80101"));
            Assert.Equal("0.10.0.1", Networking.HexToIPV4("A0001"));
            Assert.Equal("0.0.0.0", Networking.HexToIPV4(" "));
            // An octet over 255 is capped at FF, an address with fewer than four parts gives eight
            // zeros, and empty text stays empty.
            Assert.Equal("C0A801FF", Networking.IPV4ToHex("192.168.1.300"));
            Assert.Equal("10.0.0.255", Networking.HexToIPV4(Networking.IPV4ToHex("10.0.0.255")));
            Assert.Equal("00000000", Networking.IPV4ToHex("1.2.3"));
            Assert.Equal("", Networking.IPV4ToHex(""));
        }

        [Fact]
        public void PropertyValue_SplitsKeyValueText()
        {
            var pair = new PropertyValue("a=b=c");
            Assert.Equal("a|b=c", pair.Property + "|" + pair.Value);
            pair = new PropertyValue("k:v", ':');
            Assert.Equal("k|v", pair.Property + "|" + pair.Value);
            // The pair keeps ':' as its separator, so =x contains no separator and becomes the
            // Property in full.
            pair.Set("=x");
            Assert.Equal("=x|", pair.Property + "|" + pair.Value);
            pair.Set("p", "q");
            var list = new PropertyValueList { pair, new PropertyValue("r", "s") };
            Assert.Equal("p=q;r=s", string.Join(";", list.ConvertAll(p => p.Property + "=" + p.Value)));
        }
    }
}
