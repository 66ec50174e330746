/*
 * Pairs a TradeHead with a TradeBody. The parameterless constructor gives empty parts for
 * encoding, and the byte constructor parses both parts from one received payload.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec.Service {

	public class Trade {
		private TradeHead head;
		private TradeBody body;

		public Trade() {
			head = new TradeHead();
			body = new TradeBody();
		}

		public Trade(byte[] trade) {
			head = new TradeHead(trade);
			body = new TradeBody(trade);
		}

		public TradeHead Head {
			get { return (head); }
			set { head = value; }
		}

		public TradeBody Body {
			get { return (body); }
			set { body = value; }
		}
	}
}
