/*
 * Parses a quote payload that has a 20-byte head, then a 4-byte data length, then that many data
 * bytes. The data is copied out after the length has been checked against the array size.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec.Service {
    using System;
    using System.IO;
    using Util;

    public class QuoteBody {
        public const int MAX_SIZE_OF_BODY = 480;
        private int contentLength, dataLength;
        private byte[] dataBytesLenth;
        private byte[] data;

        public QuoteBody(byte[] quote) {
            dataBytesLenth = new byte[4];
            Buffer.BlockCopy(quote, QuoteHead.SIZE_OF_HEAD, dataBytesLenth, 0, 4);
            dataLength = EndianConvertor.LByteToBInt(dataBytesLenth);
            // For a 50-byte payload, at most 50 - 20 - 4 = 26 data bytes fit, so a declared length
            // of 27 or a negative one throws.
            if(dataLength < 0 || dataLength > quote.Length - QuoteHead.SIZE_OF_HEAD - 4) {
                throw new InvalidDataException("Quote data length out of range: " + dataLength);
            }
            data = new byte[dataLength];
            Buffer.BlockCopy(quote, QuoteHead.SIZE_OF_HEAD + 4, data, 0, dataLength);
            // The content length counts the 4-byte length prefix plus the data.
            contentLength = 4 + dataLength;
        }

        public byte[] GetBody() {
            return (data);
        }

        public byte[] GetDataBytesLength() {
            return (dataBytesLenth);
        }

        public int GetContentLength() {
            return (contentLength);
        }

        /// <summary>
        /// Rebuilds the body as it appeared on the wire: the original length bytes followed by the
        /// data.
        /// </summary>
        public byte[] GetContent() {
            var tmp = new byte[4 + dataLength];

            Buffer.BlockCopy(dataBytesLenth, 0, tmp, 0, 4);
            Buffer.BlockCopy(data, 0, tmp, 4, dataLength);

            return (tmp);
        }
    }
}
