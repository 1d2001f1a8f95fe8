/*
 * Returns the last segment of a type's namespace, for example "A.B.C" gives "C", or null when the
 * type has no namespace.
 */
using System;
using System.Linq;

namespace ValraLin.FrameWork.Extensions
{

    public static class NameSpaceExtensions
    {
        public static string NameSpaceLastName(this Type value)
        {
            var str = value.Namespace;
            return str?.Split('.').Last();
        }
    }
}
