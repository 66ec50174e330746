/*
 * Carries an outgoing trade request; MessageEncoder copies Service, Trcode, MessageID and LoginID
 * into a TradeHead and encodes Data as the body.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec.Message {
    public class TradeRequest {
        private long messageID;
        private string service;
        private string trcode;
        private string data;
        private string loginID;

        public long MessageID {
            get { return messageID; }
            set { messageID = value; }
        }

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
        /// Optional: MessageEncoder writes it into the head only when it is not null.
        /// </summary>
        public string LoginID {
            get { return loginID;}
            set { loginID =value;}
        }
    }
}
