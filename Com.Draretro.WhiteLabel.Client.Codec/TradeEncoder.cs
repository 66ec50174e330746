/*
 * Builds a trade frame from a service, a trcode and text, with the compression, compression level
 * and encrypt bytes set to the character '0' (0x30). The layout matches MessageEncoder's, but no
 * message ID or login ID is written.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec {
#region

using System.IO;
using Com.Draretro.WhiteLabel.Client.Codec.Service;
using Com.Draretro.WhiteLabel.Client.Util;

#endregion

    public class TradeEncoder {
        //encode a trade message and return a payload for sending
        public byte[] encode(string service, string trcode, string data) {
            var head = new TradeHead();
            head.SetService(service);
            head.SetTrcode(trcode);
            head.SetCompression(0x30);
            head.SetCompressionLevel(0x30);
            head.SetEncrypt(0x30);
            byte[] bData = SystemEncoding.ENCODING.GetBytes(data);
            int bodyLen = 4 + bData.Length;
            byte[] lData = EndianConvertor.BIntToLByte(bData.Length);
            // For 10 data bytes: 1 + 72 + (4 + 10) = 87, and the stream is sized 4 + 87 = 91.
            int length = Constant.TYPE_LEN + TradeHead.SIZE_OF_HEAD + bodyLen;

            var stream = new MemoryStream(Constant.MESSAGE_LEN + length);
            stream.Write(EndianConvertor.BIntToLByte(length), 0, Constant.MESSAGE_LEN); //payload's length
            stream.WriteByte(Constant.TRADE); //type of message
            stream.Write(head.GetContent(), 0, head.GetContent().Length); //head of trade
            // MESSAGE_LEN (4) is used here as the size of the data-length prefix.
            stream.Write(lData, 0, Constant.MESSAGE_LEN); //data's length
            stream.Write(bData, 0, bData.Length); //data of trade 
            return (stream.ToArray());
        }
    }
}
