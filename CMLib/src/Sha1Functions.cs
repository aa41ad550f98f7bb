internal partial class Sha1Functions
{
    /// <summary>
    /// Finishes the final block. It writes 0x80 at the buffer index and zeroes the 64-byte buffer
    /// at offset 28 up to byte 56. It then stores the 64-bit count from offsets 20 and 24 in buffer
    /// bytes 56 to 63 and processes the block.
    /// </summary>
    internal unsafe static void PadMessage(SHA1Context* context)
    {
        int t;
        int index = *(int*)((byte*)context + 92);

        // When the index is 56 or more, the eight count bytes no longer fit, so a block of padding
        // is processed first. For example, index 60 puts 0x80 at 60, zeroes 61 to 63, processes
        // the block, then zeroes from the index that follows up to 55.
        if (index > 55)
        {
            *((byte*)context + index + 28) = 0x80;

            t = *(int*)((byte*)context + 92) + 1;

            *(int*)((byte*)context + 92) = t;

            t = *(int*)((byte*)context + 92);

            if (t < 64)
            {
                do
                {
                    *((byte*)context + t + 28) = 0;

                    t = *(int*)((byte*)context + 92) + 1;

                    *(int*)((byte*)context + 92) = t;

                    t = *(int*)((byte*)context + 92);

                }
                while (t < 64);

            }	// END IF

            ProcessMessageBlock(context);

            if (*(int*)((byte*)context + 92) < 56)
            {
                do
                {
                    *((byte*)context + *(int*)((byte*)context + 92) + 28) = 0;

                    t = *(int*)((byte*)context + 92) + 1;

                    *(int*)((byte*)context + 92) = t;

                    t = *(int*)((byte*)context + 92);

                }
                while (t < 56);

            }	// END IF

        }
        else
        {
            *((byte*)context + index + 28) = 0x80;

            t = *(int*)((byte*)context + 92) + 1;

            *(int*)((byte*)context + 92) = t;

            t = *(int*)((byte*)context + 92);

            if (t < 56)
            {
                do
                {

                    *((byte*)context + t + 28) = 0;

                    t = *(int*)((byte*)context + 92) + 1;

                    *(int*)((byte*)context + 92) = t;

                    t = *(int*)((byte*)context + 92);
                }
                while (t < 56);
            }	// END IF

        }   // END IF-ELSE

        *((byte*)context + 84) = *((byte*)context + 27);
        *((byte*)context + 85) = *((byte*)context + 26);
        *((byte*)context + 86) = *((byte*)context + 25);
        *((byte*)context + 87) = (byte)(*(int*)((byte*)context + 24));
        *((byte*)context + 88) = *((byte*)context + 23);
        *((byte*)context + 89) = *((byte*)context + 22);
        *((byte*)context + 90) = *((byte*)context + 21);
        *((byte*)context + 91) = (byte)(*(int*)((byte*)context + 20));

        // The eight bytes copied just above take the word at 24 first, then the word at 20, each
        // with its bytes reversed. On a host that stores ints little-endian, offsets 84 to 91
        // therefore hold the count most significant byte first.
        ProcessMessageBlock(context);
    }

    /// <summary>
    /// Zeroes the count words at 20 and 24, the buffer index at 92 and the flags at 96 and 100. It
    /// also loads five fixed starting words into offsets 0 to 16. The block buffer bytes themselves
    /// are not cleared.
    /// </summary>
    internal unsafe static void SHA1Reset(SHA1Context* context)
    {

        *(int*)((byte*)context + 20) = 0;
        *(int*)((byte*)context + 24) = 0;

        *(int*)((byte*)context + 92) = 0;

        *(int*)context = 1732584193;
        *(int*)((byte*)context + 4) = -271733879;
        *(int*)((byte*)context + 8) = -1732584194;
        *(int*)((byte*)context + 12) = 271733878;
        *(int*)((byte*)context + 16) = -1009589776;

        *(int*)((byte*)context + 96) = 0;
        *(int*)((byte*)context + 100) = 0;
    }

    /// <summary>
    /// Returns 0 while the flag at 100 is set. Otherwise it pads once, sets the flag at 96 so a
    /// repeat call skips padding, and returns 1.
    /// </summary>
    internal unsafe static int SHA1Result(SHA1Context* context)
    {

        if (*(int*)((byte*)context + 100) != 0)
        {
            return 0;
        }	// END IF

        if (*(int*)((byte*)context + 96) == 0)
        {
            PadMessage(context);

            *(int*)((byte*)context + 96) = 1;

        }	// END IF

        return 1;

    }

    /// <summary>
    /// Appends the bytes one at a time. If the flag at 96 or 100 is already set, the call only sets
    /// the flag at 100, whatever the length. With both flags clear, a zero length changes nothing.
    /// </summary>
    internal unsafe static void SHA1Input(SHA1Context* context, byte* message_array, uint length) {

        if (*(int*)((byte*)context + 96) == 0 && *(int*)((byte*)context + 100) == 0)
        {
            if (length != 0)
            {
                do
                {
                    // Decrementing first and looping while length is non-zero handles exactly
                    // length bytes.
                    length--;

                    if (*(int*)((byte*)context + 100) != 0)
                    {
                        return;
                    }	// END IF

                    int t = *(int*)((byte*)context + 92);

                    if (t >= 0 && t < 64)
                    {
                        *((byte*)context+t+28) = *message_array;

                        *(int*)((byte*)context + 92) = *(int*)((byte*)context + 92) + 1;

                    }	// END IF

                    *(int*)((byte*)context + 20) = *(int*)((byte*)context + 20) + 8;

                    // The word at 20 grows by 8 for each byte. When it wraps to 0 the word at 24
                    // is carried into, and if that also wraps the flag at 100 is set. The next
                    // iteration then returns.
                    if (*(int*)((byte*)context + 20) == 0)
                    {

                        *(int*)((byte*)context + 24) = *(int*)((byte*)context + 24) + 1;

                        if (*(int*)((byte*)context + 24) == 0)
                        {

                            *(int*)((byte*)context + 100) = 1;

                        }	// END IF

                    }   // END IF

                    // A full 64-byte buffer is processed straight away, before the next byte needs
                    // room.
                    if (*(int*)((byte*)context + 92) == 64)
                    {
                        ProcessMessageBlock(context);
                    }	// END IF

                    message_array++;
                }
                while (length != 0);

            }   // END IF
        }
        else
        {
            *(int*)((byte*)context + 100) = 1;
        }	// END IF-ELSE

    }
}
