/*
 * Decodes a quote frame body into a QuoteResponse. It reads the payload from the stream, takes the
 * data out through QuoteBody, and decompresses it when the head's compression byte is the
 * character '1'.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec.Service {
    using System;
    using System.IO;
    using Message;
    using Util;

    class QuoteDecoder : Decoder {
        private byte[] content;

        //decode the body of quote
        public override Object DecodeBody(MemoryStream m, int messageLength) {
            // Returns null without reading anything if the stream holds fewer bytes than the body
            // needs.
            if(m.Length - m.Position < messageLength) {
                return (null);
            }

            content = new byte[messageLength];
            m.Read(content, 0, messageLength);

            var body = new QuoteBody(content);
            var response = new QuoteResponse();

            // The character '1' marks zipped data; any other byte means the data is plain text.
            if(getCompression() == '1') {
                response.Data =
                    SystemEncoding.ByteToString(
                        Zip.Decompress(body.GetBody()));
            }
            else {
                response.Data =
                    SystemEncoding.ByteToString(body.GetBody());
            }
            return (response);
        }

        /// <summary>
        /// Reads from the payload saved by the last DecodeBody, so it is valid only after that
        /// call.
        /// </summary>
        private byte getCompression() {
            return content[QuoteHead.COMPRESSION_POS];
        }
    }
}
