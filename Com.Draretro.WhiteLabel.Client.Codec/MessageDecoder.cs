/*
 * Splits received bytes into length-prefixed frames and passes each frame body to the quote or
 * trade decoder chosen by its one-byte type. Each frame is a 4-byte length, then the type byte and
 * the body, and the length counts both. Decode appends new bytes to a buffer kept between calls,
 * so a frame split across reads is finished on a later call. isHeadRead and messageLength remember
 * a length prefix that was read before its body arrived.
 */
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
            // Compact leaves Position at the end of the leftover bytes, so new data lands after
            // them; rewinding to 0 then rereads the leftover first.
            m.Write(data, 0, dataLength);
            m.Position = 0;
            //list will be returned
            list = new List<object>();
            //loop for all messages in the stream
            while(true) {
                //read length of message
                long remaining = m.Length - m.Position;
                // Fewer than 4 bytes left: keep them for the next call and return what has been
                // decoded so far.
                if(remaining < Constant.MESSAGE_LEN) {
                    Compact();
                    return list;
                }

                if(!isHeadRead) {
                    var messageLenByte = new byte[Constant.MESSAGE_LEN];
                    m.Read(messageLenByte, 0, Constant.MESSAGE_LEN);
                    messageLength = EndianConvertor.LByteToBInt(messageLenByte);
                    // A length below 1 cannot even hold the type byte.
                    if(messageLength < Constant.TYPE_LEN) {
                        throw new InvalidDataException("Message length out of range: " + messageLength);
                    }
                    isHeadRead = true;
                }

                remaining = m.Length - m.Position;
                // For example, if the header says 10 but only 6 bytes follow, the header stays
                // consumed and isHeadRead stays true, so the next call resumes at the type byte.
                if(remaining < messageLength) {
                    Compact();
                    return list;
                }
                byte type = (byte)m.ReadByte();
                // Each body is messageLength minus the type byte; frames of any other type are
                // skipped by seeking past that many bytes.
                if(type == Constant.QUOTE) {
                    //decode quote 
                    object quote = quoteDecoder.DecodeBody(
                        m, messageLength - Constant.TYPE_LEN);
                    list.Add(quote);
                }
                else if(type == Constant.TRADE) {
                    //decode trade
                    object trade = tradeDecoder.DecodeBody(
                        m, messageLength - Constant.TYPE_LEN);
                    // The trade decoder returns null until every block of a multi-block reply has
                    // arrived.
                    if(trade != null) list.Add(trade);
                }
                else {
                    //skip the body of a message of another type
                    m.Seek(messageLength - Constant.TYPE_LEN, SeekOrigin.Current);
                }
                // The frame is done, so the next pass reads a fresh length prefix.
                isHeadRead = false;
            }
        }

        //move unread data to the start of the data stream
        private void Compact() {
            // Moves the unread tail to offset 0 and truncates the stream. For example, 100 bytes
            // with Position at 94 become a 6-byte stream with Position at 6.
            var unread = new byte[m.Length - m.Position];
            m.Read(unread, 0, (int)(m.Length - m.Position));
            m.Seek(0, 0);
            m.Write(unread, 0, unread.Length);
            m.SetLength(unread.Length);
        }
    }
}
