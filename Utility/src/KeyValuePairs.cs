using System;
using System.Collections.Generic;

namespace Utility
{
    /// <summary>
    /// Provides a simple mechansim to manage and retrieve key value pairs as strings.
    /// </summary>
    public class KeyValuePairs
    {
        /// <summary>
        /// The key value pairs managed by the class instance.
        /// </summary>
        private Dictionary<string, List<string>> pairs_;


        /// <summary>
        /// Gets the key value pairs as a Dictionary.
        /// </summary>
        public Dictionary<string, List<string>> Pairs
        {
            get { return pairs_;}
        }

        /// <summary>
        /// Parses the string and extracts the key value pairs.
        /// </summary>
        /// <param name="text">String of key value pairs to parse.</param>
        public KeyValuePairs(string text)
        {
            pairs_ = new Dictionary<string, List<string>>();

            // Input such as "a=1,2;b=3" gives a mapped to [1,2] and b mapped to [3].
            foreach( string key_pair_str in text.Split(new char[] {';'}))
            {
                string[] keyValuesSplit = key_pair_str.Split(new char[] {'='});
                // A segment with no '=' or with more than one is skipped silently, and so is an
                // empty segment.
                if(keyValuesSplit.Length == 2)
                {
                    string key = keyValuesSplit[0];
                    string[] values = keyValuesSplit[1].Split(new char[]{','});
					// Split always returns at least one element, so "a=" stores a with one empty
					// value.
					if (values.Length != 0)
					{
                        List<string> valuesList = new List<string>();
                        foreach (string value in values)
                        {
                            valuesList.Add(value);
                        }
                        // A repeated key throws ArgumentException.
                        pairs_.Add(key, valuesList);
					}
                }
            }
        }

        /// <summary>
        /// Converts the generic dictionary typed key value pairs back into
        /// a quixotic string representing the parsed out key value data.
        /// </summary>
        public override string ToString()
        {
            string str = "";

            int i = 0;
            foreach (String key in Pairs.Keys)
            {
                string keyValue = key + "=";
                List<string> values = Pairs[key];
                for (int j = 0; j < values.Count; j++)
                {
                    keyValue += values[j];
                    if (j < values.Count - 1)
                    {
                        keyValue += ",";
                    }
                }
                str += keyValue;
                // Separators go only between pairs, so parsing the output gives the same pairs
                // back.
                if (i < Pairs.Keys.Count - 1)
                {
                    str += ";";
                }
                i++;
            }

            return str;
        }
    }
}
