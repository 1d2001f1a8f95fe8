/*
 * Converts between Guids and numbers by treating the 32 digit characters of a Guid as a number
 * string and back.
 */
using System;

namespace ValraLin.FrameWork.Extensions
{
    public static class GuidExtensions
    {
        public static int AsInteger(this Guid value)
        {
            // The hyphens are removed so the Guid's hex digits form one string for
            // General.SafeInt; the result depends on that converter.
            var s = General.SafeString(value).Replace("-", "");
            return General.SafeInt(s);
        }

        public static long AsLong(this Guid value)
        {
            var s = General.SafeString(value).Replace("-", "");
            return General.SafeLong(s);
        }

        public static Guid AsGuid(this int value)
        {
            // Pads the decimal digits with zeros to 32 characters. Example: 42 becomes thirty
            // zeros then "42", giving Guid 00000000-0000-0000-0000-000000000042.
            return AsGuid($"{new string('0', 32)}{value}".Right(32));
        }

        public static Guid AsGuid(this long value)
        {
            return AsGuid($"{new string('0', 32)}{value}".Right(32));
        }

        /// <summary>
        /// Needs at least 32 characters; it cuts them into the 8-4-4-4-12 groups of the Guid text
        /// form.
        /// </summary>
        static Guid AsGuid(this string value)
        {
            return new Guid(value.Substring(0, 8) + "-" +
                            value.Substring(8, 4) + "-" +
                            value.Substring(12, 4) + "-" +
                            value.Substring(16, 4) + "-" +
                            value.Substring(20, 12));
        }
    }
}
