/*
 * Writes a byte array to a file after asserting the file name is not empty.
 */
using System.IO;
using ValraLin.FrameWork.Testing;

namespace ValraLin.FrameWork.Extensions
{
    public static class ByteArrayExtensions
    {
        public static void WriteToFile(this byte[] bytes, string filename)
        {
            Assert.IsNotEmpty(filename);

            // FileMode.Create replaces any existing file, so earlier content is lost.
            using (var fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                fileStream.Write(bytes, 0, bytes.Length);
                fileStream.Close();
            }
        }
    }
}
