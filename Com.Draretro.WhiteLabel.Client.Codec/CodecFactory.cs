namespace Com.Draretro.WhiteLabel.Client.Codec {
    internal class CodecFactory {
        ///<summary>
        /// Get a decoder by a given type of response message
        ///</summary>
        public static Decoder GetDecoder(byte type) {
            if(type == Constant.QUOTE) {
                return new Service.QuoteDecoder();
            }
            if(type == Constant.TRADE) {
                return new TradeDecoder();
            }
            else return null;
        }
    }
}
