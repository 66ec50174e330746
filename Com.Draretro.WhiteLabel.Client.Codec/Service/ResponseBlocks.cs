/*
 * Collects the block payloads of one multi-block reply in arrival order. It counts as filled once
 * the last block index passed in equals the expected total.
 */
namespace Com.Draretro.WhiteLabel.Client.Codec.Service {
    using System.IO;

    /// <summary>
    /// Combine response blocks into a full one
    /// </summary>
	class ResponseBlocks {
		private int current = 0;
		private int total = 0;

		public ResponseBlocks(int total) {
			this.total = total;
		}

		private MemoryStream buf = new MemoryStream();

		/// <summary>
		/// Rewinds the buffer and copies out every byte written so far.
		/// </summary>
		public byte[] Payload {
			get {
				buf.Seek(0, 0);
				var b = new byte[buf.Length];
				buf.Read(b, 0, (int)buf.Length);
				return b;
			}

		}

		public bool IsFilled() {
			return (total == current);
		}

		/// <summary>
		/// Appends the bytes and records only the latest index, so being filled depends on the
		/// index passed last, not on how many blocks were written.
		/// </summary>
		public void setContent(int current, byte[] content) {
			buf.Write(content, 0, content.Length);
			this.current = current;
		}
	}
}
