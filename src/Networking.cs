/*
 * Converts between an IPv4 address in dotted form and as eight hex digits, two per octet, in the
 * same order. Both directions use General helpers for padding and clamping.
 */
using System;
using System.Globalization;

namespace ValraLin.FrameWork
{
    public static class Networking
    {
        public static string HexToIPV4(string hexvalue)
        {
            if (string.IsNullOrWhiteSpace(hexvalue))
            {
                return "0.0.0.0";
            }
            // Input is padded on the left with zeros, or cut to its last eight characters, so
            // "A0A0001" becomes "0A0A0001", which gives 10.10.0.1.
            var value = General.Right(hexvalue, 8, '0');
            var ipa = int.Parse(value.Substring(0, 2), NumberStyles.HexNumber);
            var ipb = int.Parse(value.Substring(2, 2), NumberStyles.HexNumber);
            var ipc = int.Parse(value.Substring(4, 2), NumberStyles.HexNumber);
            var ipd = int.Parse(value.Substring(6, 2), NumberStyles.HexNumber);
            return $"{ipa}.{ipb}.{ipc}.{ipd}";
        }

        public static string IPV4ToHex(string ipvalue)
        {
            if (string.IsNullOrWhiteSpace(ipvalue))
            {
                return string.Empty;
            }
            var parts = ipvalue.Split('.');
            if (parts.Length != 4)
            {
                // Text without exactly four dot-separated parts gives all zeros, while blank text
                // gives an empty string.
                return "00000000";
            }
            var ipa1 = General.MinMax(int.Parse(parts[0]), 0, 255);
            var ipa2 = General.MinMax(int.Parse(parts[1]), 0, 255);
            var ipa3 = General.MinMax(int.Parse(parts[2]), 0, 255);
            var ipa4 = General.MinMax(int.Parse(parts[3]), 0, 255);
            return $"{ipa1:X2}{ipa2:X2}{ipa3:X2}{ipa4:X2}";
        }
    }
}
