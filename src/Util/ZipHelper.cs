/*
 * Compresses and decompresses with BZip2 from SharpZipLib. The string overloads encode text as
 * ASCII, run the byte versions and carry the compressed data as Base64, so Decompress(string)
 * reverses Compress(string).
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.BZip2;

namespace Util
{
    public class ZipHelper
    {
        /// <summary>
        /// bzip压缩
        /// </summary>
        public static string Compress(string value)
        {
            // ASCII encoding turns any non-ASCII character into '?', so such text does not come
            // back unchanged.
            byte[] bytes = Encoding.ASCII.GetBytes(value);
            byte[] compressed = Compress(bytes);
            return Convert.ToBase64String(compressed);
        }

        public static string Decompress(string base64Text)
        {
            byte[] compressed = Convert.FromBase64String(base64Text);
            byte[] bytes = Decompress(compressed);
            return Encoding.ASCII.GetString(bytes);
        }

        public static byte[] Compress(byte[] data)
        {
            MemoryStream zipStream = new MemoryStream();
            BZip2OutputStream bZip2OutputStream = new BZip2OutputStream(zipStream);
            bZip2OutputStream.Write(data, 0, data.Length);
            // Closing the BZip2 stream writes its final block, so it must happen before ToArray; a
            // MemoryStream can still return its bytes after it is closed.
            bZip2OutputStream.Close();
            byte[] compressed = zipStream.ToArray();
            zipStream.Close();
            return compressed;
        }

        public static byte[] Decompress(byte[] data)
        {
            MemoryStream input = new MemoryStream(data);
            BZip2InputStream inputStream = new BZip2InputStream(input);
            // The decompressed bytes are copied as they are, with no text decoding.
            MemoryStream result = new MemoryStream();
            inputStream.CopyTo(result);
            inputStream.Close();
            input.Close();
            return result.ToArray();
        }
    }
}
