/*
 * Base for decoders that turn one frame body from a stream into a message object.
 */
#region

using System;
using System.IO;

#endregion
namespace Com.Draretro.WhiteLabel.Client.Codec {
    abstract class Decoder {
        public abstract Object DecodeBody(MemoryStream m, int messageLength);
    }
}
