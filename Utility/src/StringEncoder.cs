using System;
using System.Collections.Generic;

namespace Utility
{
    /// <summary>
    /// Packs a dictionary and a display string into one string shaped as
    /// \x01key=value;key=value\x01text.
    /// </summary>
    public class StringEncoder : IDictionary<string, string>
    {
        // Dictionary of Key/Value pairs here....
        IDictionary<string, string> m_dictionary = new Dictionary<string, string>();

        // Internal string that is our display string.
        string m_string = "";

        // Class constructors
        public StringEncoder() { }
        /// <summary>
        /// Parses an encoded string; text without a leading \x01 becomes the display string with no
        /// pairs.
        /// </summary>
        public StringEncoder(string encodedString)
        {
            Decode(encodedString);
        }

        // Access to the String/DisplayString value defined here.
        public string String
        {
            get { return m_string; }
            set { m_string = value; }
        }

        // Access to the encoded string.
        public string EncodedString
        {
            get { return Encode(); }
        }

        #region IDictionary<string,string> Members

        // Adds a Key value pair to the encoded dictionary
        public void Add(string key, string value)
        {
            // Throws on a duplicate key, unlike the indexer, which overwrites.
            m_dictionary.Add(key, value);
        }

        // Determines if this dictionary contains the passed key.
        public bool ContainsKey(string key)
        {
            return m_dictionary.ContainsKey(key);
        }

        // Returns a collection of all Dictionary keys.
        public ICollection<string> Keys
        {
            get { return m_dictionary.Keys; }
        }

        // Removes the Key/Value pair from the dictionary.
        // Returns true if success, false if key does not exist.
        public bool Remove(string key)
        {
            return m_dictionary.Remove(key);
        }

        // Returns the value assocaited with the passed key.
        public bool TryGetValue(string key, out string value)
        {
            return m_dictionary.TryGetValue(key, out value);
        }

        // Returns a collection of all values in the dictionary
        public ICollection<string> Values
        {
            get { return m_dictionary.Values; }
        }

        // Access to values of the dictionary via the passed key.
        public string this[string key]
        {
            get { return m_dictionary[key]; }
            set { m_dictionary[key] = value; }
        }
        #endregion

        #region ICollection<KeyValuePair<string, string>> Members

        public void Add(KeyValuePair<string, string> item)
        {
            m_dictionary.Add(item);
        }

        public void Clear()
        {
            m_dictionary.Clear();
        }

        public bool Contains(KeyValuePair<string, string> item)
        {
            return m_dictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            m_dictionary.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_dictionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return m_dictionary.IsReadOnly; }
        }

        public bool Remove(KeyValuePair<string, string> item)
        {
            return m_dictionary.Remove(item);
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,string>> Members

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return m_dictionary.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_dictionary.GetEnumerator();
        }

        #endregion
        
        // Encode the dictionary and String value into a SINGLE string.
        string Encode()
        {
            // Holds the encoded dictionary values
            string rc = "";

            // Example: pairs a=1, b=2 and String "Hi" give "\x01a=1;b=2\x01Hi". An empty
            // dictionary still writes both delimiters. Pair order follows the dictionary's
            // enumeration order. Keys and values are written unescaped, so ';', '=' or \x01 inside
            // them will not decode back.
            foreach (KeyValuePair<string, string> pair in m_dictionary)
            {
                if (rc.Length > 0)
                    rc = String.Format("{0};{1}={2}", rc, pair.Key, pair.Value);
                else
                    rc = String.Format("{0}={1}", pair.Key, pair.Value);
            }

            // Return the dictionary and string as one unit.
            return HIDDEN_DELIMITER + rc + HIDDEN_DELIMITER + m_string;
        }

        // Decode string value and update Properties
        void Decode(string encodedString)
        {
            // Clearing first means a decode replaces, never merges, earlier contents.
            m_dictionary.Clear();
            m_string = encodedString;

            if (m_string.Length == 0)
                return;

            // A leading \x01 requires a closing \x01 later, otherwise Substring throws.
            if (m_string[0].Equals(HIDDEN_DELIMITER))
            {
                // Query the index of the next HIDDEN_DELIMITER
                int ndxEnd = encodedString.IndexOf(HIDDEN_DELIMITER, 1);

                // Encoded dictionary will be between start delimiter and end delimiter
                string encodedDictionary = m_string.Substring(1, ndxEnd - 1);

                // Displayable string follows HIDDEN_DELEMETER (end of Properties)
                m_string = encodedString.Substring(ndxEnd + 1, encodedString.Length - ndxEnd - 1);

                // Iterate through all encoded Properties (separated by ( ';' )
                foreach (string pair in encodedDictionary.Split(new char[] { ';' }))
                {
                    string[] nameVal = pair.Split(new char[] { '=' });

                    // Pairs that do not split into exactly two parts, such as empty segments or
                    // values holding '=', are dropped.
                    if (nameVal.Length == 2)
                    {
                        string name = nameVal[0]; string val = nameVal[1];
                        // The indexer lets a later duplicate key overwrite an earlier one instead
                        // of throwing.
                        m_dictionary[name] = val;
                    }
                }
            }
        }

        // Delimiter for overloaded display string
        static char HIDDEN_DELIMITER = '\x01';
    }
}
