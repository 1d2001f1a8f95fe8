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
            var value = General.Right(hexvalue, 8, '0');
            var ipa = int.Parse(value.Substring(0, 2), NumberStyles.HexNumber);
            var ipb = int.Parse(value.Substring(2, 2), NumberStyles.HexNumber);
            var ipc = int.Parse(value.Substring(4, 2), NumberStyles.HexNumber);
            var ipd = int.Parse(value.Substring(6, 2), NumberStyles.HexNumber);
            var result = $"{ipa}.{ipb}.{ipc}.{ipd}";
            return result;
        }

        public static string IPV4ToHex(string ipvalue)
        {
            if (string.IsNullOrWhiteSpace(ipvalue))
            {
                return string.Empty;
            }
            var ipa = ipvalue.Split('.');
            if (ipa.Length != 4)
            {
                return "00000000";
            }
            // Each part is clamped to 0-255, but text that is not a number still throws.
            var ipa1 = General.MinMax(int.Parse(ipa[0]), 0, 255);
            var ipa2 = General.MinMax(int.Parse(ipa[1]), 0, 255);
            var ipa3 = General.MinMax(int.Parse(ipa[2]), 0, 255);
            var ipa4 = General.MinMax(int.Parse(ipa[3]), 0, 255);
            var result = $"{ipa1:X2}{ipa2:X2}{ipa3:X2}{ipa4:X2}";
            return result;
        }
    }
}
