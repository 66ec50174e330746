/*
 * Holds one complete, decoded trade reply built by TradeDecoder: service and trcode from the head,
 * Data as text, and the head's message ID bytes turned into a string.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec.Message {
    public class TradeResponse {
        private string service;
        private string trcode;
        private string data;
        private string messageId;
        private bool isError;

        public string Service {
            get { return service; }
            set { service = value; }
        }

        public string Trcode {
            get { return trcode; }
            set { trcode = value; }
        }

        public string Data {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// True only when the head's error byte was the character '1'.
        /// </summary>
        public bool IsError {
            get { return isError; }
            set { isError = value; }
        }

        public string MessageId {
            get { return messageId; }
            set { messageId = value; }
        }
    }
}
