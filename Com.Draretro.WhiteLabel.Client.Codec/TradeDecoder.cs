/*
 * Turns trade frame bodies into TradeResponse objects and reassembles replies that arrive in
 * several blocks. Blocks are grouped by the head's message ID bytes decoded as a string, in a
 * dictionary kept across calls. Each block's data is appended until the block whose index equals
 * the total arrives; earlier calls return null, and MessageDecoder drops those. The combined
 * payload is decompressed when the compression byte is the character '1'.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using Com.Draretro.WhiteLabel.Client.Codec.Message;
using Com.Draretro.WhiteLabel.Client.Codec.Service;
using Com.Draretro.WhiteLabel.Client.Util;

#endregion

namespace Com.Draretro.WhiteLabel.Client.Codec {
    internal class TradeDecoder : Decoder {
        //store unfilled packets
        private readonly Dictionary<string, ResponseBlocks> responses =
            new Dictionary<string, ResponseBlocks>();

        ///<summary>
        /// Decode a trade response message
        ///</summary>
        public override Object DecodeBody(MemoryStream m, int messageLength) {
            if(m.Length - m.Position < messageLength) {
                return null;
            }
            var data = new byte[messageLength];
            m.Read(data, 0, messageLength);
            var trade = new Trade(data);

            var service = trade.Head.GetService();
            string trcode = trade.Head.GetTRcode();
            int total = trade.Head.GetTotal();
            int currentTotal = trade.Head.GetCur();
            byte isError = trade.Head.GetIsError();
            // A head with both the index and the total at zero is a single-block reply, treated as
            // block 1 of 1.
            if(total == 0 && currentTotal == 0) {
                total = 1;
                currentTotal = 1;
            }
            // The compression and error flags come from the block that completes the reply, not
            // from the first block.
            byte compression = trade.Head.GetCompression();
            string messageID = SystemEncoding.ByteToString(trade.Head.GetMessageID());
            //check whether the message has been loaded in the store or not
            ResponseBlocks blocks = null;
            if(responses.ContainsKey(messageID)) {
                blocks = responses[messageID];
            }
            else {
                // The total expected is fixed by the first block seen for this ID.
                blocks = new ResponseBlocks(total);
                responses.Add(messageID, blocks);
            }

            //set payload
            blocks.setContent(currentTotal, trade.Body.GetBody());
            //return null if message is not filled
            if(!blocks.IsFilled()) return null;
            // The entry is removed before decompression, so a failing decompress does not leave a
            // stale entry behind.
            responses.Remove(messageID);
            byte[] payload = blocks.Payload;
            //decompress data if message was compressed
            byte[] buff = null;
            if(compression == '1') {
                buff = Zip.Decompress(payload);
            } else {
                buff = payload;
            }

            var response = new TradeResponse();
            response.Service = service;
            response.Trcode = trcode;
            response.Data = SystemEncoding.ByteToString(buff);
            response.MessageId = messageID;
            if(isError == '1') response.IsError = true;
            else response.IsError = false;
            return response;
        }
    }
}
