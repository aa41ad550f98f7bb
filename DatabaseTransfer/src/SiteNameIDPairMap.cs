/*
 * Keeps, for each site name, a source SiteID and a destination SiteID stored together as one pair.
 * The pair is immutable, so the setters read the half they keep, then store a new pair through
 * Add. Lookups of an unknown, null or empty name return SiteID(-1) instead of throwing.
 */
using LorsaNor;
using System.Collections.Generic;
namespace DatabaseTransfer
{
    public class SiteNameIDPairMap
    {
        protected Dictionary<string, KeyValuePair<SiteID, SiteID>> dictionary;
        public SiteNameIDPairMap()
        {
            dictionary = new Dictionary<string, KeyValuePair<SiteID, SiteID>>();
        }
        public bool IsInDictionary(string Name)
        {
            if (string.IsNullOrEmpty(Name))
            {
                return false;
            }
            return dictionary.ContainsKey(Name);
        }
        public bool Add(string Name, SiteID SrcID, SiteID DestID)
        {
            // Removing first makes Add overwrite an existing name instead of throwing on a
            // duplicate key; an empty name is stored but then reports false.
            dictionary.Remove(Name);
            dictionary.Add(Name, new KeyValuePair<SiteID, SiteID>(SrcID, DestID));
            return IsInDictionary(Name);
        }
        public bool SetSrcID(string Name, SiteID SrcID)
        {
            // An unknown name is not added; the method just returns false.
            if (IsInDictionary(Name))
            {
                // Read the destination ID before the entry is removed, or it would be lost.
                SiteID destID = GetDestID(Name);
                dictionary.Remove(Name);
                this.Add(Name, SrcID, destID);
            }
            return IsInDictionary(Name);
        }
        public SiteID GetSrcID(string Name)
        {
            if (!IsInDictionary(Name))
            {
                // -1 marks a missing entry.
                return new SiteID(-1L);
            }
            return dictionary[Name].Key;
        }
        public bool SetDestID(string Name, SiteID DestID)
        {
            if (IsInDictionary(Name))
            {
                SiteID sID = GetSrcID(Name);
                dictionary.Remove(Name);
                this.Add(Name, sID, DestID);
            }
            return IsInDictionary(Name);
        }
        public SiteID GetDestID(string Name)
        {
            if (!IsInDictionary(Name))
            {
                return new SiteID(-1L);
            }
            return dictionary[Name].Value;
        }
    }
}
