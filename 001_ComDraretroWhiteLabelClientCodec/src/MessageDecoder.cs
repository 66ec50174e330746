namespace Com.Draretro.WhiteLabel.Client.Codec {
    using System.Collections.Generic;
    using System.IO;
    using Util;

    public class MessageDecoder {
        private int messageLength;
        private MemoryStream m = new MemoryStream();
        private Decoder quoteDecoder = CodecFactory.GetDecoder(Constant.QUOTE);
        private Decoder tradeDecoder = CodecFactory.GetDecoder(Constant.TRADE);
        private bool isHeadRead = false;
        private List<object> list;

        //decode byte stream for responding message
        public List<object> Decode(byte[] data, int dataLength) {
            m.Write(data, 0, dataLength);
            m.Position = 0;
            //list will be returned
            list = new List<object>();
            //loop for all messages in the stream
            while(true) {
                //read length of message
                long tmp = m.Length - m.Position;
                if(tmp < 4) {
                    Compact();
                    return list;
                }

                if(!isHeadRead) {
                    var messageLenByte = new byte[4];
                    m.Read(messageLenByte, 0, 4);
                    messageLength = EndianConvertor.LByteToBInt(messageLenByte);
                    if(messageLength < Constant.TYPE_LEN) {
                        throw new InvalidDataException("Message length out of range: " + messageLength);
                    }
                    isHeadRead = true;
                }

                tmp = m.Length - m.Position;
                if(tmp < messageLength) {
                    Compact();
                    return list;
                }
                byte type = (byte)m.ReadByte();
                if(type == Constant.QUOTE) {
                    //decode quote 
                    object quote = quoteDecoder.DecodeBody(
                        m, messageLength - Constant.TYPE_LEN);
                    list.Add(quote);
                }
                else if(type == Constant.TRADE) {
                    //decode trade
                    object trade = tradeDecoder.DecodeBody(
                        m, messageLength - 1);
                    if(trade != null) list.Add(trade);
                }
                else {
                    //skip the body of a message of another type
                    m.Seek(messageLength - Constant.TYPE_LEN, SeekOrigin.Current);
                }
                isHeadRead = false;
            }
        }

        //move unread data to the start of the data stream
        private void Compact() {
            var tmp = new byte[m.Length - m.Position];
            m.Read(tmp, 0, (int)(m.Length - m.Position));
            m.Seek(0, 0);
            m.Write(tmp, 0, tmp.Length);
            m.SetLength(tmp.Length);
        }
    }
}
