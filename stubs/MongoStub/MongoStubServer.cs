// Stand-in for a MongoDB server, for tests and the example: it speaks just enough of the wire
// protocol (OP_QUERY and OP_MSG) for the driver to connect and insert, and keeps the inserted
// documents in memory, by database and collection.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;

namespace MongoStub
{
    public sealed class MongoStubServer : IDisposable
    {
        private const int OpReply = 1, OpQuery = 2004, OpMsg = 2013;
        private readonly TcpListener listener;
        private readonly ConcurrentDictionary<string, ConcurrentQueue<BsonDocument>> collections = new();
        private int nextRequestId, nextConnectionId;

        public MongoStubServer(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            _ = AcceptLoop();
        }

        public int Port { get; }

        public string ConnectionString => $"mongodb://127.0.0.1:{Port}";

        /// <summary>
        /// The documents stored so far in one collection of one database.
        /// </summary>
        public List<BsonDocument> Documents(string database, string collection) =>
            collections.TryGetValue(database + "." + collection, out var docs) ? docs.ToList() : new();

        public void Dispose() => listener.Stop();

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Serve(client, Interlocked.Increment(ref nextConnectionId));
            }
        }

        private async Task Serve(TcpClient client, int connectionId)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var header = new byte[16];
                try
                {
                    while (await ReadExactly(stream, header))
                    {
                        var body = new byte[BitConverter.ToInt32(header, 0) - 16];
                        if (!await ReadExactly(stream, body)) return;
                        var requestId = BitConverter.ToInt32(header, 4);
                        var opCode = BitConverter.ToInt32(header, 12);
                        byte[]? reply = opCode switch
                        {
                            OpQuery => ReplyToQuery(body, connectionId),
                            OpMsg => ReplyToMsg(body, connectionId),
                            _ => null
                        };
                        if (reply == null) return;
                        if (reply.Length == 0) continue;
                        await stream.WriteAsync(Frame(requestId, opCode == OpQuery ? OpReply : OpMsg, reply));
                    }
                }
                catch (IOException) { }
            }
        }

        // OP_QUERY: flags, full collection name, skip, return count, then the command document.
        private byte[] ReplyToQuery(byte[] body, int connectionId)
        {
            using var reader = new BsonBinaryReader(new MemoryStream(body));
            reader.BsonStream.ReadInt32();
            var collectionName = reader.BsonStream.ReadCString(Utf8Encodings.Strict);
            reader.BsonStream.ReadInt32();
            reader.BsonStream.ReadInt32();
            var command = BsonSerializer.Deserialize<BsonDocument>(reader);
            var database = collectionName[..collectionName.IndexOf('.')];
            var answer = Run(command, database, new List<BsonDocument>(), connectionId).ToBson();
            using var output = new MemoryStream();
            using var writer = new BinaryWriter(output);
            writer.Write(0);          // response flags
            writer.Write(0L);         // cursor id
            writer.Write(0);          // starting from
            writer.Write(1);          // number returned
            writer.Write(answer);
            return output.ToArray();
        }

        // OP_MSG: flag bits, then sections: kind 0 holds the command, kind 1 a named document sequence.
        private byte[] ReplyToMsg(byte[] body, int connectionId)
        {
            var flags = BitConverter.ToInt32(body, 0);
            var end = (flags & 1) != 0 ? body.Length - 4 : body.Length;
            BsonDocument command = new();
            var sequence = new List<BsonDocument>();
            var position = 4;
            while (position < end)
            {
                var kind = body[position++];
                var size = BitConverter.ToInt32(body, position);
                if (kind == 0)
                {
                    command = BsonSerializer.Deserialize<BsonDocument>(body[position..(position + size)]);
                }
                else
                {
                    var nameEnd = Array.IndexOf(body, (byte)0, position + 4);
                    for (var at = nameEnd + 1; at < position + size; at += BitConverter.ToInt32(body, at))
                    {
                        sequence.Add(BsonSerializer.Deserialize<BsonDocument>(body[at..(at + BitConverter.ToInt32(body, at))]));
                    }
                }
                position += size;
            }
            var answer = Run(command, command.GetValue("$db", "admin").AsString, sequence, connectionId);
            if ((flags & 2) != 0) return Array.Empty<byte>(); // moreToCome: the client wants no reply
            var bson = answer.ToBson();
            var reply = new byte[5 + bson.Length];
            bson.CopyTo(reply, 5);
            return reply;
        }

        private BsonDocument Run(BsonDocument command, string database, List<BsonDocument> documents, int connectionId)
        {
            var name = command.ElementCount > 0 ? command.GetElement(0).Name : "";
            switch (name.ToLowerInvariant())
            {
                case "hello":
                case "ismaster":
                    return new BsonDocument
                    {
                        { name == "hello" ? "isWritablePrimary" : "ismaster", true },
                        { "helloOk", true },
                        { "maxBsonObjectSize", 16 * 1024 * 1024 },
                        { "maxMessageSizeBytes", 48000000 },
                        { "maxWriteBatchSize", 100000 },
                        { "localTime", DateTime.UtcNow },
                        { "connectionId", connectionId },
                        { "minWireVersion", 0 },
                        { "maxWireVersion", 21 },
                        { "ok", 1.0 }
                    };
                case "ping":
                    return new BsonDocument("ok", 1.0);
                case "insert":
                    // Only documents sent as a kind-1 sequence reach this list. A documents array
                    // inside the command body, which MongoDB also accepts, is stored nowhere in
                    // this stub. An insert arriving by OP_QUERY always stores nothing and reports
                    // n as 0.
                    var stored = collections.GetOrAdd(database + "." + command[0].AsString, _ => new());
                    // No duplicate _id check is made here, unlike MongoDB, which rejects a
                    // repeated _id with a duplicate key error.
                    foreach (var document in documents) stored.Enqueue(document);
                    return new BsonDocument { { "n", documents.Count }, { "ok", 1.0 } };
                default:
                    return new BsonDocument { { "ok", 0.0 }, { "errmsg", $"no such command: '{name}'" }, { "code", 59 } };
            }
        }

        private byte[] Frame(int responseTo, int opCode, byte[] body)
        {
            var message = new byte[16 + body.Length];
            BitConverter.GetBytes(message.Length).CopyTo(message, 0);
            BitConverter.GetBytes(Interlocked.Increment(ref nextRequestId)).CopyTo(message, 4);
            BitConverter.GetBytes(responseTo).CopyTo(message, 8);
            BitConverter.GetBytes(opCode).CopyTo(message, 12);
            body.CopyTo(message, 16);
            return message;
        }

        private static async Task<bool> ReadExactly(NetworkStream stream, byte[] buffer)
        {
            var read = 0;
            while (read < buffer.Length)
            {
                var count = await stream.ReadAsync(buffer.AsMemory(read));
                if (count == 0) return false;
                read += count;
            }
            return true;
        }
    }
}
