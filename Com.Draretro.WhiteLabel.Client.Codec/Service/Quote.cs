/*
 * Pairs a QuoteHead with a QuoteBody; both start null and are set from outside.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec.Service {

	public class Quote {
		private QuoteHead head;
		private QuoteBody body;

		public QuoteHead Head {
			get { return (head); }
			set { head = value; }
		}

		public QuoteBody Body {
			get { return (body); }
			set { body = value; }
		}
	}
}
