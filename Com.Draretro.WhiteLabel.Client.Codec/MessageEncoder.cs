/*
 * Builds the byte frame for one TradeRequest. It writes a 4-byte length, the trade type byte, the
 * 72-byte trade head filled from the request, a 4-byte data length and the encoded data. The
 * length prefix counts every byte after itself.
 */
#region

using System.IO;
using Com.Draretro.WhiteLabel.Client.Codec.Message;
using Com.Draretro.WhiteLabel.Client.Codec.Service;
using Com.Draretro.WhiteLabel.Client.Util;

#endregion

namespace Com.Draretro.WhiteLabel.Client.Codec {
    public class MessageEncoder {
        ///<summary>
        /// Encode a TradeRequest and return the
        //  packet for sending
        ///</summary>
        public byte[] Encode(TradeRequest request) {
            var stream = new MemoryStream();
            try {
                var trade = new Trade();
                trade.Head.SetService(request.Service);
                trade.Head.SetTrcode(request.Trcode);
                // The long ID is converted to bytes, but SetMessageID keeps only the first 4 of
                // them.
                trade.Head.SetMessageID(EndianConvertor.LongToByteArray(request.MessageID));
                string loginID = request.LoginID;
                if(loginID != null) {
                    trade.Head.SetLoginID(loginID);
                }
                byte[] data = SystemEncoding.ENCODING.GetBytes(request.Data);
                // For 10 data bytes the length is 72 + 1 + 4 + 10 = 87, and the whole frame is 91
                // bytes.
                int messageLength = TradeHead.SIZE_OF_HEAD + Constant.TYPE_LEN + 4 + data.Length;
                byte[] lMessageLength = EndianConvertor.BIntToLByte(messageLength);
                stream.Write(lMessageLength, 0, lMessageLength.Length);
                stream.WriteByte(Constant.TRADE);
                stream.Write(trade.Head.GetContent(), 0, trade.Head.GetContent().Length);
                byte[] lDataLength = EndianConvertor.BIntToLByte(data.Length);
                stream.Write(lDataLength, 0, lDataLength.Length);
                stream.Write(data, 0, data.Length);
                stream.Seek(0, 0);
                return stream.ToArray();
            }
            finally {
                if(stream != null) {
                    stream.Dispose();
                }
            }
        }
    }
}
