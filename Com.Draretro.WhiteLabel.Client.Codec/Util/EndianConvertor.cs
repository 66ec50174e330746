namespace Com.Draretro.WhiteLabel.Client.Util {
    /// <summary>
    /// Converts numbers to and from the little-endian bytes of the wire
    /// </summary>
    internal class EndianConvertor {
        //the int held in 4 little-endian bytes
        public static int LByteToBInt(byte[] bytes) {
            return (bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24);
        }

        //the 4 little-endian bytes of an int
        public static byte[] BIntToLByte(int value) {
            return (new byte[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) });
        }

        //the 8 little-endian bytes of a long
        public static byte[] LongToByteArray(long value) {
            var bytes = new byte[8];
            for(int i = 0; i < bytes.Length; i++) {
                bytes[i] = (byte)(value >> (8 * i));
            }
            return (bytes);
        }
    }
}
