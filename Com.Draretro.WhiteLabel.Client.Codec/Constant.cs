/*
 * Type codes and length-prefix sizes shared by the frame encoders and decoders.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec {
    internal class Constant {
        public const byte TRADE = 0X04;
        public const byte QUOTE = 0X05;
        public const int MESSAGE_LEN = 4;
        public const int TYPE_LEN = 1;
    }
}
