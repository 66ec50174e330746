/*
 * Inflates a GZip byte array entirely in memory and returns the unpacked bytes.
 */
namespace Com.Draretro.WhiteLabel.Client.Util {
    using System.IO;
    using System.IO.Compression;

    /// <summary>
    /// Unpacks a GZip payload
    /// </summary>
    internal class Zip {
        public static byte[] Decompress(byte[] data) {
            // Disposing the GZipStream also disposes the MemoryStream it reads from.
            using(var zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using(var result = new MemoryStream()) {
                zip.CopyTo(result);
                return (result.ToArray());
            }
        }
    }
}
