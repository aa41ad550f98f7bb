/*
 * Wraps a List<T> as a collection that raises a modified flag when its contents are changed
 * through it. Add and Clear always raise the flag, Remove raises it only when an element was
 * found, and the index setter raises it only when the new element differs by T.Equals. Sort, reads
 * and enumeration leave the flag alone, and nothing here lowers it except assigning IsModified.
 * Equality and hashing compare elements in order and ignore the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ConfigManagementLib
{
    public class ModifiedList<T> : ICollection<T>, IEquatable<ModifiedList<T>> where T : IEquatable<T>
    {
        /// <summary>
        /// Backing store; it is protected, so subclass code that edits it directly skips the flag
        /// updates.
        /// </summary>
        protected List<T> l_ = new List<T>();

        protected bool isModified_;
        public bool IsModified
        {
            get { return isModified_; }
            set { isModified_ = value; }
        }

        #region ICollection<T> Members

        public void Add(T v)
        {
            l_.Add(v);
            isModified_ = true;
        }
        public void Clear()
        {
            l_.Clear();
            // The flag is raised even when the list was already empty.
            isModified_ = true;
        }
        public bool Contains(T t)
        {
            return l_.Contains(t);
        }

        public void CopyTo(T[] t, int i)
        {
            l_.CopyTo(t, i);
        }

        public bool Remove(T t)
        {
            bool b = l_.Remove(t);
            // |= keeps an earlier true, so a Remove that finds nothing leaves the flag as it was
            // instead of clearing it.
            isModified_ |= b;
            return b;
        }

        public bool IsReadOnly
        {
            get { return false; }
        }
        /// <summary>
        /// Reorders with the default comparer without touching the flag.
        /// </summary>
        public void Sort()
        {
            l_.Sort();
        }
        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Reads by index and rechecks Count on each step, so it lacks the version check a
        /// List&lt;T&gt; enumerator has and does not raise that enumerator's
        /// InvalidOperationException when the list changes mid-loop.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i != l_.Count; ++i)
            {
                yield return l_[i];
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        public T this[int index]
        {
            get
            {
                if ( index >= 0 && index < l_.Count)
                {
                    return l_[index];
                }
                // An out-of-range read throws ArgumentException, whereas the setter throws
                // IndexOutOfRangeException.
                throw new ArgumentException();
            }
            set 
            {
                if ( index >= 0 && index < l_.Count)
                {
                    // Compares before storing, so writing back an equal element does not mark the
                    // list modified.
                    if (!(l_[ index ].Equals(value)))
                    {
                        isModified_ = true;
                    }
                    l_[index] = value;

                }
                else
                {
                    throw new IndexOutOfRangeException();
                }
            }
        }

        public int Count
        {
            get { return l_.Count; }
        }
        #region IEquatable<ModifiedList<T>> Members

        public bool Equals(ModifiedList<T> other)
        {
            if (other == null)
                return false;
            // Element order matters: [1,2] and [2,1] pass this count check but differ at index 0,
            // so they are unequal.
            if (l_.Count != other.l_.Count)
                return false;
            // If this AND other are both empty, then this loop is skipped and the method returns true.
            for (int i = 0; i < l_.Count; i++)
            {
                if (!l_[i].Equals(other.l_[i]))
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            // A null or a different type makes as yield null, which gives false.
            ModifiedList<T> item = obj as ModifiedList<T>;
            return item == null ? false : Equals(item);
        }

        public static bool operator ==(ModifiedList<T> a, ModifiedList<T> b)
        {
            // If both are null, or both are the same instance, return true.
            if (object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if ((object)a == null) // Cast to object to prevent infinite recursion.
                return false;
            if ((object)b == null)
                return false;
            return a.Equals(b);
        }

        public static bool operator !=(ModifiedList<T> a, ModifiedList<T> b) 
        { 
            return !(a == b); 
        }

        #endregion
        public override int GetHashCode()
        {
            // Order-sensitive hash that agrees with Equals. For one element with hash h the result
            // is 17*31 + h = 527 + h. unchecked lets the multiply wrap on overflow instead of
            // throwing, and a null element counts as 0.
            int hash = 17;
            foreach (T item in l_)
            {
                hash = unchecked(hash * 31 + (item == null ? 0 : item.GetHashCode()));
            }
            return hash;
        }
    }
}
