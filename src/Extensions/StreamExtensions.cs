/*
 * Reads a whole stream into a string and writes a string into a stream through text readers and
 * writers.
 */
using System.IO;

namespace ValraLin.FrameWork.Extensions
{
    public static class StreamExtensions
    {
        public static string ToString(this Stream stream)
        {
            // Disposing the StreamReader closes the stream too, so the stream cannot be used
            // afterwards.
            using (var sr = new StreamReader(stream))
            {
                return sr.ReadToEnd();
            }
        }

        public static void FromString(this Stream stream, string text)
        {
            // Disposing the writer closes the stream as well; text is written from the stream's
            // current position.
            using (var sw = new StreamWriter(stream))
            {
                sw.Write(text);
                sw.Flush();
                sw.Close();
            }
        }
    }
}
