/*
 * Reads and writes named fields in a fixed 72-byte trade head held in one byte array. String
 * fields are encoded with SystemEncoding and trimmed when read. Integer fields are 4 bytes
 * converted by EndianConvertor, and flag fields are single bytes. Encoders fill a fresh head
 * through the setters and send GetContent, while TradeDecoder parses a received head through the
 * byte constructor and reads it with the getters.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec.Service {
    using System;
    using System.Text;
    using Util;

    public class TradeHead {
        /// <summary>
        /// Fixed head size; the body's 4-byte data length starts right after it.
        /// </summary>
        public const int SIZE_OF_HEAD = 72;

        private const int SERVICE_POS = 0;
        private const int SERVICE_LENGTH = 6;
        private const int TRCODE_POS = 6;
        private const int TRCODE_LENGTH = 4;
        private const int COMPRESSION_POS = 10;
        private const int COMPRESSION_LEVEL_POS = 11;
        private const int ENCRYPT_POS = 12;
        private const int ENCRYPT_LENGTH = 2;
        private const int ENCRYPT_TEMP_POS = 13;
        private const int ENCRYPT_TEMP_LENGTH = 2;
        private const int IS_RETURN_POS = 15;
        private const int IS_ERROR_POS = 16;
        /// <summary>
        /// The login ID occupies bytes 17 to 31, ending where the block index at 32 begins.
        /// </summary>
        private const int LOGIN_ID_POS =17;
        private const int LOGIN_ID_LENGTH =15;
        private const int CUR_POS = 32;
        private const int CUR_LENGTH = 4;
        private const int TOTAL_POS = 36;
        private const int TOTAL_LENGTH = 4;
        /// <summary>
        /// The message ID occupies bytes 40 to 43.
        /// </summary>
        private const int MESSAGE_ID_POS = 40;
        private const int MESSAGE_ID_LENGTH = 4;
        private const int REQUEST_ID_POS = 44;
        private const int REQUEST_ID_LENGTH = 4;
        private const int ROUTING_LEVEL_POS = 48;
        private const int ROUTING_LEVEL_LENGTH = 4;
        /// <summary>
        /// The five client ID slots cover bytes 52 to 71 and end exactly at SIZE_OF_HEAD.
        /// </summary>
        private const int CLIENT0_POS = 52;
        private const int CLIENT0_LENGTH = 4;
        private const int CLIENT1_POS = 56;
        private const int CLIENT1_LENGTH = 4;
        private const int CLIENT2_POS = 60;
        private const int CLIENT2_LENGTH = 4;
        private const int CLIENT3_POS = 64;
        private const int CLIENT3_LENGTH = 4;
        private const int CLIENT4_POS = 68;
        private const int CLIENT4_LENGTH = 4;

        /// <summary>
        /// A new head is all zero bytes, so every field that is not set stays zero.
        /// </summary>
        private byte[] head = new byte[SIZE_OF_HEAD];

        /// <summary>
        /// Scratch buffers reused by the getters. Each call overwrites them, and GetMessageID hands
        /// out msgID itself, so a later call changes an array the caller may still hold.
        /// </summary>
        private byte[] service = new byte[SERVICE_LENGTH];
        private byte[] trcode = new byte[TRCODE_LENGTH];
        private byte[] loginID = new byte[LOGIN_ID_LENGTH];
        private byte[] msgID = new byte[MESSAGE_ID_LENGTH];

        public TradeHead() {
        }

        /// <summary>
        /// Copies the first 72 bytes; a shorter array makes BlockCopy throw.
        /// </summary>
        public TradeHead(byte[] trade) {
            Buffer.BlockCopy(trade, 0, head, 0, SIZE_OF_HEAD);
        }

        /// <summary>
        /// Returns the live array, not a copy, so changes made by the caller alter this head.
        /// </summary>
        public byte[] GetContent() {
            return (head);
        }

        public override string ToString() {
            var builder = new StringBuilder();
            builder.Append("service: " + GetService() + "\n");
            builder.Append("trcode: " + GetTRcode() + "\n");
            builder.Append("loginID: " + GetLoginID() + "\n");
            builder.Append("compression: " + GetCompression() + "\n");
            builder.Append("compressionLevel: " + GetCompressionLevel() + "\n");
            builder.Append("current: " + GetCur() + "\n");
            builder.Append("total: " + GetTotal() + "\n");
            // The message ID is shown as its raw bytes decoded as text, not as a number.
            builder.Append("messageID: " +
                SystemEncoding.ByteToString(GetMessageID()).Trim() + "\n");
            builder.Append("routeLevel: " + GetRouteLevel() + "\n");
            builder.Append("clientID0 " + GetClientID(0) + "\n");
            builder.Append("clientID1 " + GetClientID(1) + "\n");
            builder.Append("clientID2 " + GetClientID(2) + "\n");

            return builder.ToString();
        }

        /// <summary>
        /// Copies every encoded byte from offset 0 with no cap, so a service longer than 6 bytes
        /// spills into the trcode field and the fields after it.
        /// </summary>
        public void SetService(string service) {
            byte[] bytes = SystemEncoding.ENCODING.GetBytes(service);
            Buffer.BlockCopy(bytes, 0, head, SERVICE_POS, bytes.Length);
        }

        public string GetService() {
            Buffer.BlockCopy(head, 0, service, 0, SERVICE_LENGTH);
            return SystemEncoding.ByteToString(service).Trim();
        }

        public void SetTrcode(string trcode) {
            byte[] bytes = SystemEncoding.ENCODING.GetBytes(trcode);
            // Capped at 4 bytes; for example, "ABCDE" is stored as "ABCD".
            Buffer.BlockCopy(bytes, 0, head, TRCODE_POS, Math.Min(bytes.Length, TRCODE_LENGTH));
        }

        public string GetTRcode() {
            Buffer.BlockCopy(head, TRCODE_POS, trcode, 0, TRCODE_LENGTH);
            return SystemEncoding.ByteToString(trcode).Trim();
        }

        /// <summary>
        /// The decoders treat the character '1' (0x31) as compressed; TradeEncoder writes '0'
        /// (0x30).
        /// </summary>
        public void SetCompression(byte compression) {
            head[COMPRESSION_POS] = compression;
        }

        public byte GetCompression() {
            return head[COMPRESSION_POS];
        }

        public void SetCompressionLevel(byte compressionLevel) {
            head[COMPRESSION_LEVEL_POS] = compressionLevel;
        }

        public byte GetCompressionLevel() {
            return head[COMPRESSION_LEVEL_POS];
        }

        public void SetEncrypt(byte encrypt) {
            head[ENCRYPT_POS] = encrypt;
        }

        public byte GetEncrypt() {
            return head[ENCRYPT_POS];
        }

        /// <summary>
        /// TradeDecoder marks a reply as an error only when this byte is the character '1'.
        /// </summary>
        public void SetIsError(byte isError) {
            head[IS_ERROR_POS] = isError;
        }

        public byte GetIsError() {
            return head[IS_ERROR_POS];
        }

        /// <summary>
        /// The block index used by TradeDecoder to reassemble replies; GetCur reads it back with
        /// the inverse conversion.
        /// </summary>
        public void SetCur(int current) {
            byte[] bytes = EndianConvertor.BIntToLByte(current);
            Buffer.BlockCopy(bytes, 0, head, CUR_POS, CUR_LENGTH);
        }

        public int GetCur() {
            var bytes = new byte[CUR_LENGTH];
            Buffer.BlockCopy(head, CUR_POS, bytes, 0, CUR_LENGTH);
            return EndianConvertor.LByteToBInt(bytes);
        }

        /// <summary>
        /// The total number of blocks; a reply is complete when a block's index equals it.
        /// </summary>
        public void SetTotal(int total) {
            byte[] bytes = EndianConvertor.BIntToLByte(total);
            Buffer.BlockCopy(bytes, 0, head, TOTAL_POS, TOTAL_LENGTH);
        }

        public int GetTotal() {
            var bytes = new byte[TOTAL_LENGTH];
            Buffer.BlockCopy(head, TOTAL_POS, bytes, 0, TOTAL_LENGTH);
            return EndianConvertor.LByteToBInt(bytes);
        }

        /// <summary>
        /// Copies every encoded byte with no cap, so a login ID over 15 bytes spills into the block
        /// index at offset 32.
        /// </summary>
        public void SetLoginID(string loginID) {
            byte[] bytes = SystemEncoding.ENCODING.GetBytes(loginID);
            Buffer.BlockCopy(bytes, 0, head, LOGIN_ID_POS, bytes.Length);
        }

        public string GetLoginID() {
            Buffer.BlockCopy(head, LOGIN_ID_POS, loginID, 0, LOGIN_ID_LENGTH);
            return SystemEncoding.ByteToString(loginID).Trim();
        }

        /// <summary>
        /// Copies only the first 4 bytes of the array; the array must hold at least 4 bytes or
        /// BlockCopy throws.
        /// </summary>
        public void SetMessageID(byte[] messageID) {
            Buffer.BlockCopy(messageID, 0, head, MESSAGE_ID_POS, MESSAGE_ID_LENGTH);
        }

        /// <summary>
        /// Returns the shared msgID buffer, which the next call overwrites.
        /// </summary>
        public byte[] GetMessageID() {
            Buffer.BlockCopy(head, MESSAGE_ID_POS, msgID, 0, MESSAGE_ID_LENGTH);
            return (msgID);
        }

        /// <summary>
        /// The stored level chooses which client slot the single-argument SetClientID writes.
        /// </summary>
        public void SetRouteLevel(int level) {
            byte[] bytes = EndianConvertor.BIntToLByte(level);
            Buffer.BlockCopy(bytes, 0, head, ROUTING_LEVEL_POS, ROUTING_LEVEL_LENGTH);
        }

        public int GetRouteLevel() {
            var bytes = new byte[ROUTING_LEVEL_LENGTH];
            Buffer.BlockCopy(head, ROUTING_LEVEL_POS, bytes, 0, ROUTING_LEVEL_LENGTH);
            return EndianConvertor.LByteToBInt(bytes);
        }

        /// <summary>
        /// Levels outside 0 to 4 are ignored and nothing is written.
        /// </summary>
        public void SetClientID(int level, int clientID) {
            byte[] bytes = EndianConvertor.BIntToLByte(clientID);
            if(level == 0) {
                Buffer.BlockCopy(bytes, 0, head, CLIENT0_POS, CLIENT0_LENGTH);
            }
            else if(level == 1) {
                Buffer.BlockCopy(bytes, 0, head, CLIENT1_POS, CLIENT1_LENGTH);
            }
            else if(level == 2) {
                Buffer.BlockCopy(bytes, 0, head, CLIENT2_POS, CLIENT2_LENGTH);
            }
            else if(level == 3) {
                Buffer.BlockCopy(bytes, 0, head, CLIENT3_POS, CLIENT3_LENGTH);
            }
            else if(level == 4) {
                Buffer.BlockCopy(bytes, 0, head, CLIENT4_POS, CLIENT4_LENGTH);
            }
        }

        /// <summary>
        /// Writes the slot selected by the stored route level, so SetRouteLevel must come first;
        /// levels outside 0 to 4 write nothing.
        /// </summary>
        public void SetClientID(int clientID) {
            int level = GetRouteLevel();
            byte[] bytes = EndianConvertor.BIntToLByte(clientID);
            if(level == 0) {
                Buffer.BlockCopy(bytes, 0, head, CLIENT0_POS, CLIENT0_LENGTH);
            }
            else if(level == 1) {
                Buffer.BlockCopy(bytes, 0, head, CLIENT1_POS, CLIENT1_LENGTH);
            }
            else if(level == 2) {
                Buffer.BlockCopy(bytes, 0, head, CLIENT2_POS, CLIENT2_LENGTH);
            }
            else if(level == 3) {
                Buffer.BlockCopy(bytes, 0, head, CLIENT3_POS, CLIENT3_LENGTH);
            }
            else if(level == 4) {
                Buffer.BlockCopy(bytes, 0, head, CLIENT4_POS, CLIENT4_LENGTH);
            }
        }

        /// <summary>
        /// For a level outside 0 to 4 no bytes are copied, and the result comes from four zero
        /// bytes.
        /// </summary>
        public int GetClientID(int level) {
            var bytes = new byte[4];
            if(level == 0) {
                Buffer.BlockCopy(head, CLIENT0_POS, bytes, 0, CLIENT0_LENGTH);
            }
            else if(level == 1) {
                Buffer.BlockCopy(head, CLIENT1_POS, bytes, 0, CLIENT1_LENGTH);
            }
            else if(level == 2) {
                Buffer.BlockCopy(head, CLIENT2_POS, bytes, 0, CLIENT2_LENGTH);
            }
            else if(level == 3) {
                Buffer.BlockCopy(head, CLIENT3_POS, bytes, 0, CLIENT3_LENGTH);
            }
            else if(level == 4) {
                Buffer.BlockCopy(head, CLIENT4_POS, bytes, 0, CLIENT4_LENGTH);
            }
            return EndianConvertor.LByteToBInt(bytes);
        }
    }
}
