using System;
using System.Text;
using System.Collections.Generic;

namespace Utility
{
	/// <summary>
	/// Set: Mathematical concept.  A list will not store duplicates.
	/// </summary>
    public class Set<TElement> : IEnumerable<TElement>
	{
		/// <summary>
		/// Constructor for Set.
		/// </summary>
        public Set()
		{
		}

        /// <summary>
        /// Only the keys matter. The int values are placeholders. Null elements are rejected, as
        /// they are for any Dictionary key.
        /// </summary>
        protected Dictionary<TElement, int> set_ = new Dictionary<TElement, int>();
        
        /// <summary>
		/// Adds a given element of type TElement to the list.
		/// Does nothing if that element is already present.
		/// </summary>
		/// <param name="e">Element by reference</param>
        public void Add(TElement e)
		{
			if (!set_.ContainsKey(e)) {
				set_.Add(e, 0);
            }
		}

        public void Add(Set<TElement> s)
        {
            if (s == null) {
                return;
            }

            foreach (TElement k in s.set_.Keys) {
                Add(k);
            }
        }
		
		/// <summary>
		/// Removes a given element of type TElement to the list.
		/// Does nothing if that element is not currently present.
		/// </summary>
		/// <param name="e">Element by reference</param>
        public void Remove(TElement e)
		{
			if (set_.ContainsKey(e)) {
				set_.Remove(e);
            }
		}

        public void Clear()
        {
            set_.Clear();
        }

		/// <summary>
		/// See if a given element of type TElement is present in the set.
		/// </summary>
		/// <param name="e">Element to check for</param>
        public bool Contains(TElement e)
        {
            return set_.ContainsKey(e);
        }


		/// <summary>
		/// Count: Returns the count of how many elements are in the set.
		/// </summary>
        public int Count
        {
            get { return set_.Keys.Count; }
        }


        /// <summary>
        /// Special: Returns a list of elements in this set. (Do not open a non-atomic loop on this)
        /// </summary>
        /// <returns>Elements</returns>
        public List<TElement> Elements
        {
            get {
                List<TElement>  result = new List<TElement>();
                foreach (TElement k in set_.Keys) {
                    result.Add(k);
                } 

                return result;
            }
        }
        
        #region Extensions for making a set compliant with Enumerator behavior

        /// <summary>
        /// Iterates the live keys, so changing the set during a foreach throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<TElement> GetEnumerator()
        {
            foreach (TElement kvp in set_.Keys) {
                yield return kvp;
            }
        }

        /// <summary>
        /// IEnumerable together with Add is what lets Union use collection-initializer syntax.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion


        /// <summary>
		/// Union: Mathematical concept as a method.
		/// A null argument is treated as an empty set.
		/// </summary>
		/// <param name="s2">Set with which to do the operation</param>
		/// <returns>Resulting set from union</returns>
        public Set<TElement> Union(Set<TElement> s2)
        {
            // The initializer calls Add(Set) for each entry. That overload skips a null s2, so a
            // null is treated as empty.
            return new Set<TElement>
            {
                this, s2
            };
        }


		/// <summary>
		/// Intersection: Mathematical concept as a method.
		/// </summary>
		/// <param name="s2">Set with which to do the operation</param>
		/// <returns>Resulting set from intersection</returns>
        public Set<TElement> Intersection(Set<TElement> s2)
        {
            Set<TElement> result = new Set<TElement>();
            // Unlike Union, s2 must not be null here.
            foreach(TElement k in s2.set_.Keys)
            {
                if (Contains(k)) {
                    result.Add(k);
                }
            }

            return result;
        }

		/// <summary>
		/// Difference: Mathematical concept as a method.
		/// </summary>
		/// <param name="s2">Set with which to do the operation</param>
		/// <returns>Resulting set from difference</returns>
        public Set<TElement> Difference(Set<TElement> s2)
        {
            // Keeps elements of this set that are absent from s2. s2 must not be null.
            Set<TElement> result = new Set<TElement>();
            foreach(TElement k in set_.Keys)
            {
                if (!s2.Contains(k)) {
                    result.Add(k);
                }
            }

            return result;
        }


		/// <summary>
		/// ToString: overriden to provide a standardized return that emulates the set
		/// notation [a, b, c].
		/// </summary>
		/// <returns>Standard set notation string</returns>
		public override string ToString()
		{
			// Element order follows the dictionary's key enumeration, not the order elements were
			// added.
			StringBuilder builder= new StringBuilder();
			builder.Append("[");

			int count = set_.Keys.Count;
			foreach(TElement e in set_.Keys)
			{
				builder.Append(e.ToString());

				// The countdown omits the separator after the last element, so {1, 2, 3} prints as
				// "[1, 2, 3]" and an empty set prints as "[]".
				if (count > 1) {
					builder.Append(", ");
                }

				count--;
			}

			builder.Append("]");

			return builder.ToString();
		}

	}
}
