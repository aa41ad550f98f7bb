namespace CMLib
{
    /// <summary>
    /// Checks an event record against the digest the device sent with it: the digest is the
    /// 20-byte SHA-1 of the event bytes, hash words written big-endian.
    /// </summary>
    public class Digest
    {
        /// <summary>
        /// True only when digestBytes is the SHA-1 of eventBytes. A missing event or digest, a
        /// digest of another length, or an altered event gives false.
        /// </summary>
        public unsafe static bool Authenticate(byte[] eventBytes, byte[] digestBytes)
        {
            if (eventBytes == null || digestBytes == null || digestBytes.Length != 20)
            {
                return false;
            }

            SHA1Context context;
            Sha1Functions.SHA1Reset(&context);
            fixed (byte* message = eventBytes)
            {
                Sha1Functions.SHA1Input(&context, message, (uint)eventBytes.Length);
            }
            if (Sha1Functions.SHA1Result(&context) == 0)
            {
                return false;
            }

            for (int i = 0; i < 20; i++)
            {
                if ((byte)(context.Intermediate_Hash[i / 4] >> (24 - (i % 4) * 8)) != digestBytes[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
