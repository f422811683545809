// Stand-in for ProudNet (Nettention.Proud): the message buffer, the marshaler of plain values and the ids.
// Values are little-endian; a string is an int32 byte count (-1 for null) and UTF-8; a scalar is a zigzag varint.
using System;
using System.Text;

namespace Nettention.Proud
{
    public enum HostID
    {
        HostID_None = 0,
        HostID_Server = 1,
    }

    public enum RmiID : ushort
    {
        None = 0,
        RmiID_None = 0,
    }

    public class ByteArray
    {
        public readonly byte[] data;

        public ByteArray(byte[] bytes)
        {
            data = bytes;
        }
    }

    public class Message
    {
        byte[] _buffer;
        int _length;

        public int ReadOffset;
        public bool SimplePacketMode;

        public Message()
        {
            _buffer = new byte[64];
        }

        internal Message(byte[] bytes)
        {
            _buffer = bytes;
            _length = bytes.Length;
        }

        internal int Length { get { return _length; } }

        internal byte[] ToArray()
        {
            byte[] bytes = new byte[_length];
            Buffer.BlockCopy(_buffer, 0, bytes, 0, _length);
            return bytes;
        }

        // The bytes not read yet (a reply or custom field that follows the values read).
        internal byte[] Rest()
        {
            byte[] bytes = new byte[Math.Max(0, _length - ReadOffset)];
            Buffer.BlockCopy(_buffer, ReadOffset, bytes, 0, bytes.Length);
            ReadOffset += bytes.Length;
            return bytes;
        }

        void Put(ulong bits, int size)
        {
            if (_length + size > _buffer.Length)
                Array.Resize(ref _buffer, Math.Max(_buffer.Length * 2, _length + size));
            for (int i = 0; i < size; i++)
                _buffer[_length++] = (byte)(bits >> (8 * i));
        }

        bool Take(int size, out ulong bits)
        {
            bits = 0;
            if (ReadOffset + size > _length)
                return false;
            for (int i = 0; i < size; i++)
                bits |= (ulong)_buffer[ReadOffset++] << (8 * i);
            return true;
        }

        public void Write(bool value) { Put(value ? 1UL : 0UL, 1); }
        public void Write(ushort value) { Put(value, 2); }
        public void Write(int value) { Put((uint)value, 4); }
        public void Write(long value) { Put((ulong)value, 8); }
        public void Write(ulong value) { Put(value, 8); }
        public void Write(float value) { Put((uint)BitConverter.SingleToInt32Bits(value), 4); }
        public void Write(HostID value) { Write((int)value); }
        public void Write(RmiID value) { Put((ushort)value, 2); }

        public void Write(string value)
        {
            if (value == null)
            {
                Write(-1);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            Write(bytes.Length);
            foreach (byte b in bytes)
                Put(b, 1);
        }

        public bool Read(out bool value) { bool ok = Take(1, out ulong bits); value = bits != 0; return ok; }
        public bool Read(out ushort value) { bool ok = Take(2, out ulong bits); value = (ushort)bits; return ok; }
        public bool Read(out int value) { bool ok = Take(4, out ulong bits); value = (int)bits; return ok; }
        public bool Read(out long value) { bool ok = Take(8, out ulong bits); value = (long)bits; return ok; }
        public bool Read(out ulong value) { return Take(8, out value); }
        public bool Read(out float value) { bool ok = Take(4, out ulong bits); value = BitConverter.Int32BitsToSingle((int)bits); return ok; }
        public bool Read(out HostID value) { bool ok = Read(out int id); value = (HostID)id; return ok; }
        public bool Read(out RmiID value) { bool ok = Take(2, out ulong bits); value = (RmiID)bits; return ok; }

        public bool Read(out string value)
        {
            value = null;
            int start = ReadOffset;
            if (!Read(out int count))
                return false;
            if (count < 0)
                return true;
            if (ReadOffset + count > _length)
            {
                ReadOffset = start;
                return false;
            }
            value = Encoding.UTF8.GetString(_buffer, ReadOffset, count);
            ReadOffset += count;
            return true;
        }

        public void WriteScalar(long value)
        {
            ulong bits = (ulong)((value << 1) ^ (value >> 63));
            while (bits >= 0x80)
            {
                Put((bits & 0x7F) | 0x80, 1);
                bits >>= 7;
            }
            Put(bits, 1);
        }

        public bool ReadScalar(ref long value)
        {
            ulong bits = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                if (!Take(1, out ulong b))
                    return false;
                bits |= (b & 0x7F) << shift;
                if (b < 0x80)
                {
                    value = (long)(bits >> 1) ^ -(long)(bits & 1);
                    return true;
                }
            }
            return false;
        }

        public bool ReadScalar(ref int value)
        {
            long wide = 0;
            if (!ReadScalar(ref wide))
                return false;
            value = (int)wide;
            return true;
        }
    }

    // The generated proxies and stubs marshal each plain argument through these.
    public class Marshaler
    {
        public static void Write(Message msg, bool value) { msg.Write(value); }
        public static void Write(Message msg, ushort value) { msg.Write(value); }
        public static void Write(Message msg, int value) { msg.Write(value); }
        public static void Write(Message msg, long value) { msg.Write(value); }
        public static void Write(Message msg, ulong value) { msg.Write(value); }
        public static void Write(Message msg, float value) { msg.Write(value); }
        public static void Write(Message msg, string value) { msg.Write(value); }
        public static void Write(Message msg, HostID value) { msg.Write(value); }

        public static bool Read(Message msg, out bool value) { return msg.Read(out value); }
        public static bool Read(Message msg, out ushort value) { return msg.Read(out value); }
        public static bool Read(Message msg, out int value) { return msg.Read(out value); }
        public static bool Read(Message msg, out long value) { return msg.Read(out value); }
        public static bool Read(Message msg, out ulong value) { return msg.Read(out value); }
        public static bool Read(Message msg, out float value) { return msg.Read(out value); }
        public static bool Read(Message msg, out string value) { return msg.Read(out value); }
        public static bool Read(Message msg, out HostID value) { return msg.Read(out value); }
    }
}
