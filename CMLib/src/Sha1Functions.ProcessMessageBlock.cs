internal partial class Sha1Functions
{
    /// <summary>
    /// The SHA-1 block step: hashes the 64-byte block at 28 (read as big-endian words) into the
    /// hash words at 0 to 19 and sets the block index at 92 back to 0.
    /// </summary>
    internal unsafe static void ProcessMessageBlock(SHA1Context* context)
    {
        // The context layout puts the five hash words at offset 0, so the context pointer read as
        // uint* addresses them directly.
        uint* h = (uint*)context;
        byte* block = (byte*)context + 28;
        uint* w = stackalloc uint[80];
        uint a, b, c, d, e, temp;
        int t;

        for (t = 0; t < 16; t++)
        {
            // Words 0 to 15 are the block's bytes taken four at a time, most significant first:
            // bytes 01 02 03 04 give 0x01020304.
            w[t] = ((uint)block[t * 4] << 24) | ((uint)block[t * 4 + 1] << 16) | ((uint)block[t * 4 + 2] << 8) | block[t * 4 + 3];
        }

        for (t = 16; t < 80; t++)
        {
            temp = w[t - 3] ^ w[t - 8] ^ w[t - 14] ^ w[t - 16];
            // Words 16 to 79 XOR four earlier words and rotate the result left by one bit.
            w[t] = (temp << 1) | (temp >> 31);
        }

        a = h[0];
        b = h[1];
        c = h[2];
        d = h[3];
        e = h[4];

        for (t = 0; t < 80; t++)
        {
            // Each span of 20 rounds has its own mixing function and constant.
            if (t < 20)
            {
                temp = ((b & c) | (~b & d)) + 0x5A827999;
            }
            else if (t < 40)
            {
                temp = (b ^ c ^ d) + 0x6ED9EBA1;
            }
            else if (t < 60)
            {
                temp = ((b & c) | (b & d) | (c & d)) + 0x8F1BBCDC;
            }
            else
            {
                temp = (b ^ c ^ d) + 0xCA62C1D6;
            }

            temp += ((a << 5) | (a >> 27)) + e + w[t];
            e = d;
            d = c;
            c = (b << 30) | (b >> 2);
            b = a;
            a = temp;
        }

        // Adding the working values onto the hash words carries this block's result into the next
        // block.
        h[0] += a;
        h[1] += b;
        h[2] += c;
        h[3] += d;
        h[4] += e;

        *(int*)((byte*)context + 92) = 0;
    }
}
