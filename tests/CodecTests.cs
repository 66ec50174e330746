/*
 * xUnit tests for the trade codec. Helpers build the frames the server sends: a 4-byte length
 * counting the rest, a one-byte type, a fixed-size head with chosen bytes set, a 4-byte data
 * length and the data. Decoding tests feed these frames to MessageDecoder, whole, split or
 * chained, and check the responses. Encoding tests read fields back at fixed offsets of what
 * MessageEncoder and TradeEncoder produce.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Com.Draretro.WhiteLabel.Client.Codec;
using Com.Draretro.WhiteLabel.Client.Codec.Message;
using Xunit;

public class CodecTests
{
    static byte[] Int(int value) { return BitConverter.GetBytes(value); }

    static string Text(byte[] packet, int pos, int length) { return Encoding.UTF8.GetString(packet, pos, length); }

    // What the server sends: length, type, a head with the given bytes set, data length, data.
    static byte[] Message(byte type, int headSize, Dictionary<int, byte[]> fields, byte[] data)
    {
        var head = new byte[headSize];
        foreach (var field in fields) field.Value.CopyTo(head, field.Key);
        // The length counts everything after itself: a 20-byte head with 11 data bytes gives 1 +
        // 20 + 4 + 11 = 36.
        return Int(1 + headSize + 4 + data.Length).Concat(new[] { type }).Concat(head)
            .Concat(Int(data.Length)).Concat(data).ToArray();
    }

    static byte[] Quote(byte[] data, char compression = '0')
    {
        // Offset 9 of the 20-byte quote head holds the compression flag; the tests use '0' for
        // plain data and '1' for GZip data.
        return Message(0x05, 20, new Dictionary<int, byte[]> { { 9, new[] { (byte)compression } } }, data);
    }

    static byte[] Trade(string trcode, byte[] data, int messageId, int cur = 0, int total = 0, char compression = '0', char error = '0')
    {
        // Trade head offsets are service at 0, trcode at 6, compression flag at 10, error flag at
        // 16, current block at 32, total blocks at 36 and message id at 40; unset bytes stay zero.
        return Message(0x04, 72, new Dictionary<int, byte[]> {
            { 0, Encoding.UTF8.GetBytes("ORDER") }, { 6, Encoding.UTF8.GetBytes(trcode) },
            { 10, new[] { (byte)compression } }, { 16, new[] { (byte)error } },
            { 32, Int(cur) }, { 36, Int(total) }, { 40, Int(messageId) } }, data);
    }

    static byte[] Gzip(string text)
    {
        var stream = new MemoryStream();
        // The GZip stream is disposed before ToArray so its trailer is flushed into the memory
        // stream, and MemoryStream.ToArray still works once the stream is closed.
        using (var zip = new GZipStream(stream, CompressionMode.Compress))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            zip.Write(bytes, 0, bytes.Length);
        }
        return stream.ToArray();
    }

    // Length, type, the ORDER 1001 head fields, data length and data of an encoded trade.
    static void AssertTradeLayout(byte[] packet, string data)
    {
        // The head starts after 4 length bytes and 1 type byte, so a head field at offset n is
        // read at 5 + n and the data begins at 5 + 76.
        Assert.Equal(4 + 1 + 72 + 4 + data.Length, packet.Length);
        Assert.Equal(1 + 72 + 4 + data.Length, BitConverter.ToInt32(packet, 0));
        Assert.Equal(0x04, packet[4]);
        Assert.Equal("ORDER", Text(packet, 5, 5));
        Assert.Equal("1001", Text(packet, 5 + 6, 4));
        Assert.Equal(data.Length, BitConverter.ToInt32(packet, 5 + 72));
        Assert.Equal(data, Text(packet, 5 + 76, data.Length));
    }

    static List<object> Decode(MessageDecoder decoder, byte[] bytes) { return decoder.Decode(bytes, bytes.Length); }

    [Fact]
    public void EncodeLaysOutTheRequestWithItsMessageIdAndLoginId()
    {
        var request = new TradeRequest { MessageID = 0x0506070801020304, Service = "ORDER", Trcode = "1001", Data = "buy", LoginID = "trader7" };
        byte[] packet = new MessageEncoder().Encode(request);

        AssertTradeLayout(packet, "buy");
        // The login id sits at head offset 17.
        Assert.Equal("trader7", Text(packet, 5 + 17, 7));
        // Only the low 32 bits of the message id, 0x01020304, are expected at offset 40, and
        // offset 44 is expected to be zero.
        Assert.Equal(0x01020304, BitConverter.ToInt32(packet, 5 + 40));
        Assert.Equal(0, BitConverter.ToInt32(packet, 5 + 44));
    }

    [Fact]
    public void TradeEncoderLaysOutTheTradeWithItsFlags()
    {
        byte[] packet = new TradeEncoder().encode("ORDER", "1001", "sell");

        AssertTradeLayout(packet, "sell");
        // The compression flag at head offset 10 and the two bytes after it are all expected to be
        // '0'.
        Assert.Equal("000", Text(packet, 5 + 10, 3));
    }

    [Fact]
    public void DecodeKeepsAPartialMessageUntilTheRestArrives()
    {
        // A message of another type between the two is skipped whole.
        byte[] other = Message(0x07, 20, new Dictionary<int, byte[]>(), Encoding.UTF8.GetBytes("heartbeat"));
        byte[] stream = Quote(Encoding.UTF8.GetBytes("AAPL 189.20")).Concat(other).Concat(Trade("1001", Encoding.UTF8.GetBytes("filled"), 1)).ToArray();
        var decoder = new MessageDecoder();

        // The 11-byte quote frame is 4 + 1 + 20 + 4 + 11 = 40 bytes long, so its first 30 bytes
        // yield nothing; the second call completes the frame and carries the rest.
        Assert.Empty(Decode(decoder, stream.Take(30).ToArray()));
        List<object> responses = Decode(decoder, stream.Skip(30).ToArray());

        // Only two responses come back, because the type 0x07 frame yields none.
        Assert.Equal(2, responses.Count);
        Assert.Equal("AAPL 189.20", ((QuoteResponse)responses[0]).Data);
        var trade = (TradeResponse)responses[1];
        Assert.Equal("ORDER", trade.Service);
        Assert.Equal("1001", trade.Trcode);
        Assert.Equal("filled", trade.Data);
        Assert.False(trade.IsError);
    }

    [Fact]
    public void DecodeJoinsATradeSentInTwoBlocksOnce()
    {
        var decoder = new MessageDecoder();

        // Block 1 of 2 yields nothing; block 2 with the same message id 7 yields one response
        // whose data is both parts in block order.
        Assert.Empty(Decode(decoder, Trade("1001", Encoding.UTF8.GetBytes("filled 100 "), 7, 1, 2)));
        List<object> responses = Decode(decoder, Trade("1001", Encoding.UTF8.GetBytes("AAPL"), 7, 2, 2));

        Assert.Equal("filled 100 AAPL", ((TradeResponse)Assert.Single(responses)).Data);
    }

    [Fact]
    public void DecodeUnpacksAPayloadFlaggedAsCompressed()
    {
        // Compressed quote and trade frames, each flagged '1', go through a single call.
        byte[] stream = Quote(Gzip("MSFT 410.00"), '1').Concat(Trade("2001", Gzip("balance 100"), 9, compression: '1')).ToArray();
        List<object> responses = Decode(new MessageDecoder(), stream);

        Assert.Equal("MSFT 410.00", ((QuoteResponse)responses[0]).Data);
        Assert.Equal("balance 100", ((TradeResponse)responses[1]).Data);
    }

    [Fact]
    public void DecodeFlagsAnErrorResponse()
    {
        var trade = (TradeResponse)Assert.Single(Decode(new MessageDecoder(), Trade("1002", Encoding.UTF8.GetBytes("no funds"), 8, error: '1')));

        Assert.True(trade.IsError);
        Assert.Equal("no funds", trade.Data);
    }

    [Fact]
    public void DecodeRefusesLengthsOutOfRange()
    {
        // A length of 0 cannot hold even the type byte.
        Assert.Throws<InvalidDataException>(() => Decode(new MessageDecoder(), Int(0)));

        byte[] trade = Trade("1001", Encoding.UTF8.GetBytes("filled"), 1);
        // The data length field at 5 + 72 now claims 500 bytes while the frame carries only 6.
        Int(500).CopyTo(trade, 5 + 72);
        Assert.Throws<InvalidDataException>(() => Decode(new MessageDecoder(), trade));
    }
}
