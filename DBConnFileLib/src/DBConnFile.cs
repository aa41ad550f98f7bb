/*
 * Saves and loads a list of ConnInfo as fixed 524-byte records. Each record holds the display name
 * as ASCII in 260 bytes, the connection string encrypted with Crypt in 260 bytes, then the
 * ciphertext length as 4 little-endian bytes. Write and Read build Crypt with the same key, so
 * Read decodes what Write produced.
 */
using Utility;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace DBConnFileLib
{
	public class DBConnFile
	{
		public static void Write(string filename, List<ConnInfo> items)
		{
			using (var c = new Crypt("CRYPT_KEY_PLACEHOLDER"))
			{
				// Each ciphertext must fit its 260-byte record; all are checked before the file is
				// replaced, so a refused list leaves the file as it was.
				foreach (var item in items)
					if (c.EncryptString(item.Connection).Length > 260)
						throw new ArgumentException("Encrypted connection string does not fit in a 260-byte record.", nameof(items));

				using (var f = File.Create(filename))
				using (var w = new BinaryWriter(f))
				{
					var en = Encoding.ASCII;

					foreach (var item in items)
					{
						// convert
						var disp = en.GetBytes(item.Display);
						// Longer names are cut at 260 bytes and shorter ones padded with zero
						// bytes, which Read strips at the first zero.
						Array.Resize(ref disp, 260);

						var pass = c.EncryptString(item.Connection);
						// The true length is stored because the zero padding hides where the
						// ciphertext ends.
						uint len = (uint)pass.Length;

						Array.Resize(ref pass, 260);

						var lenb = new byte[4];
						// Little-endian order, e.g. length 48 is written as 48, 0, 0, 0.
						lenb[3] = (byte)(len >> 24);
						lenb[2] = (byte)(len >> 16);
						lenb[1] = (byte)(len >> 8);
						lenb[0] = (byte)len;

						// write
						for (int k = 0; k < disp.Length; k++)
							w.Write(disp[k]);
						for (int k = 0; k < pass.Length; k++)
							w.Write(pass[k]);
						for (int k = 0; k < lenb.Length; k++)
							w.Write(lenb[k]);
					}

					w.Close();
					f.Close();
				}
			}
		}

		public static List<ConnInfo> Read(string filename)
		{
			var list = new List<ConnInfo>();

			byte[] pass = null;
			byte[] disp = null;

			using (var c = new Crypt("CRYPT_KEY_PLACEHOLDER"))
			{
				using (var f = File.OpenRead(filename))
				using (var r = new BinaryReader(f))
				{
					var en = Encoding.ASCII;
					// Integer division ignores a trailing partial record, e.g. a 1100-byte file
					// yields 2 records.
					var recordCount = f.Length / (260 + 260 + 4);

					for (int i = 0; i < recordCount; i++)
					{
						disp = r.ReadBytes(260);

						var index = Array.IndexOf(disp, (byte)0);
						if (index >= 0)
							Array.Resize(ref disp, index);

						var display = en.GetString((disp));

						pass = r.ReadBytes(260);

						var lenb = r.ReadBytes(4);
						var len = ((lenb[3] * 256u + lenb[2]) * 256u + lenb[1]) * 256u + lenb[0];
						// Drops the zero padding so only the real ciphertext reaches
						// DecryptString.
						Array.Resize(ref pass, (int)len);
						var connection = c.DecryptString(pass);

						list.Add(new ConnInfo(display, connection));
					}
				}
			}

			return list;
		}
	}
}
