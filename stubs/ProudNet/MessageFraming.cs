// Stand-in for ProudNet's wire protocol (Nettention.Proud): the frames NetClient and a room server exchange over TCP.
// A frame is: int32 length of the rest, byte kind, int32 from, int32 count, count x int32 to, then the message bytes.
// A server built on this answers Connect (message: protocol version string) with JoinReply (to = [the client's new
// host id], message: int ErrorType, then the reply bytes), relays Rmi frames to the hosts in `to` keeping `from`,
// answers Ping with a Pong carrying the same message, and tells group members of a join with P2PMemberJoin
// (to = [member, group], message: int member count, then the custom field bytes).
using System.IO;

namespace Nettention.Proud
{
    public enum FrameKind : byte
    {
        Connect = 1,
        JoinReply = 2,
        Rmi = 3,
        P2PMemberJoin = 4,
        Ping = 5,
        Pong = 6,
    }

    public class Frame
    {
        public FrameKind kind;
        public HostID from;
        public HostID[] to;
        public Message message;

        public Frame(FrameKind kind, HostID from, HostID[] to, Message message)
        {
            this.kind = kind;
            this.from = from;
            this.to = to ?? new HostID[0];
            this.message = message ?? new Message();
        }
    }

    public static class MessageFraming
    {
        public const int MaxFrameBytes = 16 << 20;

        public static void Write(Stream stream, Frame frame)
        {
            byte[] payload = frame.message.ToArray();
            MemoryStream buffer = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(buffer);
            writer.Write(1 + 4 + 4 + 4 * frame.to.Length + payload.Length);
            writer.Write((byte)frame.kind);
            writer.Write((int)frame.from);
            writer.Write(frame.to.Length);
            foreach (HostID id in frame.to)
                writer.Write((int)id);
            writer.Write(payload);
            stream.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
            stream.Flush();
        }

        // The next frame, or null when the stream ended cleanly between frames.
        public static Frame Read(Stream stream)
        {
            byte[] head = new byte[4];
            if (!Fill(stream, head, true))
                return null;
            int length = head[0] | head[1] << 8 | head[2] << 16 | head[3] << 24;
            if (length < 9 || length > MaxFrameBytes)
                throw new InvalidDataException("bad frame length " + length);
            byte[] body = new byte[length];
            Fill(stream, body, false);
            BinaryReader reader = new BinaryReader(new MemoryStream(body));
            FrameKind kind = (FrameKind)reader.ReadByte();
            HostID from = (HostID)reader.ReadInt32();
            int count = reader.ReadInt32();
            if (count < 0 || 9 + 4L * count > length)
                throw new InvalidDataException("bad frame target count " + count);
            HostID[] to = new HostID[count];
            for (int i = 0; i < count; i++)
                to[i] = (HostID)reader.ReadInt32();
            return new Frame(kind, from, to, new Message(reader.ReadBytes(length - 9 - 4 * count)));
        }

        static bool Fill(Stream stream, byte[] bytes, bool endAllowed)
        {
            for (int got = 0; got < bytes.Length; )
            {
                int n = stream.Read(bytes, got, bytes.Length - got);
                if (n == 0)
                {
                    if (endAllowed && got == 0)
                        return false;
                    throw new EndOfStreamException("stream ended inside a frame");
                }
                got += n;
            }
            return true;
        }
    }
}
