/*
 * Byte offsets and sizes of fields in the 20-byte quote head. QuoteDecoder reads the compression
 * byte at COMPRESSION_POS, and QuoteBody starts reading at SIZE_OF_HEAD.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec.Service {
    public class QuoteHead {
        public const int SIZE_OF_HEAD = 20;
        public const int EXCHANGE = 2;
        public const int EXCHANGE_POS = 1;
        public const int SYMBOL = 6;
        public const int SYMBOL_POS = 3;
        public const int TYPE = 1;
        public const int TYPE_POS = 9;
        public const int COMPRESSION = 1;
        public const int COMPRESSION_POS = 9;
        public const int COMPRESSION_LEVEL = 1;
        public const int COMPRESSION_LEVEL_POS = 10;
        public const int ENCRYPT = 1;
        public const int ENCRYPT_POS = 11;
        public const int ENCRPT_TEMP = 2;
        public const int ENCRPT_TEMP_POS = 13;
        public const int SESSION_ID = 4;
        public const int SESSION_ID_POS = 17;
    }
}
