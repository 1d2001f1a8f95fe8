/*
 * Shared System.Text.Json option sets, both with case-insensitive property names.
 */
using System.Text.Json;

namespace ValraLin.FrameWork
{
    public partial class Serializer
    {
    public static class JsonOptions
    {
        /// <summary>
        /// One static instance is shared by all callers; System.Text.Json throws if its options are
        /// changed after first use.
        /// </summary>
        public static readonly JsonSerializerOptions IndentedCaseInsensitive = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            WriteIndented = true
        };
        /// <summary>
        /// Apart from its name this set is configured the same, including WriteIndented, so its
        /// output is indented too.
        /// </summary>
        public static readonly JsonSerializerOptions CaseInsensitive = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            WriteIndented = true
        };
    }
    }
}
