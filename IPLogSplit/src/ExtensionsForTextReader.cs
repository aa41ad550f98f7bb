/*
 * Splits a reader's text into pieces on a single delimiter character, yielding each piece lazily
 * as it is read; two delimiters in a row yield an empty piece.
 */
using System.Collections.Generic;
using System.IO;

namespace IPLogSplit
{
    internal static class ExtensionsForTextReader
    {
        public static IEnumerable<string> ReadLines(this TextReader reader, char delimeter)
        {
            List<char> chars = new List<char>();
            while (reader.Peek() >= 0) {
                char c = (char) reader.Read();
                if (c == delimeter) {
                    yield return new string(chars.ToArray());
                    chars.Clear();
                } else {
                    chars.Add(c);
                }
            }
            // Text after the last delimiter is still yielded, while a trailing delimiter adds no
            // extra empty piece.
            if (chars.Count > 0) {
                yield return new string(chars.ToArray());
            }
        }
    }
}
