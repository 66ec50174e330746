/*
 * A command-line tool with two modes. With --decode and a file path, it feeds the file's bytes to
 * one MessageDecoder in small pieces and prints each response it yields. With three or four
 * arguments, it builds a TradeRequest and prints its encoded bytes as hex. It exits with 0 from
 * either mode and with 2 after the usage line otherwise.
 */
namespace Com.Draretro.WhiteLabel.Client.Example {
    using System;
    using System.IO;
    using Codec;
    using Codec.Message;

    /// <summary>
    /// Encodes a trade request, or decodes a file of what the server sent
    /// </summary>
    class Example {
        static int Main(string[] args) {
            if(args.Length == 2 && args[0] == "--decode") {
                byte[] stream = File.ReadAllBytes(args[1]);
                var decoder = new MessageDecoder();
                //hand the bytes over a few at a time, as a socket would
                for(int i = 0; i < stream.Length; i += 7) {
                    // The last piece is shorter when the length is not a multiple of 7: a 20-byte
                    // file gives pieces of 7, 7 and 6.
                    var piece = new byte[Math.Min(7, stream.Length - i)];
                    Array.Copy(stream, i, piece, 0, piece.Length);
                    // The same decoder is kept across pieces, so a message split between two
                    // pieces can come out of a later call.
                    foreach(object response in decoder.Decode(piece, piece.Length)) {
                        var trade = response as TradeResponse;
                        if(trade != null) {
                            Console.WriteLine("trade service={0} trcode={1} error={2} data={3}",
                                trade.Service, trade.Trcode, trade.IsError, trade.Data);
                        }
                        else {
                            Console.WriteLine("quote data={0}", ((QuoteResponse)response).Data);
                        }
                    }
                }
                return (0);
            }
            if(args.Length == 3 || args.Length == 4) {
                var request = new TradeRequest();
                request.MessageID = MesssageIDGenerator.getMessageID();
                request.Service = args[0];
                request.Trcode = args[1];
                request.Data = args[2];
                // Without the fourth argument, LoginID stays null.
                request.LoginID = args.Length == 4 ? args[3] : null;
                // BitConverter.ToString writes dash-separated hex pairs such as 0A-1F.
                Console.WriteLine(BitConverter.ToString(new MessageEncoder().Encode(request)));
                return (0);
            }
            Console.Error.WriteLine("usage: Example.exe SERVICE TRCODE DATA [LOGINID] | Example.exe --decode FILE");
            return (2);
        }
    }
}
