/*
 * Holds the decoded text of one quote message as a string.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec.Message {
    public class QuoteResponse {
        private string data;

        public string Data {
            get { return data; }
            set { data = value; }
        }
    }
}
