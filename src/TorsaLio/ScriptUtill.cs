/*
 * Sequential readers over a byte buffer. Each reads at off and advances off past the bytes it
 * consumed, so successive calls walk a record field by field. BitConverter decodes values in the
 * machine's byte order.
 */
using UnityEngine;

namespace TorsaLio
{
	public static class ScriptUtill
	{
		public static bool ReadBool(byte[] buf, ref int off)
		{
			bool value = System.BitConverter.ToBoolean(buf, off);
			off += 1;
			return value;
		}

		public static int ReadInt(byte[] buf, ref int off)
		{
			int value = System.BitConverter.ToInt32(buf, off);
			off += 4;
			return value;
		}

		public static float ReadSingle(byte[] buf, ref int off)
		{
			float value = System.BitConverter.ToSingle(buf, off);
			off += 4;
			return value;
		}

		/// <summary>
		/// A string is a 4-byte length followed by that many UTF-8 bytes. A length of 3, for
		/// example, advances off by 7.
		/// </summary>
		public static string ReadString(byte[] buf, ref int off)
		{
			int str_len = System.BitConverter.ToInt32(buf, off);
			off += 4;
			string value = System.Text.Encoding.UTF8.GetString(buf, off, str_len);
			off += str_len;
			return value;
		}

		/// <summary>
		/// Reads a local-variable index exactly as ReadInt does.
		/// </summary>
		public static int ReadLocal(byte[] buf, ref int off)
		{
			int local_number = System.BitConverter.ToInt32(buf, off);
			off += 4;
			return local_number;
		}

		public static int ReadParam(byte[] buf, ref int off)
		{
			int param_number = System.BitConverter.ToInt32(buf, off);
			off += 4;
			return param_number;
		}
	}
}
