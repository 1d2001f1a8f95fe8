/*
 * String helpers. SeparatorAdd builds delimited lists; its array and list overloads add each
 * element in turn. ContainsCi matches case-insensitively by lowercasing. ToArgs splits a
 * command-line-like string into tokens while honouring a quote character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ValraLin.FrameWork.Testing;

namespace ValraLin.FrameWork.Extensions
{
    public static class StringExtensions
    {
        public static string CommaAdd(this string bron, string value)
        {
            return SeparatorAdd(bron, value, ",");
        }

        public static string CommaAdd(this string bron, int value)
        {
            return SeparatorAdd(bron, value, ",");
        }

        public static string Right(this string source, int length)
        {
            return General.Right(source, length);
        }

        /// <summary>
        /// The separator is put in only when bron is not empty. Example: "a".SeparatorAdd("b")
        /// gives "a,b", and "".SeparatorAdd("b") gives "b".
        /// </summary>
        public static string SeparatorAdd(this string bron, object obj, string separator = ",", bool trimmed = false, bool fixLastSeparator = false)
        {
            var strObj = General.SafeString(obj);
            if (trimmed)
                strObj = strObj.Trim();

            // Only the last character is dropped. Example: "x," with the default separator becomes
            // "x" before it is appended.
            if (fixLastSeparator && strObj.EndsWith(separator))
                strObj = General.Left(strObj, strObj.Length - 1);

            if (bron.Length > 0)
            {
                bron += separator;
            }
            bron += strObj;
            return bron;
        }

        public static string SeparatorAdd(this string bron, object[] objects, string separator = ",", bool trimmed = false)
        {
            Assert.IsNotNull(objects);

            foreach (var obj in objects)
            {
                // Each element is appended with fixLastSeparator off; an element whose string form
                // is empty still adds a separator when bron is not empty.
                bron = SeparatorAdd(bron, obj, separator, trimmed, false);
            }

            return bron;
        }

        public static string SeparatorAdd(this string bron, List<object> objects, string separator = ",", bool trimmed = false)
        {
            Assert.IsNotNull(objects);

            foreach (var o in objects)
            {
                bron = SeparatorAdd(bron, o, separator, trimmed);
            }

            return bron;
        }

        public static bool ContainsCi(this string source, string value)
        {
            Assert.IsNotEmpty(value);

            // Both sides are lowercased with the current culture before the substring test.
            return source.ToLower().Contains(value.ToLower());
        }

        public static bool ContainsCi(this string source, string[] values)
        {
            Assert.IsNotNull(values);

            // True when any value matches; an empty array gives false, and each value must pass
            // the inner IsNotEmpty assert.
            return values.Any(source.ContainsCi);
        }

        /// <summary>
        /// Splits on the delimiter only outside quoted text. Example: copy "my file" b gives copy,
        /// my file and b; the quote characters themselves are dropped.
        /// </summary>
        public static IEnumerable<string> ToArgs(this string line, char delimiter = ' ', char textQualifier = '\"')
        {
            if (General.IsEmpty(line))
                yield break;

            bool inText = false;
            StringBuilder sb = new StringBuilder();
            foreach (var ch in line)
            {
                if (ch == textQualifier)
                    inText = !inText;
                else if (ch == delimiter && !inText)
                {
                    // Tokens that are empty or only whitespace, such as those between doubled
                    // delimiters, are not yielded; other tokens are yielded untrimmed.
                    if (sb.ToString().Trim().Length > 0)
                    {
                        yield return sb.ToString();
                    }
                    // Resetting the length reuses the builder for the next token.
                    sb.Length = 0;
                }
                else
                    sb.Append(ch);
            }
            // Yields the last token, which has no delimiter after it; an unclosed quote leaves the
            // rest of the line in this one token.
            if (sb.ToString().Trim().Length > 0)
            {
                yield return sb.ToString();
            }

        }
    }
}
