/*
 * Builds a message ID by adding a random non-negative int to the current local clock's tick count.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec.Message {
    using System;

    public class MesssageIDGenerator {
        public const int NO_MESSAGE_ID = -1;

        public static long getMessageID() {
            Random random = new Random();
            long randomPart = random.Next();
            return randomPart + DateTime.Now.Ticks;
        }
    }
}
