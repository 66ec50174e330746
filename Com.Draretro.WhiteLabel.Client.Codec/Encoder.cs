/*
 * Declares a class named Encoder that has no members.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec {

    class Encoder {
    }
}
