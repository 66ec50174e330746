namespace Com.Draretro.WhiteLabel.Client.Util {
    using System.Text;

    /// <summary>
    /// The text encoding of the wire
    /// </summary>
    internal class SystemEncoding {
        public static readonly Encoding ENCODING = Encoding.UTF8;

        //decode the bytes, dropping the zero bytes that pad a field's end
        public static string ByteToString(byte[] bytes) {
            int length = bytes.Length;
            while(length > 0 && bytes[length - 1] == 0) {
                length--;
            }
            return (ENCODING.GetString(bytes, 0, length));
        }
    }
}
